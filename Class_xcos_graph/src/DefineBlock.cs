/*
 * Parses a #define line into a macro name, a value and a trailing reference after //. It renames
 * the macro for a given block by replacing BLK in its name.
 */
using System;
using System.Xml.Serialization;

namespace Class_xcos_graph
{
    public class DefineBlock : SectionBock
    {
        private string s_define;
        private string s_def_b;
        private string s_valeur;
        private string s_refparam;

        public DefineBlock(string s) 
        {
            s_define = "";
            s_def_b = "";
            s_valeur = "";
            s_refparam = "";
            DecoupeLigneC dl = new DecoupeLigneC(s);
            Init(dl);
        }

        public DefineBlock(DecoupeLigneC dl) 
        {
            s_define = "";
            s_def_b = "";
            s_valeur = "";
            s_refparam = "";
            Init(dl);
        }

        /// <summary>
        /// Steps through states: wait for #define, take the next word as the name, take value words
        /// until //, then take the reference. For #define BLK_GAIN 2.5 // k this gives name
        /// BLK_GAIN, value 2.5 and reference k. States 2 and 3 keep only the last word, so a value
        /// of several words keeps its last one.
        /// </summary>
        public void Init(DecoupeLigneC dl) 
        {
            int i = 0;
            foreach (string s in dl.t_mot) 
            {
                switch (i) 
                {
                    case 0:
                        if(s== "#define")
                        {
                            i++;
                        }
                        break;
                    case 1:
                        s_define = s;
                        s_def_b = s;
                        i++;
                        break;
                    case 2:
                        if (s == "//")
                        {
                            i++;
                        }
                        else 
                        {
                            s_valeur = s;
                        }
                        break;
                    case 3:
                        s_refparam = s;
                        break;
                }
            }
        }

        /// <summary>
        /// For n_b B3 the name BLK_GAIN becomes B3_GAIN; Ligne and ReplaceDefine then use the new
        /// name.
        /// </summary>
        public void SetNameBlock(string n_b) 
        {
            s_def_b = s_define.Replace("BLK", n_b);
        }

        /// <summary>
        /// Before SetNameBlock both names are equal, so the line comes back unchanged.
        /// </summary>
        public string ReplaceDefine(string l) 
        {
            return l.Replace(s_define, s_def_b);
        }

        public bool IsDefValeur
        {
            get 
            {
                if (s_valeur.Length > 0) 
                {
                    return true;
                }
                return false;
            }
        }

        public string def_b
        {
            get 
            {
                return s_def_b;
            }
        }

        public string RefParam
        {
            get 
            {
                return s_refparam;
            }
        }

        public string define
        {
            get
            {
                return s_define;
            }
        }

        /// <summary>
        /// Rebuilds the line with the renamed macro and leaves out the reference comment.
        /// </summary>
        public string Ligne
        {
            get 
            {
                return "#define " + s_def_b + " " + s_valeur;
            }
        }

        public string valeur
        {
            get
            {
                return s_valeur;
            }
            set
            {
                s_valeur = value;
            }
        }

        public string nom_section
        {
            get
            {
                return "DEFINE";
            }
        }
    }
}
