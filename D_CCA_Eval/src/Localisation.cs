/*
 * Declares an internal class that has only an empty constructor.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

namespace D_CCA_Eval
{
	internal class Localisation
	{
		public Localisation()
		{ 
		}
		
	}
}
