namespace Class_xcos_graph.xcosblock
{
    /// <summary>
    /// Bloc qui correspond à un bloc sans possibilité de traitement
    /// </summary>
    public class ErreurBlock
    {
        Block b_e;
        int num_erreur;

        /// <summary>
        /// Error codes read by texte_erreur.
        /// </summary>
        public class Erreur
        {
            public const int SANSLIEN = 1;
            public const int BIBLIO = 2;
        }

        public ErreurBlock (Block b, int n_e)
        {
            b_e = b;
            num_erreur = n_e;
        }

        public string NomBlock
        {
            get
            {
                return b_e.sim_name;
            }
        }

        public string texte_erreur
        {
            get
            {
                string res = "";
                // Any code other than SANSLIEN and BIBLIO gives an empty text.
                switch (num_erreur)
                {
                    case Erreur.SANSLIEN :
                        res = "Il manque des liaisons!";
                        break;
                    case Erreur.BIBLIO :
                        res = "Bibliothèque non trouvée!";
                        break;
                }
                return res;
            }
        }

    }
}
