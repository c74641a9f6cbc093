using System;
using System.Collections;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace D_CCA_Eval
{
	/// <summary>
	/// A program to start, of type DCCA or D_SCIL, with its own examples.
	/// </summary>
	public class Logiciel
	{
		private string nom;
		private string fichier;
		private string type;
		private ArrayList a_exemple;

		public Logiciel()
		{
			nom="";
			fichier="";
			type="";
			a_exemple=new ArrayList();
		}

		[XmlElement("Nom")]
		public string Nom
		{
			get { return nom;}
			set { nom=value;}
		}

		/// <summary>
		/// The program, by its path or by a name found on the PATH.
		/// </summary>
		[XmlElement("Fichier")]
		public string Fichier
		{
			get { return fichier;}
			set { fichier=value;}
		}

		[XmlElement("Type")]
		public string Type
		{
			get { return type;}
			set { type=value;}
		}

		[XmlElement("Exemple")]
		public Exemple[] t_exemple
		{
			get
			{
				Exemple[] e=new Exemple[a_exemple.Count];
				a_exemple.CopyTo(e);
				return e;
			}
			set
			{
				if (value!=null)
				{
					a_exemple.Clear();
					foreach(Exemple ex in value)
						a_exemple.Add(ex);
				}
			}
		}

		public Boolean IsDcca
		{
			get { return type=="DCCA";}
		}

		public Boolean IsD_scil
		{
			get { return type=="D_SCIL";}
		}

		public TreeNode TreeLogiciel
		{
			get
			{
				TreeNode nv=new TreeNode(nom);
				nv.Tag=this;
				foreach(Exemple ex in a_exemple)
					nv.Nodes.Add(ex.TreeExemple);
				return nv;
			}
		}

		/// <summary>
		/// Starts the program with arg, quoted; false when it can't be started.
		/// </summary>
		public Boolean Execute(string arg)
		{
			try
			{
				ProcessStartInfo psi=new ProcessStartInfo(fichier,arg=="" ? "" : "\""+arg+"\"");
				psi.UseShellExecute=false;
				Process.Start(psi);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
