/* Steps the generated controller: main position steps; prints the links after the last step
   (with -DSORTIE_SEULE only the output). */
#include <stdio.h>
#include <stdlib.h>
#include "correcteur.c"
int Position, Commande, Top;
int main(int argc, char **argv)
{
	int k, n = atoi(argv[2]);
	Position = atoi(argv[1]);
	CUser.init();
	for (k = 0; k < n; k++)
		CUser.cor();
#ifndef SORTIE_SEULE
	printf("L3=%d L5=%d L6=%d L7=%d ", Link_3, Link_5, Link_6, Link_7);
#endif
	printf("out=%d\n", Commande);
	return 0;
}
