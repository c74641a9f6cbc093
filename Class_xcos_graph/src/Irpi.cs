using System.Xml;

namespace Class_xcos_graph
{
	/// <summary>
	/// Description résumée de Irpi.
	/// </summary>
	public class Irpi
	{
		private string p_o;

		public Irpi()
		{
			p_o="";
		}
		/// <summary>
		/// Only "%" units carry the target's gain; any other unit gives 1.
		/// </summary>
		public float LitGainUnite(VariableCible vc)
		{
			float r=1f;
			if(vc.Unite=="%")
			{
				r=vc.Gain;
			}
			return r;
		}
		/*export du fichier dcca*/
		public void GenereDCCA(XmlTextWriter d_w)
 		{
		}
	}
}
