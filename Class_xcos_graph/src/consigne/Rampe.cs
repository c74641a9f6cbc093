/*
 * Represents a ramp set-point read from a RAMP block's parameters. It exports them as a "Consigne"
 * XML element and shows them as a tree node. rpar_1 sets the slope, rpar_2 the delay and rpar_3
 * the rest value, while other names are ignored. ValeurDouble returns 0 for text without a dot, so
 * a parameter "2" reads as 0.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace Class_xcos_graph.consigne
{
	/// <summary>
	/// Description résumée de Rampe.
	/// </summary>
	class Rampe:InterConsigne
	{
		double retard;
		double v_repos;
		double v_final;
		double v_rampe;

		public Rampe()
		{
			retard=0;
			v_repos=0;
			v_final=0;
			v_rampe=1;
		}
		public bool ImportXcos(Block b)
		{
			// Other block names return false and leave the fields unchanged.
			if(b.block_name=="RAMP")
			{
				Param[] pars=b.ListParam.param;
				foreach(Param p in pars)
				{
					switch(p.nom_p)
					{
						case "rpar_1":
							v_rampe=p.ValeurDouble;
							break;
						case "rpar_2":
							retard=p.ValeurDouble;
							break;
						case "rpar_3":
							v_repos=p.ValeurDouble;
							break;
					}
				}
				return true;
			}
			return false;
		}
		public void ExportDcca(XmlTextWriter x_w)
		{
			// The children are written as Retard, Repos, then Rampe, inside the one Consigne
			// element.
			x_w.WriteStartElement("Consigne");

			x_w.WriteStartElement("Retard");
			x_w.WriteValue(retard);
			x_w.WriteEndElement();

			x_w.WriteStartElement("Repos");
			x_w.WriteValue(v_repos);
			x_w.WriteEndElement();
			
			x_w.WriteStartElement("Rampe");
			x_w.WriteValue(v_rampe);
			x_w.WriteEndElement();

			x_w.WriteEndElement();
		}
		public string Type
		{
			get{return "Rampe";}
		}
		public float Retard
		{
			get{return (float)retard;}
			set{retard=value;}
		}
		public float VRepos
		{
			get{return (float)v_repos;}
			set{v_repos=value;}
		}
		public TreeNode Tree
		{
			get
			{
				TreeNode t=new TreeNode("Rampe");
				// A delay of 0.5 prints as "Retard =0.500 s".
				string l="Retard ="+string.Format("{0:0.000}",retard)+" s";
				t.Nodes.Add(l);
				l="Valeur Repos ="+v_repos.ToString();
				t.Nodes.Add(l);
				l="rampe ="+v_rampe.ToString();
				t.Nodes.Add(l);
				return t;
			}
		}
	}
}
