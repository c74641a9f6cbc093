/*
 * Holds a set of curves, each one a ListPoint column, together with their source label, title and
 * sampling step, serialized under the XML root courbe. The columns live in one list that the l_pt
 * array property copies in and out for the serializer. Derived properties count curves and units,
 * find the longest curve, and build the matching time axis, whose start depends on whether the
 * source is xcos.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;

namespace Class_xcos_graph
{
    [XmlRoot("courbe", IsNullable = false)]
    public class CourbeXcos
    {
        private string s_sources;
        private string s_titre;
        private float f_te;
        /// <summary>
        /// Every member uses this list; insertion order is kept, and TabUnite and the lookups
        /// follow it.
        /// </summary>
        private ArrayList a_courbe;


        public CourbeXcos() 
        {
            s_sources = "";
            s_titre = "";
            f_te = 1.0f;
            a_courbe = new ArrayList();
        }

        [XmlElement("source")]
        public string source 
        {
            get 
            {
                return s_sources;
            }
            set 
            {
                s_sources = value;
            }
        }

        [XmlElement("titre")]
        public string titre
        {
            get
            {
                return s_titre;
            }
            set
            {
                s_titre = value;
            }
        }

        [XmlElement("PasTemps")]
        public string PasTemps
        {
            get 
            {
                // Uses the en-US number format in both directions, so the step is written and read
                // with a decimal point whatever the machine culture: 0.5 is written as 0.5, not
                // 0,5.
                NumberFormatInfo fi = new CultureInfo("en-US", false).NumberFormat;
                return f_te.ToString(fi);
            }
            set
            {
                // A null value keeps the current step, which is 1 by default; text that is not a
                // number makes float.Parse throw.
                if (value != null)
                {
                    NumberFormatInfo fi = new CultureInfo("en-US", false).NumberFormat;
                    f_te = float.Parse(value, fi);
                }
            }
        }        

        [XmlElement("colonne")]
        public ListPoint[] l_pt
        {
            get
            {
                ListPoint[] t_l = new ListPoint[a_courbe.Count];
                a_courbe.CopyTo(t_l);
                return t_l;
            }
            set 
            {
                // Assigning null is ignored; any other array replaces all curves.
                if (value != null) 
                {
                    a_courbe.Clear();
                    foreach (ListPoint p in value) 
                    {
                        a_courbe.Add(p);
                    }
                }
            }
        }

        [XmlIgnore]
        public int NbCourbe
        {
            get 
            {
                return a_courbe.Count;
            }
        }

        [XmlIgnore]
        public int NbUnite
        {
            get
            {
                int n_u=0;
                foreach (ListPoint p in a_courbe) 
                {
                    // Only curves with a non-empty unit are counted, so NbUnite equals the length
                    // of TabUnite.
                    if (p.Unite.Length > 0) 
                    {
                        n_u++;
                    }
                }
                return n_u;
            }
        }

        [XmlIgnore]
        public string[] TabUnite
        {
            get
            {
                ArrayList aTexte = new ArrayList();
                foreach (ListPoint p in a_courbe)
                {
                    if (p.Unite.Length > 0)
                    {
                        aTexte.Add(p.Unite);
                    }
                }
                string[] s_ret = new string[aTexte.Count];
                aTexte.CopyTo(s_ret);
                return s_ret;
            }
        }

        /// <summary>
        /// Returns the first curve whose numero equals num, or null when none matches.
        /// </summary>
        public ListPoint LitListP(string num) 
        {
            ListPoint ret = null;
            foreach (ListPoint l in a_courbe) 
            { 
                if(l.numero == num)
                {
                    ret = l;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Effacer efface une courbe
        /// </summary>
        /// <param name="nom">nom de la sonde</param>
        /// <param name="source">source du diagramme xcos</param>
        /// <returns>renvoie true si la courbe a bien été effacée</returns>
        public bool  EffacerListPoint(string nom, string source) 
        {
            int i=-1;
            int j = 0;
            // A curve is removed only if source matches this set's source. In that case the first
            // curve with that name is removed and true is returned; otherwise nothing changes and
            // false is returned.
            if (source == s_sources) 
            {
                foreach (ListPoint l in a_courbe) 
                {
                    if (l.Nom == nom)
                    {
                        i = j;
                        break;
                    }
                    j++;
                }
                if (i >= 0) 
                {
                    a_courbe.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        [XmlIgnore]
        public int NbPoint
        {
            get 
            {
                // Gives the largest point count among the curves, so curves of different lengths
                // share one axis; with no curves it is 0.
                if (a_courbe.Count > 0)
                {
                    int n_p=-1;
                    foreach (ListPoint p in a_courbe) 
                    {
                        if (n_p < 0) 
                        {
                            n_p = p.NbPoint;
                        }
                        else
                        {
                            if (n_p < p.NbPoint) 
                            {
                                n_p = p.NbPoint;
                            }
                        }
                    }
                    return n_p;
                }
                else 
                {
                    return 0;
                }
            }
        }

        [XmlIgnore]
        public float[] AxeTemps
        {
            get 
            {
                int n_p = NbPoint;
                float[] f_axe=new float [n_p];

                // There is one time value per point of the longest curve. For source xcos the axis
                // starts one step in, otherwise at zero: with step 0.5 and three points, xcos
                // gives 0.5, 1, 1.5 and any other source gives 0, 0.5, 1.
                for (int i = 0; i < n_p; i++) 
                {
                    if (source == "xcos")
                    {
                        f_axe[i] = f_te * (i + 1);
                    }
                    else 
                    { 
                        f_axe[i] = f_te * (i);
                    }
                }
                return f_axe;
            }
        }

        /// <summary>
        /// Appends without checking for a duplicate numero or name, so LitListP and
        /// EffacerListPoint act on the first match.
        /// </summary>
        public void AddListPoint(ListPoint l_p) 
        {
            a_courbe.Add(l_p);
        }
    }
}
