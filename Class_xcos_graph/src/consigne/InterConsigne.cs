using System.Xml;
using System.Windows.Forms;

namespace Class_xcos_graph.consigne
{
	/// <summary>
	/// interface pour la consigne irpi
	/// </summary>
	public interface InterConsigne
	{
		/*import du fichier xcos*/
		bool ImportXcos(Block b);
		/*export du fichier dcca*/
		void ExportDcca(XmlTextWriter x_w);
		TreeNode Tree { get; }
	}
}
