// LOOKUP_f: linear interpolation between the table's points (x ascending), the end
// segments extended beyond them.
//DEFINE
#define T_BLK // TAILLE
//END_SEC
//CONSTANT
const int BLK_x[T_BLK]={tab_x(:)};
const int BLK_y[T_BLK]={tab_y(:)};
//END_SEC
//variable_locale_block
int BLKy_k;
//END_SEC
//Calcul_Block
for(BLKy_k=1;BLKy_k<T_BLK-1 && pin_1>BLK_x[BLKy_k];BLKy_k++);
pout_1=BLK_y[BLKy_k-1]+(int)((long long)(BLK_y[BLKy_k]-BLK_y[BLKy_k-1])*(pin_1-BLK_x[BLKy_k-1])/(BLK_x[BLKy_k]-BLK_x[BLKy_k-1]));
//END_SEC
