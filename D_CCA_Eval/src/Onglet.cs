/*
 * Describes one tab from XML settings: a title, a sub-directory and a configuration file name.
 * Load resolves the sub-directory against the folder holding d_cca_eval.xml and marks the tab
 * loaded when the configuration file exists there.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace D_CCA_Eval
{
	public class Onglet
	{
		private string  _titre;
		private string  _rep;
		private string  _f_cnf;
		private Boolean _isload;
		private string _rep_total;

		public Onglet()
		{
			_titre="";
			_rep="";
			_rep_total="";
			_isload=false;
			_f_cnf="";
		}



		public void Load(string p)
		{
			// p must contain d_cca_eval.xml, or IndexOf returns -1 and Substring throws; for p
			// ending in \d_cca_eval.xml and _rep "Tab1", t becomes that folder plus Tab1.
			string t=p.Substring(0,p.IndexOf("d_cca_eval.xml"));
			t+=_rep;
			if (System.IO.Directory.Exists(t))
			{
				// This is set before the check because Fichier_load reads _rep_total.
				_rep_total=t;
				if (System.IO.File.Exists(Fichier_load))
					_isload=true;
			}
		}

		[XmlElement("titre")]
		public string Titre 
		{
			get { return _titre;}
			set { _titre=value;}
		}

		[XmlElement("repertoire")]
		public string Repertoire 
		{
			get { return _rep;}
			set { _rep=value;}
		}
		
		[XmlElement("Conf")]
		public string FConf 
		{
			get { return _f_cnf;}
			set { _f_cnf=value;}
		}

		[XmlIgnore]
		public Boolean IsLoad 
		{
			get { return _isload;}
		}

		[XmlIgnore]
		public string Fichier_load 
		{
			get { return _rep_total+"\\"+_f_cnf+".xml";}
		}

	}
}
