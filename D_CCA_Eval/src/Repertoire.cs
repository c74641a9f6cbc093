/*
 * Recursive directory node read from XML: a title, nested Repertoire and Document lists, an image
 * index and a figure index. Tree builds the matching TreeNode hierarchy and tags each node with
 * its Repertoire, so callers can map a selected node back to its data.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace D_CCA_Eval
{

	[XmlRoot("Repertoire",IsNullable=false)]
	public class Repertoire
	{
		private string _titre;
		private ArrayList a_repertoire;
		private ArrayList a_document;
		private int n_image;
		private int n_figure;

		public Repertoire()
		{ 
			_titre=""; 
			a_repertoire=new ArrayList();
			a_document=new ArrayList();
			n_image=0;
			// -1 means this directory has no figure of its own, so ListRepertoire.RechercheFigure
			// moves on to the parent node.
			n_figure=-1;
		}

		[XmlElement("Titre")]       
		public string Titre
		{
			get { return _titre;}
			set { _titre=value;}
		}
		
		[XmlElement("Repertoire")]       
		public Repertoire[] t_rep
		{
			get 
			{
				Repertoire[] r=new Repertoire[a_repertoire.Count];
				a_repertoire.CopyTo(r);
				return r;
			}
			set 
			{ 
				if (value!=null)
				{
					a_repertoire.Clear();
					foreach(Repertoire rep in value)
						a_repertoire.Add(rep);
				}
			}
		}
		
		[XmlElement("Document")]
		public Document[] t_doc
		{
			get 
			{
				Document[] d=new Document[a_document.Count];
				a_document.CopyTo(d);
				return d;
			}
			set 
			{ 
				if (value!=null)
				{
					a_document.Clear();
					foreach(Document doc in value)
						a_document.Add(doc);
				}
			}
		}

		[XmlElement("Image")]       
		public int Image
		{
			get { return n_image;}
			set { n_image=value;}
		}

		[XmlElement("Figure")]       
		public int Figure
		{
			get { return n_figure;}
			set { n_figure=value;}
		}

		public TreeNode Tree
		{
			get 
			{
				TreeNode nv;
				nv=new TreeNode(_titre);				
				nv.ImageIndex=n_image;
				nv.SelectedImageIndex=n_image;
				// ListRepertoire.RechercheFigure and Command recognise directory nodes through
				// this Tag.
				nv.Tag=this;

				// Documents are added before subdirectories, so they come first among the
				// children.
				foreach(Document doc in a_document)
					nv.Nodes.Add(doc.Tree);

				foreach(Repertoire r in a_repertoire)
					nv.Nodes.Add(r.Tree);
				
				return nv; 	
			}
		}
		
	}
}
