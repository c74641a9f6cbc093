using System;
using System.Collections;

namespace Class_xcos_graph
{
	//	classe utilisée à l'export js
	public class CourbesParam
	{
		public string titre;
		public string axey;
		public ArrayList a_c; // une liste de pointeur vers des courbes
		
		public CourbesParam()
		{
			titre = "titre";
			axey = "Y (unite)";
			a_c = new ArrayList(); 
		}
		
		/// <summary>
		/// With a single unit, the text inside the parentheses of axey is replaced by it; an axey
		/// without that text is left as it is.
		/// </summary>
		public void AddCourbe(CourbeParam cp)
		{
			if(cp != null)
			{
				a_c.Add(cp);
				string [] tu_cp = cp.courbe.TabUnite;
				if(tu_cp.Length == 1 && Unite != "")
					axey = axey.Replace(Unite, tu_cp[0]);
			}
		}

		public void Remove(CourbeParam cp_r)
		{
			a_c.Remove(cp_r);
		}
		
		public CourbeParam Recherche(string nom, string source)
		{
			CourbeParam rtn = null;
			
			foreach(CourbeParam cp in a_c)
			{
				if(cp.nom == nom && cp.courbe.source == source)
				{
					rtn = cp;
					break;
				}
			}
			return rtn;
		}
		
		/// <summary>
		/// Text between the first "(" and the first ")". Returns "" when "(" is at index 0 or
		/// either bracket is missing.
		/// </summary>
		public string Unite
		{
			get {
				
				int i = axey.IndexOf("(");
				int j = axey.IndexOf(")");
				
				if(i > 0 && j >0)
					return axey.Substring(i+1, j-i-1);
					
				return "";
			}
		}
	}
}
