/*
 * Reads a STEP block's parameters into a delay, a rest value and a step value, writes them as a
 * Consigne element of dcca output, and lists them under a tree node.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace Class_xcos_graph.consigne
{

	internal class Echelon : InterConsigne
	{
		double retard; // Durée du retard en s
		double v_repos; 
        double consigne; 
		
		public Echelon()
		{
			retard = 0;
			v_repos = 0;
			consigne = 0;
		}

		// import xml
		public bool ImportXcos(Block b)
		{
			// Other block names return false and leave the fields unchanged.
			if (b.block_name == "STEP")
			{
                Param[] t_p = b.ListParam.param ;

                foreach (Param p in t_p)
                {
                    // rpar_1 is the rest value, rpar_2 the step, firing_1 the delay; other names
                    // are ignored and absent ones keep their previous values, 0 after
                    // construction.
                    switch (p.nom_p)
                    {
                        case "rpar_1":
                            v_repos = p.ValeurDouble;
                            break;
                        case "rpar_2":
                            consigne = p.ValeurDouble;
                            break;
                        case "firing_1":
                            retard = p.ValeurDouble;
                            break;
                        default:
                            break;
                    }
                }
				return true;
			}
			
			return false;
		}
		
		// export dans une partie de dcca
		public void ExportDcca(XmlTextWriter x_w)
		{
			// Writes Retard, Repos and Echelon, in that order, inside one Consigne element.
			x_w.WriteStartElement("Consigne");
			x_w.WriteStartElement("Retard");
			x_w.WriteValue(retard);
			x_w.WriteEndElement();
			x_w.WriteStartElement("Repos");
			x_w.WriteValue(v_repos);
			x_w.WriteEndElement();
			x_w.WriteStartElement("Echelon");
			x_w.WriteValue(consigne);
			x_w.WriteEndElement();
			x_w.WriteEndElement();
		}
		
		//============ getter et setter ==============

		public string Type
		{
			get{return "Echelon";}
		}


		/// <summary>
		/// Reading narrows the stored double to float; setting widens it back to double.
		/// </summary>
		public float Retard
		{
			get{return (float) retard;}
			set{retard = value;}
		}
		
		public float VRepos
		{
			get{return (float) v_repos;}
			set{v_repos = value;}
		}
		
		public TreeNode Tree
		{
			get{
				TreeNode tn = new TreeNode("Echelon");
				// The delay shows three decimals, so 0.5 appears as "0.500"; the other two values
				// use default formatting.
				string si = "Retard =" + string.Format("{0:0.000}",retard) + " s";
				tn.Nodes.Add(si);
				
				si = "Valeur Repos =" + v_repos;
				tn.Nodes.Add(si);
				
				si = "Consigne =" + consigne;
				tn.Nodes.Add(si);
				
				return tn;
			}
		}
	}
}
