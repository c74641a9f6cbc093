/*
 * Parameter handler for a summation block. It stores one sign per input and, in generated code
 * lines, replaces an ipar_n or rpar_n token with + or - according to the n-th sign. AdaptGain and
 * Constant return their input unchanged.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Class_xcos_graph.xcosblock
{
    public class Summation : IParamBlock
    {
        /// <summary>
        /// Null until SetRpar or SetIpar runs; IsParamBlock and Replace both test for that.
        /// </summary>
        int[] tab_signe;

        public Summation()
        {
            tab_signe = null;
        }

        public void SetType(int t)
        {
        }

        public void Calcul(Cible c)
        {
        }

        public string AdaptGain(string e)
        {
            return e;
        }

        /// <summary>
        /// Each call rebuilds the sign array from the first n values, so the last call of SetRpar
        /// or SetIpar wins. Convert.ToInt32 rounds the doubles, so -1.0 gives -1.
        /// </summary>
        public void SetRpar(int n, double[] rpar)
        {
            tab_signe = new int[n];
            for (int i = 0; i < n; i++)
            {
                tab_signe[i] = Convert.ToInt32(rpar[i]);
            }
        }

        public void SetIpar(int n, int[] ipar)
        {
            tab_signe = new int[n];
            for (int i = 0; i < n; i++)
            {
                tab_signe[i] = ipar[i];
            }
        }

        public string Constant(string s)
        {
            return s;
        }

        public int NbParam(string type)
        {
            return 0;
        }

        /// <summary>
        /// ipar_ is checked before rpar_, and only the index after the first such token is read,
        /// though every copy of that exact token is replaced. The digits give a 1-based index: for
        /// e = y = u1 ipar_2 u2 with signs {1, -1}, index 2 selects -1 and the line becomes y = u1
        /// - u2. Any sign other than -1 gives +.
        /// </summary>
        public string Replace(string e)
        {
            if (tab_signe != null)
            {
                if (e.Contains("ipar_"))
                {
                    int pos = e.IndexOf("ipar_");
                    pos += 5;
                    int i;
                    for (i = pos; i < e.Length; i++)
                    {
                        if (!Char.IsDigit(e[i]))
                        {
                            break;
                        }
                    }
                    string s_in = e.Substring(pos, i - pos);
                    int in_param = Convert.ToInt32(s_in);
                    string s_p = "ipar_" + in_param.ToString();
                    string val = "+";
                    if (tab_signe[in_param - 1] == -1)
                    {
                        val = "-";
                    }
                    return e.Replace(s_p, val);
                }
                else if (e.Contains("rpar_"))
                {
                    int pos = e.IndexOf("rpar_");
                    pos += 5;
                    int i;
                    for (i = pos; i < e.Length; i++)
                    {
                        if (!Char.IsDigit(e[i]))
                        {
                            break;
                        }
                    }
                    string s_in = e.Substring(pos, i - pos);
                    int in_param = Convert.ToInt32(s_in);
                    string s_p = "rpar_" + in_param.ToString();
                    string val = "+";
                    if (tab_signe[in_param - 1] == -1)
                    {
                        val = "-";
                    }
                    return e.Replace(s_p, val);
                }
                else
                {
                    return e;
                }
            }
            else
            {
                return e;
            }
        }

        public bool IsParamBlock
        {
            get
            {
                if (tab_signe != null)
                {
                    return true;
                }
                return false;
            }
        }

        public string name
        {
            get
            {
                return "Summation";
            }
        }

        public TreeNode TreeParam
        {
            get
            {
                TreeNode tn = new TreeNode("Signe");
                int i = 0;
                string s;
                // Numbers the signs from 1; a sign of 1 shows as + and any other value as -, so
                // signs {1, -1} give 1:+ and 2:-.
                foreach (int a in tab_signe)
                {
                    i++;
                    s = i.ToString() + ":";
                    if (a == 1)
                    {
                        s += "+";
                    }
                    else
                    {
                        s += "-";
                    }
                    tn.Nodes.Add(s);
                }
                return tn;
            }
        }
    }
}
