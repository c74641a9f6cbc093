/*
 * Holds one named parameter of an object as text, serialized by XmlSerializer through Nom, Valeur
 * and Object. ExportDcca writes it as an XML element named after the parameter. ValInt and
 * ValFloat read and write the same text as a number, and ToString and TreeParamCible format it for
 * display.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;


namespace Class_xcos_graph.cible
{
    /// <summary>
    /// Description résumée de ParamCible.
    /// </summary>
    public class ParamCible
    {
        string _object;
        string _nom;
        string _valeur;

        public ParamCible()
        {
            _nom = "";
            _valeur = "";
            _object = "";
        }

        /// <summary>
        /// Generation de l'export DCCA
        /// </summary>
        /// <param name="xml_cca"></param>
        public void ExportDcca (XmlTextWriter xml_cca)
        {
            // The element name comes from _nom. For example, Nom "Kp" with Valeur "2.5" writes an
            // element named Kp that contains 2.5.
            xml_cca.WriteStartElement(_nom);
            xml_cca.WriteString(_valeur);
            xml_cca.WriteEndElement();
        }

        #region Class CALLEZA XML

        [XmlElement ("Nom")]
        public string Nom
        {
            get
            {
                return _nom;
            }
            set
            {
                _nom = value;
            }
        }

        [XmlElement ("Valeur")]
        public string Valeur
        {
            get
            {
                return _valeur;
            }
            set
            {
                _valeur = value;
            }
        }

        [XmlElement ("Object")]
        public string Object
        {
            get
            {
                return _object;
            }
            set
            {
                _object = value;
            }
        }

        /// <summary>
        /// Parses with the current culture, so text that is not a whole number throws when read.
        /// </summary>
        [XmlIgnore()]
        public int ValInt
        {
            get
            {
                return int.Parse(_valeur);
            }
            set
            {
                _valeur = value.ToString();
            }
        }

        [XmlIgnore()]
        public double ValFloat
        {
            get
            {
                // Written and read with the invariant culture, whatever the system's.
                return System.Convert.ToDouble(_valeur, CultureInfo.InvariantCulture);
            }
            // The value is narrowed to float before formatting, so digits beyond float precision
            // are lost.
            set
            {
                float v = (float)value;
                _valeur = v.ToString(CultureInfo.InvariantCulture);
            }
        }

        public TreeNode TreeParamCible
        {
            get
            {
                return new TreeNode(_nom + "=" + _valeur);
            }
        }
        #endregion

        public override string ToString()
        {
            // Joins object, name and value. For example, Object "PID", Nom "Kp" and Valeur "2.5"
            // give "PID.Kp=2.5".
            return (_object + "." + _nom + "=" + _valeur);
        }
    }
}
