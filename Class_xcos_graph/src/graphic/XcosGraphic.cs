/*
 * Keeps the position and size of a drawn object, serialized as two "X Y" text fields written with
 * the invariant culture. Draw outlines them as a gray rectangle, but only when both are non-empty,
 * so an object at (0,0) or with zero width and height is not drawn.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Class_xcos_graph.graphic
{
    class XcosGraphic
    {
        PointF p_object ;
        SizeF s_object;

        public XcosGraphic()
        {
            p_object = new PointF();
            s_object = new SizeF();
        }

        [XmlElement("Position")]
        public string Position
        {
            get
            {
                return p_object.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p_object.Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                // The text must contain a space, or Substring throws. The part before the first
                // space gives X, and the rest gives Y, since the parse accepts its leading space;
                // "12.5 40" sets X 12.5 and Y 40.
                int n = value.IndexOf(' ');

                String t1 = value.Substring(0, n);
                p_object.X = (float)Convert.ToDecimal(t1, System.Globalization.CultureInfo.InvariantCulture);
                t1 = value.Substring(n);
                p_object.Y = (float)Convert.ToDecimal(t1, System.Globalization.CultureInfo.InvariantCulture);

            }
        }

        [XmlElement("Taille")]
        public string Taille
        {
            get { return s_object.Width.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + s_object.Height.ToString(System.Globalization.CultureInfo.InvariantCulture); }

            set
            {
                // Same format as Position: "30 20" gives width 30 and height 20.
                int n = value.IndexOf(' ');
                String t1 = value.Substring(0, n);
                s_object.Width = (float)Convert.ToDecimal(t1, System.Globalization.CultureInfo.InvariantCulture);
                t1 = value.Substring(n);
                s_object.Height = (float)Convert.ToDecimal(t1, System.Globalization.CultureInfo.InvariantCulture);

            }
        }

        public void Draw(System.Drawing.Graphics g)
        {
            if ((!s_object.IsEmpty) && (!p_object.IsEmpty))
            {
                using (Pen p = new Pen(Color.Gray, 1))
                    g.DrawRectangle(p, p_object.X, p_object.Y, s_object.Width, s_object.Height);
            }
        }



    }
}
