/*
 * Reads a text file line by line and sorts its lines into sections opened by marker comments, with
 * a marker line switching the current section and never being stored itself. Lines under the
 * define, constant and variable markers are parsed into block objects that share one list, while
 * lines under the init and calcul markers are kept as raw strings. The properties then filter that
 * shared list by section name into typed arrays, or copy the raw strings out. Lines before any
 * marker or after an end marker are dropped.
 */
using System;
using System.Collections;
using System.IO;

namespace Class_xcos_graph
	{
	//*********************
	//Biblioteque
	//firchier .h contenant les fonctions des block
	//*********************
	
	public class BilbliothequeXcos
		{
		/// <summary>
		/// Path of the file that was read, as given to the constructor.
		/// </summary>
		private string nom_fct;
		/// <summary>
		/// Holds the define, constant and variable entries together; the list properties below tell
		/// them apart by section name.
		/// </summary>
		private ArrayList a_variable;
		private ArrayList a_init;
		private ArrayList a_calcul;

		public BilbliothequeXcos(string nom)
			{
			SectionCode s_code = SectionCode.UNDEF;
			
			a_variable = new ArrayList();
			a_init = new ArrayList();
			a_calcul = new ArrayList();
			
			nom_fct = nom;
			
			// The file is opened at once; a missing path throws here, before any list is filled.
			StreamReader sr = new StreamReader(nom_fct);
			
			string s;
			//on parcour le fichier en cherchant les fonctions
			while((s=sr.ReadLine())!=null)
				{
				//on recherche des section
				if(s.Contains("//END_SEC"))
					{
					s_code = SectionCode.UNDEF;
					}
				else if(s.Contains("//DEFINE"))
					{
					s_code = SectionCode.DEFINE;
					}
				else if(s.Contains("//CONSTANT"))
					{
					s_code = SectionCode.CONST;
					}
				else if(s.Contains("//variable_locale_block"))
					{
					s_code = SectionCode.VARIABLE;
					}
				else if(s.Contains("//Init_Block"))
					{
					s_code = SectionCode.INIT_S;
					}
				else if(s.Contains("//Calcul_Block"))
					{
					s_code = SectionCode.CALCUL_S;
					}
				
				//on charge la section
				else if(s!="")
					{
					switch(s_code)
						{
						//cas des define de variable locale
						case SectionCode.DEFINE :
							a_variable.Add(new DefineBlock(new DecoupeLigneC(s)));
							break;
						
						case SectionCode.CONST :
							a_variable.Add(new ConstantBlock(new DecoupeLigneC(s)));
							break;
						
						case SectionCode.VARIABLE :
							a_variable.Add(new VariableBlock(new DecoupeLigneC(s)));
							break;
						
						//cas des macro fonction qui initialise les block
						case SectionCode.INIT_S :
							a_init.Add(s);
							break;
						
						//cas des macro fonction du calcul
						case SectionCode.CALCUL_S :
							a_calcul.Add(s);
							break;
						}
					}
				}
			
			sr.Close();
			}
		
		
		//**************
		//destructeur
		//****************
		
		
		public void Dispose()
			{
			// The object stays usable after this, but every list property then returns an empty
			// array.
			a_calcul.Clear();
			a_init.Clear();
			a_variable.Clear();
			}
		
		//************
		//acces section
		//************
		
		public VariableBlock[] ListeVarBlock
			{
			get
				{
				ArrayList al = new ArrayList();
				
				foreach(SectionBock sb in a_variable)
					{
					// Keeps only entries whose section name is VARIABLE; the define and constant
					// getters below do the same with their own names.
					if("VARIABLE" == sb.nom_section)
						{
						al.Add(sb);
						}
					}
				
				VariableBlock[] v = new VariableBlock[al.Count];
				al.CopyTo(v);
				
				return v;
				}
			}
		
		public DefineBlock[] ListDefine
			{
			get
				{
				ArrayList al = new ArrayList();
				
				foreach(SectionBock sb in a_variable)
					{
					if("DEFINE" == sb.nom_section)
						{
						al.Add(sb);
						}
					}
				
				DefineBlock[] v = new DefineBlock[al.Count];
				al.CopyTo(v);
				
				return v;
				}
			}
		
		public ConstantBlock[] ListCte
			{
			get
				{
				ArrayList al = new ArrayList();
				
				foreach(SectionBock sb in a_variable)
					{
					if("CONST" == sb.nom_section)
						{
						al.Add(sb);
						}
					}
				
				ConstantBlock[] v = new ConstantBlock[al.Count];
				al.CopyTo(v);
				
				return v;
				}
			}
		
		
		public string[] ListInit
			{
			get
				{
				string[] si = new string[a_init.Count];
				a_init.CopyTo(si);
				return si;
				}
			}
		
		public string[] ListCalcul
			{
			get
				{
				string[] si = new string[a_calcul.Count];
				a_calcul.CopyTo(si);
				return si;
				}
			}
		
		}
	}
