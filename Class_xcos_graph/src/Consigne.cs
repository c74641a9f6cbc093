/*
 * Holds Generateur objects serialized as Generateur elements under a Consigne root, shows them as
 * children of a tree node, and returns the first InterConsigne any of them provides.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Class_xcos_graph
{
	//============   classe Consigne Only Celle Pfpga =============
	[XmlRootAttribute("Consigne", IsNullable=false)]
	public class Consigne
	{
		public ArrayList a_gene;
		
		// constructeur
		public Consigne()
		{
			this.a_gene = new ArrayList();
		}
		
		// serialize les generateurs
        [XmlElement("Generateur")]
        public Generateur[] gene
        {
            get 
            {
                Generateur[] g = new Generateur[a_gene.Count];
                a_gene.CopyTo(g);

                return g;
            }
            set
            {
                // A null array leaves the list unchanged; otherwise its elements replace the list
                // contents, in order.
                if (value != null)
                {
                    a_gene.Clear();
                    for (int i = 0; i < value.Length; i += 1)
                    {
                        a_gene.Add(value[i]);
                    }
                }
            }
        }
		
		public TreeNode TreeConsigne
		{
			get {
				
				TreeNode tn = new TreeNode("Consigne");
				
				foreach(Generateur gn in a_gene)
				{
					tn.Nodes.Add(gn.TreeGenerateur);
				}
				
				return tn;
			}
		}
		
		public Class_xcos_graph.consigne.InterConsigne Cons_dcca 
		{
			get
			{
				
				Class_xcos_graph.consigne.InterConsigne rtn = null;
				
				// Generators are checked in list order and the first non-null Cons_dcca wins; an
				// empty list, or one where none is set, returns null.
				foreach(Generateur gn in a_gene)
				{
					rtn = gn.Cons_dcca;
					
					if(rtn != null)
						break;
				}
				
				return rtn;
			}
		}
	}
}
