using System;
using System.Windows.Forms;

using Class_xcos_graph.matrice;

namespace Class_xcos_graph.xcosblock
{
    /// <summary>
    /// Transfer function given as a state-space realisation (block CLR):
    /// x' = A.x + B.u, y = C.x + D.u. A continuous block is discretised for the target's period
    /// with a zero-order hold before its coefficients are written.
    /// </summary>
    public class RepEtat : IParamBlock
    {
        int type;          // 1: continuous, else already discrete
        int n_etat;
        Matrice m_a, m_b, m_c, m_d;
        Matrice m_ad, m_bd;

        public RepEtat()
        {
            type = 0;
            n_etat = 0;
            m_a = null;
        }

        public void SetType(int t)
        {
            type = t;
        }

        /// <summary>
        /// n is the number of states; rpar holds A (n x n), B (n x 1), C (1 x n) and D, each
        /// column by column.
        /// </summary>
        public void SetRpar(int n, double[] rpar)
        {
            n_etat = n;
            m_a = Lit(rpar, 0, n, n);
            m_b = Lit(rpar, n * n, n, 1);
            m_c = Lit(rpar, n * n + n, 1, n);
            m_d = Lit(rpar, n * n + 2 * n, 1, 1);
            m_ad = m_a;
            m_bd = m_b;
        }

        static Matrice Lit(double[] rpar, int debut, int l, int c)
        {
            double[] t = new double[l * c];
            Array.Copy(rpar, debut, t, 0, t.Length);
            Matrice m = new Matrice(l, c);
            m.Initialise(t);
            return m;
        }

        public void SetIpar(int n, int[] ipar)
        {
        }

        /// <summary>
        /// Zero-order hold at Te: Ad = e^(A.Te), Bd = (integral from 0 to Te of e^(A.t) dt).B,
        /// by the exponential's series on Te/2^s, then s doublings.
        /// </summary>
        public void Calcul(Cible c)
        {
            if (type != 1 || m_a == null)
                return;
            double h = c.Periode_Echant;
            double norme = 0;
            for (int i = 0; i < n_etat; i++)
            {
                double s_l = 0;
                for (int j = 0; j < n_etat; j++)
                    s_l += Math.Abs(m_a[i, j]);
                norme = Math.Max(norme, s_l);
            }
            int s = 0;
            while (norme * h > 0.5)
            {
                h /= 2;
                s++;
            }
            Matrice phi = new MatriceI(n_etat);
            Matrice gamma = new MatriceI(n_etat) * h;
            Matrice terme = new MatriceI(n_etat);
            for (int k = 1; k < 30; k++)
            {
                terme = terme * m_a * (h / k);
                phi = phi + terme;
                gamma = gamma + terme * (h / (k + 1));
            }
            for (int i = 0; i < s; i++)
            {
                gamma = gamma + phi * gamma;
                phi = phi * phi;
            }
            m_ad = phi;
            m_bd = gamma * m_b;
        }

        /// <summary>
        /// The coefficients' scale. It is fixed: the template's define takes it when the block
        /// is loaded, before Calcul discretises the matrices.
        /// </summary>
        public const int C_div = 65536;

        public string AdaptGain(string e)
        {
            return e;
        }

        /// <summary>
        /// Fills mat_A(:), mat_B(:), mat_C(:) or mat_D(:) with the coefficients times C_div,
        /// row by row.
        /// </summary>
        public string Replace(string e)
        {
            string[] cles = { "mat_A(:)", "mat_B(:)", "mat_C(:)", "mat_D(:)" };
            Matrice[] mats = { m_ad, m_bd, m_c, m_d };
            for (int k = 0; k < cles.Length; k++)
            {
                if (e.Contains(cles[k]))
                {
                    Matrice m = mats[k];
                    m.C_Int = C_div;
                    string res = "";
                    for (int i = 0; i < m.NbLignes; i++)
                        for (int j = 0; j < m.NbColonnes; j++)
                        {
                            if (res != "")
                                res += ",";
                            res += m.V_Int(i, j).ToString();
                        }
                    return e.Replace(cles[k], res);
                }
            }
            return e;
        }

        public int NbParam(string type)
        {
            if (type == "NB_ETAT")
                return n_etat;
            if (type == "DIV")
                return C_div;
            return 0;
        }

        public string name
        {
            get { return "RepEtat"; }
        }

        public bool IsParamBlock
        {
            get { return m_a != null; }
        }

        public TreeNode TreeParam
        {
            get { return new TreeNode("RepEtat"); }
        }
    }
}
