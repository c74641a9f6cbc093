/*
 * Reads a diagram export and a target list with XmlSerializer, picks the named target and binds
 * the export's IO blocks to that target's variables. It then runs the Correcteur steps in the
 * order written (split removal, linking, library load, ordering, variables, gains, offsets,
 * calculation) and writes the four generated files. It returns 1 for too few arguments or an
 * unknown target, else 0.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Class_xcos_graph;

namespace GenereCorrecteur
{
	/// <summary>
	/// GenereCorrecteur export.xml cibles.xml cible [biblio]: writes the controller's .h, .c,
	/// _scil.xml and _cca.xml into the current folder.
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			if (args.Length < 3)
			{
				Console.WriteLine("usage: GenereCorrecteur export.xml cibles.xml cible [biblio]");
				return 1;
			}
			// Without a fourth argument the library is the biblio folder beside the executable,
			// not beside the current folder.
			string biblio = args.Length > 3 ? args[3] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "biblio");
			XCosScsM x;
			ListCible l_c;
			using (StreamReader sr = new StreamReader(args[0]))
				x = (XCosScsM)new XmlSerializer(typeof(XCosScsM)).Deserialize(sr);
			using (StreamReader sr = new StreamReader(args[1]))
				l_c = (ListCible)new XmlSerializer(typeof(ListCible)).Deserialize(sr);
			Cible c = l_c.LitCible(args[2]);
			if (c == null)
			{
				Console.WriteLine("Cible inconnue: " + args[2]);
				return 1;
			}

			Correcteur cor = x.correcteur;
			cor.SetName(Path.GetFileName(args[0]));
			cor.cible = c;
			// IO blocks, in the export's order, onto the target's variables of the same direction.
			string[,] io = { { "IN_f", "IN_f" }, { "OUT_f", "OUT_f" }, { "CLKINV_f", "EVIN" } };
			// Names and variables pair up by position and the loop stops at the shorter list: with
			// three IN_f blocks and two input variables, the third block stays unbound. A variable
			// with no unit gets an empty one.
			for (int k = 0; k < io.GetLength(0); k++)
			{
				string[] noms = cor.LBlockNom(io[k, 0]);
				string[] vars = c.TabVar(io[k, 1]);
				for (int i = 0; i < noms.Length && i < vars.Length; i++)
				{
					string[] unites = c.TabUnite(vars[i]);
					c.SetVariable(vars[i], noms[i], unites.Length > 0 ? unites[0] : "");
				}
			}
			if (cor.IsSplit) cor.SuprimeSplit();
			cor.InitLiaison();
			cor.LoadBiblio(biblio);
			// Errors are only printed; generation goes on regardless.
			foreach (ListViewItem e in cor.ListErreur)
				Console.WriteLine("Erreur " + e.Text + ": " + e.SubItems[1].Text);
			cor.SetPinIO(null);
			cor.OrdonanceBlock();
			cor.InitBoolVariable();

			cor.InitGainIO();
			cor.InitDecalIO();
			cor.Calcul();
			c.cons_dcca = x.consigne.Cons_dcca;

			cor.GenereCodeH();
			cor.GenereCodeC();
			cor.GenereCorUserDcca();
			c.GenereConf_DCCA(cor.Nom + "_cca.xml", 1);
			Console.WriteLine("Ecrit: " + cor.Nom + ".h, " + cor.Nom + ".c, " + cor.Nom + "_scil.xml, " + cor.Nom + "_cca.xml");
			return 0;
		}
	}
}
