/*
 * Collects PointSonde entries in insertion order; points can only be added or all cleared, not
 * read back through this class.
 */
using System.Xml.Serialization;

namespace Class_xcos_graph.courbes
{
    public class ListPointSonde
    {
        private System.Collections.ArrayList a_ps;

        public ListPointSonde()
        {
            a_ps = new System.Collections.ArrayList();
        }

        public void AddPoint(PointSonde ps)
        {
            a_ps.Add(ps);
        }

        public void Clear() 
        {
            a_ps.Clear();
        }
    }
}
