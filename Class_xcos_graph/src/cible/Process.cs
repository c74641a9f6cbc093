/*
 * Describes one process of a target: a name, a one-letter code, a parameter string, a list of IP
 * strings and a list of ParamCible parameters, each mapped to an XML element. The lists are kept
 * in ArrayLists and passed to the serializer as copied arrays.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;

namespace Class_xcos_graph.cible
{
    public class Process
    {
        private string name;
        private string dcca_param;
        private char code_p;
        private ArrayList a_ip;
        private ArrayList a_param;

        public Process() 
        {
            name = "";
            dcca_param = "";
            // Stays the NUL character until Code is set.
            code_p = '\0';
            a_ip = new ArrayList();
            a_param = new ArrayList();
        }

        [XmlElement("Nom")]
        public string Nom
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

        [XmlElement("Code")]
        public string Code 
        {
            get 
            {
                return code_p.ToString();
            }
            set 
            {
                // Only the first character is stored, so AB reads back as A; an empty string makes
                // the indexer throw.
                code_p = value[0];
            }
        }

        [XmlElement("Param")]
        public string Param
        {
            get
            {
                return dcca_param;
            }
            set
            {
                dcca_param = value;
            }
        }

        [XmlElement("IP")]
        public string[] IpDcca
        {
            get
            {
                string[] t_ip = new string[a_ip.Count];
                a_ip.CopyTo(t_ip);
                return t_ip;
            }
            set
            {
                // Assigning null is ignored; any other array replaces all entries. param_dcca
                // works the same way.
                if (value != null)
                {
                    a_ip.Clear();
                    foreach (string s in value)
                    {
                        a_ip.Add(s);
                    }
                }
            }
        }

        [XmlElement("Parametre")]
        public ParamCible[] param_dcca
        {
            get
            {
                ParamCible[] t_p = new ParamCible[a_param.Count];
                a_param.CopyTo(t_p);
                return t_p;
            }
            set
            {
                if (value != null)
                {
                    a_param.Clear();
                    foreach (ParamCible p in value)
                    {
                        a_param.Add(p);
                    }
                }
            }
        }

        public char code 
        {
            get 
            {
                return code_p;
            }
        }

        /// <summary>
        /// List controls such as ListBox show an item through ToString, so processes appear by
        /// name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    
    }
}
