/* Stand-in for the Axe target's IO header. */
extern int Position, Commande, Top;
