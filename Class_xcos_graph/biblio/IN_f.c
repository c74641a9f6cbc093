// IN_f: controller input; name is the board variable, link_ its link
//Calcul_Block
link_=name;
//END_SEC
