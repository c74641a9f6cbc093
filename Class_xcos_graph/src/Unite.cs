/*
 * Holds a unit name and its gain. The gain arrives as text through Gain and is parsed with en-US
 * rules, so "0.5" gives 0.5. The markers µv and µp stay text only; IsGainProcess reports them, and
 * SetGain can later supply their numeric value.
 */
using System;
using System.Xml.Serialization;

namespace Class_xcos_graph
{
    public class Unite
    {
        string nom ;
        float g;
        string s_calcul; 

        public Unite()
        {
            nom = "";
            g = 1;
        }

        
        [XmlElement("nom")]
        public string Nom
        {
            get { return nom; }
            set { nom = value; }
        }

        
        [XmlElement("gain")]
        public string Gain
        {
            get
            {
                return s_calcul;
            }
            set
            {
                if (value != null)
                {
                    s_calcul = value;
                    // Any other text must be an en-US number, or float.Parse throws; a null value
                    // leaves both gain fields unchanged.
                    if ((s_calcul !="µv")&&(s_calcul!="µp"))
                    {
                        System.Globalization.NumberFormatInfo  s1 = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                        g = float.Parse(s_calcul, s1);
                    }
                
                }
            }


        }

        [XmlIgnore]
        public float gain { get { return g; } set { g = value; } }
        public void SetGain(string n_g, float v_g)
        {
            // The numeric gain changes only when n_g equals the stored text, e.g. SetGain("µv", 2)
            // on a µv unit sets 2.
            if (n_g == s_calcul) g = v_g;
        }


        public bool IsGainProcess()
        {
            if (s_calcul.Contains("µ")) return true;

            return false;
        }

        public string GainProcess { get { return s_calcul; } }




    }
}
