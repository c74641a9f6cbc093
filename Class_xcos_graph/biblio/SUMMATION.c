// SUMMATION: sum of the inputs, signs from ipar
//Calcul_Block
pout_1=0;
//POUR i=1 TO IPAR
pout_1=pout_1 ipar_<i> pin_<i>;
//END_POUR
//END_SEC
