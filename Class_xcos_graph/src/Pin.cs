/*
 * Represents one block port. The first name assigned decides its type. Its link number, simulation
 * name and gain feed ModifyNom, which rewrites C template lines, replacing placeholder names with
 * link or event variables and adding gain scaling. decal_io is fixed by the name, and decal_g is
 * set by SetDecalg; for INPUT_F and OUTPUT_F pins they combine in DecalIO.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;


namespace Class_xcos_graph
{
	/// <summary>
	/// Description résumée de Pin.
	/// </summary>
	public class Pin
	{
		private string nom;
		private string s_name;
		private type_pin type_p;
		private int liaison;
		private string s_gain;
		private float f_gain;
		private int decal_io;
		private int decal_g;
		private string id;
		public Pin()
		{
			nom="";
			s_gain="";
			s_name="";
			id="";
			liaison=-1;
			f_gain=1;
			// Stays 1 unless the name contains "input" (2048) or "output" (1024).
			decal_io=1;
			decal_g=1;
			type_p=type_pin.NULL;
		}
		public void SetDecalg(int d)
		{
			if((type_p==type_pin.INPUT_F)||
				(type_p==type_pin.OUTPUT_F))
				decal_g=d;
 		}
		public void ChangeLink(int o,int n)
 		{
			if (o==liaison)
				liaison=n;
 		}
		public int NumPort
		{
			get 
			{
				int r=0;
				// "input_2" gives 2 for the four INPUT/OUTPUT types. Other types, or names without
				// an underscore after the first character, give 0, and a non-numeric suffix
				// throws.
				int index=nom.IndexOf("_");
				if(index>0)
				{
					index++;
					switch(type_p)
					{
						case type_pin.INPUT_F:
						case type_pin.OUTPUT_F:
						case type_pin.INPUT_E:
						case type_pin.OUTPUT_E:
							r=Convert.ToInt32(nom.Substring(index));
							break;
					}
				}
				return r;
			}
		}
		/*definition des XML*/
		[XmlElement("id")]
		public string Id
		{
			get{return id;}
			set{id=value;}
		}
		[XmlElement("name")]
		public string name
		{
			get{return nom;}
			set
			{
				nom=value;
				// The type is inferred only while still NULL, so renaming keeps the first type.
				// The tests run in order and the first match wins.
				if(this.type_p==type_pin.NULL)
				{
					if(nom.IndexOf("pin")>=0)
					{
						type_p=type_pin.IN_F;
					}
					else
						if(nom.IndexOf("pout")>=0)
					{
						type_p=type_pin.OUT_F;
					}
					else
						if(nom.IndexOf("inclk")>=0)
					{
						type_p=type_pin.INPUT_E;
					}
					else
						if(nom.IndexOf("outclk")>=0)
					{
						type_p=type_pin.OUTPUT_E;
					}
					else
						if(nom.IndexOf("input")>=0)
					{
						type_p=type_pin.INPUT_F;
						decal_io=2048;
					}
					else
						if(nom.IndexOf("output")>=0)
					{
						type_p=type_pin.OUTPUT_F;
						decal_io=1024;
					}
					else
						if(nom.IndexOf("pein")>=0)
					{
						type_p=type_pin.IN_E;
					}
					else
						if(nom.IndexOf("peout")>=0)
					{
						type_p=type_pin.OUT_E;
					}
				}
			}
		}
		[XmlElement("link")]
		public int link
		{
			get{return liaison;}
			set{liaison=value;}
		}
		[XmlIgnore]
		public string Sim_Name
		{
			get{return s_name;}
			set{s_name=value;}
		}
		[XmlIgnore]
		public type_pin Type
		{
			get{return type_p;}
		}
		[XmlIgnore]
		public int DecalIO
		{/*pour mis à l'echelle mieux vaut utiliser le Gain*/
			// An INPUT_F pin with decal_io 2048 and decal_g 4 gives 512 by integer division, and
			// an OUTPUT_F pin with 1024 and 4 gives 4096; any other type gives 1.
			get
			{
				int d=1;
				if(type_p==type_pin.INPUT_F)
				{
					d=decal_io/decal_g;
				}
				else
					if(type_p==type_pin.OUTPUT_F)
				{
					d=decal_io*decal_g;
				}
				return d;
			}
		}
		public float Gain
		{
			get{return f_gain;}
			set{f_gain=value;}
		}
		/*Mode Log*/
		public TreeNode TreePin
		{
			get
			{
				TreeNode p=new TreeNode("Nom:"+nom);
				p.Nodes.Add(p_string);
				if(id.Length>0)p.Nodes.Add("Id:"+id);
				return p;
			}
		}
		public string p_string
		{
			get
			{
				string l="Type: ";
				switch(type_p)
				{
					case type_pin.IN_F:
						l+="Entrée ";
						break;
					case type_pin.OUT_F:
						l+="Sortie ";
						break;
					case type_pin.INPUT_F:
						l+="Entrée Correcteur "+liaison.ToString();
						break;
					case type_pin.OUTPUT_F:
						l+="Sortie Correcteur "+liaison.ToString();
						break;
					case type_pin.INPUT_E:
						l+="entree Ev Correcteur"+liaison.ToString();
						break;
					case type_pin.OUTPUT_E:
						l+="Sortie Ev"+liaison.ToString();
						break;
					case type_pin.IN_E:
						l+="Entree Evenement "+liaison.ToString();
						break;
					case type_pin.OUT_E:
						l+="Sortie Evenement "+liaison.ToString();
						break;
					case type_pin.NULL:
						l+=" Erreur!";
						break;
				}
				if ((type_p==type_pin.IN_F)||(type_p==type_pin.OUT_F))
				{
					l+="= "+liaison.ToString();
				}
				return l;
			}
		}
		public void Affiche()
		{
			System.Console.WriteLine("pin : "+nom+"= "+liaison.ToString());
		}
		public string nom_liaison
		{
			get
			{
				// Produces "Link_5" or "Ev_5", which Block.SetPinIO rewrites with the parent
				// number; INPUT and OUTPUT types give "".
				string l="";
				switch(type_p)
				{
					case type_pin.IN_F:
					case type_pin.OUT_F:
						l="Link_"+liaison.ToString();
						break;
					case type_pin.IN_E:
					case type_pin.OUT_E:
						l="Ev_"+liaison.ToString();
						break;
				}
				return l;
			}
		}
		public string ModifyNom(string ligne,string n_p)
		{
			// With n_p "2" and link 5 this is "Link2_5".
			string l="Link"+n_p+"_"+liaison.ToString();
			if((type_p==type_pin.IN_E)||(type_p==type_pin.OUT_E))
			{
				// An event output on link 0 is emitted as a commented-out "//Ev2_0".
				if((type_p==type_pin.OUT_E)&&(liaison==0))
				{
					l="//Ev"+n_p+"_"+liaison.ToString();
				}
				else
				{
					l="Ev"+n_p+"_"+liaison.ToString();
				}
				return ligne.Replace(nom,l);
			}
			if((type_p==type_pin.INPUT_E)||(type_p==type_pin.OUTPUT_E))
			{
				l="Ev"+n_p+"_"+liaison.ToString();
				return ligne.Replace("name",s_name).Replace("ev_",l);
			}
			if(type_p==type_pin.INPUT_F)
			{
				string name=s_name;
				// A whole gain of 3 gives "x*3". A gain of 0.5 with decal_io 2048 gives
				// "(x*1024)/2048", using decal_io and not DecalIO.
				if(f_gain!=1f)
				{
					float vd=f_gain - (int)Math.Floor(f_gain);
					if(vd==0)
					{
						name=s_name+"*"+Convert.ToInt32(f_gain).ToString();
					}
					else
					{
						float fg=f_gain*decal_io;
						name="("+s_name+"*"+Convert.ToInt32(fg).ToString()+")/"+decal_io.ToString();
					}
				}
				return ligne.Replace("name",name).Replace("link_",l);
			}
			if((type_p==type_pin.IN_F)||(type_p==type_pin.OUT_F))
			{
				return ligne.Replace(nom,l);
			}
			if(type_p==type_pin.OUTPUT_F)
			{
				if(f_gain!=1f)
				{
					// A gain of 0.5 with decal_io 1024 turns "Link2_5" into "(Link2_5*512)/1024".
					float fg=f_gain*decal_io;
					l="("+l+"*"+Convert.ToInt32(fg).ToString()+")/"+decal_io.ToString();
				}
				return ligne.Replace("name",s_name).Replace("link_",l);
			}
			// Pins of NULL type leave the line unchanged.
			return ligne;
		}
	}
}
