/*
 * Represents one numbered link between blocks and writes either an int variable or an event
 * #define for it, both named with the parent prefix. SetTypeLiaison picks the kind from a pin
 * type, and SetBool sets the word and bit that an event link maps to. Setting Calcul to false
 * silences both generate methods. A link left undef emits nothing.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.IO;

namespace Class_xcos_graph
{
	/// <summary>
	/// Description résumée de Liaison.
	/// </summary>
	public class Liaison
	{
		private type_liaison t_l;
		/// <summary>
		/// Set only by the constructor; every other member only reads it.
		/// </summary>
		int num;  /*const*/
		ArrayList l_parent;
		private bool active;
		private bool calcul;
		private int num_w,poids;
		private string num_parent;
		public Liaison(int n,string np)
		{
			t_l=type_liaison.undef;
			num=n;
			active=false;
			calcul=true;
			num_w=0;
			poids=0;
			num_parent=np;
			l_parent=new ArrayList();
		}
		public void AddParent(Block bp)
		{
			l_parent.Add(bp);
		}
		public int n_link
		{
			get{return num;}
		}
		/// <summary>
		/// For example, n=2 and p=5 on link 7 with parent "1" make GenereVariable write "#define
		/// Ev1_7  EV2.bit.b5".
		/// </summary>
		public void SetBool(int n,int p)
		{
			num_w=n;
			poids=p;
		}
		public void SetTypeLiaison(type_pin tp)
		{
			switch(tp)
			{
				case type_pin.IN_F:
				case type_pin.OUT_F:
				case type_pin.INPUT_F:
				case type_pin.OUTPUT_F:
					t_l=type_liaison.calcul;
					break;
				case type_pin.INPUT_E:
				case type_pin.OUTPUT_E:
				case type_pin.IN_E:
				case type_pin.OUT_E:
					t_l=type_liaison.ev;
					break;
			}
		}
		public type_liaison Type
		{
			get{return t_l;}
		}
		public bool Active
		{
			get{return active;}
		}
		public bool Calcul
		{
			get{return calcul;}
			set{calcul=value;}
		}
		public void SetActive(int n)
		{
			// Only a matching number sets the flag; nothing here clears it again.
			if(num==n)
				active=true;
		}
		public void Affiche()
		{
			System.Console.WriteLine("l_num="+num);
		}
		public void GenereVariable(StreamWriter sw)
 		{/*Generation des variables sur les links*/
			if(calcul)
			{
				switch(t_l)
				{
					case type_liaison.calcul:
						// Writes, e.g., "int Link1_7;", the same name Pin.ModifyNom substitutes
						// into block code.
						sw.WriteLine("int Link"+num_parent+"_"+num+";");
						break;
					case type_liaison.ev:
						sw.WriteLine("#define Ev"+num_parent+"_"+num+"  EV"
							+num_w.ToString()+".bit.b"+poids.ToString());
						break;
				}
			}
		}
		public void GenereInitVariable(StreamWriter sw)
		{/*Generation des variables sur les links*/
			if(calcul)
			{
				switch(t_l)
				{
					case type_liaison.calcul:
						sw.WriteLine("Link"+num_parent+"_"+num+"=0;");
						break;
					case type_liaison.ev:
						sw.WriteLine("Ev"+num_parent+"_"+num+"=FALSE;");
						break;
				}
			}
		}
	}
}
