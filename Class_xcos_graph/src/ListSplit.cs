/*
 * Holds Split records and rewrites link numbers across them by renaming the input link of every
 * split that matches.
 */
using System.Xml.Serialization;
using System.Collections;

namespace Class_xcos_graph
{
    public class ListSplit
    {
        public ArrayList l_split;

        public ListSplit() 
        {
            l_split = new ArrayList();
        }

        public void Affiche() 
        {
            foreach (Split s in l_split) 
            {
                s.Affiche();
            }
        }

        public bool IsEmpty 
        {
            get 
            {
                if (l_split.Count > 0)
                {
                    return false;
                }
                else 
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Calls Remplace on every split, so each split whose input is o takes n.
        /// </summary>
        bool remplace(int o, int n) 
        {
            bool b=false;
            foreach (Split s in l_split)
            {
                b = s.Remplace(o, n);
            }
            return b;
        }

        /// <summary>
        /// For each split, its two outputs are renamed to its input wherever another split uses
        /// them as input.
        /// </summary>
        public void SimplyLiaison()
        {
            bool trouve = true;
            while (trouve) {
                foreach (Split s in l_split)
                {
                    for (int i = 0; i < 2; i++) 
                    { 
                        trouve = remplace(s.output[i], s.input);
                    }
                }
            }
        }
    }
}
