/*
 * Records one split point of a link: the input link number and the two output link numbers.
 */
using System;
using System.Xml.Serialization;

namespace Class_xcos_graph
{
    public class Split
    {
        public int input;
        public int[] output;

        public Split(int e,int s1, int s2) 
        {
            input = e;
            output = new int[2];
            output[0] = s1;
            output[1] = s2;
        }

        /// <summary>
        /// Renames the input from o to n and returns true only when it matched; the outputs are not
        /// changed.
        /// </summary>
        public bool Remplace(int o, int n) 
        {
            bool b = false;
            if (input == o) 
            {
                input = n;
                b = true;
            }
            return b;
        }

        public void Affiche() 
        {
            Console.WriteLine("split e=" + input + " output=[" + output[0] + " ," + output[1] + "]");
        }
    }
}
