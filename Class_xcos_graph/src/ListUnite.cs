using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;

namespace Class_xcos_graph
{
	//=================== Type d'unites : pour affecter un type de valeur à un nom d'unité - utile pour convertir dans la simulation ========================	
	public class ListUnite
	{
		string s_type;
		ArrayList a_unite;
		
		public ListUnite ()
		{
			this.s_type = "";
			this.a_unite = new ArrayList();
		}
		
		[XmlElement("type")]
		public string Type
		{
			get{return s_type;}
			set{s_type = value;}
		}
		
		/// <summary>
		/// Exposes an array copy of the list; assigning null is ignored and leaves the existing
		/// units in place.
		/// </summary>
		public string[] t_unite
		{
			get{
				string [] ts_unite = new string[a_unite.Count];
				a_unite.CopyTo(ts_unite);
				return ts_unite;
			}
			
			set{
				if(value != null)
				{
					a_unite.Clear();
					for(int i = 0; i < value.Length; i ++)
					{
						a_unite.Add(value[i]);
					}
				}
			}
		}
	}	
}
