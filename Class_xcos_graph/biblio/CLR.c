// CLR: state space x(k+1)=Ad.x(k)+Bd.u(k), y(k)=C.x(k)+D.u(k), coefficients times DIV (65536),
// BLK_x holds the state times DIV.
//DEFINE
#define N_BLK // NB_ETAT
#define DIV_BLK // DIV
//END_SEC
//CONSTANT
const long long BLK_a[N_BLK*N_BLK]={mat_A(:)};
const long long BLK_b[N_BLK]={mat_B(:)};
const long long BLK_c[N_BLK]={mat_C(:)};
const long long BLK_d[1]={mat_D(:)};
long long BLK_x[N_BLK]={0};
long long BLK_t[N_BLK]={0};
long long BLK_s[1]={0};
//END_SEC
//variable_locale_block
int BLKy_k;
int BLKy_j;
//END_SEC
//Init_Block
for(BLKy_k=0;BLKy_k<N_BLK;BLKy_k++) BLK_x[BLKy_k]=0;
//END_SEC
//Calcul_Block
BLK_s[0]=BLK_d[0]*pin_1;
for(BLKy_k=0;BLKy_k<N_BLK;BLKy_k++) BLK_s[0]+=BLK_c[BLKy_k]*BLK_x[BLKy_k]/DIV_BLK;
pout_1=(int)((BLK_s[0]+(BLK_s[0]<0 ? -DIV_BLK/2 : DIV_BLK/2))/DIV_BLK);
for(BLKy_k=0;BLKy_k<N_BLK;BLKy_k++) { BLK_t[BLKy_k]=BLK_b[BLKy_k]*pin_1; for(BLKy_j=0;BLKy_j<N_BLK;BLKy_j++) BLK_t[BLKy_k]+=BLK_a[BLKy_k*N_BLK+BLKy_j]*BLK_x[BLKy_j]/DIV_BLK; }
for(BLKy_k=0;BLKy_k<N_BLK;BLKy_k++) BLK_x[BLKy_k]=BLK_t[BLKy_k];
//END_SEC
