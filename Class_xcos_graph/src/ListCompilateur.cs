/*
 * Holds a list of compiler entries, finds one by board or by name, and reads or writes a
 * configuration file in the user's application data folder. Loading never adds entries: it matches
 * each Name text to an entry already in the list and gives that entry the Path text that follows.
 * For that reason, entries must be added before the configuration is loaded. Saving deletes the
 * file and rewrites it, and each entry writes its own elements. The Comp property exposes the list
 * to XML serialization.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Class_xcos_graph
	{
	[XmlRootAttribute("ListCompilateur", IsNullable=false)]
	public class ListCompilateur
		{
		private System.Collections.ArrayList a_comp;
		
		public enum TypeRecheche
			{
			Carte,
			Nom
			};
		
		public ListCompilateur()
			{
			a_comp = new System.Collections.ArrayList();
			}
		
		/// <summary>
		/// on ajoute un compilo a la liste
		/// </summary>
		/// <param name="comp">le compilo</param>
		
		public void AddCompilateur(Compilateur comp)
			{
			a_comp.Add(comp);
			}
		
		/// <summary>
		/// The loop never breaks, so the last match wins: with two entries on the same board, the
		/// second is returned. The result is null when nothing matches.
		/// </summary>
		public Compilateur Recherche(string s_rech,ListCompilateur.TypeRecheche tr)
			{
			Compilateur sret = null;
			
			foreach(Compilateur c in a_comp)
				{
				switch(tr)
					{
					case TypeRecheche.Carte:
						if(c.Carte == s_rech)
							{
							sret = c;
							}
						break;
					
					case TypeRecheche.Nom:
						if(c.Name == s_rech)
							{
							sret = c;
							}
						break;
					}
				}
			
			return sret;
			}

		/// <summary>
		/// on charge la conf des compilos
		/// </summary>
		
		public void LoadConfCompilateur()
			{
			string path = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			path += "\\" + "telvoro" + "\\" + "d_scil" + "\\" + "conf_compilateur.xml";
			
			//il faut charger le compilateur
			//et affecter son type ainsi que le path de ces outils
			if(File.Exists(path))
				{
				// Name of the most recent element; it stays set until the next element starts, so
				// each text node is read under it.
				string elem = "";
				
				Compilateur c = null;
				
				XmlTextReader xtr = new XmlTextReader(path);
				// A null resolver keeps the reader from loading external resources that the
				// document refers to.
				xtr.XmlResolver = null;
				while(xtr.Read())
					{
					XmlNodeType t = xtr.NodeType;
					switch(t)
						{
						case XmlNodeType.Element :
							elem = xtr.Name;
							Console.WriteLine(elem);
							break;

						case XmlNodeType.Text :
							if(elem != "")
								{
								switch(elem)
									{
									case "Name" :
										// A Name with no matching entry sets c to null, so any
										// Path after it is ignored until a known Name appears.
										c = Recherche(xtr.Value,TypeRecheche.Nom);
										break;
									
									case "Path" :
										if(c != null)
											{
											c.Path = xtr.Value;
											}
										break;
									
									default :
										Console.WriteLine("n_element=" + xtr.Value);
										break;
									}
								}
							break;
						}
					}
				xtr.Close();
				}
			}
		
		/// <summary>
		/// la sauvegarde de la conf des compilos
		/// </summary>

		public void SaveConfCompilateur()
			{
			//on formate le nom
			string path = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			path += "\\" + "telvoro" + "\\" + "d_scil" + "\\" + "conf_compilateur.xml";
			
			if(File.Exists(path))
				{
				//si le fichier existe on l'efface
				File.Delete(path);
				}
			
			XmlTextWriter xlw = new XmlTextWriter(path,System.Text.Encoding.UTF8);
			
			xlw.Formatting = System.Xml.Formatting.Indented;
			
			xlw.WriteStartDocument();
			xlw.WriteStartElement("ConfCompilateur");
			
				//sauve les compilo
			foreach(Compilateur c in a_comp)
				{
				c.SauveConf(xlw);
				}
			
			xlw.WriteEndElement();
			xlw.WriteEndDocument();
			
			xlw.Close();
			}
		
		/// <summary>
		/// log
		/// </summary>
		
		public void Affiche()
			{
			Console.WriteLine("List des compilateurs:");
			foreach(Compilateur c in a_comp)
				{
				c.Affiche();
				}
			}

		//************
		// acces
		//************
		
		[XmlElement("Compilateur")]public Compilateur[] Comp
			{
			get
				{
				Compilateur[] c = new Compilateur[a_comp.Count];
				
				a_comp.CopyTo(c);
				
				return c;
				}
			set
				{
				//dezerialisation
				if(value != null)
					{
					a_comp.Clear();
					foreach(Compilateur c in value)
						{
						a_comp.Add(c);
						}
					}
				}
			}
		
		}
	}
