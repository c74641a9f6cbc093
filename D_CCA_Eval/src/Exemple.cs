using System;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace D_CCA_Eval
{
	/// <summary>
	/// An example file of the Exemples folder, opened by its parent software.
	/// </summary>
	public class Exemple
	{
		private string nom;
		private string fichier;

		public Exemple()
		{
			nom="";
			fichier="";
		}

		[XmlElement("Nom")]
		public string Nom
		{
			get { return nom;}
			set { nom=value;}
		}

		[XmlElement("Fichier")]
		public string Fichier
		{
			get { return fichier;}
			set { fichier=value;}
		}

		public TreeNode TreeExemple
		{
			get
			{
				TreeNode nv=new TreeNode(nom);
				nv.Tag=this;
				return nv;
			}
		}
	}
}
