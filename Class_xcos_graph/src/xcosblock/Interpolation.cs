using System;
using System.Windows.Forms;

using Class_xcos_graph;

namespace Class_xcos_graph.xcosblock
{
    /// <summary>
    /// Interpolation table block: rpar holds all the X values followed by all the Y values.
    /// </summary>
    class Interpolation : IParamBlock
    {
        private double[] tabX;
        private double[] tabY;

        #region IParamBlock Membres

        public Interpolation ()
        {
            tabX = null;
            tabY = null;
        }

        #region return ICOCO
        /// <summary>
        /// Donne le nom du bloc
        /// </summary>
        public string name
        {
            get
            {
                return "Interpolation";
            }
        }

        /// <summary>
        /// Definit le type du bloc
        /// </summary>
        public void SetType(int t)
        {
            
        }

        /// <summary>
        /// Bloc utilise les paramatres ?
        /// </summary>
        public bool IsParamBlock
        {
            get
            {
                // Counts as parameterised only after SetRpar has run.
                if (tabX != null)
                    return true;
                else
                    return false;
            }
        }
        

        #endregion

        #region calcul param
        /// <summary>
        /// Fait le calcul des parametres internes
        /// pas de calcul possible
        /// </summary>
        /// <param name="c"></param>
        public void Calcul(Cible c)
        {
            
        }

        #endregion

        #region return SFunctions
        /// <summary>
        /// set rpar
        /// </summary>
        /// <param name="n"></param>
        /// <param name="rpar"></param>
        public void SetRpar(int n, double[] rpar)
        {
            // n is the total length of rpar. With n=6 the layout is X = rpar[0..2] and Y =
            // rpar[3..5]; if n is odd, the last value is dropped.
            tabX = new double[n/2];
            tabY = new double[n/2];
            for (int i = 0; i < n / 2; i++)
            {
                tabX[i] = rpar[i];
                tabY[i] = rpar[i+n/2];
            }
        }

        /// <summary>
        /// set ipar
        /// </summary>
        /// <param name="n"></param>
        /// <param name="ipar"></param>
        public void SetIpar(int n, int[] ipar)
        {

        }

        #endregion
        /// <summary>
        /// Modifie l'expression pour tenir compte du gain
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public string AdaptGain (string e)
        {
            return e;
        }

        /// <summary>
        /// Estime quelques constantes de configuration
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public string Constant(string s)
        {
            string res = "";
            // "TAILLE" is the only key handled; any other key gives an empty string.
            if (s == "TAILLE")
            {
                if (tabX != null)
                    res = (tabX.GetLength(0)).ToString();
                else
                    res = "0";
            }            
            return res;
        }

        /// <summary>
        /// Remplace les champs de controles par des chiffres
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public string Replace(string e)
        {
            string res = e;
            // Only the first placeholder found is replaced. Values are rounded to int and each is
            // followed by " ,", so {1.4, 2.6} gives "1 ,3 ,".
            if (e.Contains("tab_x(:)"))
            {
                string tab_x_res = "";
                // tabX is null until SetRpar has been called.
                foreach (double x in tabX)
                {
                    int ix = Convert.ToInt32(x);
                    tab_x_res = tab_x_res + ix.ToString() + " ,";
                }
                return e.Replace("tab_x(:)", tab_x_res);
            }
            else
            if (e.Contains("tab_y(:)"))
            {
                string tab_y_res = "";
                foreach (double y in tabY)
                {
                    int iy = Convert.ToInt32(y);
                    tab_y_res = tab_y_res  + iy.ToString() + " ,";
                }
                return e.Replace("tab_y(:)", tab_y_res);
            }      
            return res;
        }

        /// <summary>
        /// Estimer le nombre de valeur ne paramètres
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int NbParam(string type)
        {
            // Returns the number of table points, not rpar's length; for n=6 this is 3.
            if (type == "TAILLE")
            {
                if (tabX != null)
                    return (tabX.GetLength(0));
                else
                    return 0;
            }
            return 0;
        }

        /// <summary>
        /// Arborescence pour le pilote!
        /// </summary>
        public TreeNode TreeParam
        {
            get
            {
                return new TreeNode("Interpolation");
            }
        }
        
        #endregion
    }
}
