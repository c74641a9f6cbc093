using System.Xml;
using System.Xml.Serialization;

namespace Class_xcos_graph
{
	//=============== ajoute un txt / copy command à relaiser sur le fichier cca généré ============
	public class ObjCopy
	{
		string n_cmd;	// nom de la commande
		string n_option; //options sur la commande

		public ObjCopy()
		{
			n_cmd = "";
			n_option =  "";
		}

		[XmlElement("cmd")]
		public string cmd
		{
			get{return n_cmd;}
			set{n_cmd =value;}
		}

		[XmlElement("option")]
		public string option
		{
			get{return n_option;}
			set{n_option =value;}
		}
		
		/// <summary>
		/// True only when a command name is set; the option alone does not enable the copy.
		/// </summary>
		public bool Enable
		{
			get{ if(n_cmd == "")
					return false;
				return true;
				
			}
		}
	}
}
