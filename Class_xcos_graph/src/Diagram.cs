/*
 * Groups blocks into a named diagram that can give every block one parent number and build a
 * display tree of those blocks. The block list l_block comes from ListBlock.
 */
using System.Windows.Forms;

namespace Class_xcos_graph
{
    /// <summary>
    /// classe create to simulate diagram 
    /// </summary>
    public class Diagram : ListBlock
    {

        /// <summary>
        /// Holds the diagram's name, exposed through nom, and starts empty.
        /// </summary>
        string name;

        public Diagram()
        {
            this.name = "";

        }

        /// <summary>
        /// Sets NumParent on each block in l_block. A later call overwrites the value from an
        /// earlier one.
        /// </summary>
        public void SetNumParent (string n_parent)
        {
            foreach (Block b in l_block)
                b.NumParent = n_parent;
        }

        #region Class CALLEZA xml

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

        /// <summary>
        /// True as soon as the diagram holds at least one block, and false when l_block is empty.
        /// </summary>
        public bool IsDiagram
        {
            get
            {
                if (l_block.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        #endregion

        /// <summary>
        /// Builds a new tree on each read. The root is "Diagram", with one child per block labelled
        /// by sim_name. Under each child come block_name and the pin subtree, and also the
        /// parameter subtree when IsParam is true.
        /// </summary>
        public TreeNode TreeBlock
        {
            get
            {
                TreeNode tn = new TreeNode ("Diagram");
                TreeNode tnb;
                foreach (Block b in l_block)
                {
                    tnb = new TreeNode(b.sim_name);
                    tnb.Nodes.Add(b.block_name);
                    tnb.Nodes.Add(b.TreePin);
                    if (b.IsParam)
                        tnb.Nodes.Add(b.TreeParam);              
                    
                    tn.Nodes.Add(tnb);
                }
                return tn;
            }
        }
    }
}
