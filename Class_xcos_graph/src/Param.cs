/*
 * Holds one named block parameter with a string value and converts it to an integer for C code.
 * Its type is inferred from the name, either rpar or ipar. A fractional value is scaled to fixed
 * point by p_frac, which is 65536 by default and 256 once a value above 1 is set. ReplaceParam
 * writes the integer into a code line and adjusts its "/65536" divisor to match.
 */
using System;
using System.Xml.Serialization;

namespace Class_xcos_graph
{
	/// <summary>
	/// Description résumée de Param.
	/// </summary>
	public class Param
	{
		private string n_p;
		private string v_p;
		private int p_frac;
		private type_par t_par;

		public Param()
		{
			n_p="";
			v_p="";
			p_frac=65536;
			t_par=type_par.undef;
		}
		[XmlElement("nom")]
		public string nom_p
		{
			get{return n_p;}
			set
			{
				n_p=value;
				// "rpar" is tested first; a name containing neither keeps the previous type.
				if(n_p.Contains("rpar"))
					t_par=type_par.rpar;
				else 
					if(n_p.Contains("ipar"))
					t_par=type_par.ipar;
			}
		}
		[XmlElement("value")]
		public string value_p
		{
			get{return v_p;}
			set
			{
				v_p=value;
				/* forcage des valeurs*/
				double r=Convert.ToDouble(v_p,System.Globalization.CultureInfo.InvariantCulture);
				if(r>1)
					p_frac=256;
			}
		}
		public string p_string
		{
			get
			{
				return n_p+"= "+ v_p;
			}
		}
		public type_par Type
		{
			get{return t_par;}
		}
		public void Affiche()
		{
			System.Console.WriteLine("param : "+n_p+"= "+v_p);
		}
		private bool IsEntier
		{
			get
			{
				bool r=false;
				double d=Convert.ToDouble(v_p,System.Globalization.CultureInfo.InvariantCulture);
				// "3.0" counts as whole and "2.5" does not.
				double d1=d - Math.Floor(d);
				if(d1==0)
				{
					r=true;
				}
				return r;
			}
		}
		public double ValeurDouble
		{
			get
			{
				// Only text containing a dot is parsed, so "3" returns 0 while "3.0" returns 3.
				if(v_p.Contains("."))
				{
					return Convert.ToDouble(v_p,System.Globalization.CultureInfo.InvariantCulture);
				}
				return 0;

			}
		}
		public int ValeurParam
		{
			get
			{
				int v=0;
				// Examples: "0.5" with p_frac 65536 gives 32768; "2.5" with 256 gives 640; "4.0"
				// gives 4; "7" gives 7. Convert.ToInt32 rounds halves to even.
				if(v_p.Contains("."))
				{
					double d=Convert.ToDouble(v_p,System.Globalization.CultureInfo.InvariantCulture);
					if(IsEntier)	
					{
						v=Convert.ToInt32(d);
					}
					else
					{
						v=Convert.ToInt32(d*p_frac);
					}
				}
				else
				{
					v=Convert.ToInt32(v_p); 
				}
				return v;
			}
		}
		public string ReplaceParam(string l)
		{/*remplacement du paramètre*/
			string res;
			// A whole value drops the divisor. Otherwise the divisor becomes p_frac, so
			// "rpar_1/65536" with 2.5 becomes "640/256".
			if(IsEntier)
			{
				res=l.Replace("/65536","");
				res=res.Replace(n_p,ValeurParam.ToString());
			}
			else
			{
				res=l.Replace("/65536","/"+p_frac.ToString());
				res=res.Replace(n_p,ValeurParam.ToString());
			}
			return res;
		}
		public double rpar
		{
			get
			{
				double res=0;
				// Returns 0 when the parameter is not of that type; ipar behaves the same way.
				if(Type==type_par.rpar)
				{
					res=Convert.ToDouble(v_p,System.Globalization.CultureInfo.InvariantCulture);
				}
				return res;
			}
		}
		public int ipar
		{
			get
			{
				int res=0;
				if(Type==type_par.ipar)
				{
					res=Convert.ToInt32(v_p);
				}
				return res;
			}
		}
	}
}
