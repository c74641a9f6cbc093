// OUT_f: controller output; name is the board variable, link_ its link
//Calcul_Block
name=link_;
//END_SEC
