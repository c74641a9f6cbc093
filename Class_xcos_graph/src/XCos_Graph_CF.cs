/*
 * Declares the XCos serialization root pairing one Correcteur and one Consigne, both created by
 * the constructor and replaceable through their properties, plus a TreeNode subclass carrying
 * private item, group, value and position fields.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Class_xcos_graph{
		[XmlRootAttribute("XCos", IsNullable=false)]
		public class XCosScsM
		{
			Correcteur cor;
			Consigne cons;
			
			public XCosScsM()
			{
				cor = new Correcteur();
				cons = new Consigne();
			}
			
			[XmlElement("Consigne")]
			public Consigne consigne
			{
				get {return cons;}
				set {cons = value;}
			}
			
			[XmlElement("Correcteur")]
			public Correcteur correcteur
			{
				get {return cor;}
				set {cor = value;}
			}
	
	}
	
	// classe qui fournit le numéro de position dans l'Arbre, transparent pour object
	class TreeNodeBlock : TreeNode
	{
		private object m_item;     
        private string m_groupName;
       	private object m_value; 
        private int m_position;
                
        public TreeNodeBlock()
        {  
       	
        }
    }    
}
