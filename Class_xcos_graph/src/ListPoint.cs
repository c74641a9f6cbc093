/*
 * Represents one curve of the parameter file, serialized as XML: number, name, unit, hexadecimal
 * colour and a list of float points. XmlSerializer reads and writes the string properties, and the
 * Color itself is excluded. The colour, point and name accessors convert between the XML text and
 * the in-memory values.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Drawing;

namespace Class_xcos_graph
{
	/// <summary>
	/// Description résumée de ListPoint.Courbe du paramétrage xcos
	/// </summary>
	public class ListPoint
	{
		private Color _color;
		int num;
		ArrayList a_point;
		string s_unite;
		string s_nom;

		public ListPoint()
		{
			num=0;
			s_unite="";
			s_nom="";
			this._color=Color.Gray;
			a_point=new ArrayList();
		}
		/*XML*/
		[XmlIgnore]
		public Color color
		{
			get{return _color;}
			set{_color=value;}
		}
		[XmlElement("numero")]
		public string numero
		{
			get{return num.ToString();}
			set
			{
				// A non-numeric value makes int.Parse throw. The default name "courbe N" is set
				// only when no name is present yet; a later nom element replaces it.
				num=int.Parse(value);
				if(s_nom=="")
				{
					s_nom="courbe "+num.ToString();
				}
			}
		}
		[XmlElement("nom")]
		public string Nom
		{
			get{return s_nom;}
			set{s_nom=value;}
		}
		[XmlElement("unite")]
		public string Unite
		{
			get{return s_unite;}
			set{s_unite=value;}
		}
		[XmlElement("couleur")]
		public string couleur
		{
			// ToArgb includes the alpha byte, so opaque grey is written as "FF808080"; X6 only
			// sets a minimum width.
			get{return _color.ToArgb().ToString("X6");}
			set
			{
				if(value!=null)
				{
					// Hexadecimal text up to eight digits parses into an int, which is negative
					// for "FF808080". The masks keep only the low 24 bits, so that value reads
					// back as R=G=B=0x80 and opaque.
					int x=int.Parse(value,System.Globalization.NumberStyles.AllowHexSpecifier);
					int cr=(x & 0xff0000) >> 16;
					int cg=(x & 0x00ff00) >> 8;
					int cb=(x & 0x0000ff );
					_color=Color.FromArgb(cr,cg,cb);
				}
			}
		}
		[XmlElement("point")]
		public float[] point
		{
			get 
			{
				// Copies the boxed floats into a new array; a null value given to the setter keeps
				// the points.
				float[] fl=new float[a_point.Count];
				a_point.CopyTo(fl);
				return fl;
			}
			set
			{
				if(value!=null)
				{
					a_point.Clear();
					foreach(float v in value)
					{
						a_point.Add(v);
					}
				}
			}
		}
		[XmlIgnore]
		public int NbPoint
		{
			get{return a_point.Count;}
		}
		/*couleur RGB*/
		[XmlIgnore]
		public byte c_r
		{
			get{return color.R;}
		}
		[XmlIgnore]
		public byte c_g
		{
			get{return color.G;}
		}
		[XmlIgnore]
		public byte c_b
		{
			get{return color.B;}
		}
	}

	/*structure globale des paramètres d'une courbe*/
	public class CourbeParam
	{
		public string num;
		public string nom;
		public CourbeXcos courbe;
		public CourbeParam()
		{
			num="";
			nom="";
			courbe=new CourbeXcos();
		}
	}
}
