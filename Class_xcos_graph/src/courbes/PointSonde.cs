namespace Class_xcos_graph.courbes
{
    /// <summary>
    /// Classe dont le but est de fournir un point correspondant à une sonde, sur 
    /// le quel le pilote pourra venir se connecter.
    /// </summary>
    public class PointSonde
    {
        float _x;
        float _y;
        string _nom_courbe;

        public PointSonde(float x, float y, string n)
        {
            _x = x;
            _y = y;
            _nom_courbe = n;
        }

        public float X
        {
            get
            {
                return _x;
            }            
        }

        public float Y
        {
            get
            {
                return _y;
            }
        }

        public string Nom
        {
            get
            {
                return _nom_courbe;
            }
        }
    }
}
