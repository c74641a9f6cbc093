/*
 * Represents one line of the VARIABLE section of a block template, cut into words by
 * DecoupeLigneC. Init takes the first word as the type and splits the second into a base name and
 * a y_ suffix. The BLK placeholder in the line is replaced by a concrete block name to produce the
 * declaration. The suffix, appended to the block name, gives the variable name and its zero
 * initialisation.
 */
using System;

namespace Class_xcos_graph
{
    public class VariableBlock : SectionBock
    {
        private string n_v ;
        private string t_v ;
        private string i_v ;
        private string n_b  ;
 
        private DecoupeLigneC dec_ligne;

        public VariableBlock(string n)
        {
            n_v = "";
            t_v = "";
            i_v = "";
            n_b = "";
            dec_ligne = new DecoupeLigneC(n);
            Init();
        }
        public VariableBlock(DecoupeLigneC dl)
        {
            n_v = "";
            t_v = "";
            i_v = "";
            n_b = "";
            dec_ligne = dl;

            Init();
        }
        public  void Init()
        {

            int i = 0;
            int n;
               // Only the first two words are used; with fewer words the missing fields stay
               // empty.
               foreach (string s in dec_ligne.t_mot)
                {
                    switch (i)
                    {
                        case 0: t_v = s; i++; break;
                        // The suffix keeps the "y": "BLKy_1" gives n_v "BLK" and i_v "y_1". A "y_"
                        // at position 0 is not split.
                        case 1: n = s.IndexOf("y_");
                            if (n > 0)
                            {
                                n_v = s.Substring(0, n);
                                i_v = s.Substring(n);
                            }
                            else
                            {
                                n_v = s;
                            }
                            i++;
                            break;
                        default: break;
                    }
                }
    }

       public string NomVariable(string s_b)
        {
            // Builds a variable name from the block name plus the suffix, e.g. "B3" + "y_1"
            // gives "B3y_1", as DeclareVariable names it.
            return   s_b + i_v;
        }
       /// <summary>
       /// Returns the line with every BLK replaced by n_b.
       /// </summary>
       public string DeclareVariable(string n_b)
       {
           string l = dec_ligne.Ligne;
           return l.Replace("BLK", n_b);
       }
       /// <summary>
       /// Without a y_ suffix the name is just the block name, e.g. "B3=0;".
       /// </summary>
       public string InitVariable(string n_b)
       {
           return this.NomVariable(n_b) + "=0;";
       }

       public string Replace(string ligne , string n_b)
       {
           return ligne.Replace("BLK", n_b);
       }

       public void SetNameBlock(string nb)
       {
           n_b = nb;
             dec_ligne.Replace("BLK", n_b);
       }

       /// <summary>
       /// Always an empty string for this section.
       /// </summary>
       public string Ligne
       {
           get { return ""; }
       }

       public string nom_section
       {
           get { return "VARIABLE"; }
       }
    }
}
