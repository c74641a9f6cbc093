/*
 * Holds the list of targets, serialized as repeated Cible elements under the XML root List_cible.
 * It offers lookup by name, a tree view, and the current target read from current_cible.xml.
 * Lookups go through the list in order and stop at the first target whose name matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections;


namespace Class_xcos_graph
{
    [XmlRoot("List_cible", IsNullable = false)]
    public class ListCible
    {
        private ArrayList l_cible;

        public ListCible() 
        {
            l_cible = new ArrayList();
        }

        /// <summary>
        /// Only the first target with that name receives the list view; an unknown name does
        /// nothing.
        /// </summary>
        public void AjouteVar(string n_cible, ListView lv) 
        {
            foreach (Cible c in l_cible) 
            {
                if (c.Nom == n_cible) 
                {
                    c.AjouteVar(lv);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns a copied array; assigning null is ignored and any other array replaces the list.
        /// </summary>
        [XmlElement("Cible")]
        public Cible[] cible
        {
            get
            {
                Cible[] t_c = new Cible[l_cible.Count];
                l_cible.CopyTo(t_c);
                return t_c;
            }
            set
            {
                if (value != null)
                {
                    l_cible.Clear();
                    foreach (Cible c in value)
                    {
                        l_cible.Add(c);
                    }
                }
            }
        }

        /// <summary>
        /// Reads current_cible.xml from the working directory each time it is called; when the file
        /// is missing the result is null.
        /// </summary>
        public Cible c_current
        {
            get 
            {
                Cible cac = null;
                if (File.Exists("current_cible.xml"))
                {
                    // If the file exists but names no known target, this fresh empty Cible is what
                    // is returned, and the process and ip values go into it.
                    cac = new Cible();
                    XmlTextReader xmlr = new XmlTextReader("current_cible.xml");
                    // With no resolver, the reader fetches no external DTD or entity.
                    xmlr.XmlResolver = null;
                    string element = "";
                    while (xmlr.Read())
                    {
                        switch (xmlr.NodeType) 
                        {
                            case XmlNodeType.Element :
                                // The last element name is kept until its first text node and then
                                // cleared, so only text directly after an opening tag is used.
                                element = xmlr.Name;
                                break;
                            case XmlNodeType.Text :
                                if (element != "")
                                {
                                    switch (element)
                                    {
                                        case "nom":
                                            foreach (Cible c in a_cible) 
                                            {
                                                if (c.Nom == xmlr.Value) 
                                                {
                                                    // The list's own object is taken, so the process and
                                                    // ip values set below change that entry in the list.
                                                    // They must come after nom in the file to reach it.
                                                    cac = c;
                                                    break;
                                                }
                                            }
                                            break;
                                        case "process":
                                            if (cac != null)
                                            {
                                                cac.process_current = xmlr.Value;
                                            }
                                            break;
                                        case "ip":
                                            if (cac != null)
                                            {
                                                cac.Nom_ip = xmlr.Value;
                                            }
                                            break;
                                        default:
                                            Console.WriteLine("n_element=" + xmlr.Value);
                                            break;
                                    }
                                }
                                element = "";
                                break;
                        }
                    }
                    xmlr.Close();
                }
                return cac;
            }
        }

        /// <summary>
        /// Returns the list itself, not a copy, so changes made through it reach this ListCible.
        /// </summary>
        public ArrayList a_cible
        {
            get 
            {
                return l_cible;
            }
        }

        public TreeNode TreeCibles
        {
            get 
            {
                TreeNode tn = new TreeNode("Cibles telvoro");
                foreach (Cible c in l_cible) 
                {
                    tn.Nodes.Add(c.TreeCibleEdit);
                }
                return tn;
            }
        }

        /// <summary>
        /// LitCible 
        /// </summary>
        /// <param name="n_cible"></param>
        /// <returns>la cible correspand corespondant au paramètre n_cible si elle existe, sinon null</returns>
        public Cible LitCible(string n_cible)
        {
            Cible cc = null;
            foreach (Cible c in l_cible) 
            {
                if(c.Nom == n_cible)
                {
                    cc = c;
                    break;
                }
            }
            return cc;
        }
    }
}
