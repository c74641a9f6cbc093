using System.Windows.Forms;

namespace Class_xcos_graph.xcosblock
{
	/// <summary>
	/// Parameter handler of a block type: turns the block's parameters into the values
	/// written in its C code.
	/// </summary>
	public interface IParamBlock
	{
		void SetType(int t);
		void SetRpar(int n, double[] rpar);
		void SetIpar(int n, int[] ipar);
		void Calcul(Cible c);
		string AdaptGain(string e);
		string Replace(string e);
		int NbParam(string type);
		bool IsParamBlock { get; }
		TreeNode TreeParam { get; }
	}
}
