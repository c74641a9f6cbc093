/*
 * Holds one block's name, serialized as the XML element Nom, and a read-only Source flag.
 */
using System.Xml.Serialization;

namespace Class_xcos_graph
{
    public class BlockXcos
    {
        string name;
        bool source;

        public BlockXcos() : this("")
        {
        }

        public BlockXcos(string n)
        {
            // The parameterless constructor passes an empty name here.
            name = n;
            source = false;
        }

        [XmlElement("Nom")]
        public string Nom
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Read-only; both constructors leave it false.
        /// </summary>
        public bool Source
        {
            get
            {
                return source;
            }
        }
    }
}
