using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Class_xcos_graph
	{
	
	/// <summary>
	/// Description résumée de Correcteur.
	/// </summary>
	[XmlRootAttribute("Correcteur", IsNullable=false)]
	public class Correcteur : ListBlock
		{
		private Cible c_cor;
		private string name;

		//**************
		//constructeur
		//**************
		
		public Correcteur()
			{
			name = "";
			c_cor = null;
			}
		
		//on renomme le nom
		public void SetName(string s)
			{
			// Keeps only the part before the first dot, so "ctrl.v2.xcos" gives "ctrl". This name
			// is used for the generated file and function names.
			int i = s.IndexOf('.');

			if(i < 0)
				{
				name = s;
				}
			else
				{
				name = s.Substring(0,i);
				}
			}
		
		//la liste genere les gain Input et Outpu
		//il faut les donner au block
		
		public void InitGainIO()
			{
			Console.WriteLine("Gain block IO...\n");
			
			//transformation de la liste
			c_cor.InitGainVC();
			
			foreach(Block b in l_block)
				{
				// Every variable of the target is offered to every block; each block picks the
				// ones that match its pins.
				foreach(VariableCible v in c_cor.v_cible)
					{
					//on recherche la variable et le block correspondant
					//b.block_name = v.name qui commence par IN_ ou OUT_
					//on fais la recherche de gain enr et sim
					b.InitGainPin(v);
					}
				}
			}
		
		/// <summary>
		/// on affecte le decalage pour chaque block
		/// </summary>
		
		public void InitDecalIO()
			{
			// Uses the target's IO offset, so cible must be set first.
			int d = this.cible.DecalIO;
			
			Console.WriteLine("Decalage io=" + d);
			
			foreach(Block b in l_block)
				{
				b.InitDecalIO(d);
				}
			}
		
		/// <summary>
		/// calcul les gainPin pour tous les blocks
		/// </summary>
		
		public void Calcul()
			{
			Console.WriteLine("Calcul...");
			Calcul(this);
			}
		
		// The blocks of super blocks are computed too, at every depth.
		private void Calcul(ListBlock l)
			{
			foreach(Block b in l.l_block)
				{
				b.ListParam.Calcul(c_cor);
				Calcul(b.DIAGRAM);
				}
			}

		
		
		//*********
		//affiche
		//*********

		public TreeNode TreeBlock
			{
			get
				{
				TreeNode tn = new TreeNode("Correcteur");
				
				TreeNode tn_temp;
				foreach(Block b in l_block)
					{
					tn_temp = new TreeNode(b.sim_name);
					tn_temp.Nodes.Add(b.block_name);
					tn_temp.Nodes.Add(b.TreePin);
					if(b.IsParam)
						{
						tn_temp.Nodes.Add(b.TreeParam);
						}
					if(b.IsDiagram)
						{
						tn_temp.Nodes.Add(b.TreeDiagram);
						}
					tn.Nodes.Add(tn_temp);
					}
				
				return tn;
				}
			}

		//*****************
		//gestion fichier
		//*****************
		
		/// <summary>
		/// on affiche le correcteur
		/// </summary>

		public void AfficheCorrecteur()
			{
			System.Console.WriteLine("correcteur(" + this.name + ")");
			
			foreach(Block b in l_block)
				{
				b.AfficheBlock();
				}
			
			AfficheListBlock();
			}
		
		/// <summary>
		/// on crée le .h pour l'util de spécifique
		/// </summary>

		public void GenereCodeH()
			{
			// The file is written in the working folder and overwritten if it exists.
			StreamWriter sw = new StreamWriter(name + ".h");
			
			// The include guard uses the name as it is, so the name must be a valid C identifier.
			sw.WriteLine("#ifndef __" + name + "_h");
			sw.WriteLine("#define __" + name + "_h");
			sw.WriteLine();
			
			//endeture dynamique du correcteur implanté dans la cible
			if(c_cor != null)
				{
				c_cor.CompC.AjouteIncludeh(sw);
				sw.WriteLine();
			
				c_cor.GenereDefineH(sw);
				}
			
			sw.WriteLine("// Declaration des fonctions du correcteur");
			sw.WriteLine("void " + name + "_Init();");
			sw.WriteLine("void " + name + "_Cor();");
			sw.WriteLine();
			
			//declaration de la fonction de correction utilisateur
			sw.WriteLine("Cor_User CUser={");
			sw.WriteLine(name + "_Init,");
			sw.WriteLine(name + "_Cor,");
			sw.WriteLine("NULL};");
			sw.WriteLine();
			
			sw.WriteLine("#endif");
			
			sw.Close();
			}
		
		/// <summary>
		/// on crée le .C pour l'utilateur
		/// </summary>
		
		public void GenereCodeC()
			{
			StreamWriter sw = new StreamWriter(name + ".c");
			
			//header
			sw.WriteLine("// correcteur utilisateur : " + name);
			sw.WriteLine("// Importation de scilab/xcos");
			sw.WriteLine("// pour logiciel D_CCA");
			sw.WriteLine();
			
			//include
			sw.WriteLine("#include <stdio.h>");
			sw.WriteLine("#include \"" + name + ".h\"");
			sw.WriteLine();
			

			//declaration
			sw.WriteLine("// Define");
			// The order of the sections is the order of the C file: defines, constants, event
			// words, link variables, then block variables.
			GenereDefine(sw);
			sw.WriteLine();
			sw.WriteLine("// Constante");
			GenereConstante(sw);
			sw.WriteLine();
			sw.WriteLine("// variable locale");
			// The event words must be declared before the code that uses them. Their bit placement
			// comes from InitBoolVariable, which is called separately.
			DeclareBoolVariable(sw);
			GenereVariable(sw);
			sw.WriteLine();

			sw.WriteLine("// variable block");
			GenereVariableBlock(sw);
			sw.WriteLine();
			
			//fonction init
			sw.WriteLine("// Fonction initialisation");
			sw.WriteLine();
			sw.WriteLine("void " + name + "_Init()");
			sw.WriteLine("{");
			sw.WriteLine("// init variable link");
			GenereInitVariableLink(sw);
			sw.WriteLine("// init variable block");
			GenereInitVariableBlock(sw);
			sw.WriteLine("}");
			sw.WriteLine();
			
			sw.WriteLine();
			sw.WriteLine();
			
			//fonction calcul
			sw.WriteLine("// Fonction de correction");
			sw.WriteLine();
			sw.WriteLine("void " + name + "_Cor()");
			sw.WriteLine("{");
			
			// Calculations are written in list order, so OrdonanceBlock must have run first.
			GenereCalcul(sw);
			
			sw.WriteLine("}");
			sw.WriteLine();
			
			sw.Close();
			}
		
		
		/// <summary>
		/// on crée le fichier XML pour DCCA
		/// </summary>
		
		public void GenereCorUserDcca()
			{
			XmlTextWriter sw = new XmlTextWriter(name + "_scil.xml", System.Text.Encoding.UTF8);
			
			sw.Formatting = System.Xml.Formatting.Indented;
			
			sw.WriteStartDocument();
			sw.WriteStartElement("CorUser");
			sw.WriteStartElement("Nom");
			sw.WriteString(name);
			sw.WriteEndElement();

			// c_cor must not be null here.
			c_cor.GenereDCCA(sw);
			
			sw.WriteEndElement();	// </CorUser>
			
			sw.WriteEndDocument();
			
			sw.Close();
			}
		
		//on renseigne le nombre de entrée et sortie
		
		public void InitNbIoCible()
			{
			if(c_cor != null)
				{
				// The event input count is stored under the key "EVIN", while the block is named
				// CLKINV_f.
				int i = NbBlockNom("IN_f");
				c_cor.SetVariable("IN_f",i);
				i = NbBlockNom("CLKINV_f");
				c_cor.SetVariable("EVIN",i);
				i = NbBlockNom("OUT_f");
				c_cor.SetVariable("OUT_f",i);
				}
			}
		
		//*********
		// accès
		//*********

		[XmlIgnore]
		public string Nom
			{
			get
				{
				return name;
				}
			}
		
		[XmlIgnore]public string NomAbs
			{
			get
				{
				// c_cor must not be null here.
				return name + c_cor.CompC.ext_link;
				}
			}
		
		[XmlIgnore]public Cible cible
			{
			get
				{
				return this.c_cor; 
				}
			set
				{
				c_cor = value;	
				}
			}
		
		}
	}
