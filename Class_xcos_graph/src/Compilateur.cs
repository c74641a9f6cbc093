/*
 * Describes a cross compiler for one board and turns its settings into command-line pieces and
 * generated C text. Properties mapped to XML elements carry the settings. The Carte setter picks
 * the compiler type t_c, which then selects the headers that AjouteIncludeh writes and the output
 * suffix from ext_link. Path strings are built by plain concatenation of path, rep_gcc and the
 * names, so the stored parts must already carry their own separators. InitCibleCompilateur fills a
 * target's compiler from a shared one, and Lib assembles the linker arguments from the script, the
 * link objects and the library folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;

namespace Class_xcos_graph
{
    public class Compilateur
    {
        /// <summary>
        /// This object belongs to this compiler; InitCibleCompilateur copies cmd and option into it
        /// field by field instead of sharing the other compiler's object.
        /// </summary>
        private ObjCopy objcopy;

        private string s_module;
        private string s_linklib;
        private string name;
        private string n_exe;
        private string o_compile;
        private string o_link;
        private string i_cible;
        private string r_carte;
        private string path;
        private string rep_gcc;
        private string s_script;
        private string s_section;

        /// <summary>
        /// These three lists hold strings only and are exposed as copied arrays through liste_link,
        /// repertoire_gcc and lib.
        /// </summary>
        private ArrayList a_link;
        private ArrayList a_rep_gcc;
        private ArrayList a_lib;

        /// <summary>
        /// Starts as NULL and changes only when Carte receives a known board name.
        /// </summary>
        private type_comp t_c;

        public Compilateur()
        {
            t_c = type_comp.NULL;
            objcopy = new ObjCopy();
            name = "";
            n_exe = "";
            r_carte = "";
            o_compile = "";
            o_link = "";
            i_cible = "";
            path = "";
            rep_gcc = "";
            s_script = "";
            s_linklib = "";
            s_module = "";
            s_section = "";
            a_link = new ArrayList();
            a_rep_gcc = new ArrayList();
            a_lib = new ArrayList();
        }

        /// <summary>
        /// Writes the include block of a generated C file: a comment naming the board, the common
        /// data header, two register headers only for the M68KGCC type, the user header, and then
        /// the target include after a blank line when one is set. With type NULL or MBGCC no
        /// register headers are written.
        /// </summary>
        public void AjouteIncludeh(StreamWriter sw) 
        {
            sw.WriteLine("// bibliothèque " + r_carte);
            sw.WriteLine("#include \"Structures_donnees.h\"");
            switch (t_c) 
            {
                case type_comp.M68KGCC :
                    sw.WriteLine("#include \"EID210_reg.h\"");
                    sw.WriteLine("#include \"Cpu_reg.h\"");
                    break;
                case type_comp.MBGCC :
                    break;
            }
            sw.WriteLine("#include \"correct_user.h\"");
            if (i_cible != "") 
            {
                sw.WriteLine();
                sw.WriteLine("#include \"" + i_cible + "\"");
            }
        }

        /// <summary>
        /// Writes nothing when path is empty, so a compiler without an install path leaves no
        /// Compilateur element in the saved configuration.
        /// </summary>
        public void SauveConf(XmlTextWriter x_tw) 
        {
            if (path != "") 
            {
                x_tw.WriteStartElement("Compilateur");
                x_tw.WriteStartElement("Name");
                x_tw.WriteString(name);
                x_tw.WriteEndElement();
                x_tw.WriteStartElement("Path");
                x_tw.WriteString(path);
                x_tw.WriteEndElement();
                x_tw.WriteEndElement();
            }
        }

        public void LoadConf(XmlTextReader x_tw) 
        {
        }

        /// <summary>
        /// Takes the install path, gcc folders, library folders, script and objcopy settings from c
        /// unconditionally, but takes the compile and link options only when this compiler has none
        /// yet, so options already set here win. A null c leaves everything unchanged. The array
        /// properties copy the lists, so the two compilers share no list.
        /// </summary>
        public void InitCibleCompilateur(Compilateur c) 
        {
            if (c != null) 
            {
                Path = c.Path;
                if (o_compile == "") 
                {
                    o_compile = c.c_option;
                }
                if (l_option == "") 
                {
                    l_option = c.l_option;
                }
                repertoire_gcc = c.repertoire_gcc;
                PathGcc = c.PathGcc;
                lib = c.lib;
                s_script = c.s_script;
                objcopy.cmd = c.objcopy.cmd;
                objcopy.option = c.objcopy.option;
            }
        }

        [XmlElement("Name")]
        public string Name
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

        [XmlElement("Carte")]
        public string Carte
        {
            get
            {
                return r_carte;
            }
            set
            {
                r_carte = value;
                // EID210 selects M68KGCC and EID510 selects MBGCC; any other name is stored but
                // keeps the previous type, which is NULL after construction.
                switch (r_carte) 
                {
                    case "EID210":
                        t_c = type_comp.M68KGCC;
                        break;
                    case "EID510":
                        t_c = type_comp.MBGCC;
                        break;
                }
            }
        }

         [XmlElement("Path")]
        public string Path
        {
            get 
            {
                return path;
            }
            set 
            {
                path = value;
            }
        }

        [XmlElement("Nom")]
        public string Nom
        {
            get 
            {
                return n_exe;
            }
            set 
            {
                n_exe = value;
            }
        }

        [XmlElement("Section")]
        public string Section
        {
            get 
            {
                return s_section;
            }
            set 
            {
                s_section = value;
            }
        }

        [XmlElement("linklib")]
        public string linklib
        {
            get 
            {
                return s_linklib;
            }
            set 
            {
                s_linklib = value;
            }
        }

        [XmlElement("c_option")]
        public string c_option
        {
            get
            {
                return o_compile;
            }
            set
            {
                o_compile = value;
            }
        }

        [XmlElement("l_option")]
        public string l_option
        {
            get
            {
                return o_link;
            }
            set
            {
                o_link = value;
            }
        }

        [XmlElement("script")]
        public string script
        {
            get
            {
                return s_script;
            }
            set
            {
                s_script = value;
            }
        }

        [XmlElement("include")]
        public string include
        {
            get
            {
                return i_cible;
            }
            set
            {
                i_cible = value;
            }
        }

        [XmlElement("PathGcc")]
        public string PathGcc
        {
            get
            {
                return rep_gcc;
            }
            set
            {
                rep_gcc = value;
            }
        }

        [XmlElement("Module")]
        public string Module
        {
            get
            {
                return s_module;
            }
            set 
            {
                s_module = value;
            }
        }

        /// <summary>
        /// Each array property returns a fresh copy of its list; assigning null is ignored and any
        /// other array replaces the whole list.
        /// </summary>
        [XmlElement("Repertoire_gcc")]
        public string[] repertoire_gcc
        {
            get
            {
                string[] t_s = new string[a_rep_gcc.Count];
                a_rep_gcc.CopyTo(t_s);
                return t_s;
            }
            set
            {
                if (value != null)
                {
                    a_rep_gcc.Clear();
                    foreach (string s in value)
                    {
                        a_rep_gcc.Add(s);
                    }
                }
            }
        }

        [XmlElement("link")]
        public string[] liste_link
        {
            get
            {
                string[] t_s = new string[a_link.Count];
                a_link.CopyTo(t_s);
                return t_s;
            }
            set
            {
                if (value != null)
                {
                    a_link.Clear();
                    foreach (string s in value)
                    {
                        a_link.Add(s);
                    }
                }
            }
        }

        [XmlElement("lib")]
        public string[] lib
        {
            get
            {
                string[] t_s = new string[a_lib.Count];
                a_lib.CopyTo(t_s);
                return t_s;
            }
            set
            {
                if (value != null)
                {
                    a_lib.Clear();
                    foreach (string s in value)
                    {
                        a_lib.Add(s);
                    }

                }
            }
        }

        [XmlElement("ObjCopy")]
        public ObjCopy obj
        {
            get 
            {
                return objcopy;
            }
            set 
            {
                objcopy = value;
            }
        }

        [XmlIgnore]
        public string gcc
        {
            // Joins rep_gcc and name with no separator and without path.
            get
            {
                return rep_gcc + name;
            }
        }

        [XmlIgnore]
        public string SectionVariable
        {
            // Yields a GCC section attribute with a leading space, ready to append after a
            // variable declaration: for s_section .ram it gives __attribute__((section(".ram"))),
            // and for an empty section it gives an empty string.
            get 
            {
                if (s_section.Length > 0) 
                {
                    return " __attribute__((section(\"" + s_section + "\")))";
                }
                else
                {
                    return "";
                }
            }
        }

        [XmlIgnore]
        public string var_path
        {
            // Builds a semicolon-separated list with path put before each gcc folder: path C:\t\
            // and folders bin, lib give C:\t\bin;C:\t\lib. With no folders the result is an empty
            // string.
            get
            {
                string s = "";
                foreach (string ss in a_rep_gcc)
                {
                    if (s == "")
                    {
                        s = path + ss;
                    }
                    else
                    {
                        s  =  s + ";" + path + ss;
                    }
                }
                return s;
            }
        }

        [XmlIgnore]
        public string GCCPath
        {
            // No separator is inserted between path and rep_gcc, so path C:\t\, rep_gcc bin and
            // n_exe cc give C:\t\bin\cc.exe.
            get
            {
                return path + rep_gcc + "\\" + n_exe + ".exe";
            }
        }

        [XmlIgnore]
        public string ext_link
        {
            // M68KGCC links to _scil.abs, MBGCC to _scil.elf, and any other type falls back to
            // _scil.txt.
            get
            {
                switch (t_c)
                {
                    case type_comp.M68KGCC :
                        return "_scil.abs";
                    case type_comp.MBGCC :
                        return "_scil.elf";
                }
                return "_scil.txt";
            }
        }

        public type_comp T_Comp 
        {
            get 
            {
                return t_c;
            }
        }

        [XmlIgnore]
        public string ObjCopy
        {
            // Returns an empty string while objcopy is disabled; otherwise the command path is
            // built under path and rep_gcc in the same way as GCCPath.
            get 
            {
                string s_r = "";
                if (objcopy.Enable) 
                {
                    s_r = path + rep_gcc + "\\" + objcopy.cmd;
                }
                return s_r;
            }
        }

        [XmlIgnore]
        public string ObjCopyOption
        {
            get 
            {
                return objcopy.option;
            }
        }

        /// <summary>
        /// Builds the linker argument string in this order: link options, -T with the script under
        /// path_lib\Carte, each link object quoted, -L for each library folder, then linklib. With
        /// o_link -nostdlib, path_lib L, Carte EID210, script s.ld, one object a.o, no module, one
        /// library folder x and linklib -lm, the result is -nostdlib -T"L\EID210\s.ld"
        /// "L\EID210\a.o" -L"L\EID210\x"  -lm.
        /// </summary>
        public string Lib(string path_lib) 
        {
            string s_f;
            s_f = o_link + " -T\"" + path_lib + "\\" + Carte +  "\\" + s_script + "\" ";
            foreach (string s in a_link) 
            {

                // When a module is set, link objects are taken from its subfolder under the board
                // folder instead of from the board folder itself.
                if (s_module == "")
                {
                    s_f = s_f + " \"" + path_lib + "\\" + Carte + "\\" + s + "\"";
                }
                else 
                {
                    s_f = s_f + " \"" + path_lib + "\\" + Carte + "\\" + s_module + "\\" + s + "\"";
                }
            }
            foreach (string s in a_lib)
            {
                s_f = s_f + " -L\"" + path_lib + "\\" + Carte + "\\" + s + "\" ";
            }
            if (s_linklib != "") 
            {
                s_f = s_f + " " + s_linklib;
            }
            return s_f;
        }

        /// <summary>
        /// Prints the name, the board and the var_path list to the console.
        /// </summary>
        public void Affiche() 
        {
            Console.WriteLine("nom = " + name + ", carte = " + Carte + " v_p=" + var_path);
        }

        public TreeNode TreeComp
        {
            get 
            {
                TreeNode tn = new TreeNode("Compilateur");
                tn.ForeColor = Color.Blue;
                tn.Nodes.Add("Nom: " + n_exe);
                tn.Nodes.Add("Carte: " + r_carte);
                // The root node is blue and holds the executable name and the board; module and
                // section appear only when they are non-empty.
                if (s_module.Length > 0) 
                {
                    tn.Nodes.Add("Module: " + s_module);
                }
                if (s_section.Length > 0) 
                {
                    tn.Nodes.Add("Section variable: " + s_section);
                }
                return tn;
            }
        }
    }
}
