using System;
using System.Windows.Forms;

using Class_xcos_graph;


namespace Class_xcos_graph.xcosblock
{
    /// <summary>
    /// Set of function for xcos_block : FctZ
    /// </summary>
    public class FctZ : IParamBlock
    {

        float[] _coef_a;
        float[] _coef_b;
        float _max_a;
        float _max_b;

        public FctZ()
        {
            _coef_a = null;
            _coef_b = null;
            _max_a = 1;
            _max_b = 1;
        }

        #region IParamBlock Membres

        /// <summary>
        /// Definit le type du bloc
        /// </summary>
        public void SetType(int t)
        {

        }

        #region SFmilters
        /// <summary>
        /// Set rpar : donnes les paramatres de rpar
        /// </summary>
        /// <param name="n"></param>
        /// <param name="rp"></param>
        /// <returns></returns>
        public void SetRpar(int n, double[] rpar)
        {
            int len = rpar.Length;
            // The maximum starts at 1, so _max never drops below 1 even for small coefficients.
            double m_ = 1;

            // n picks the set: 1 for the A coefficients, 2 for the B coefficients; any other value
            // is ignored.
            if (n == 1)
            {
                int i = 0;
                _coef_a = new float[len];
                foreach (double rp in rpar)
                {
                    if (Math.Abs(rp) > m_)
                        m_ = Math.Abs(rp);
                    _coef_a[i++] = (float) rp;
                }
                _max_a = (float) m_;
            }
            else if (n == 2)
            {
                int i = 0;
                _coef_b = new float[len];
                foreach (double rp in rpar)
                {
                    if (Math.Abs(rp) > m_)
                        m_ = Math.Abs(rp);
                    _coef_b[i++] = (float) rp;
                }
                _max_b = (float) m_;
            }
        }

        #region SCILAB Calcul
        /// <summary>
        /// Calcul un facteur multiplicatif permettant de passer en fixed pour 
        /// scilab!
        /// </summary>
        public int C_div
        {
            get
            {
                float _m = _max_a;
                if (_max_b > _m)
                    _m = _max_b;
                // The scale shrinks as coefficients grow: for example a maximum of 0.8 uses 2048,
                // and 1500 uses 16. Exactly 2000 or more uses 1.
                if (_m <= 1)
                    return (2048);
                else if (_m <= 1000)
                    return (256);
                else if (_m < 2000)
                    return (16);
                else
                    return (1);

            }
        }
        #endregion

        /// <summary>
        /// Set paramatre : Donne les paramatres de ipar
        /// </summary>
        /// <param name="n"></param>
        /// <param name="ip"></param>
        public void SetIpar(int n, int[] ipar)
        {

        }

        #endregion

        #region Replaces
        /// <summary>
        /// Estime les constantes d'une formule!
        /// Pas de constantes
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public string Constant(string e)
        {
            return e;
        }

        /// <summary>
        /// Remplace les variables de paramatres
        /// dans l'expression!
        /// </summary>
        /// <param name="e">expression courante</param>
        /// <returns>expression modifié</returns>
        public string Replace(string e)
        {
            string res = "";
            if (e.Contains ("coef_A(:)"))
            {
                // If this set has not been loaded yet, _coef_a is null.
                foreach (float a in _coef_a)
                {
                    double val = a;
                    // Each coefficient is multiplied by C_div and rounded; for example 0.5 × 2048
                    // = 1024. The result is joined with commas.
                    int i = Convert.ToInt32(val * C_div);
                    if (res == "")
                        res = res + i.ToString();
                    else
                        res = res + "," + i.ToString();
                }
                return e.Replace("coef_A(:)", res);
            }
            else
            if (e.Contains("coef_B(:)"))
            {
                foreach (float a in _coef_b)
                {
                    double val = a;
                    int i = Convert.ToInt32(val * C_div);
                    if (res == "")
                        res = res + i.ToString();
                    else
                        res = res + "," + i.ToString();
                }
                return e.Replace("coef_B(:)", res);
            }
            return e;
        }

        /// <summary>
        /// Estime les gains d'une expression
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public string AdaptGain(string e)
        {
            return e;
        }

        /// <summary>
        /// Estime les différentes valeur de parmatres
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int NbParam(string type)
        {
            // "DIV" exposes the scale factor so that generated code can divide it back out.
            if (_coef_a != null && type == "NB_COEF_A")
                return (_coef_a.Length);
            else
                if (_coef_b != null && type == "NB_COEF_B")
                    return (_coef_b.Length);
                else
                    if (type == "DIV")
                        return (C_div);
            return 0;
        }
        #endregion

        #region Calcul
        /// <summary>
        ///  Calcul les paramatres en local
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public void Calcul(Cible c)
        {

        }
        #endregion


        public string name
        {
            get
            {
                return "FctZ";
            }
        }

        public bool IsParamBlock
        {
            get
            {
                // Requires both coefficient sets to be loaded.
                if (_coef_a != null && _coef_b != null)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Arborescence pour le pilote!
        /// </summary>
        public TreeNode TreeParam
        {
            get
            {
                return new TreeNode("FctZ");
            }
        }
        #endregion
    }
}
