// DLR: discrete transfer function b(z)/a(z), coefficients in ascending powers of z, times DIV.
// BLK_u holds u(k-n)..u(k), BLK_y holds y(k-n)..y(k) times DIV.
//DEFINE
#define NA_BLK // NB_COEF_A
#define NB_BLK // NB_COEF_B
#define DIV_BLK // DIV
//END_SEC
//CONSTANT
const long long BLK_ca[NA_BLK]={coef_A(:)};
const long long BLK_cb[NB_BLK]={coef_B(:)};
long long BLK_u[NA_BLK]={0};
long long BLK_y[NA_BLK]={0};
//END_SEC
//variable_locale_block
int BLKy_k;
//END_SEC
//Init_Block
for(BLKy_k=0;BLKy_k<NA_BLK;BLKy_k++) { BLK_u[BLKy_k]=0; BLK_y[BLKy_k]=0; }
//END_SEC
//Calcul_Block
for(BLKy_k=0;BLKy_k<NA_BLK-1;BLKy_k++) { BLK_u[BLKy_k]=BLK_u[BLKy_k+1]; BLK_y[BLKy_k]=BLK_y[BLKy_k+1]; }
BLK_u[NA_BLK-1]=pin_1;
BLK_y[NA_BLK-1]=0;
for(BLKy_k=0;BLKy_k<NB_BLK;BLKy_k++) BLK_y[NA_BLK-1]+=BLK_cb[BLKy_k]*BLK_u[BLKy_k]*DIV_BLK;
for(BLKy_k=0;BLKy_k<NA_BLK-1;BLKy_k++) BLK_y[NA_BLK-1]-=BLK_ca[BLKy_k]*BLK_y[BLKy_k];
BLK_y[NA_BLK-1]/=BLK_ca[NA_BLK-1];
pout_1=(int)((BLK_y[NA_BLK-1]+(BLK_y[NA_BLK-1]<0 ? -DIV_BLK/2 : DIV_BLK/2))/DIV_BLK);
//END_SEC
