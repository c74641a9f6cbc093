/*
 * Keeps a servo's encoder count, sample period tev, reduction ratio, pinion teeth and module, plus
 * a list of power-interface names and one chosen name. String properties let XmlSerializer read
 * and write the numbers. GainPosition, GainVitesse and LitGainUnite turn encoder counts into user
 * units using d_tour. GenereDCCA writes the chosen interface and tev. TreeServo shows the settings
 * as a tree.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

namespace Class_xcos_graph
{
	/// <summary>
	/// Description résumée de servomeca.
	/// </summary>
	///
	public class ServoMeca
	{
        /// <summary>
        /// The one chosen interface name. It is not serialized, but GenereDCCA writes it.
        /// </summary>
        string n_ip;
        /// <summary>
        /// Every interface name, serialized as repeated IP elements.
        /// </summary>
        ArrayList l_ip;

		float tev;
		float codeur;
		float reducteur;
		float nb_dents;
		float module;

		/// <summary>
		/// With these defaults, d_tour is pi, and the gains depend only on the encoder count and
		/// tev.
		/// </summary>
		public ServoMeca()
		{
			n_ip = "";
			codeur = 500;
			l_ip = new ArrayList();
			tev = 0.005F;
			reducteur = 1;
			nb_dents = 1;
			module = 1;
		}

		#region Class CALLEZA XML

		/// <summary>
		/// The getter writes with the invariant culture and the setter reads with en-US, so both
		/// use a dot. A null value leaves the field unchanged, and text that is not a number throws
		/// from float.Parse.
		/// </summary>
		[XmlElement ("Reducteur")]
		public string Reducteur
		{
			get
			{
				return reducteur.ToString(CultureInfo.InvariantCulture);
			}
			set
			{
				if (value != null)
				{
					// Written and parsed with a dot, so "0.5" reads the same on a French system.
					NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
					reducteur = float.Parse(value, nfi);
				}
			}
		}

		[XmlElement ("NbDents")]
		public string NbDents
		{
			get
            {
                return nb_dents.ToString(CultureInfo.InvariantCulture);
			}
			set
			{
				if (value != null)
				{
					NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
					nb_dents = float.Parse(value, nfi);
				}
			}
		}

		[XmlElement ("Module")]
		public string Module
		{
			get
			{
				return module.ToString(CultureInfo.InvariantCulture);
			}
			set
			{
				if (value != null)
				{
					NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
					module = float.Parse(value, nfi);
				}
			}
		}

		/// <summary>
		/// The getter returns a new array, so changing it leaves l_ip unchanged. The setter
		/// replaces the whole list. A null value is ignored and leaves the old names in place.
		/// </summary>
		[XmlElement ("IP")]
		public string[] IP
		{
			get
            {
                string[] ip = new string[l_ip.Count];
                l_ip.CopyTo(ip);
                return (ip);
			}

			set
			{
				if (value != null)
				{
                    l_ip.Clear();
					foreach (string s in value)
					{
						l_ip.Add(s);
					}
				}
			}
		}

		[XmlElement ("tev")]
		public string Tev
		{
			get
			{
				return (tev.ToString(CultureInfo.InvariantCulture));
			}
			set
			{
				if (value != null)
				{
					NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
					tev = float.Parse(value, nfi);
				}
			}
		}

		/// <summary>
		/// Unlike the other numeric properties, the encoder count is written and parsed with the
		/// current culture.
		/// </summary>
		[XmlElement ("Codeur")]
		public string Codeur
		{
			get
			{
				return (codeur.ToString());
			}
			set
			{
				if (value != null)
				{
					codeur = float.Parse(value);
				}
			}
		}

		[XmlIgnore ()]
		public string Nom_ip
		{
			get
			{
				return n_ip;
			}
			set
			{
				n_ip = value;
			}
		}
		#endregion

		/// <summary>
		/// Distance for one pinion turn, pi times teeth times module. For example, 20 teeth with
		/// module 2 gives about 125.66.
		/// </summary>
		private float d_tour
		{
			get
			{
				return (float) (Math.PI*nb_dents*module);
			}
		}

		/// <summary>
		/// With codeur 500, "°" gives 360/500 = 0.72. With the defaults, "mm" gives pi/500, about
		/// 0.00628. Any other unit gives 1.
		/// </summary>
		public float GainPosition (string unite)
		{
			float gain = 1;
			if (unite == "°")
				gain = 360/codeur;
			else if (unite == "mm")
				gain = d_tour/(reducteur*codeur);
			
			return gain;
		}

		/// <summary>
		/// calcul le gain en fonction de l'unité choisie
		/// </summary>
		/// <param name="unite"></param>
		/// <returns></returns>
		public float GainVitesse (string unite, string carte)
		{
			float gain = 1;
			float mtev;
			// For the card named EID210, tev is scaled by 0.9765 before use. Every other card uses
			// tev as it is.
			if (carte == "EID210")
				mtev = tev*0.9765F;
			else
				mtev = tev;

			// With codeur 500 and tev 0.005 on another card, the divisor is 4*500*0.005 = 10. So
			// "tr/mn" gives 6, "rad/s" gives 0.628318, and an unknown unit gives 1.
			if (unite == "tr/mn")
				gain = 60/(4*codeur*mtev);
			else if (unite == "rad/s") 
				gain = 6.28318F/(4*codeur*mtev);
			else if (unite == "mm/s")
			{
				gain = d_tour/(4*codeur*mtev*reducteur);
			}
			return gain;
		}

        
        /// <summary>
        /// On définit le gain pour pouvoir transformer des unité données
        /// dans l'unité correspondant à l'unité du codeur!
        /// </summary>
        /// <param name="unite"></param>
        /// <param name="carte"></param>
        /// <returns></returns>
        public float LitGainUnite (string unite, string carte)
        {
            float gain = 1;
            float mtev;
            if (carte == "EID210")
                mtev = tev * 0.9765F;
            else
                mtev = tev;

            // Uses the same speed formulas as GainVitesse and the same position formulas as
            // GainPosition, and also handles "rad". For example, codeur 500 gives 6.28318/500,
            // about 0.01257.
            if (unite == "tr/mn")
                gain = 60/ (4 * codeur * mtev);
            else if (unite == "rad/s")
                gain = 6.28318F / (4 * codeur * mtev);
            else if (unite == "mm/s")
            {
                gain = d_tour / (4 * codeur * mtev * reducteur);
            }
            else if (unite == "°")
                gain = 360 / codeur;
            else if (unite == "rad")
                gain = 6.28318F / codeur;
            else if (unite == "mm")
                gain = d_tour / (reducteur * codeur);
            
            return gain;
        }

		/// <summary>
		/// Writes only the chosen name n_ip, not the l_ip list, then tev through the
		/// invariant-culture Tev text. Any enclosing element belongs to the caller.
		/// </summary>
		public void GenereDCCA (XmlTextWriter d_w)
		{
			d_w.WriteStartElement ("IP");
			d_w.WriteString (n_ip);
			d_w.WriteEndElement ();
			d_w.WriteStartElement ("tev");
			d_w.WriteString (Tev);
			d_w.WriteEndElement ();
		}

        /// <summary>
        /// arborescence pour le pilote!
        /// </summary>
        public TreeNode TreeServo
        {
            get
            {
                // The reduction line appears only when reducteur is not 1, and the pinion line
                // only when there are more than one tooth. Values are joined with the current
                // culture.
                TreeNode tn = new TreeNode("Servo Mécanisme");
                tn.ForeColor = Color.Blue;
                TreeNode tnip = new TreeNode("Interface de Puissance");
                foreach (string s in l_ip)
                {
                    tnip.Nodes.Add(s);
                }
                tn.Nodes.Add(tnip);
                
                tn.Nodes.Add("Codeur= " + codeur);
                tn.Nodes.Add("Tev= " + tev + " s");
                if (reducteur != 1)
                    tn.Nodes.Add("Rapport réduction=" + reducteur);
                if (nb_dents > 1)
                    tn.Nodes.Add("Pignon (nb_dents=" + nb_dents + ",module=" + module + ")");
                return tn;
            }
        }
	}
}
