/*
 * Prints the licence file's text form, its Dscil and ServerCca values, then one name=result line
 * per further argument from TestCible; with no argument it prints the usage line only.
 */
using System;

namespace InstallDCCA
{
    class Program
    {
        /// <summary>
        /// InstallDCCA licence_file [target ...]: prints what the licence grants.
        /// </summary>
        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: InstallDCCA licence_file [cible ...]");
                return;
            }
            License l = new License(args[0]);
            Console.WriteLine(l.ToString());
            Console.WriteLine("Dscil=" + l.Dscil);
            Console.WriteLine("ServerCca=" + l.ServerCca);
            for (int i = 1; i < args.Length; i++)
                Console.WriteLine(args[i] + "=" + l.TestCible(args[i]));
        }
    }
}
