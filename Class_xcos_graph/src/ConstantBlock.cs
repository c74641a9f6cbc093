/*
 * Wraps a parsed C constant declaration. It takes the constant's type and name from the split
 * words and renames the constant to a block-specific name in other lines.
 */
using System;
using System.Xml.Serialization;

namespace Class_xcos_graph
{
    public class ConstantBlock : SectionBock
    {
        string n_cte;
        string n_type;
        string n_b;
        DecoupeLigneC dec_ligne;

        public ConstantBlock(DecoupeLigneC dl) 
        {
            n_b = "";
            n_cte = "";
            n_type = "";
            dec_ligne = dl;
            Init();
        }

        /// <summary>
        /// Word 1 becomes the type and word 2 the name. For const float K = 2; the words are const,
        /// float, K, =, 2, ; so the type is float and the name is K. With fewer than three words
        /// the missing parts stay empty.
        /// </summary>
        public void Init() 
        {
            int i = 0;
            foreach (string s in dec_ligne.t_mot) 
            {
                switch (i) 
                {
                    case 1:
                       n_type = s;
                       break;
                    case 2:
                        n_cte = s;
                        break;
                    default :
                       break;
                }
                i++;
            }
        }

        public void SetNameBlock(string nb) 
        {
            n_b = nb;
        }

        public string nom_section
        {
            get 
            {
                return "CONST" ;
            }
        }

        /// <summary>
        /// SetNameBlock must be called first: n_b starts empty, so an earlier call removes every
        /// occurrence of the name.
        /// </summary>
        public string Replace(string ligne) 
        {
            return ligne.Replace(n_cte, n_b);
        }

        public string type 
        {
            get 
            { 
                return n_type ;
            }
        }

        public string nom 
        {
            get 
            {
              return  n_cte;
            }
        }

        public string Ligne 
        {
            get 
            {
                return dec_ligne.Ligne;
            }
        }

        public DecoupeLigneC mots 
        {
            get 
            {
                return dec_ligne;
            }
        }
    }
}
