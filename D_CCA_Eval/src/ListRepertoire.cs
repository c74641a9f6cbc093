/*
 * Root object read from XML for a directory view: one top Repertoire plus lists of images and
 * figures. TabImage and TabFigure keep only the entries whose Exist is true. The tree built from
 * the Repertoire drives the rest: RechercheFigure climbs from a selected node through Tag values
 * to find a figure, and Command acts on the selected node, showing a message box when nothing
 * succeeded.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;

namespace D_CCA_Eval
{
	
	[XmlRoot("ListRepertoire",IsNullable=false)]
	public class ListRepertoire
	{
		private Repertoire _rep;

		private ArrayList a_image;
		private ArrayList a_figure;

		public ListRepertoire()
		{
			_rep=new Repertoire();
			a_image=new ArrayList();
			a_figure=new ArrayList();
		}

		[XmlElement("Repertoire")]       
		public Repertoire rep
		{
			get { return _rep;}
			set { _rep=value;}
		}

		[XmlElement("Image")]
		public ImageTree[] image
		{
			get 
			{
				ImageTree[] e=new ImageTree[a_image.Count];
				a_image.CopyTo(e);
				return e;
			}
			set 
			{ 
				if (value!=null)
				{
					a_image.Clear();
					foreach(ImageTree im in value)
						a_image.Add(im);
				}
			}
		}
		
		[XmlElement("Figure")]
		public Figure[] figure
		{
			get 
			{
				Figure[] e=new Figure[a_figure.Count];
				a_figure.CopyTo(e);
				return e;
			}
			set 
			{ 
				if (value!=null)
				{
					a_figure.Clear();
					foreach(Figure f in value)
						a_figure.Add(f);
				}
			}
		}
		
		[XmlIgnore]
			public Image[] TabImage
		{
			get
			{
				ArrayList a=new ArrayList();
				// Entries whose Exist is false are skipped, so positions in the result can differ
				// from positions in the list.
				foreach(ImageTree im in a_image)
					if (im.Exist)
					a.Add(im.image);
				
				Image[] i=new Image[a.Count];
				a.CopyTo(i);
				return i;
			}
		}

		[XmlIgnore]
			public Image[] TabFigure
		{
			get
			{
				ArrayList a=new ArrayList();
				foreach(Figure f in a_figure)
					if (f.Exist)
					a.Add(f.image);
				
				Image[] i=new Image[a.Count];
				a.CopyTo(i);
				return i;
			}
		}

		public TreeNode Tree
		{
			get 
			{
				return _rep.Tree;
			}
		}

		public Boolean IsImage
		{
			// Counts every entry, including those that TabImage would skip.
			get { if (a_image.Count>0) return true; return false;}
		}

		public Boolean IsFigure
		{
			get { if (a_figure.Count>0) return true; return false;}
		}


		/// <summary>
		/// The index is looked up in TabFigure, which holds only existing figures: for figures [A
		/// exists, B missing, C exists], TabFigure is [A, C], so Figure=1 returns C. A Repertoire
		/// with Figure below zero, or a Document, defers to its parent node; the root, or any other
		/// Tag, yields null.
		/// </summary>
		public Image RechercheFigure(TreeNode tree)
		{
			if (tree.Tag is Repertoire) 
			{
				Repertoire r=(Repertoire)tree.Tag;
				if (r.Figure>=0) return TabFigure[r.Figure];
				else {if (tree.Parent!=null) return RechercheFigure(tree.Parent);}
			}

			if (tree.Tag is Document) 
			{
				if (tree.Parent!=null) return RechercheFigure(tree.Parent);
			}

			return null;
		}

		/// <summary>
		/// Expands the given node and the siblings that follow it.
		/// </summary>
		public void ExpandTree(TreeNode tree)
		{
			TreeNode t=tree;
			while(t!=null)
			{
				t.Expand();
				t=t.NextNode;
			}
		}
		
		public void Command(TreeNode tree)
		{
			Boolean ok=false;
			if (tree!=null)
			{
				// A Repertoire node counts as handled even though nothing is run for it.
				if (tree.Tag is Repertoire) 
				{
					ok=true;
				}
			if (tree.Tag is Document) 
			{
				Document doc=(Document)tree.Tag;
				// The result of Show decides whether the message box appears.
				ok=doc.Show();
			}

			}
			if (!ok) MessageBox.Show("Aucune action Possible","D_cca",MessageBoxButtons.OK);
		}
		
	}
}
