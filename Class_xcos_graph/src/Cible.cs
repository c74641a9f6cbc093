/*
 * Models one target configuration and turns it into several outputs. It holds the D_CCA name,
 * selected process, sampling period Te, command and measure limits, IO offset, compiler, optional
 * servo or irpi part, and the lists of VariableCible and Process. It is serialized through its
 * public properties. Setting servo or irpi also fixes the mode that later decides which
 * sub-configuration is exported, shown or used for gains. GenereDefineH writes a C header of
 * defines, GenereDCCA writes into an open XML writer, and GenereConf_DCCA writes a standalone CCA
 * file. SauveCurrent and LoadCurrent keep the current choice in current_cible.xml. Variables are
 * looked up by cca name or by correspondent plus direction, and an empty correspondent means the
 * variable is unassigned.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using Class_xcos_graph.consigne;
using System.Globalization;
using Class_xcos_graph.cible;


namespace Class_xcos_graph
{
    /// <summary>
    /// Only the public properties take part in serialization; cons and n_process sit behind
    /// XmlIgnore properties and are not saved with the target.
    /// </summary>
    public  class Cible
    {
        /// <summary>
        /// Set only by the servo and irpi setters, to SERVO or REGUL; GenereDCCA, GenereConf_DCCA,
        /// TreeCibleEdit, CodeProcess and InitGainVC branch on it.
        /// </summary>
        mode_dcca  m_cca ;
        string n_cible;         // nom de la cible
        /// <summary>
        /// Besides being exported, the values D_SYN, D_AXNUM and D_EP660 force the letter returned
        /// by CodeProcess.
        /// </summary>
        string n_dcca ;
        /// <summary>
        /// Name of the selected process, matched against Process.Nom in CodeProcess.
        /// </summary>
        string n_process ;
        ServoMeca s_meca ;
        Irpi s_irpi ;
        public ArrayList l_variable;
        private ArrayList l_process ;
        Compilateur comp;
        /// <summary>
        /// Emitted as MAX_CMD in the generated header; max_mes is only shown in the edit tree.
        /// </summary>
        int max_cmd ;
        int max_mes ;
        /// <summary>
        /// Emitted as DECAL_IO.
        /// </summary>
        int decal ;
        /// <summary>
        /// Sampling period in seconds.
        /// </summary>
        double te ;
        /// <summary>
        /// Setpoint appended to both D_CCA outputs when not null.
        /// </summary>
        InterConsigne cons ;
        private ListParamCible l_pc;


        /// <summary>
        /// No servo and no irpi are set, so the mode stays AUCUN until one of those properties is
        /// assigned.
        /// </summary>
        public Cible()
        {
            s_meca = null ;
            s_irpi = null ;
            m_cca = mode_dcca.AUCUN ;
            n_cible = "";
            n_dcca = "";
            n_process = "";
            max_cmd = 100 ;
            max_mes = 100 ;
            te = 0.01 ;
            decal = 1 ;
            
            l_variable = new ArrayList();

            l_process = new ArrayList();

            comp = new Compilateur();
            l_pc = new ListParamCible();
        }

        /// <summary>
        /// Restores the last saved choice from current_cible.xml in the user's application data
        /// folder; a missing file changes nothing. Only the text of the nom, process and ip
        /// elements is applied; other text, such as Te and the variable entries, is only echoed to
        /// the console. Nom_ip drops its value without a servo, so the servo must already be loaded
        /// for the ip to stick.
        /// </summary>
        public void LoadCurrent(ListCible l_c)
        {
            string s_f = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            s_f = s_f + @"\didalab\d_scil\current_cible.xml";
            if (File.Exists(s_f))
            {
                XmlTextReader r = new XmlTextReader(s_f);
                r.XmlResolver = null;
                string s = "";
                while (r.Read())
                {
                    XmlNodeType n = r.NodeType; // node element value 
                    // Remembers the last element name so that the next text node is assigned to
                    // it.
                    if (n == XmlNodeType.Element)
                        s = r.Name;
                    else
                    {
                        if ((s != "") && (n == XmlNodeType.Text))
                        {
                            switch (s)
                            {
                                case "nom":
                                    this.Nom = r.Value;
                                    break;
                                
                                case "process": 
                                    process_current = r.Value;
                                    break;
                                case "ip":
                                    Nom_ip = r.Value;
                                    break;
                                default:
                                    System.Console.WriteLine("n_element=" + r.Value);
                                    break;

                            }

                            // Cleared so that only the first text node after an element is used.
                            s = "";
                        }
                    }
                }
                r.Close();
            }
        }
        [XmlIgnore]
        public InterConsigne cons_dcca
        {
            get
            {
                return cons;
            }
            set
            {
                cons = value;
            }

        }
        /// <summary>
        /// Writes a standalone file whose CCA root holds Mode, CodeProcess and, in SERVO mode, the
        /// servo IP name, then the setpoint; any file already at n_f is deleted first.
        /// </summary>
        public void GenereConf_DCCA(string n_f, int mode)
        {
            if (File.Exists(n_f)) { File.Delete(n_f); }
            XmlTextWriter w_xml = new XmlTextWriter(n_f, System.Text.Encoding.UTF8);
            w_xml.Formatting = Formatting.Indented;
            //   ecrit l'entete
            w_xml.WriteStartDocument();
            // Indique le noeud principal du document
            w_xml.WriteStartElement("CCA");
            w_xml.WriteStartElement("Mode");
            w_xml.WriteValue(mode);

            w_xml.WriteEndElement();
            w_xml.WriteStartElement("CodeProcess");
            w_xml.WriteString(this.CodeProcess);
            w_xml.WriteEndElement();
            // In SERVO mode s_meca has to be non-null here, since its Nom_ip is read.
            if (m_cca == mode_dcca.SERVO)
            {
                w_xml.WriteStartElement("IP");
                w_xml.WriteString(s_meca.Nom_ip);
                w_xml.WriteEndElement();
            }
            // The setpoint is written inside the CCA root.
            if (cons != null) cons.ExportDcca(w_xml);
            w_xml.WriteEndElement();
            w_xml.WriteEndDocument();
            // permet d'effectuer l'assemblage final du document et de le vider
            w_xml.Close();

        }
        /// <summary>
        /// Saves name, process, IP name, Te and the assigned variables for LoadCurrent; nothing is
        /// written while the target has no name.
        /// </summary>
        public void SauveCurrent()
        {
            if (this.Nom != "")
            {
                string s_f = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                s_f = s_f + @"\didalab\d_scil\current_cible.xml";
                XmlTextWriter w_xml = new XmlTextWriter(s_f, System.Text.Encoding.UTF8);
                w_xml.Formatting = Formatting.Indented;
                w_xml.WriteStartDocument();
                w_xml.WriteStartElement("cible_current");
                w_xml.WriteStartElement("nom");
                w_xml.WriteString(Nom);
                w_xml.WriteEndElement();
                w_xml.WriteStartElement("process");
                w_xml.WriteString (process_current) ;
                w_xml.WriteEndElement();
                w_xml.WriteStartElement("ip");
                w_xml.WriteString(Nom_ip);
                w_xml.WriteEndElement();
                w_xml.WriteStartElement("Te");
                // Uses the installed UI culture, so the decimal separator depends on the machine;
                // 0.01 may come out as 0,01.
                w_xml.WriteString(Convert.ToString(te,System.Globalization.CultureInfo.InstalledUICulture));
                w_xml.WriteEndElement();

                w_xml.WriteStartElement("l_vc");

                foreach (VariableCible v_c in l_variable)
                {

                    // Only variables with a correspondent are saved.
                    if (v_c.n_cor != "")
                    {
                        w_xml.WriteStartElement("VariableCible");

                        w_xml.WriteStartElement("cca");
                        w_xml.WriteString(v_c.cca);
                        w_xml.WriteEndElement();

                        w_xml.WriteStartElement("n_cor");
                        w_xml.WriteString(v_c.n_cor);
                        w_xml.WriteEndElement();

                        w_xml.WriteStartElement("unite");
                        w_xml.WriteString(v_c.Unite);
                        w_xml.WriteEndElement();
                        w_xml.WriteEndElement();
                    }

                }
                w_xml.WriteEndElement();

                w_xml.WriteEndElement();
                w_xml.WriteEndDocument();
                w_xml.Close();

            }
        }

        /// <summary>
        /// Applies the defaults of the parameterless constructor, then sets the name; the variable
        /// list is replaced by a new empty one.
        /// </summary>
        public Cible(string n) : this()
        {
            n_cible = n;
            l_variable = new ArrayList();
        }


        /// <summary>
        /// Writes to the C header the IO defines of each variable in list order, then MAX_CMD,
        /// DECAL_IO and TE.
        /// </summary>
        public void GenereDefineH(StreamWriter sw)
        {
            sw.WriteLine("// define IO vers D_CCA");
            // geneére les adresses des IO
            foreach (VariableCible v_c in l_variable)
            {
                v_c.GenereDefineCible(sw);
            }
            sw.WriteLine();
            sw.WriteLine("#define MAX_CMD  " + max_cmd.ToString());

            sw.WriteLine();
            sw.WriteLine("#define DECAL_IO   " + decal.ToString());
            sw.WriteLine();

            // TE is the period in 16.16 fixed point, rounded to the nearest integer: 0.01 s gives
            // 65536 * 0.01 = 655.36, written as 655.
            int n1 = Convert.ToInt32(65536 * te);
            sw.WriteLine("#define TE  " + n1);
            sw.WriteLine();
        }

        /// <summary>
        /// Writes into an element the caller has already opened, so the caller owns the start and
        /// end of the document. It writes the names, then the servo or irpi part according to the
        /// mode, then Te, the variable list and the setpoint. In mode AUCUN neither
        /// sub-configuration is written.
        /// </summary>
        public void GenereDCCA(XmlTextWriter d_w)
        {



            d_w.WriteStartElement("Cible");
            d_w.WriteString(n_dcca);
            d_w.WriteEndElement();
            d_w.WriteStartElement("Process");
            d_w.WriteString(n_process);
            d_w.WriteEndElement();

            switch (m_cca)
            {
                case mode_dcca.SERVO:
                    servo.GenereDCCA(d_w);
                    break;
                case mode_dcca.REGUL:
                    irpi.GenereDCCA(d_w);
                    break;

            }

            d_w.WriteStartElement("TE");
            // Formatted with the current culture, so the separator follows the machine settings.
            d_w.WriteString(te.ToString());
            d_w.WriteEndElement();

            d_w.WriteStartElement("ListeVariable");

            foreach (VariableCible v_c in l_variable)
            {
                v_c.GenereDCCA(d_w);
            }
            d_w.WriteEndElement();
            if (cons != null) cons.ExportDcca(d_w);
        }



        /// <summary>
        /// Builds the full editing tree: settings, then the servo tree in SERVO mode or the process
        /// list in any other mode, then every variable, the target parameters when present, and the
        /// compiler.
        /// </summary>
        public TreeNode TreeCibleEdit
        {
            get
            {
                TreeNode t_n = new TreeNode(n_cible);
                t_n.ForeColor = Color.Red;
                t_n.Nodes.Add("D_CCA: " + n_dcca);
                TreeNode t_n_te = new TreeNode("Te =" + te.ToString() + " s");
                t_n.Nodes.Add(t_n_te);
                t_n.Nodes.Add("Max cmd=" + max_cmd.ToString());
                t_n.Nodes.Add("Max mes=" + max_mes.ToString());
                switch (m_cca)
                {
                    case mode_dcca.SERVO: t_n.Nodes.Add(servo.TreeServo);
                        break;
                    default:
                        TreeNode t_i = new TreeNode("Process") ;
                        t_i.ForeColor = Color.Blue;
                        foreach (Process p_i in l_process)
                        {
                            t_i.Nodes.Add(p_i.Nom);
                        }
                        t_n.Nodes.Add(t_i);
                        break;
                }
                    TreeNode t_v = new TreeNode("Variables");
                    t_v.ForeColor = Color.Blue;
                    foreach (VariableCible v_c in l_variable)
                    {
                        t_v.Nodes.Add(v_c.TreeVariable);
                    }
                    t_n.Nodes.Add(t_v);

                    if (l_pc.IsParamCible)
                    {
                        t_n.Nodes.Add(l_pc.TreeParamCible);
                    }


                    t_n.Nodes.Add(comp.TreeComp);

                    return t_n;
                }
            }

        /// <summary>
        /// Builds the summary tree: the setpoint if any, Te, the assigned variables and the target
        /// parameters when present. Each variable appears as its cca name with its correspondent
        /// and direction below it.
        /// </summary>
        public TreeNode TreeCible
        {
        get
            {
                TreeNode t_n = new TreeNode(n_cible);
                if (cons != null) t_n.Nodes.Add(cons.Tree);
                TreeNode t_n_te = new TreeNode("Te =" + te.ToString() + " s");
                t_n.Nodes.Add(t_n_te) ;
                TreeNode tt_v ;
                foreach (VariableCible v_x in l_variable)
                {
                    if (v_x.n_cor!="")
                    {
                        tt_v = new TreeNode(v_x.cca);
                    tt_v.Nodes.Add(v_x.n_cor);
                    tt_v.Nodes.Add(v_x.Direction);
                    t_n.Nodes.Add(tt_v);
                    }
                }
                if (l_pc.IsParamCible)
                {
                    t_n.Nodes.Add(l_pc.TreeParamCible);
                }
                return t_n;

            }
        }

        /// <summary>
        /// Sets the correspondent and unit of the first variable whose cca name is n_cca; an
        /// unknown name changes nothing.
        /// </summary>
        public void SetVariable(string n_cca, string n_cor, string unite)
        {
            foreach (VariableCible v_i in l_variable)
            {
                if (v_i.cca == n_cca)
                {
                    v_i.n_cor = n_cor;
                    v_i.Unite = unite;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the first variable with cca name n_cca, or null when none matches.
        /// </summary>
        public VariableCible LitVar(string n_cca)
        {
            VariableCible  v_i = null ; 
            foreach (VariableCible v_c in l_variable)
            {
                if (v_c.cca == n_cca)
                {
                   v_i = v_c ;
                   break ;
                }
            }
            return v_i  ;
        }
        /// <summary>
        /// Unassigns every variable by clearing its correspondent; units are left as they are.
        /// </summary>
        public void InitVariable()
        {
            foreach (VariableCible v_c in l_variable)
            {
                if (v_c.n_cor != "")
                {
                    v_c.n_cor = "";
                }
            }
        }

        /// <summary>
        /// Clears the correspondent of the variables in direction n after the first nb; with nb=0
        /// every one is cleared.
        /// </summary>
        public void SetVariable(string n , int nb)
        {
            // Matches are counted in list order. With nb = 2 and three variables of direction n,
            // only the third is cleared. Each match is logged to the console.
            int i = 0  ;
            foreach (VariableCible v_c in l_variable)
            {
                if (v_c.Direction == n)
                {
                    i++;
                    System.Console.Write(v_c.n_cor + " " + v_c.Direction);
                    if (((i > nb)||(nb == 0)) && (v_c.n_cor != ""))
                    {
                        v_c.n_cor = "";
                        System.Console.WriteLine(" Raz...");
                    }
                    else System.Console.WriteLine();
                }
            }
        }

        /// <summary>
        /// Returns the cca name of the first variable with correspondent n_cor and direction d, or
        /// an empty string.
        /// </summary>
        public  string LitVariable(string n_cor, string d)
        {
            string st = "";
            foreach (VariableCible v_c in l_variable)
            {
                if ((v_c.n_cor == n_cor)&&(v_c.Direction ==d))
                {
                    st = v_c.cca;
                    break;
                }
                    }
                    return st;
        }
        /// <summary>
        /// Same lookup as LitVariable, but returns the variable's Num as text.
        /// </summary>
        public string  LitNumIO(string n_cor, string d)
        {
            string st = "";
            foreach (VariableCible v_c in l_variable)
            {
                if ((v_c.n_cor == n_cor) && (v_c.Direction == d))
                {
                    st = v_c.Num.ToString();
                    break;
                }
            }
            return st;
        }

        /// <summary>
        /// Matches on the correspondent only, whatever the direction; returns an empty string when
        /// none matches.
        /// </summary>
        public string LitUnite (string n_cor)
        {
            string s = "" ;
            foreach (VariableCible v_c in l_variable)
            {
                if (v_c.n_cor  == n_cor)
                {
                    s = v_c.Unite ;
                    break ;
                }
            }
            return s ;
        }

        /// <summary>
        /// Lists, in list order, the cca names of the variables whose Direction equals type; the
        /// array is empty when none match.
        /// </summary>
        public string[] TabVar(string type)
        {
            ArrayList l_v = new ArrayList();
            foreach (VariableCible v_i in l_variable)
            {
                if (v_i.Direction == type)
                {
                    l_v.Add(v_i.cca);
                }
            }
            string[] t = new string[l_v.Count];
            l_v.CopyTo(t);
            return t;

        }

        /// <summary>
        /// Returns the t_unite array of the first variable named n_cca, or null when none matches.
        /// </summary>
        public string[] TabUnite(string n_cca)
        {
            foreach (VariableCible v_c in l_variable)
            {
                if (v_c.cca == n_cca)
                {
                    return v_c.t_unite;
                }
            }
            return null;


        }

        public void AjouteVar(ListView lv)
        {
            foreach (VariableCible v_i in l_variable)
            {
                lv.Items.Add(v_i.l_view_i);
            }
        }


        /// <summary>
        /// Looks up in l_comp the compiler for this target's card and passes it to the target's own
        /// compiler for setup.
        /// </summary>
        public void ConfCompilateur(ListCompilateur l_comp)
        {
            Compilateur c_c = l_comp.Recherche(comp.Carte, ListCompilateur.TypeRecheche.Carte);
            comp.InitCibleCompilateur(c_c);

        }


        [XmlElement("Nom")]
        public string Nom
        {
            get { return n_cible; }
            set { n_cible = value; }
        }

        [XmlElement("D_CCA")]
        public string D_CCA
        {
            get { return n_dcca; }
            set { n_dcca = value; }
        }

        [XmlElement("MaxCmd")]
        public int MaxCmd
        {
            get { return max_cmd; }
            set { max_cmd = value; }
        }

        [XmlElement("MaxMesure")]
        public int MaxMes
        {
            get { return max_mes; }
            set { max_mes = value; }
        }
        [XmlElement("Periode_Echantillonnage")]
        public double Periode_Echant
        {
            get { return te; }
            set { te = value; }
        }

        [XmlElement("Compilateur")]
        public Compilateur CompC
        {
            get { return comp; }
            set { comp = value; }
        }

        /// <summary>
        /// Assigning a servo, including during XML deserialization, switches the mode to SERVO;
        /// whichever of servo and irpi is assigned last decides the mode.
        /// </summary>
        [XmlElement("ServoMeca")]
        public ServoMeca servo
        {
            get { return s_meca; }
            set
            {
                m_cca = mode_dcca.SERVO;
                s_meca = value;

            }
        }
        /// <summary>
        /// Assigning an irpi switches the mode to REGUL.
        /// </summary>
        [XmlElement("Irpi")]
        public Irpi irpi
        {
            get { return s_irpi; }
            set
            {
                m_cca = mode_dcca.REGUL;
                s_irpi = value;

            }
        }


        [XmlElement("ListParamCible")]
        public ListParamCible  list_param_cible
        {
            get { return l_pc; }
            set { l_pc = value; }
        }

      
        /// <summary>
        /// The getter returns the list copied into an array; the setter replaces the list contents
        /// and ignores null.
        /// </summary>
        [XmlElement("Process")]
        public Process[] LProcess
        {
            get
            {
                Process[] lp = new Process[l_process.Count];
                l_process.CopyTo(lp);
                return lp;
            }
            set
            {
                if (value != null)
                {
                    l_process.Clear();
                    foreach (Process p_i in value)
                    {
                        l_process.Add(p_i);
                    }
                }
            }
        }

        /// <summary>
        /// Same copy-out and replace-in scheme as LProcess, applied to the VarCible elements.
        /// </summary>
        [XmlElement("VarCible")]
        public VariableCible[] v_cible
        {
            get
            {
                VariableCible[] v_c = new VariableCible[l_variable.Count];
                l_variable.CopyTo(v_c);
                return v_c;
            }
            set
            {
                if (value != null)
                {
                    l_variable.Clear();
                  
                    foreach (VariableCible v_c in value)
                    {
                        l_variable.Add(v_c);
                    }

                }
            }
        }

        [XmlElement("DecalIO")]
        public int DecalIO
        {
            get { return decal; }
            set { decal = value; }
        }


        /// <summary>
        /// Text of each process from its ToString, in list order.
        /// </summary>
        [XmlIgnore]
        public string[] liste_process
        {
            get
            {
                ArrayList l_p = new ArrayList();
                foreach (Process p_s in l_process)
                {
                    l_p.Add(p_s.ToString());
                }
                string[] t = new string[l_process.Count];
                l_p.CopyTo(t);
                return t;

            }
        }

        /// <summary>
        /// IP list of the servo, or null when there is no servo.
        /// </summary>
        [XmlIgnore]
        public string[] IP
        {
            get
            {
                if (servo != null) return servo.IP;
                return null;
            }
        }


        [XmlIgnore]
        public string  process_current
        {
            get
            {
                return n_process;
            }
            set
            {
                n_process = value;
            }
        }



        /// <summary>
        /// In REGUL mode with a selected process, the result starts as the Code of the process with
        /// that name. A D_CCA name of D_SYN, D_AXNUM or D_EP660 then overrides it with one letter;
        /// D_AXNUM gives X whatever the process. When neither case applies, the result is an empty
        /// string.
        /// </summary>
        public string CodeProcess
        {
            get
            {
                string s_c = "";
                if ((this.m_cca == mode_dcca.REGUL)&&(n_process.Length >0))
                {
                    foreach (Process pr_i in l_process)
                    {
                        if (this.n_process == pr_i.Nom)
                        {
                            s_c = pr_i.Code;
                            break;
                        }
                    }
                }
                    switch (n_dcca)
                {
                    case "D_SYN": s_c = "S"; break;
                    case "D_AXNUM": s_c = "X"; break;
                    case "D_EP660": s_c = "O"; break;

                }
                return s_c;
            }


        }
        /// <summary>
        /// Reads and writes the servo's IP name; without a servo the getter returns an empty string
        /// and the setter does nothing.
        /// </summary>
        [XmlIgnore]
        public string  Nom_ip
        {
            get
            {
                if (servo != null) return servo.Nom_ip;
                return "";
            }
            set
            {
                if (servo != null) servo.Nom_ip = value;
            }
        }

        /// <summary>
        /// Sets the gain of each assigned IN_f variable, following the mode: the servo supplies it
        /// from the unit and the compiler's card, the irpi from the variable itself. Nothing
        /// happens when neither a servo nor an irpi is set.
        /// </summary>
        public void InitGainVC()
        {
            if ((this.servo != null) || (this.irpi != null))
            {
                foreach (VariableCible v_i in l_variable)
                {
                    if ((v_i.n_cor != "") && (v_i.Direction == "IN_f"))
                    {
                        switch (this.m_cca)
                        {
                            case mode_dcca.SERVO: v_i.Gain = this.servo.LitGainUnite(v_i.Unite, this.comp.Carte); break;

                            case mode_dcca.REGUL: v_i.Gain = this.irpi.LitGainUnite(v_i); break;
                            default: v_i.Gain = 1; break;
                        }
                        
                        

                    }
                }
            }

        }
        
    }
}
