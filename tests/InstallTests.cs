/*
 * Runs the installer executable in the current application domain with a licence file that does
 * not exist, then checks the captured console output for the missing-file message and for all four
 * listed flags set to False.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class InstallTests
    {
        [Fact]
        public void StartWithMissingLicenceRefusesEverything()
        {
            StringWriter sortie = new StringWriter();
            TextWriter avant = Console.Out;
            // The output is captured so that the assertions can read it.
            Console.SetOut(sortie);
            try
            {
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstallDCCA.exe");
                AppDomain.CurrentDomain.ExecuteAssembly(exe, new[] { "absent.lic", "EPA50", "RADAR" });
            }
            finally
            {
                Console.SetOut(avant);
            }
            string s = sortie.ToString();
            Assert.Contains("Impossible de trouver le fichier license!", s);
            Assert.Contains("Dscil=False", s);
            Assert.Contains("ServerCca=False", s);
            Assert.Contains("EPA50=False", s);
            Assert.Contains("RADAR=False", s);
        }
    }
}
