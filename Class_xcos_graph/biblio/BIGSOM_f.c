// BIGSOM_f: sum of the inputs, signs from rpar
//Calcul_Block
pout_1=0;
//POUR i=1 TO RPAR
pout_1=pout_1 rpar_<i> pin_<i>;
//END_POUR
//END_SEC
