// CLKINV_f: event input; name is the board event, ev_ its event link
//Calcul_Block
ev_=name;
//END_SEC
