using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using Class_xcos_graph.xcosblock;

namespace Class_xcos_graph
	{
	/// <summary>
	/// Class ListBlock : liste de blocks
	/// </summary>
	public class ListBlock
		{
		public ArrayList l_block;
		public ArrayList l_liaison;
		private ArrayList l_erreur;

		//*************
		//constructeur
		//*************
		
		public ListBlock()
			{
			l_block = new ArrayList();
			l_liaison = new ArrayList();
			l_erreur = new ArrayList();
			}
		
		//******************
		//chargement biblio
		//******************
		
		/// <summary>
		/// on charge les biblio necessaire
		/// </summary>
		/// <param name="path"></param>
		
		public void LoadBiblio(string path)
			{
			// Diagram blocks are not looked up in a library themselves; their inner list loads its
			// own, so missing libraries inside a diagram are recorded in that inner list, not
			// here.
			foreach(Block b in l_block)
				{
				if(b.IsDiagram)
					{
					b.DIAGRAM.LoadBiblio(path);
					}
				else if(!b.LoadBibliXcos(path))
					{
						l_erreur.Add(new ErreurBlock(b,ErreurBlock.Erreur.BIBLIO));
					}
				}
			
			if(IsErreur)
				{
				Console.WriteLine("Erreur, Il manque des bibliothèques!");
				}
			}
		
		//******************
		// on place p_bloc
		// dans tout les
		// Block comme
		// pere de IO
		//******************
		
		/// <summary>
		/// on affecte block pere pour IO
		/// </summary>
		/// <param name="bp">Block pere des IO</param>
		
		public void SetPinIO(Block bp)
			{
			foreach(Block b in l_block)
				{
				// Every block gets bp as father of its IO pins, and a diagram block then becomes
				// the father for the blocks of its own inner list.
				b.SetPinIO(bp);
				if(b.IsDiagram)
					{
					b.DIAGRAM.SetPinIO(b);
					}
				}
			}
		
		/// <summary>
		/// on teste si il y a un block avec le nom name
		/// renvoie 1 si trouve
		/// recursif
		/// </summary>
		/// <param name="name">nom du block recherché</param>
		/// <returns>true si trouve</returns>
		
		public bool TestBlock(string name)
			{
			bool ret = false;
			
			foreach(Block b in l_block)
				{
				if(b.IsDiagram)
					{
					// The result of a diagram search overwrites ret, so a match found earlier in
					// the loop is kept only because the loop breaks on the first true.
					ret = b.DIAGRAM.TestBlock(name);
					}
				else if(b.block_name == name)
					{
					ret = true;
					}
				if(ret)
					{
					break;
					}
				}
			return ret;
			}
		
		//********************************
		//giorssage du nom des pins IO
		//********************************
		
		/// <summary>
		/// genere une liste contanent les nom des block IO
		/// </summary>
		/// <param name="name">nom du block à rechercher (IN_f)</param>
		/// <returns>une liste de nom</returns>
		
		public string[] LBlockNom(string name)
			{
			ArrayList al = new ArrayList();
			
			foreach(Block b in l_block)
				{
				if(b.block_name == name)
					{
					al.Add(b.sim_name);
					}
				}
			
			string[] sret = new string[al.Count];
			al.CopyTo(sret);
			
			return sret;
			}
		
		/// <summary>
		/// on compte le number de block nommé <name>
		/// </summary>
		/// <param name="name">nom du block recherché</param>
		/// <returns>nb de block</returns>
		
		public int NbBlockNom(string name)
			{
			int ret = 0;
			
			foreach(Block b in l_block)
				{
				if(b.block_name == name)
					{
					ret ++ ;
					}
				}
			
			return ret;
			}
		
		/// <summary>
		/// on renvoie le nom de la variable
		/// utilisé IC un block IO
		/// </summary>
		
		public string LitNomPinIO(string name)
			{
			string sret ="" ;
			
			foreach(Block b in l_block)
				{
				if(b.sim_name == name)
					{
					// Reads the first pin of the block, so a block whose sim_name matches must
					// have at least one pin. With several matches the last one wins; with none the
					// result is an empty string.
					sret = ((Pin) b.l_pin[0]).name;
					}
				}
			
			return sret;
			}
		
		//************************
		//on ordonance les blocks
		//************************
		
		/// <summary>
		/// pour une numero de liaison on l'active si il 
		/// y a un block avec acces en lecture
		/// </summary>
		/// <param name="num">le num de la liaison</param>
		
		private void ActiveLiaison(int num)
			{
			// Each link decides for itself in SetActive whether num is its own number, so every
			// link is offered the number.
			foreach(Liaison l in l_liaison)
				{
					l.SetActive(num);
				}
			}
		
		/// <summary>
		/// on test si une liaison est active
		/// </summary>
		/// <param name="num">le num de la liaison</param>
		/// <returns>etat actif</returns>
		
		private bool TestLiaisonActive(int num)
			{
			// A link number that is not in l_liaison counts as active, so a pin pointing to an
			// unknown link never blocks ordering.
			bool ret = true;
			
			foreach(Liaison l in l_liaison)
				{
				if(l.n_link == num)
					{
					ret = l.Active;
					break;
					}
				}
			
			return ret;
			}
		
		/// <summary>
		/// on ordonance les block
		/// </summary>
		
		public void OrdonanceBlock()
			{
			// Level 0 only takes IN_f and CLKINV_f blocks; each later pass gives one order number
			// per block whose inputs are ready, and each number is used once.
			int ordre = 0;
			bool end_o = true;
			// boucle counts passes since the last block was ordered. On a normal pass (0) every
			// input link must be active; on the next pass (1) one active link is enough, which
			// lets feedback loops be ordered.
			int boucle = 0;
			
			do
				{
				end_o = true;
				int ordre_passe = ordre;
				Console.WriteLine("ordance" + ordre);
				//on ordonne tous les block IN_f et EVOUT ou...
				foreach(Block b in this.l_block)
					{
					//on affiche le nom et l'ordre des block
					Console.WriteLine(b.sim_name + " ordre=" + b.Ordre);
					//on test si le block a déja un ordre
					if(b.Ordre == -1)
						{
						//on ordonan
						end_o = false;
						if(ordre == 0)
							{
							//le block doit etre un "in"
							if(b.block_name=="IN_f" || b.block_name == "CLKINV_f")
								{
								//on l'organde
								b.Ordre = 0;
								//on marque la liaison comme active
								ActiveLiaison(((Pin)b.l_pin[0]).link);
								}
							}
						else if(ordre>0)
							{
							//block precedement ordonancé
							//les sortie deviennent active
							//on teste l'etat des liaison
							// A block with no input is ready at once.
							bool l_ready = true;
							int  l_n = 0;

							foreach(Pin p in b.l_pin)
								{
								if(p.Type == type_pin.IN_F || p.Type == type_pin.OUTPUT_F ||
									p.Type == type_pin.IN_E || p.Type == type_pin.OUTPUT_E)
									{
									l_ready = TestLiaisonActive(p.link);
									// On the relaxed pass l_n counts active links. l_ready still
									// holds only the last pin tested, so the test below also
									// accepts a block whose last input is ready.
									if(l_ready && boucle == 1)
										{
										l_n ++;
										}
									if(!l_ready && boucle == 0)
										{
										// Strict pass: one inactive input is enough to stop
										// testing this block.
										break;
										}
									}
								}
							
							Console.WriteLine("etat_l=" + l_ready + " nb_l=" + l_n);
							if( l_ready || l_n > 0)
								{
								//on ordonance le block
								//pour l'instant l'ordre est une liste
								b.Ordre = ordre;
								// A diagram block orders its own inner list once the block has its
								// turn; its outputs are then activated like those of a plain
								// block.
								if(b.IsDiagram)
									{
									//les entrés sont actives
									b.DIAGRAM.OrdonanceBlock();
									}
								
								ordre ++;
								// Ordering a block starts a new strict pass for the blocks after
								// it.
								boucle = 0;
								//les sortie deviennent actives
								foreach(Pin p in b.l_pin)
									{
									if(p.Type == type_pin.OUT_F || p.Type == type_pin.OUT_E)
										{
										ActiveLiaison(p.link);
										}
									}
								}
							}
						}
					}
				// If no input block exists, level 0 is skipped after one pass so later passes can
				// still order blocks.
				if(ordre ==0)
					{
					ordre ++;
					}
				// The loop ends only once every block has an order. A pass that ordered a block is
				// followed by a strict pass, one that ordered none by a relaxed pass. If a block
				// never gets ready, even on a relaxed pass, boucle keeps growing, neither test ever
				// passes again and the loop never ends.
				boucle = (ordre == ordre_passe) ? boucle + 1 : 0;
				}
			while(end_o == false);
			
			// Sorted then reversed, so the final order depends on BlockComparer's direction; the
			// generated C code follows this list order.
			l_block.Sort(new Block.BlockComparer());
			l_block.Reverse();
			}
		
		/// <summary>
		/// test si une liason existe
		/// </summary>
		/// <param name="l">le num de la liaison</param>
		/// <returns>existe</returns>
		
		private bool TestLiaison(int l)
			{
			bool ret = false;
			
			foreach(Liaison ll in this.l_liaison)
				{
				if(ll.n_link == l)
					{
					ret = true;
					break;
					}
				}
			
			return ret;
			}
		
		/// <summary>
		/// on compte les liaisons
		/// </summary>
		/// <param name="t_l">type de la liaison</param>
		/// <returns>nb de liaison</returns>
		
		private int NbLiaison(type_liaison t_l)
			{
			int nb = 0;
			
			// Counts links in nested diagrams too, so the total covers the whole hierarchy.
			foreach(Block b in l_block)
				{
				if(b.IsDiagram)
					{
					nb += b.DIAGRAM.NbLiaison(t_l);
					}
				}
			
			foreach(Liaison l in l_liaison)
				{
				if(l.Type == t_l)
					{
					nb ++;
					}
				}
			return nb;
			}
		
		/// <summary>
		/// on place les variables boolean
		/// </summary>
		/// <param name="w">adresse du mot</param>
		/// <param name="b">adresse du bit</param>
		
		public void SetBoolVar(ref int w ,ref int b)
			{
			// Event links are packed 16 per word: bit b of word w. For example the 17th event link
			// gets word 1, bit 0. w and b are passed by ref so nested diagrams go on where the
			// parent stopped.
			foreach(Liaison l in this.l_liaison)
				{
				if( l.Type == type_liaison.ev)
					{
					l.SetBool(w,b);
					b = b+1;
					if(b == 16)
						{
						w = w +1;
						b = 0;
						}
					}
				}
			
			foreach(Block bl in l_block)
				{
				if(bl.IsDiagram)
					{
					bl.DIAGRAM.SetBoolVar(ref w,ref b);
					}
				}
			}
		
		/// <summary>
		/// on affecte le mot des liaison EV
		/// on commace a zero
		/// </summary>
		
		public void InitBoolVariable()
			{
			// nb is only logged here; the bits are placed by SetBoolVar.
			int nb = NbLiaison(type_liaison.ev);
			
			int nb_mot = 0;
			int nb_bit = 0;
			
			Console.WriteLine("Nombre de variable EV =" + nb);
			
			// The top level links take the first bits; the diagrams follow in block order, at
			// every depth, using the same counters.
			SetBoolVar(ref nb_mot,ref nb_bit);
			}
		
		/// <summary>
		/// on declare les variables de type bool
		/// </summary>
		/// <param name="sw"></param>
		
		public void DeclareBoolVariable(StreamWriter sw)
			{
			int nb = NbLiaison(type_liaison.ev);
			
			if(nb > 0)
				{
				// One word more than nb/16; for example 16 links give 2 words and 5 links give 1.
				// This always covers the words SetBoolVar uses.
				nb = nb/16 +1;	//nb de mot 16 bit
			
				sw.WriteLine("// variable Evennement");
				for(int i=0; i< nb; i++)
					{
					sw.WriteLine("union word_bits EV" + i + ";");
					}
				sw.WriteLine();
				}
			}
		
		/// <summary>
		/// on initialise le numero du block pere des block dans un diagram
		/// </summary>
		
		public void InitNumParent()
			{
			foreach(Block b in l_block)
				{
				if(b.IsDiagram)
					{
					b.DIAGRAM.SetNumParent(b.NumSimBlock);
					}
				}
			}
		
		/// <summary>
		/// on affecte les liaison utilisé par les block
		/// </summary>
		
		public void InitLiaison()
			{
			// Clears earlier errors, so only the unlinked pins found by this run remain, plus
			// nothing from LoadBiblio.
			l_erreur.Clear();
			
			// Parent numbers must be set before the inner lists create their links, because each
			// new link takes b.NumParent.
			InitNumParent();
			
			foreach(Block b in this.l_block)
				{
				if(b.IsDiagram)
					{
					b.DIAGRAM.InitLiaison();
					}
				
				foreach(Pin p in b.l_pin)
					{
					int l = p.link;
					// Link 0 means the pin is not connected. Only input pins report an error; an
					// unconnected output is allowed.
					if( l == 0)
						{
						//Aucune liaison
						if( p.Type == type_pin.IN_E || p.Type == type_pin.IN_F ||
							p.Type == type_pin.INPUT_E || p.Type == type_pin.INPUT_F)
							{
							//Creation erreur block
							ErreurBlock eb = new ErreurBlock(b,ErreurBlock.Erreur.SANSLIEN);
							l_erreur.Add(eb);
							}
						}
					else 
						{
						//la liaison existe t'elle
						if(!TestLiaison(l))
							{
							//il faut la crée
							Liaison ll = new Liaison(l,b.NumParent);
							//set le type de liason 
							ll.SetTypeLiaison(p.Type);
							l_liaison.Add(ll);
							}
						}
					
					}
				}
			
			}
		
		
		//**************************************
		//suppression des block spliter
		//gene probleme au moment de la gene
		//**************************************
		/// <summary>
		/// on remplace la liaison o par la liaison n dans tous les blocks
		/// </summary>
		
		private void ChangePin(int o, int n)
			{
			foreach(Block b in l_block)
				{
				b.ChangePin(o,n);
				}
			}
		
		/// <summary>
		/// on supprime les Split
		/// </summary>

		public void SuprimeSplit()
			{
			// Each SPLIT_f or CLKSPLIT_f is turned into one input link and two output links, the
			// outputs are renamed to the input link, and the split blocks are then removed.
			ListSplit ls = new ListSplit();
			ArrayList la = new ArrayList();
						
			//on recherche les block split
			//on parcour les blocks
			foreach(Block b in l_block)
				{
				//on test si le block DIAGRAM contien un split
				if(b.IsDiagram)
					{
					// Nested diagrams remove their own splits first.
					b.DIAGRAM.SuprimeSplit();
					}
				//on test si le block est un split
				if(b.block_name == "SPLIT_f")
					{
					//on sauvegarde les liaison
					//d'abord l'entrée
					Pin p_i = b.ReadPin(type_pin.IN_F,0);
					int n_i = p_i.link;	//num de la liaison
					//ensuite la sortie
					Split split = new Split(n_i,b.ReadPin(type_pin.OUT_F,0).link,b.ReadPin(type_pin.OUT_F,1).link);
					ls.l_split.Add(split);
					
					// Blocks are removed after the loop, because removing them while the foreach
					// is running would break the enumeration.
					la.Add(b);
					}
				//idem avec les split event
				if(b.block_name == "CLKSPLIT_f")
					{
					//on sauvegarde les liaison
					//d'abord l'entrée
					Pin p_i = b.ReadPin(type_pin.IN_E,0);
					int n_i = p_i.link;	//num de la liaison
					//ensuite la sortie
					Split split = new Split(n_i,b.ReadPin(type_pin.OUT_E,0).link,b.ReadPin(type_pin.OUT_E,1).link);
					ls.l_split.Add(split);
					
					la.Add(b);
					}
				}
			
			//on supprime les block et on affecte 
			//la liaison de la sortie à l'entrée
			//de tous les block qui done des split
			if(!ls.IsEmpty)
				{
				// Chained splits are simplified first, so every output is renamed to the first
				// input of its chain.
				ls.SimplyLiaison();
				ls.Affiche();
				foreach(Split s in ls.l_split)
					{
					ChangePin(s.output[0],s.input);
					ChangePin(s.output[1],s.input);
					}
				
				foreach(Block b in la)
					{
					l_block.Remove(b);
					}
				}

			}
		
		//**************************************
		//Generation du code avec les block
		//priorité aux block de BIBLIO
		//si il n'en trouve pas il prend les
		//fonction standart.
		//**************************************
		
		/// <summary>
		/// on génere les define
		/// </summary>
		/// <param name="sw"></param>
		
		public void GenereDefine(StreamWriter sw)
			{
			foreach(Block b in l_block)
				{
				if(b.IsDiagram)
					{
					b.DIAGRAM.GenereDefine(sw);
					}
				else
					{
					b.GenereDefine(sw);
					}
				}
			}
		
		/// <summary>
		/// on génerere les constantes
		/// </summary>
		/// <param name="sw"></param>
		
		public void GenereConstante(StreamWriter sw)
			{
			foreach(Block b in l_block)
				{
				if(b.IsDiagram)
					{
					b.DIAGRAM.GenereConstante(sw);
					}
				else
					{
					b.GenereConstante(sw);
					}
				}
			}

		/// <summary>
		/// on génere les variables
		/// </summary>
		/// <param name="sw"></param>
		
		public void GenereVariable(StreamWriter sw)
			{
			// Link variables come first, then those of nested diagrams. Block variables are
			// written separately by GenereVariableBlock.
			foreach(Liaison l in l_liaison)
				{
				l.GenereVariable(sw);
				}
			foreach(Block b in l_block)
				{
				if(b.IsDiagram)
					{
					b.DIAGRAM.GenereVariable(sw);
					}
				}
			}
		
		/// <summary>
		/// on génere les variable des block
		/// </summary>
		/// <param name="sw"></param>
		
		public void GenereVariableBlock(StreamWriter sw)
			{
			foreach(Block b in l_block)
				{
				if(b.IsDiagram)
					{
					b.DIAGRAM.GenereVariableBlock(sw);
					}
				else
					{
					b.GenereVariable(sw);
					}
				}
			}
		
		public void GenereInitVariableLink(StreamWriter sw)
			{
			foreach(Liaison l in l_liaison)
				{
				l.GenereInitVariable(sw);
				}
			foreach(Block b in l_block)
				{
				if(b.IsDiagram)
					{
					b.DIAGRAM.GenereInitVariableLink(sw);
					}
				}
			}
		
		public void GenereInitVariableBlock(StreamWriter sw)
			{
			foreach(Block b in l_block)
				{
				if(b.IsDiagram)
					{
					b.DIAGRAM.GenereInitVariableBlock(sw);
					}
				else
					{
					b.GenereInit(sw);
					}
				}
			}
		
		public void GenereCalcul(StreamWriter sw)
			{
			foreach(Block b in l_block)
				{
				if(b.IsDiagram)
					{
					b.DIAGRAM.GenereCalcul(sw);
					}
				else
					{
					b.GenereCalcul(sw);
					}
				}
			}		
		
		//*****************
		//affiche
		//*****************

		/// <summary>
		/// on affiche la liste des liaisons
		/// </summary>
		
		public void AfficheListBlock()
			{
			System.Console.WriteLine("Liaison(" + l_liaison.Count + "):");	
			foreach(Liaison l in l_liaison)
				{
				l.Affiche();
				}
			}
		
		//*********
		// accès
		//*********

		/// <summary>
		/// lecture et ecriture de la liste de block
		/// </summary>
		
		[XmlElement("Block")]public Block[] block
			{
			get
				{
				Block[] sret = new Block[l_block.Count];
				l_block.CopyTo(sret);
				return sret;
				}
			// Setter used by XmlSerializer. A null value keeps the current list; otherwise the
			// list is replaced by the given blocks.
			set
				{
				//dezerialisation
				if(value != null)
					{
					l_block.Clear();
					foreach(Block b in value)
						{
						l_block.Add(b);
						}
					}
				}
			}
		
		/// <summary>
		/// test si il y a des blocks
		/// </summary>
		
		[XmlIgnore]public bool IsBlock
			{
			get
				{
				if(l_block.Count == 0)
					{
					return false;
					}
				return true;
				}	
			}
		
		/// <summary>
		/// test si un split est inclu
		/// </summary>
		
		[XmlIgnore]
		public bool IsSplit
			{
			get
				{
				bool ret = TestBlock("SPLIT_f");
				if(!ret)
					{
					ret = TestBlock("CLKSPLIT_f");
					}
				return ret;
				}
			}
		
		/// <summary>
		/// test si il y a des erreurs à afficher
		/// </summary>
		
		[XmlIgnore]
		public bool IsErreur
			{
			get
				{
				// Only errors from LoadBiblio and InitLiaison are counted.
				if(l_erreur.Count > 0)
					{
					return true;
					}
				return false;
				}
			}
		
		/// <summary>
		/// renvoie la list des erreurs pour deplacement
		/// </summary>
		
		public System.Windows.Forms.ListViewItem[] ListErreur
			{
			get
				{
				// One row per error: the block name, with the error text as a sub-item.
				ArrayList ale = new ArrayList();
				foreach(ErreurBlock e in l_erreur)
					{
					System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem(e.NomBlock);
					System.Windows.Forms.ListViewItem.ListViewSubItem lvis = new System.Windows.Forms.ListViewItem.ListViewSubItem();
					lvis.Text = e.texte_erreur;
					lvi.SubItems.Add(lvis);
					ale.Add(lvi);
					}
				
				System.Windows.Forms.ListViewItem[] ret = new System.Windows.Forms.ListViewItem[ale.Count];
				ale.CopyTo(ret);
				return ret;
				}
			}

		/// <summary>
		/// les blocks sont-ils ordonancé
		/// </summary>
		
		[XmlIgnore]
		public bool IsOrdonnance
			{
			get
				{
				// An empty list counts as ordered.
				bool ret = true;

				//on verifie si tous les block sont organsé
				foreach(Block b in this.l_block)
					{
					if(b.Ordre == -1)
						{
						ret = false;
						break;
						}
					}
				return ret;
				}
			}
		
		/// <summary>
		/// tous les block sont dans la biblio
		/// </summary>
		
		public bool IsBiblio
			{
			get
				{
				// An empty list counts as all in library.
				bool ret = true;
				foreach(Block b in l_block)
					{
					ret = b.IsBiblio;
					//on s'arete au premier faux
					if(!ret)
						{
						break;
						}
					}
				return ret;
				}
			}
		
		}
	}
