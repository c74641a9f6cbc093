using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace D_CCA_Eval
{
	/// <summary>
	/// A document file, relative to the program's folder, opened with the system's viewer.
	/// </summary>
	public class Document
	{
		private string nom;
		private string fichier;

		public Document()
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

		public TreeNode Tree
		{
			get
			{
				TreeNode nv=new TreeNode(nom);
				nv.Tag=this;
				return nv;
			}
		}

		/// <summary>
		/// False when the file is missing or no viewer opens it. The viewer is the shell's on
		/// Windows, xdg-open elsewhere.
		/// </summary>
		public Boolean Show()
		{
			string ch=Path.Combine(Application.StartupPath,fichier);
			if (!File.Exists(ch)) return false;
			try
			{
				if (Environment.OSVersion.Platform==PlatformID.Unix)
					Process.Start(new ProcessStartInfo("xdg-open","\""+ch+"\"") { UseShellExecute=false });
				else
					Process.Start(ch);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
