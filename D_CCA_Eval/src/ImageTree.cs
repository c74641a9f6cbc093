using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace D_CCA_Eval
{
	/// <summary>
	/// A picture file, relative to the program's folder: an icon of the folder tree.
	/// </summary>
	public class ImageTree
	{
		private string fichier;

		public ImageTree()
		{
			fichier="";
		}

		[XmlElement("Fichier")]
		public string Fichier
		{
			get { return fichier;}
			set { fichier=value;}
		}

		public Boolean Exist
		{
			get { return File.Exists(Path.Combine(Application.StartupPath,fichier));}
		}

		public Image image
		{
			get { return Image.FromFile(Path.Combine(Application.StartupPath,fichier));}
		}
	}

	/// <summary>
	/// A figure shown beside the folder tree: the same picture file as ImageTree.
	/// </summary>
	public class Figure : ImageTree
	{
	}
}
