using System.Xml;

namespace Class_xcos_graph.consigne
{
	/// <summary>
	/// interface pour la consigne irpi
	/// </summary>
	interface InterConsigne
	{
		/*import du fichier xcos*/
		bool ImportXcos(Block b);
		/*export du fichier dcca*/
		void ExportDcca(XmlTextWriter x_w);
	}
}
