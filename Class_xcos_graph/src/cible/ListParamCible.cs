/*
 * Keeps ParamCible entries in insertion order, serializes them as ParamCible elements, and groups
 * them by the block name in their Object property. ListObject gives the distinct names in
 * first-seen order, and both ExportDcca and TreeParamCible walk those names and fetch each group
 * through LParamObject, so their output is grouped by block rather than in storage order.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace Class_xcos_graph.cible
{
    //une liste d'objets ParamCible : affichage des paramètres classés suivant groupe
	// Exportation des paramètres pour dcca
	[XmlRootAttribute("ListParamCible", IsNullable=false)]
	public class ListParamCible
	{
		ArrayList a_pc;
		
		public ListParamCible()
		{
			a_pc = new ArrayList();
		}
		
		public void AddParam(ParamCible pc)
		{
			a_pc.Add(pc);
		}
		
		/// <summary>
		/// Returns the first match's ValInt, or 0 when no Nom matches, so a missing name reads the
		/// same as a stored 0.
		/// </summary>
		public int LitValParam(string s)
		{
			int val = 0;
			
			foreach(ParamCible pc in a_pc)
			{
				if(pc.Nom == s)
				{
					val = pc.ValInt;
					break;
				}
			}
			
			return val;
		}
		
		//fonction renvoyant le tableau des params d'un objet
		public ParamCible[] LParamObject(string ob)
		{
			ArrayList al_pc = new ArrayList();
			
			foreach(ParamCible pc in a_pc)
			{
				if(pc.Object == ob)
					al_pc.Add(pc);
			}
			
			ParamCible [] ta_pc = new ParamCible[al_pc.Count];
			al_pc.CopyTo(ta_pc);
			
			return ta_pc;
		}
		
		// ecriture des parametres dans fichier dcca
		public void ExportDcca(XmlTextWriter xml_cca)
		{
			// With no parameters nothing is written, not even an empty Parametres element; entries
			// stored for blocks A, B, A are written as A, A, B.
			if(a_pc.Count > 0)
			{
				xml_cca.WriteStartElement("Parametres");
				
				foreach(string s in ListObject)
				{
					foreach(ParamCible pc in LParamObject(s))
					{
						pc.ExportDcca(xml_cca);
					}
				}
				
				xml_cca.WriteEndElement();
			}		
		}
        
        #region Interface graphique
		// affiche sur interface
		public TreeNode TreeParamCible
		{
			get
			{
				TreeNode root = new TreeNode("Paramètres Cible");
				root.ForeColor = Color.Blue;
				
				foreach(string s in ListObject)
				{
					TreeNode bl = new TreeNode(s);
					
					foreach(ParamCible pc in LParamObject(s))
					{
						bl.Nodes.Add(pc.TreeParamCible);
					}
					
					root.Nodes.Add(bl);
				}
				
				return root;
			}
		}
		#endregion
		
		[XmlIgnore]
		public string [] ListObject
		{
			get
			{
				// renvoit le nom des blocks paramétrés
				ArrayList al = new ArrayList();
				
				// A linear search keeps each name once, in first-seen order; objects A, B, A give
				// {A, B}.
				foreach(ParamCible pc in a_pc)
				{
					// remplit le tableau
					if(al.Count == 0)
						al.Add(pc.Object);
					else
					{
						bool isInList = false;
						
						foreach(string s in al)
						{
							if(s == pc.Object)
							{
								isInList = true;
								break;
							}
						}
						
						if(isInList == false)
							al.Add(pc.Object);
					}
				}
				
				string[] tab_ob = new string[al.Count];
				al.CopyTo(tab_ob);
				
				return tab_ob;
			}
		}
		
		[XmlElement("ParamCible")]
		public ParamCible [] param_cible
		{
			get
			{
				ParamCible[] tpc = new ParamCible[a_pc.Count];
				a_pc.CopyTo(tpc);
				
				return tpc;
			}
			set
			{
				// A null array leaves the list unchanged; otherwise its contents replace the list.
				if (value != null) {
					a_pc.Clear();
					for (int i = 0; i < value.Length; i += 1) {
						a_pc.Add(value[i]);
					}
				}
			}
		}
		
		[XmlIgnore]
		public bool IsParamCible
		{
			get
			{
				if(a_pc.Count > 0)
					return true;
				
				return false;
			}
		}
	}
}
