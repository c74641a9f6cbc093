/*
 * Describes one target variable: its name n_cca, its alias cor, direction, C type, a list of units
 * and the unit in use. It writes the variable as a #define line and as DCCA XML, and maps
 * direction and type to and from XmlSerializer strings. It also multiplies the alias by the chosen
 * unit's gain inside expressions. The unit list must be loaded before the Unite setter, which can
 * only pick a unit from that list.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;


namespace Class_xcos_graph
{
	/// <summary>
	/// Description résumée de VariableCible.
	/// </summary>
    public class VariableCible
	{
		string n_cca ;
		string cor;
		DirectionVar d_var;
		TypeVar t_var;
   	    private ArrayList l_unite;
        private Unite v_unite;
        /// <summary>
        /// Number written to the num element and serialized under num. It starts at 0.
        /// </summary>
        private int num;

		public VariableCible()
		{
            num = 0;
            n_cca = "";
            cor = "";
			// The first unit is a separate object named "inc". It stays in use until the Unite
			// setter finds a matching name.
			v_unite = new Unite ();
			v_unite.Nom = "inc";
			d_var = DirectionVar.NonDef;
			t_var = TypeVar.VOID;
            l_unite = new ArrayList();
		}

		/// <summary>
		/// permet la dclaration d'une variable dans le fichier "Manuelle"
		/// </summary>
		/// <param name="sw"></param>
		public void GenereDefineCible (StreamWriter sw)
		{
            // Writes nothing unless both the alias and the name are set and the name is not "Te".
            // For example, cor "vit" with n_cca "V1" writes "#define vit V1".
            if (cor != "" && n_cca != "" && n_cca != "Te")
            {
                sw.WriteLine("#define " + cor + " " + n_cca);
            }
		}

		/// <summary>
		/// permet la dclaration d'une variable dans le fichier "DCCA"
		/// </summary>
		/// <param name="sw"></param>
		public void GenereDCCA (XmlTextWriter d_w)
		{
			// With an empty alias nothing is written. Otherwise a Variable element gets nom, num,
			// cca, type and unite children, in that order.
			if (cor != "")
			{
				d_w.WriteStartElement ("Variable");
				d_w.WriteStartElement ("nom");
				d_w.WriteString (cor);
				d_w.WriteEndElement ();
                d_w.WriteStartElement("num");
                d_w.WriteValue(num);
                d_w.WriteEndElement();
                d_w.WriteStartElement("cca");
				d_w.WriteString (n_cca);
				d_w.WriteEndElement ();
				d_w.WriteStartElement ("type");
				d_w.WriteString (T_Var);
				d_w.WriteEndElement ();
				d_w.WriteStartElement ("unite");
				d_w.WriteString (v_unite.Nom);
				d_w.WriteEndElement ();
				d_w.WriteEndElement();
			}
		}

		#region Class CALLEZA xml

		[XmlElement ("direction")]
		public string Direction
		{
			get
			{
				string str = "";
				// NonDef gives an empty string.
				switch ( d_var )
				{
					case DirectionVar.input :
						str = "IN_f";
						break;
					case DirectionVar.output :
						str = "OUT_f";
						break;
					case DirectionVar.inpute :
						str = "EVIN";
						break;
					case DirectionVar.outpute :
						str = "EVOUT";
						break;
				}
				return str;
			}
			set
			{
				// Any unknown string, including null, gives NonDef.
				switch ( value )
				{
					case "IN_f" :
						d_var = DirectionVar.input;
						break;
					case "OUT_f" :
						d_var = DirectionVar.output;
						break;
					case "EVIN" :
						d_var = DirectionVar.inpute;
						break;
					case "EVOUT" :
						d_var = DirectionVar.outpute;
						break;
					default :
						d_var = DirectionVar.NonDef;
						break;
				}
			}
		}

		[XmlElement ("type")]
		public string T_Var
		{
			get
			{
				string str = "";
				switch ( t_var )
				{
					case TypeVar.BOOL :
						str = "bool";
						break;
					case TypeVar.VOID :
						str = "void";
						break;
					case TypeVar.CHAR :
						str = "char";
						break;
					case TypeVar.UCHAR :
						str = "unsigned char";
						break;
					case TypeVar.SHORT :
						str = "short";
						break;
					case TypeVar.USHORT :
						str = "unsigned short";
						break;
					case TypeVar.INT :
						str = "int";
						break;
					case TypeVar.UINT :
						str = "unsigned int";
						break;
				}
				return str;
			}

			set
			{
				// An unknown string leaves the current type unchanged, unlike Direction.
				switch ( value )
				{
					case "bool" :
						t_var = TypeVar.BOOL;
						break;
					case "void" :
						t_var = TypeVar.VOID;
						break;
					case "char" :
						t_var = TypeVar.CHAR;
						break;
					case "unsigned char" :
						t_var = TypeVar.UCHAR;
						break;
					case "short" :
						t_var = TypeVar.SHORT;
						break;
					case "unsigned short" :
						t_var = TypeVar.USHORT;
						break;
					case "int" :
						t_var = TypeVar.INT;
						break;
					case "unsigned int" :
						t_var = TypeVar.UINT;
						break;
				}
			}
		}

		[XmlElement ("Nom_d_cca")]
		public string cca
		{
			get
			{
				return n_cca;
			}

			set
			{
				n_cca = value;

			}
		}

		/// <summary>
		/// The getter returns a copy. The setter replaces the list but leaves the unit in use
		/// unchanged, and a null value is ignored.
		/// </summary>
		[XmlElement ("Unite")]
        public Unite[] unite
        {
            get
            {
                Unite[] tunit = new Unite[l_unite.Count];
                l_unite.CopyTo(tunit);
                return tunit;

            }
            set
            {
                if (value != null)
                {
                    l_unite.Clear();
                    foreach (Unite u in value)
                    {
                        l_unite.Add(u);
                    }
                }
            }
        }

		[XmlElement ("num")]
		public int Num
		{
			get
			{
				return num;
			}
			set
			{
				num = value;
			}
		}


		[XmlIgnore ()]
		public string n_cor
		{
			get
			{
				return cor;
			}

			set
			{
                cor = value;
 			}
		}


		/// <summary>
		/// Picks the first unit in l_unite whose name matches. If there is no match, or the value
		/// is null, the current unit stays.
		/// </summary>
		[XmlIgnore ()]
		public string Unite
		{
			get
			{
				return v_unite.Nom;
			}
			set
			{
                if (value != null)
                {
                    foreach (Unite u in l_unite)
                    {
                        if (u.Nom == value)
                        {
                            v_unite = u;
                            break;
                        }
                    }
                }
			}
		}

		[XmlIgnore ()]
		public string gain
		{
			get
            {
                // Hides a gain of exactly "1" by returning an empty string. Any other text is
                // returned as it is.
                if (v_unite.Gain != "1")
                    return (v_unite.Gain);
                else
                    return ("");
			}
		}

		/// <summary>
		/// Reads and writes the numeric gain of the unit in use, not of the list.
		/// </summary>
		[XmlIgnore ()]
		public float Gain
		{
			get
			{
				return v_unite.gain;
			}
			set
			{
				v_unite.gain = value;
			}
		}

		public ListViewItem l_view_i
		{
			get
			{
				// Makes a two-column list row: the name, then its direction string.
				ListViewItem lvi = new ListViewItem (n_cca);
				lvi.SubItems.Add(Direction);
				return (lvi);
			}
		}

        /// <summary>
        /// Unit names in the same order as l_unite.
        /// </summary>
        public string[] t_unite
        {
            get
            {
                ArrayList at_unite = new ArrayList();
                foreach (Unite u in l_unite)
                {
                    at_unite.Add(u.Nom);
                }
                string[] t_unite = new string[at_unite.Count];
                at_unite.CopyTo(t_unite);
                return t_unite;
            }
        }
		#endregion

		/// <summary>
		/// Permet de modifier l'expression pour tenir compte du gain!
		/// </summary>
		/// <param name="s_in"></param>
		/// <returns></returns>
		public string GainVariable (string s_in)
		{
			string res = s_in;
			// Only the name as a whole word is replaced; for example with cor "x" and gain 2,
			// "x+xa" becomes "x*2+xa".
			if (s_in.Contains( this.cor))
			{
				// The text stays the same when it does not contain the alias or when the gain is
				// 1.
				if (v_unite.gain != 1)
				{
					string cv = this.cor + "*" + v_unite.gain.ToString(System.Globalization.CultureInfo.InvariantCulture) ;
					res = System.Text.RegularExpressions.Regex.Replace(s_in, @"\b" + System.Text.RegularExpressions.Regex.Escape(this.cor) + @"\b", cv);
				}
			}
			return res;
		}

		/// <summary>
		/// Donner le gain en fonction de l'unité
		/// </summary>
		/// <param name="n_g">nom de l'unité </param>
		/// <param name="v_g">correspond au gain</param>
		public void SetGainUnite (string n_g, float v_g)
		{
			// Passes the unit name and gain straight to the unit in use.
			v_unite.SetGain(n_g, v_g);
		}

		public TreeNode TreeVariable
		{
			get
			{
				// Inputs are dark green, outputs dark blue, and all other directions gray. A Unité
				// subtree is added only when the unit list is not empty.
				TreeNode tn = new TreeNode(n_cca);
				switch ( d_var )
				{
					case DirectionVar.input :
						tn.ForeColor = System.Drawing.Color.DarkGreen;
						break;
					case DirectionVar.output :
						tn.ForeColor = System.Drawing.Color.DarkBlue;
						break;
					default :
						tn.ForeColor = System.Drawing.Color.Gray;
						break;
				}
				tn.Nodes.Add(Direction);
				tn.Nodes.Add("Type : " + T_Var);
				if (l_unite.Count > 0)
				{
					TreeNode tnr = new TreeNode ("Unité");
                    foreach (Unite u in l_unite)
                    {
                        tnr.Nodes.Add(u.Nom + " (" + u.Gain + ")");
                    }
					tn.Nodes.Add(tnr);
				}
				return tn;
			}
		}
	}
}
