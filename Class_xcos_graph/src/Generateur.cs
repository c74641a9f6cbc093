/*
 * Root of the saved configuration under the XML element Generateur: a name and one Diagram of
 * blocks. It also builds a tree view of the blocks and picks the setpoint block from them.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Xml;


namespace Class_xcos_graph
{
    /// <summary>
    /// Generateur est la racine de toute la configuration
    /// </summary>
    [XmlRoot("Generateur", IsNullable = false)]
    public class Generateur
    {
        private string name;
        private Diagram diag;

        public Generateur()
        {
            name = "";
            // A new configuration starts with an empty Diagram rather than null, so diagram can be
            // read at once.
            diag = new Diagram();
        }

        [XmlElement("Nom")]
        public string nom
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [XmlElement("Diagram")]
        public Diagram diagram 
        {
            get 
            {
                return diag;
            }
            set 
            {
                diag = value;
            }
        }

        public TreeNode TreeGenerateur 
        {
            get 
            {
                TreeNode tn = new TreeNode(nom);
                // One node per block, labelled with sim_name, holding the block name, its pin tree
                // and, for blocks with parameters, the parameter tree.
                foreach (Block b in diag.l_block)
                {
                    TreeNode tn_b = new TreeNode(b.sim_name);
                    tn_b.Nodes.Add(b.block_name);
                    tn_b.Nodes.Add(b.TreePin);
                    if (b.IsParam)
                    {
                        tn_b.Nodes.Add(b.TreeParam);
                    }
                    tn.Nodes.Add(tn_b);
                }
                return tn;
            }
        }

        /// <summary>
        /// Scans the blocks in diagram order and returns the first STEP or RAMP block that imports
        /// successfully as an Echelon or a Rampe. A failed import resets the result, so the scan
        /// goes on. Returns null when no block qualifies.
        /// </summary>
        public consigne.InterConsigne Cons_dcca 
        {
            get 
            {
                consigne.InterConsigne l_cons= null;
                foreach (Block b in diag.l_block) 
                { 
                    switch(b.block_name)
                    {
                        case "STEP" :
                            l_cons = new consigne.Echelon();
                            if (!l_cons.ImportXcos(b))
                            {
                                l_cons = null;
                            }
                            break;
                        case "RAMP" :
                            l_cons = new consigne.Rampe();
                            if (!l_cons.ImportXcos(b))
                            {
                                l_cons = null;
                            }
                            break;
                    }
                    if (l_cons != null) 
                    {
                        break;
                    }
                }
                return l_cons;
            }
        }
    }
}
