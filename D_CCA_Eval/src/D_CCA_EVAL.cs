using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace D_CCA_Eval
{
	/// <summary>
	/// Main window: one tab per Onglet of d_cca_eval.xml, each with the tree of a book or of
	/// a folder list.
	/// </summary>
	public class D_CCA_EVAL : Form
	{
		/// <summary>
		/// Title of the tab to show at start; empty for the first one.
		/// </summary>
		public string mode;
		private TabControl tab;

		public D_CCA_EVAL()
		{
			mode="";
			Text="D_CCA Eval";
			Width=800;
			Height=600;
			tab=new TabControl();
			tab.Dock=DockStyle.Fill;
			Controls.Add(tab);
			ChargeOnglets(Path.Combine(Application.StartupPath,"d_cca_eval.xml"));
		}

		/// <summary>
		/// Adds a tab for each Onglet of the file whose folder and file exist.
		/// </summary>
		public void ChargeOnglets(string fichier)
		{
			if (!File.Exists(fichier)) return;
			XmlSerializer xs=new XmlSerializer(typeof(Onglet[]),new XmlRootAttribute("D_CCA_EVAL"));
			Onglet[] onglets;
			using (StreamReader sr=new StreamReader(fichier))
				onglets=(Onglet[])xs.Deserialize(sr);
			foreach(Onglet o in onglets)
			{
				o.Load(fichier);
				if (o.IsLoad) tab.TabPages.Add(Page(o));
			}
		}

		private TabPage Page(Onglet o)
		{
			TabPage tp=new TabPage(o.Titre);
			TreeView tv=new TreeView();
			tv.Dock=DockStyle.Fill;
			tp.Controls.Add(tv);
			using (XmlReader sr=XmlReader.Create(new StreamReader(o.Fichier_load)))
			{
				sr.MoveToContent();
				if (sr.LocalName=="Livre")
				{
					Livre l=(Livre)new XmlSerializer(typeof(Livre)).Deserialize(sr);
					tv.Nodes.Add(l.Tree);
					tv.NodeMouseDoubleClick+=delegate(object s,TreeNodeMouseClickEventArgs e) { l.Command(e.Node); };
				}
				else
				{
					ListRepertoire lr=(ListRepertoire)new XmlSerializer(typeof(ListRepertoire)).Deserialize(sr);
					ImageList il=new ImageList();
					il.Images.AddRange(lr.TabImage);
					tv.ImageList=il;
					tv.Nodes.Add(lr.Tree);
					lr.ExpandTree(tv.Nodes[0]);
					PictureBox pb=new PictureBox();
					pb.Dock=DockStyle.Right;
					pb.Width=300;
					pb.SizeMode=PictureBoxSizeMode.Zoom;
					tv.AfterSelect+=delegate(object s,TreeViewEventArgs e) { pb.Image=lr.RechercheFigure(e.Node); };
					tv.NodeMouseDoubleClick+=delegate(object s,TreeNodeMouseClickEventArgs e) { lr.Command(e.Node); };
					tp.Controls.Add(pb);
				}
			}
			return tp;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			foreach(TabPage tp in tab.TabPages)
				if (tp.Text==mode) tab.SelectedTab=tp;
		}
	}
}
