/*
 * Holds one block's parameters in a_par and, once SetParam has picked a handler from the block
 * type name, hands calculation, text replacement, gain adaptation, counting and the tree view to
 * that IParamBlock. Without a handler the class falls back to matching parameter names by
 * substring. SetParam reads Rpar, Ipar and TabParam at the moment it runs, so the parameter list
 * must be filled first; later changes to a_par do not reach arrays already handed to the handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using Class_xcos_graph.xcosblock;

namespace Class_xcos_graph
{
    /// <summary>
    /// Parameters of one block. When the block type is known, a dedicated IParamBlock computes the
    /// values and adapts the gains.
    /// </summary>
    public class ListParamBlock
    {
        /// <summary>
        /// Ordered list of Param; the order decides the result of ValeurParam and the order of
        /// values in the arrays built from it.
        /// </summary>
        ArrayList a_par;
        /// <summary>
        /// Stays null until SetParam recognises a type; null selects the generic behaviour in every
        /// method below.
        /// </summary>
        IParamBlock i_param_bloc;
        public ListParamBlock()
        {
            i_param_bloc = null;
            a_par = new ArrayList();
        }
        /// <summary>
        /// Every parameter's replacement is applied in list order, then the block-specific gain
        /// adaptation is applied to the result.
        /// </summary>
        public string ValeurParam(string l)
        {
            string s = l;
            foreach (Param p_i in a_par)
            {
                // Each parameter rewrites the text produced by the previous one, so when two
                // replacements overlap, the earlier parameter in a_par wins.
                s = p_i.ReplaceParam(s);

            }
            if (i_param_bloc != null) s = i_param_bloc.AdaptGain(s);
            return s;
        }

        public void Calcul(Cible c)
        {
            // Does nothing when no handler is set, so Cible values only reach handled block types.
            if (i_param_bloc != null) i_param_bloc.Calcul(c);

        }
        /// <summary>
        /// Chooses the handler from the block type name. Unknown types clear it, so the generic
        /// text replacement is used instead.
        /// </summary>
        public void SetParam(string s)
        {
            int i= 0;
            switch (s)
            {
                case "CLR":
                    this.i_param_bloc = new RepEtat();
                    i_param_bloc.SetType(1);
                    // The count comes from state names, which also include dstate names, while the
                    // array passed is the real-parameter table.
                    i = this.NbTypeParametre("state");
                    i_param_bloc.SetRpar(i, Rpar);
                    break;
               
                case "DLR":
                    this.i_param_bloc = new FctZ();
                    // Coefficients are gathered by name substring in list order; for example,
                    // params a_0, a_1 and b_0 give arrays of length 2 and 1.
                    i_param_bloc.SetRpar(1, this.TabParam("a_"));
                    i_param_bloc.SetRpar(2, this.TabParam("b_"));
                    break;
                case "BIGSOM_f":
                    this.i_param_bloc = new Summation();
                    // BIGSOM_f is set up from real parameters, while SUMMATION below uses integer
                    // ones, though both use the same handler.
                    i = this.NbTypeParametre("rpar");
                    i_param_bloc.SetRpar(i, Rpar);
                    break;
                case "SUMMATION":
                    this.i_param_bloc = new Summation();
                    i = this.NbTypeParametre("ipar");

                    i_param_bloc.SetIpar(i , Ipar);
                    break;
                case "LOOKUP_f":
                // Both interpolation block types fall through to the same handler.
                case "INTRPLBLK_f":
                    this.i_param_bloc = new Interpolation();
                    i = this.NbTypeParametre("rpar");
                    i_param_bloc.SetRpar(i, Rpar);
                    break;
                
                // Also drops any handler set by an earlier call, so a second SetParam with an
                // unknown type returns to generic mode.
                default: this.i_param_bloc = null;
                    
                    break;
            }
        }
        
        /// <summary>
        /// Keeps the caller's list itself, and leaves i_param_bloc unset.
        /// </summary>
        public ListParamBlock(ArrayList a_p)
        {
            // The caller's list is shared, not copied, so later changes to it by either side are
            // seen by both.
            a_par = a_p;
        }

        private double[] TabParam(string s)
        {
            ArrayList a = new ArrayList();
            foreach (Param p_i in a_par)
            {
                if (p_i.nom_p.Contains(s))
                {
                    // Values come back in a_par order, which matters for coefficient arrays.
                    a.Add(p_i.ValeurDouble);
                }
            }

            // traitements que en double!!!
            double[] t = new double[a.Count];
            a.CopyTo(t);
            return t;

        }


        /// <summary>
        /// Counts by substring, so "state" also counts names containing "dstate".
        /// </summary>
        private int NbTypeParametre(string s)
        {
            int i = 0;
            foreach (Param p_i in a_par)
            {
                if (p_i.nom_p.Contains(s))
                {
                    i++;

                }
            }
            return i;
        }
        public int NbParam(string type)
        {
            int i = 0;
            // The total count is checked before the keyword tests, so "NB_PARAM" never reaches the
            // handler.
            if (type == "NB_PARAM") { return this.Nb; }
            // The type is matched in upper case but names are counted in lower case; for example,
            // "NB_RPAR" counts names containing "rpar".
            if (type.Contains("RPAR"))
                i = this.NbTypeParametre("rpar");
            else if (type.Contains("IPAR"))
                i = this.NbTypeParametre("ipar");
            else if (type.Contains("DSTATE"))
                i = this.NbTypeParametre("dstate");
            else if (type.Contains("STATE"))
                i = this.NbTypeParametre("state");
            else
            {
                // The handler is asked only for types outside the four keywords.
                if (i_param_bloc != null) i = i_param_bloc.NbParam(type);
                else
                {
                    // sinon compte le nombre occurence de param contenu dans type
                    foreach (Param p_i in a_par)
                    {
                        // Without a handler, each parameter whose name contains the whole type
                        // string adds one.
                        if (p_i.nom_p.Contains(type))
                        {
                            i++;
                        }
                    }
                }
            }
            return i;
        }
        /// <summary>
        /// Without a handler only "rpar(:)" and "dstate(:)" are expanded into a comma-separated
        /// list. Any other param is replaced by an empty string.
        /// </summary>
        public string RemplaceValeur(string remplace, string param)
        {
            string s = "";
            if (i_param_bloc != null)
            {
                // With a handler the param argument is ignored and the handler rewrites the whole
                // string.
                return i_param_bloc.Replace(remplace);
            }
            else
                if (param == "rpar(:)")
                {
                    foreach (Param p_i in a_par)
                    {
                        if (p_i.nom_p.Contains("rpar"))
                        {
                            // The separator is added only between values; rpar values 1 and 2 give
                            // "1, 2".
                            if (s != "") s = s + ", ";
                            s = s + p_i.ValeurParam;

                        }

                    }
                }
                else if (param == "dstate(:)")
                {
                    foreach (Param p_i in a_par)
                    {
                        if (p_i.nom_p.Contains("dstate"))
                        {
                            if (s != "") s = s + ", ";
                            s = s + p_i.ValeurParam;
                        }

                    }
                }
                // Every occurrence of param in remplace is replaced, not only the first.
                return remplace.Replace(param, s);
   
        }
        /// <summary>
        /// Every match adds a trailing ", ", so a non-empty result always ends with the separator.
        /// </summary>
        public string LitValeur( string nom)
        {
            string s = "";
            foreach (Param p_i in a_par)
            {
                if (p_i.nom_p.Contains(nom))
                {
                           s = s + p_i.ValeurParam + ", ";
                   
                }

            }
             return s;
        }


        public void AfficheParam()
        {
            foreach (Param p_i in a_par)
            {
                p_i.Affiche();
            }

        }
        public int Nb
        {
            get { return a_par.Count; }
        }

        [XmlElement("Param")]
        public Param[] param
        {
            get
            {
                Param[] r = new Param[a_par.Count];
                a_par.CopyTo(r);
                return r;
            }
            set
            {
                if (value != null)
                {
                    a_par.Clear();

                    foreach (Param p_i in value)
                    {
                        a_par.Add(p_i);
                    }

                }
            }


        }

        public bool IsParam
        {
            get
            {
                // An empty list reports no parameters even when a handler is set.
                if (a_par.Count > 0) return true;
                return false;
            }
        }
        public bool IsParamBlock
        {
            get
            {
                // Both a handler and its own flag are needed for true.
                if ((i_param_bloc != null) &&(i_param_bloc.IsParamBlock)) return true;
                return false;

            }
        }

        public TreeNode TreeParam
        {
            get
            {
                // The handler's tree replaces the plain list view entirely.
                if (i_param_bloc != null) return i_param_bloc.TreeParam;
                string s = "Parametre";
                // The label becomes plural only for more than one parameter.
                if (a_par.Count > 1) s = s + "s";
                TreeNode t_n = new TreeNode(s);
                foreach (Param p_i in a_par)
                {
                    t_n.Nodes.Add(p_i.p_string);
                }

                return t_n;
            }
        }

        /// <summary>
        /// Sized by a name count but filled by Type. If the two disagree, the array holds zeros or
        /// the index overflows.
        /// </summary>
        double[] Rpar
        {
            get 
            {
                double [] t_rpar = new double[this.NbTypeParametre("rpar")];
                int i= 0 ;
                foreach (Param p_i in a_par)
                { 
                    if (p_i.Type == type_par.rpar)
                    {
                        // Only parameters typed rpar are copied, in list order, whatever their
                        // names.
                        t_rpar[i] = p_i.rpar;
                        i++;
                    }
                }

                return t_rpar;
            }
        }

        int[] Ipar
        {
            get
            {
                int[] t_ipar = new int[this.NbTypeParametre("ipar")];
                int i = 0;
                foreach (Param p_i in a_par)
                {
                    if (p_i.Type == type_par.ipar)
                    {
                        // Only parameters typed ipar are copied, in list order, filling the array
                        // from index 0.
                        t_ipar[i] = p_i.ipar;
                        i++;
                    }
                }

                return t_ipar;
            }
        }




    }
}
