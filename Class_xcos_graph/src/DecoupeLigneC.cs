/*
 * Splits a line of C source into words and punctuation tokens kept in order. Callers can then read
 * the tokens back as an array, rebuild the line, extract a span between two tokens or substitute
 * text inside tokens. More lines can be appended to the same word list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace Class_xcos_graph
{
    public class DecoupeLigneC
    {
        ArrayList a_text;

        public DecoupeLigneC()
        {
            a_text = new ArrayList();
        }

        public DecoupeLigneC(string ligne)
        {
            a_text = new ArrayList();
            Decoupe(ligne);
        }

        public void AjouteLigne(string ligne) 
        {
            Decoupe(ligne);
        }

        /// <summary>
        /// Works recursively. A chunk that ends at a space becomes one whole word, even if it holds
        /// brackets or commas, and only the last space-free chunk is cut at punctuation. For int
        /// t[2]; the words are int, t, [, 2, ], ;.
        /// </summary>
        void Decoupe(string l) 
        {
            // A null or blank line, or the blank end of one, adds no word.
            if (l != null && l.Trim() != "") 
            {
                int pos;
                string s = l.TrimStart();
                pos = s.IndexOf(' ');
                if (pos > 0)
                {
                    a_text.Add(s.Substring(0, pos));
                    Decoupe(s.Substring(pos));
                }
                else 
                {
                    // A chunk that starts with // yields the // token, and the rest is split
                    // again.
                    pos = s.IndexOf("//");
                    if (pos == 0) 
                    {
                        a_text.Add("//");
                        s = s.Substring(2) ;
                        Decoupe(s);
                    }
                    else 
                    {
                        // The marks are tried in this list order, not by position, so a=b[1] is
                        // cut at [ first and gives a=b, [, then 1, ].
                        char[] t_c = { '[', ']', ',', '=', '{', '}',';'};
                        foreach (char c in t_c) 
                        {
                            pos = s.IndexOf(c);
                            if (pos >= 0) 
                            {
                                if (pos > 0) 
                                {
                                    a_text.Add(s.Substring(0, pos));
                                }
                                a_text.Add(s.Substring(pos, 1));
                                s = s.Substring(pos + 1);
                                break;
                            }
                        }
                        if (pos >= 0)
                        {
                            if (s.Length > 0) 
                            {
                                Decoupe(s);
                            }
                        }
                        else 
                        {
                            a_text.Add(s);
                        }
                    }
                }
            }
        }

        public int NbMot
        {
            get 
            {
                return a_text.Count;
            }
        }

        public string[] t_mot 
        {
            get 
            {
                string[] tab_mot = new string[a_text.Count];
                a_text.CopyTo(tab_mot);
                return tab_mot;
            }
        }

        public string Ligne
        {
            get 
            {
                int decal = 0;
                string s_ligne = "";
                foreach (string s in a_text) 
                {
                    // Joins the words with one space, except that no space goes before [, ] or ;.
                    // The words of int t[2]; come back as int t[ 2];.
                    if (s != "[" && s != "]" && s != ";") 
                    {
                        if (decal != 0) 
                        {
                            s_ligne += " ";
                        }
                    }
                    s_ligne += s;
                    decal++;
                }
                return s_ligne;
            }
        }

        /// <summary>
        /// Concatenates, without separators, the words after the first debut up to the next fin,
        /// leaving out both. With the words = { 1 , 2 }, debut { and fin } it returns 1,2. Without
        /// debut it returns an empty string; without a later fin it reads to the end.
        /// </summary>
        public string Valeur_init(string debut, string fin) 
        {
            string s_ret = "";
            bool reading = false;
            foreach (string s in a_text)
            {
                if (reading && s == fin) 
                {
                    reading = false;
                    break;
                }
                if(reading)
                {
                    s_ret += s;
                }
                if (s == debut) 
                {
                    reading = true;
                }
            }
            return s_ret;
        }

        /// <summary>
        /// replace fait un remplacement d'une chaine par une autre dans la ligne
        /// </summary>
        /// <param name="s_f">premiere chaine</param>
        /// <param name="s_r">chaine de remplacement</param>
        public void Replace(string s_f, string s_r) 
        {
            for (int i = 0; i < a_text.Count; i++) 
            {
                string s = a_text[i] as string;
                if (s.Contains(s_f)) 
                { 
                    a_text[i] = s.Replace(s_f, s_r);
                }
            }
        }
    }
}
