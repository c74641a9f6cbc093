/*
 * Models one exercise that XmlSerializer reads and writes: a name, an image index, and lists of
 * documents, examples and software entries, each exposed as an array property. The Tree property
 * turns the exercise into a TreeNode whose children are added in a fixed order: every document,
 * then every example, then every software entry.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace D_CCA_Eval
{

	public class Exercice
	{
		private string nom;
		private int image;
		private ArrayList a_document;
		private ArrayList a_exemple;
		private ArrayList a_logiciel;

		public Exercice()
		{ 
			nom=""; 
			image=0;
			// The lists start empty, so the array getters return empty arrays rather than null
			// before any XML is loaded.
			a_document=new ArrayList();
			a_exemple=new ArrayList();
			a_logiciel=new ArrayList();
		}
		
		[XmlElement("Nom")]       
		public string Nom
		{
			get { return nom;}
			set { nom=value;}
		}
		
		[XmlElement("Image")]       
		public int Image
		{
			get { return image;}
			set { image=value;}
		}

		[XmlElement("Document")]
		public Document[] Doc
		{
			get 
			{
				// The copy is a new array, so resizing or replacing its slots leaves the internal
				// list unchanged.
				Document[] d=new Document[a_document.Count];
				a_document.CopyTo(d);
				return d;
			}
			set 
			{ 
				// A null array leaves the current list as it is; any other array replaces its
				// contents rather than adding to them.
				if (value!=null)
				{
					a_document.Clear();
					foreach(Document doc in value)
						a_document.Add(doc);
				}
			}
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
		
		
		[XmlElement("Logiciel")]
		public Logiciel[] t_logiciel
		{
			get 
			{
				Logiciel[] l=new Logiciel[a_logiciel.Count];
				a_logiciel.CopyTo(l);
				return l;
			}
			set 
			{ 
				if (value!=null)
				{
					a_logiciel.Clear();
					foreach(Logiciel log in value)
						a_logiciel.Add(log);
				}
			}
		}
		
		public TreeNode Tree
		{
			get 
			{
				// No Tag is set on this node, so Livre.Command matches none of its cases for it
				// and shows its message.
				TreeNode nv;
				nv=new TreeNode(nom);	
				nv.ImageIndex=image;
				nv.SelectedImageIndex=image;
				
				foreach(Document doc in a_document)
					nv.Nodes.Add(doc.Tree);

				foreach(Exemple ex in a_exemple)
					nv.Nodes.Add(ex.TreeExemple);
				
				foreach(Logiciel log in a_logiciel)
					nv.Nodes.Add(log.TreeLogiciel);
				
				return nv; 
			}
		}

		
	}
}
