/*
 * Represents one diagram block: its library name (nom), simulation name, pins, parameters and the
 * library loaded from "<path>\<nom>.c", and writes the block's C code. LoadBibliXcos must succeed
 * before the generation methods emit anything beyond their header comments, since each of them
 * checks for a loaded library. It also sets the parameters and resolves the defines. Template
 * lines from the library pass through the same chain: NomLink renames pins to link variables, the
 * parameters are substituted, then VarBlock and NomDefine. SetPinIO and ChangePin adjust the
 * shared pin list beforehand, so their results appear in every later generation call.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;


namespace Class_xcos_graph
{
	/// <summary>
	/// Description résumée de Block.
	/// </summary>
	public class Block
	{
		private string nom;
		private string nom_sim;
		/// <summary>
		/// Starts at -1 until assigned; BlockComparer sorts blocks on it.
		/// </summary>
		private int ordre;
		private string n_parent;
		private Diagram diagram;
		/// <summary>
		/// Stays null until LoadBibliXcos finds the file; IsBiblio and every Genere method test it.
		/// </summary>
		private BilbliothequeXcos b_xcos;
		public ArrayList l_pin;
		private ListParamBlock list_param;

		public Block()
		{
			nom="";
			nom_sim="";
			ordre=-1;
			n_parent="";
			b_xcos=null;
			diagram=new Diagram();
			l_pin=new ArrayList();
			list_param=new ListParamBlock();
		}

		/*chargement des donnees à partir du parametrage Xcos*/

		private void InitDefineBlock()
		{/*initialisation des valeurs defines*/
			string n_p;
			int d;

			// A define without its own value receives the count that NbParam returns for its
			// referenced parameter, written as decimal text.
			foreach(DefineBlock db in b_xcos.ListDefine)
			{
				db.SetNameBlock(nom_sim);
				if(!db.IsDefValeur)
				{
					n_p=db.RefParam;
					d=list_param.NbParam(n_p);
					db.valeur=d.ToString();
				}
			}

			/*remplacement des param par leur vraie valeur*/
			foreach(DefineBlock db1 in b_xcos.ListDefine)
			{
				// Each pair is visited, including a define with itself, in list order and in one
				// pass, so every value has every define name replaced by that define's def_b.
				foreach(DefineBlock db2 in b_xcos.ListDefine)
				{
					db2.valeur=db2.valeur.Replace(db1.define,db1.def_b);
				}
			}
		}
		public bool LoadBibliXcos(string path)
		{ 
			bool r=false;

			// Disposing the previous library first means a failed reload leaves no library rather
			// than the old one.
			if(b_xcos!=null)
			{
				b_xcos.Dispose();
				b_xcos=null;
			}
			// An empty name returns false without touching the file system.
			if(nom!="")
			{
				// For example, path "lib" and nom "GAIN" give "lib\GAIN.c".
				string chemin=path+"\\"+nom+".c";
				if(r=File.Exists(chemin))
				{
					System.Console.WriteLine("load "+chemin);
					b_xcos=new BilbliothequeXcos(chemin);
					// Parameters must be set before InitDefineBlock, which reads their counts
					// through NbParam.
					list_param.SetParam(nom);
					InitDefineBlock();
				}
			}
			return r;
		}

		/*Entrees/sorties du block */

		private Pin RecherchePinIO(type_pin t,int r)
		{
			// The rank r counts from 1, so r=1 returns the first pin of type t; 0 or a rank past
			// the last match returns null. ReadPin counts from 0.
			Pin p=null;
			int nb=0;
			foreach(Pin p1 in l_pin)
			{
				if(p1.Type==t)
				{
					nb++;
					if(r==nb)
					{
						p=p1;
						break;
					}
				}
			}
			return p;
		}
		public void SetPinIO(Block bp)
		{
			// Only a block with exactly one pin of an INPUT or OUTPUT type is handled; every other
			// block is left unchanged.
			if(l_pin.Count==1)
			{
				Pin p1=(Pin)l_pin[0];
				if(p1.Type==type_pin.INPUT_F||p1.Type==type_pin.INPUT_E||p1.Type==type_pin.OUTPUT_F||p1.Type==type_pin.OUTPUT_E)
				{
					if(bp==null)
					{/*IO*/
						p1.Sim_Name=nom_sim;
					}
					else
					{
						// Maps the outer port type to the matching inner pin type of the parent,
						// e.g. INPUT_F to IN_F.
						type_pin t_p=type_pin.NULL;
						switch(p1.Type)
						{
							case type_pin.INPUT_E: t_p=type_pin.IN_E;break;
							case type_pin.INPUT_F: t_p=type_pin.IN_F;break;
							case type_pin.OUTPUT_E: t_p=type_pin.OUT_E;break;
							case type_pin.OUTPUT_F: t_p=type_pin.OUT_F;break;
						}
						Pin p2=bp.RecherchePinIO(t_p,p1.NumPort);
						if(p2!=null)
						{
							// With nom_liaison "Link_3" and NumParent "2" this gives "Link2_3",
							// the same form ModifyNom writes for link variables.
							p1.Sim_Name=p2.nom_liaison.Replace("_",bp.NumParent+"_");
						}
					}
				}
			}
		}
		public void ChangePin(int o,int n)
		{
			// SPLIT_f blocks keep their link numbers; in other blocks, pins linked to o are moved
			// to n.
			if(nom!="SPLIT_f")
				foreach(Pin p in l_pin)
					p.ChangeLink(o,n);
		}
		/*Recherche de la déclaration à remplacer*/

		private string NomDefine(string l)
		{/*remplacement des define*/
			string res=l;
			foreach(DefineBlock db in b_xcos.ListDefine)
			{
				res=db.ReplaceDefine(res);
			}
			return res;
		}
		private string NomLink(string l)
		{/*modification du nom de lien*/
			string res=l;
			foreach(Pin pin in l_pin)
			{
				res=pin.ModifyNom(res,n_parent);
				// An empty line stays empty, so the remaining pins are skipped.
				if(res.Length==0)
					break;
			}
			return res;
		}
		private string VarBlock(string l)
		{/*Remplacement des variables de type &i%t sur le block*/
			string res=l;
			VariableBlock[] vars=b_xcos.ListeVarBlock;
			foreach(VariableBlock var_b in vars)
			{
				res = var_b.Replace(res,nom_sim);
			}
			return res;
		}

		/*
Generation du code langage C pour le block
sans les boucles 
*/
		public void GenereDefine(StreamWriter sw)
		{
			if(b_xcos!=null)
			{
				DefineBlock[] def=b_xcos.ListDefine;
				foreach(DefineBlock d in def)
				{
					string ligne=d.Ligne;
					if(ligne.Length>0)sw.WriteLine(ligne);
				}
			}
		}
		public void GenereConstante(StreamWriter sw)
		{
			if(b_xcos!=null)
			{
				ConstantBlock[] def=b_xcos.ListCte;
				foreach(ConstantBlock d in def)
				{
					string ligne=d.Ligne;
					// Supplies the constant's initial value, taken between braces, to the
					// parameter substitution.
					string v=d.mots.Valeur_init("{","}");
					ligne=list_param.RemplaceValeur(ligne,v);
					if(ligne.Contains("BLK"))
					{
						ligne=ligne.Replace("BLK",nom_sim);
					}
					if(ligne.Length>0)sw.WriteLine(ligne);

				}
			}
		}
		public void GenereVariable(StreamWriter sw)
		{
			if(b_xcos!=null)
			{
				VariableBlock[] vars=b_xcos.ListeVarBlock;
				foreach(VariableBlock v in vars)
				{
					string l=v.DeclareVariable(nom_sim);
					foreach(DefineBlock d in b_xcos.ListDefine)
					{
						l=d.ReplaceDefine(l);
					}
					sw.WriteLine(l);
				}
			}
		}
		public void GenereInitVariable(StreamWriter sw)
		{
			if(b_xcos!=null)
			{
				VariableBlock[] vars=b_xcos.ListeVarBlock;
				foreach(VariableBlock v in vars)
				{
					string l=v.InitVariable(nom_sim);
					sw.WriteLine(l);
				}
			}
		}
		public int GenereCalculPour(string[]t_calcul,int rang,StreamWriter sw)
		{
			int r=rang;
			// Expects a header such as "//POUR i = 1 TO rpar": var becomes "i", deb 1, and nb the
			// count NbParam returns for "rpar". Lines up to "//END_POUR" are written once for each
			// i from deb through nb inclusive, with "<i>" replaced by the index. The body must end
			// with "//END_POUR"; otherwise the reads run past the end of the array and throw.
			if(t_calcul[r].Contains("//POUR"))
			{
				int nb=0,deb=0;
				int rc=t_calcul[r].IndexOf("//POUR");
				string l=t_calcul[r].Substring(rc+6);

				int rc1=l.IndexOf("=");
				string var=l.Substring(0,rc1).Trim();
				int rc2=l.IndexOf("TO");
				rc1++;
				string s_d=l.Substring(rc1,rc2-rc1);
				// Convert.ToInt32 accepts the spaces around the number, as in " 1 ".
				deb=Convert.ToInt32(s_d);
				l=l.Substring(rc2+2).Trim();
				nb=list_param.NbParam(l);
				r++;
				int r1=r;
				for(int i=deb;i<=nb;i++)
				{
					r1=r;
					bool b=false;
					while(!b)
					{
						l=t_calcul[r1++];
						if(l.Contains("//END_POUR"))
						{/*fin de la boucle*/
							b=true;
						}
						else
						{
							string v="<"+var+">";
							l=l.Replace(v,i.ToString());
							l=NomLink(l);
							// Chooses between the two substitutions that ListParamBlock offers,
							// based on its IsParam flag.
							if(list_param.IsParam)
								l=list_param.RemplaceValeur(l,"");
							else
								l=list_param.ValeurParam(l);
							l=VarBlock(l);
							l=NomDefine(l);
							// Strips unit coefficients produced by substitution, e.g. "1*x"
							// becomes "x"; "-1*x" loses its "1*" first and ends as "-x". A 1 that
							// ends a longer number or a name, as in "11*x", "0.1*x" or "Link_1*x",
							// stays.
							l=System.Text.RegularExpressions.Regex.Replace(l,@"(?<![\w.])1\*","");
							l=l.Replace("-1*","-");
							sw.WriteLine(l);
						}
					}
				}
				// r1 now points past the "//END_POUR" line read by the last iteration.
				r=r1;/*finilasation de la boucle*/
			}
			// Returns rang unchanged when the line is not a loop header; GenereCalcul relies on
			// that equality.
			return r;
		}
		public void GenereInit(StreamWriter sw)
		{
			sw.WriteLine("// init block "+nom_sim+" ( "+nom+")");

			if(b_xcos!=null)
			{
				string[] inits=b_xcos.ListInit;
				foreach(string t in inits)
				{
					string l=NomLink(t);
					l=list_param.ValeurParam(l);
					l=VarBlock(l);
					l=NomDefine(l);
					sw.WriteLine(l);
				}
			}
		}
		public void GenereCalcul(StreamWriter sw)
		{
			sw.WriteLine("// block "+nom_sim+" ( "+nom+")");

			if(b_xcos!=null)
			{
				string[] calcul=b_xcos.ListCalcul;
				for(int i=0;i<calcul.Length;i++)
				{
					string l=calcul[i];
					// The loop returns the index past //END_POUR; the for increment reaches it.
					int i1=GenereCalculPour(calcul,i,sw);
					if(i==i1)
					{
						l=NomLink(l);
						l=list_param.ValeurParam(l);
						l=VarBlock(l);
						l=NomDefine(l);
						
						sw.WriteLine(l);
					}
					else
								i=i1-1;
				}
			}
			else
				sw.WriteLine("// Block non défini!");
		}
		
		public Pin ReadPin(type_pin t,int r)
		{
			// The rank counts from 0 here, so r=0 returns the first pin of type t.
			int nb=0;
			Pin p=null;
			foreach(Pin p1 in l_pin)
			{
				if(p1.Type==t)
				{
					if(r==nb)
					{
						p=p1;
						break;
					}
					nb++;
				}
			}
			return p;
		}

		/*PROPERTIES*/
		/*definition des XML*/
		[XmlElement("block_name")]
		public string block_name
		{
			get{return nom;}
			set{nom=value;}
		}
		[XmlElement("sim_name")]
		public string sim_name
		{
			get{return nom_sim;}
			set{nom_sim=value;}
		}
		[XmlElement("Pin")]
		public Pin [] pin
		{
			set
			{
				// A null array is ignored, so the pin list is kept.
				if(value!=null)
				{
					l_pin.Clear();
					foreach(Pin p in value)
					{
						l_pin.Add(p);
					}
				}
			}
			get
			{
				// The getter returns a new array; reordering it does not change l_pin, but its Pin
				// objects are shared.
				Pin []res=new Pin[l_pin.Count];
				l_pin.CopyTo(res);
				return res;
			}
		}
		[XmlElement("ListParam")]
		public ListParamBlock ListParam
		{
			get{return list_param;}
			set{list_param=value;}
		}
		[XmlIgnore]
		public string NumParent
		{
			set{n_parent=value;}
			get{return n_parent;}
		}
		public string NumSimBlock
		{
			get
			{
				// Returns the text from the first underscore on, e.g. "BLK_12" gives "_12"; with
				// no underscore, or one at index 0, it returns "".
				int ip=sim_name.IndexOf("_");
				if(ip>0)
					return sim_name.Substring(ip);
				else
					return "";
			}
		}
		[XmlElement("Diagram")]
		public Diagram DIAGRAM
		{
			set{diagram=value;}
			get{return diagram;}
		}
		public bool IsBiblio
		{
			get
			{
				if(b_xcos!=null) return true;
				return false;
			}
		}
		public int Ordre
		{
			get{return ordre;}
			set{ordre=value;}
		}
		public string EditBloc
		{
			get
			{
				return "nom="+nom+", n_sim="+nom_sim;
			}
		}
		public bool IsDiagram
		{
			get{return diagram.IsDiagram;}
		}
		public bool IsParam
		{
			get{return list_param.IsParam;}
		}
		/*Mode Log*/
		public TreeNode TreeParam
		{
			get{return list_param.TreeParam;}
		}		
		public TreeNode TreePin
		{
			get
			{
				TreeNode p=new TreeNode("Pin");
				foreach(Pin l in l_pin)
				{
					p.Nodes.Add(l.TreePin);
				}
				return p;
			}
		}
		public TreeNode TreeDiagram
		{
			get{return diagram.TreeBlock;}
		}
		public void AfficheBlock()
		{
			System.Console.WriteLine("Block="+nom+" n_sim="+nom_sim
				+" ordre="+ordre);
			list_param.AfficheParam();
			foreach(Pin p in l_pin)
			{
				p.Affiche();
			}
		}
		public void InitGainPin(VariableCible vc)
		{
			foreach(Pin p in l_pin)
			{
				// Only the first pin whose Sim_Name equals vc.n_cor receives the gain.
				if(p.Sim_Name==vc.n_cor)
				{
					p.Gain=vc.Gain;
					break;
				}
			}
		}

		public class BlockComparer : IComparer
		{
			public int Compare( Object x, Object y )  
			{
				Block px=(Block)x;
				Block py=(Block)y;
				// Swapping the operands sorts blocks by Ordre in descending order.
				return py.Ordre.CompareTo(px.Ordre);
			}
		}

		public void InitDecalIO(int d)
		{
			foreach(Pin p in l_pin)
			{
				// SetDecalg affects only INPUT_F and OUTPUT_F pins.
				p.SetDecalg(d);
			}
		}
	}
}
