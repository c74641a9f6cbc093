/*
 * Keeps point series in an ArrayList and exposes them to XmlSerializer as repeated liste_point
 * elements; the getter builds a new array and the setter replaces the whole list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;

namespace Class_xcos_graph
{
    /// <summary>
    /// XML-serialisable list of point series for a measured curve.
    /// </summary>
    public class ListCourbe
    {
        private ArrayList a_courbe;

        public ListCourbe() 
        {
            a_courbe = new ArrayList();
        }

        [XmlElement("liste_point")]
        public ListPoint[] l_pt
        {
            get
            {
                // A fresh array is built on each read, so resizing it never changes the stored
                // list.
                ListPoint[] t_l = new ListPoint[a_courbe.Count];
                a_courbe.CopyTo(t_l);
                return t_l;
            }
            set
            {
                // A null array leaves the current series in place rather than clearing them.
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
    }
}
