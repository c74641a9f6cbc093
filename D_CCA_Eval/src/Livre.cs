/*
 * Book root read from XML: a name and a list of exercises, turned into a TreeNode with one child
 * per exercise. Command chooses an action from the selected node's Tag (software, example or
 * document) and shows a message when no action reports success.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace D_CCA_Eval
{
	[XmlRoot("Livre",IsNullable=false)]
	public class Livre
	{
		private string nom;
		private ArrayList a_exercice;

		public Livre()
		{ 
			nom=""; 
			a_exercice=new ArrayList();
		}
		
		[XmlElement("Nom")]       
		public string Nom
		{
			get { return nom;}
			set { nom=value;}
		}
		
		[XmlElement("Exercice")]
		public Exercice[] t_exercice
		{
			get 
			{
				Exercice[] e=new Exercice[a_exercice.Count];
				a_exercice.CopyTo(e);
				return e;
			}
			set 
			{ 
				if (value!=null)
				{
					a_exercice.Clear();
					foreach(Exercice ex in value)
						a_exercice.Add(ex);
				}
			}
		}
		
		public TreeNode Tree
		{
			get 
			{
				TreeNode nv;
				nv=new TreeNode(nom);				
				foreach(Exercice ex in a_exercice)
					nv.Nodes.Add(ex.Tree);

				return nv; 
			}
		}
		
		public void Command(TreeNode tree)
		{
			Boolean ok=false;
			if (tree!=null)
			{
				if (tree.Tag is Logiciel) 
				{
					Logiciel l=(Logiciel)tree.Tag;
					// A software node runs with an empty argument, and only when IsDcca is true.
					if (l.IsDcca) ok=l.Execute("");
			}

				if (tree.Tag is Exemple) 
				{
					// The example's parent node must carry the Logiciel that opens it; the file
					// path is StartupPath followed by \Exemples\ and the example's file name.
					TreeNode father=tree.Parent;
					Logiciel l=(Logiciel)father.Tag;
					Exemple e=(Exemple)tree.Tag;
					string ch=System.Windows.Forms.Application.StartupPath+"\\"+"Exemples\\"+e.Fichier;
					if (l!=null)
					{
						if (l.IsDcca) ok=l.Execute(ch);
						// When both flags are true, the result of the second Execute is the one
						// kept.
						if (l.IsD_scil) ok=l.Execute(ch);
					}
			}
				if (tree.Tag is Document) 
				{
					Document doc=(Document)tree.Tag;
					ok=doc.Show();
			}
			}
			if (!ok) MessageBox.Show("Aucune action Possible","D_cca",MessageBoxButtons.OK);
		}
	}
}
