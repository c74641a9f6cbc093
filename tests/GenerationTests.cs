/*
 * End-to-end and unit tests of the controller generator: GenereCorrecteur runs in-process in a
 * fresh folder, gcc compiles its output with the board files from tests/board, and the stepping
 * program's printout is compared with hand-worked values. Other tests call Correcteur, Block and
 * ListParamBlock directly for split removal, block ordering, the error list, parameter
 * placeholders, event-bit packing and library loops. Order matters in the direct calls:
 * InitLiaison comes before the library load, ordering and variable steps, as in the example
 * program.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Class_xcos_graph;
using Xunit;

namespace Tests
{
    public class GenerationTests
    {
        /// <summary>
        /// Goes four folders up from the test binaries to the folder that holds Class_xcos_graph.
        /// </summary>
        static readonly string Racine = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
        static readonly string Biblio = Path.Combine(Racine, "Class_xcos_graph", "biblio");
        static readonly string Sample = Path.Combine(Racine, "Class_xcos_graph", "example", "sample");

        /// <summary>
        /// Runs the example program in a new folder and returns that folder.
        /// </summary>
        static string Genere(string export, string cibles, string cible)
        {
            string d = Path.Combine(Path.GetTempPath(), "gen_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            // The generator writes into the current folder, so the test switches to the new folder
            // and restores the old one in finally, even when the exit-code assertion fails.
            string avant = Environment.CurrentDirectory;
            Environment.CurrentDirectory = d;
            try
            {
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GenereCorrecteur.exe");
                // ExecuteAssembly returns Main's exit code; 0 means the target was found and the
                // files were written.
                Assert.Equal(0, AppDomain.CurrentDomain.ExecuteAssembly(exe, new[] { export, cibles, cible, Biblio }));
            }
            finally
            {
                Environment.CurrentDirectory = avant;
            }
            return d;
        }

        static string Lance(string dossier, string prog, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(prog, args) { WorkingDirectory = dossier, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(psi))
            {
                // Both streams are read fully before waiting, and their text becomes the failure
                // message when the exit code is not 0.
                string s = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, s);
                return s;
            }
        }

        /// <summary>
        /// Compiles the generated controller with tests/board and returns the stepping program.
        /// </summary>
        static string Compile(string d, string options)
        {
            // The board files are copied beside the generated ones so main.c can be compiled in
            // the same folder.
            foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "board")))
                File.Copy(f, Path.Combine(d, Path.GetFileName(f)));
            // -Werror turns any warning in the generated code into a failure. options is put right
            // before -o, so it must end with a space, as in "-DSORTIE_SEULE ".
            Lance(d, "gcc", "-Wall -Werror " + options + "-o pas main.c");
            return Path.Combine(d, "pas");
        }

        [Fact]
        public void SampleControllerCompilesAndComputes()
        {
            string d = Genere(Path.Combine(Sample, "correcteur.xml"), Path.Combine(Sample, "cibles.xml"), "Axe");
            Compile(d, "");
            // Input 1000: the loop with 0.5/(z-0.5) settles on 500, 1/(s+1) passes it, the two
            // tables give 600 then 300, and the BIGSOM_f output is 300 - 1000.
            Assert.Equal("L3=500 L5=500 L6=600 L7=300 out=-700", Lance(d, Path.Combine(d, "pas"), "1000 800").Trim());

            string c = File.ReadAllText(Path.Combine(d, "correcteur.c"));
            // The sample's split is replaced by plain copies between Link_ variables, and event
            // link 20 takes bit 0 of the first event word.
            Assert.Contains("Link_5_1=Link_3;", c);
            Assert.Contains("Link_5=Link_5_2;", c);
            Assert.Contains("#define Ev_20  EV0.bit.b0", c);
            // The code of each block follows the order from OrdonanceBlock, so the summation is
            // written before the delay it feeds.
            Assert.True(c.IndexOf("// block SOM_2") < c.IndexOf("// block DLR_3"));

            XmlDocument cca = new XmlDocument();
            cca.Load(Path.Combine(d, "correcteur_cca.xml"));
            // The step value and process code come from the export's consigne, copied into the
            // target before GenereConf_DCCA.
            Assert.Equal("500", cca.SelectSingleNode("/CCA/Consigne/Echelon").InnerText);
            Assert.Equal("X", cca.SelectSingleNode("/CCA/CodeProcess").InnerText);
            XmlDocument scil = new XmlDocument();
            scil.Load(Path.Combine(d, "correcteur_scil.xml"));
            Assert.Equal("D_AXNUM", scil.SelectSingleNode("/CorUser/Cible").InnerText);
            // IN_1 is bound to the target variable Position by the IO loop of the example program,
            // so it shows up both in the SCIL file and as a define in the header.
            Assert.Equal("Position", scil.SelectSingleNode("/CorUser/ListeVariable/Variable[nom='IN_1']/cca").InnerText);
            Assert.Equal("0.5", scil.SelectSingleNode("/CorUser/Consigne/Retard").InnerText);
            Assert.Contains("#define IN_1 Position", File.ReadAllText(Path.Combine(d, "correcteur.h")));
        }

        /// <summary>
        /// Link numbers restart in each diagram: inner IN_f and OUT_f blocks stand for the super
        /// block's pins. CLR_9's rpar -2, 2, 1, 0 give A = -2, B = 2, C = 1, D = 0, that is
        /// 2/(s+2), with one state.
        /// </summary>
        const string DeuxNiveaux = @"<XCos><Consigne><Generateur><Nom>Consigne</Nom><Diagram /></Generateur></Consigne><Correcteur>
  <Block><block_name>IN_f</block_name><sim_name>IN_1</sim_name><Pin><name>input_1</name><link>3</link></Pin></Block>
  <Block><block_name>SUPER_f</block_name><sim_name>SUPER_7</sim_name><Pin><name>pin_1</name><link>3</link></Pin><Pin><name>pout_1</name><link>5</link></Pin><Diagram>
    <Block><block_name>IN_f</block_name><sim_name>OI</sim_name><Pin><name>input_1</name><link>1</link></Pin></Block>
    <Block><block_name>SUPER_f</block_name><sim_name>SUPER_8</sim_name><Pin><name>pin_1</name><link>1</link></Pin><Pin><name>pout_1</name><link>2</link></Pin><Diagram>
      <Block><block_name>IN_f</block_name><sim_name>II</sim_name><Pin><name>input_1</name><link>1</link></Pin></Block>
      <Block><block_name>CLR</block_name><sim_name>CLR_9</sim_name><Pin><name>pin_1</name><link>1</link></Pin><Pin><name>pout_1</name><link>2</link></Pin>
        <ListParam><Param><nom>rpar_1</nom><value>-2.0</value></Param><Param><nom>rpar_2</nom><value>2.0</value></Param><Param><nom>rpar_3</nom><value>1.0</value></Param><Param><nom>rpar_4</nom><value>0.0</value></Param><Param><nom>state_1</nom><value>0.0</value></Param></ListParam></Block>
      <Block><block_name>OUT_f</block_name><sim_name>IO2</sim_name><Pin><name>output_1</name><link>2</link></Pin></Block>
    </Diagram></Block>
    <Block><block_name>OUT_f</block_name><sim_name>OO</sim_name><Pin><name>output_1</name><link>2</link></Pin></Block>
  </Diagram></Block>
  <Block><block_name>OUT_f</block_name><sim_name>OUT_1</sim_name><Pin><name>output_1</name><link>5</link></Pin></Block>
</Correcteur></XCos>";

        [Fact]
        public void SuperBlockTwoLevelsDownWiredAndDiscretised()
        {
            string e = Path.Combine(Path.GetTempPath(), "exp_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(e);
            File.WriteAllText(Path.Combine(e, "correcteur.xml"), DeuxNiveaux);
            // Every element whose whole text is 0.01 in the sample target file becomes 0.05.
            File.WriteAllText(Path.Combine(e, "cibles.xml"), File.ReadAllText(Path.Combine(Sample, "cibles.xml")).Replace(">0.01<", ">0.05<"));
            // In RepEtat.Calcul the row norm 2 times h = 0.05 gives 0.1, not over 0.5, so no
            // halving and no doubling is done; Ad is e^-0.1, about 0.9048, and is written times
            // 65536.
            string pas = Compile(Genere(Path.Combine(e, "correcteur.xml"), Path.Combine(e, "cibles.xml"), "Axe"), "-DSORTIE_SEULE ");
            // 2/(s+2) at 0.05 s in SUPER_8: Ad = e^-0.1, Bd = 1 - e^-0.1, so input 100 gives 9.5
            // after two steps and 100 once settled.
            Assert.Equal("out=10", Lance(Path.GetDirectoryName(pas), pas, "100 2").Trim());
            Assert.Equal("out=100", Lance(Path.GetDirectoryName(pas), pas, "100 200").Trim());
        }

        [Fact]
        public void HandlersFillTheirPlaceholders()
        {
            // SUMMATION's ipar signs 1 and -1 become the operators + and -.
            ListParamBlock l = LibraryTests.Params("SUMMATION", "ipar_1", "1", "ipar_2", "-1");
            Assert.Equal("y=y - x;", l.RemplaceValeur("y=y ipar_2 x;", ""));
            Assert.Equal("y=y + x;", l.RemplaceValeur("y=y ipar_1 x;", ""));
            Assert.Equal(2, l.NbParam("IPAR"));
            l = LibraryTests.Params("BIGSOM_f", "rpar_1", "-1.0", "rpar_2", "1.0");
            // BIGSOM_f takes its signs from rpar, so -1.0 also gives -.
            Assert.Equal("y=y - x;", l.RemplaceValeur("y=y rpar_1 x;", ""));

            l = LibraryTests.Params("DLR", "a_1", "-0.5", "a_2", "1.0", "b_1", "0.5");
            // With divisor 2048: -0.5 gives -1024, 1.0 gives 2048, and b_1 = 0.5 gives 1024.
            Assert.Equal("{-1024,2048}", l.RemplaceValeur("{coef_A(:)}", ""));
            Assert.Equal("{1024}", l.RemplaceValeur("{coef_B(:)}", ""));
            Assert.Equal(2048, l.NbParam("DIV"));
            Assert.Equal(2, l.NbParam("NB_COEF_A"));
            l = LibraryTests.Params("DLR", "a_1", "-500.0", "a_2", "1.0", "b_1", "2.5");
            // With a_1 = -500 the divisor falls from 2048 to 256.
            Assert.Equal(256, l.NbParam("DIV"));

            l = LibraryTests.Params("INTRPLBLK_f", "rpar_1", "0", "rpar_2", "10", "rpar_3", "5", "rpar_4", "7");
            // The four rpar values split into halves, x then y, each value followed by " ,".
            Assert.Equal("{0 ,10 ,}", l.RemplaceValeur("{tab_x(:)}", ""));
            Assert.Equal("{5 ,7 ,}", l.RemplaceValeur("{tab_y(:)}", ""));
            Assert.Equal(2, l.NbParam("TAILLE"));

            // Without a handler only rpar(:) and dstate(:) are listed.
            l = LibraryTests.Params("GAINBLK", "rpar_1", "0.5", "dstate_1", "3");
            // Without a handler the value is scaled by 65536: 0.5 gives 32768.
            Assert.Equal("{32768}", l.RemplaceValeur("{rpar(:)}", "rpar(:)"));
            // A whole value, with or without a dot, drops the divisor.
            Assert.Equal("y=x*3;", LibraryTests.Params("GAINBLK", "ipar_1", "3").ValeurParam("y=x*ipar_1/65536;"));
            // dstate values are listed unscaled.
            Assert.Equal("{3}", l.RemplaceValeur("{dstate(:)}", "dstate(:)"));
        }

        const string Boucle = @"<Correcteur>
  <Block><block_name>IN_f</block_name><sim_name>IN_1</sim_name><Pin><name>input_1</name><link>1</link></Pin></Block>
  <Block><block_name>SPLIT_f</block_name><sim_name>SP_4</sim_name><Pin><name>pin_1</name><link>3</link></Pin><Pin><name>pout_1</name><link>4</link></Pin><Pin><name>pout_2</name><link>5</link></Pin></Block>
  <Block><block_name>OUT_f</block_name><sim_name>OUT_1</sim_name><Pin><name>output_1</name><link>4</link></Pin></Block>
  <Block><block_name>SUMMATION</block_name><sim_name>SOM_2</sim_name><Pin><name>pin_1</name><link>1</link></Pin><Pin><name>pin_2</name><link>5</link></Pin><Pin><name>pout_1</name><link>2</link></Pin>
    <ListParam><Param><nom>ipar_1</nom><value>1</value></Param><Param><nom>ipar_2</nom><value>-1</value></Param></ListParam></Block>
  <Block><block_name>DLR</block_name><sim_name>DLR_3</sim_name><Pin><name>pin_1</name><link>2</link></Pin><Pin><name>pout_1</name><link>3</link></Pin><Pin><name>pin_2</name><link>0</link></Pin>
    <ListParam><Param><nom>a_1</nom><value>-0.5</value></Param><Param><nom>a_2</nom><value>1.0</value></Param><Param><nom>b_1</nom><value>0.5</value></Param></ListParam></Block>
  <Block><block_name>FOO</block_name><sim_name>FOO_6</sim_name><Pin><name>pin_1</name><link>1</link></Pin></Block>
</Correcteur>";

        [Fact]
        public void SplitRemovedLoopOrderedErrorsListed()
        {
            Correcteur c = LibraryTests.Lit<Correcteur>(Boucle);
            Assert.True(c.IsSplit);
            // Before removal the blocks are IN_1, SP_4, OUT_1, SOM_2, DLR_3, FOO_6; afterwards
            // SOM_2 is at index 2 and OUT_1 at index 1. Both now read link 3, the DLR_3 output
            // that entered the split.
            c.SuprimeSplit();
            Assert.False(c.IsSplit);
            Block som = (Block)c.l_block[2];
            Assert.Equal(3, som.ReadPin(type_pin.IN_F, 1).link);
            Assert.Equal(3, ((Pin)((Block)c.l_block[1]).l_pin[0]).link);

            c.InitLiaison();
            c.LoadBiblio(Biblio);
            ListViewItem[] e = c.ListErreur;
            // DLR_3's pin_2 is on link 0, and FOO has no library file; the errors come in block
            // order.
            Assert.Equal(2, e.Length);
            Assert.Equal("DLR_3", e[0].Text);
            Assert.Equal("Il manque des liaisons!", e[0].SubItems[1].Text);
            Assert.Equal("FOO_6", e[1].Text);
            Assert.Equal("Bibliothèque non trouvée!", e[1].SubItems[1].Text);

            // FOO_6 has all its inputs first; the feedback through the split: SOM_2 waits for
            // one active input, DLR_3 follows; OUT_1 waits for the DLR_3 output.
            c.OrdonanceBlock();
            Assert.True(c.IsOrdonnance);
            string[] ordre = Array.ConvertAll(c.block, b => b.sim_name);
            Assert.Equal(new[] { "IN_1", "FOO_6", "SOM_2", "DLR_3", "OUT_1" }, ordre);

            // SOM_4 feeds SOM_3, so it comes first once IN_1 is ordered; K_5 has no input.
            c = LibraryTests.Lit<Correcteur>(@"<Correcteur>
  <Block><block_name>IN_f</block_name><sim_name>IN_1</sim_name><Pin><name>input_1</name><link>1</link></Pin></Block>
  <Block><block_name>SUMMATION</block_name><sim_name>SOM_3</sim_name><Pin><name>pin_1</name><link>1</link></Pin><Pin><name>pin_2</name><link>2</link></Pin><Pin><name>pout_1</name><link>3</link></Pin></Block>
  <Block><block_name>SUMMATION</block_name><sim_name>SOM_4</sim_name><Pin><name>pin_1</name><link>1</link></Pin><Pin><name>pout_1</name><link>2</link></Pin></Block>
  <Block><block_name>CONST_m</block_name><sim_name>K_5</sim_name><Pin><name>pout_1</name><link>4</link></Pin></Block>
</Correcteur>");
            c.InitLiaison();
            // Ordering runs on a task with a 10 s limit, so an ordering that never ends fails the
            // test instead of hanging it.
            Assert.True(System.Threading.Tasks.Task.Run(() => c.OrdonanceBlock()).Wait(10000));
            Assert.Equal(new[] { "IN_1", "SOM_4", "K_5", "SOM_3" }, Array.ConvertAll(c.block, b => b.sim_name));
        }

        static string Variables(Correcteur c)
        {
            // InitLiaison and InitBoolVariable must run before the declarations are written. The
            // text goes to a memory stream that is flushed and rewound before it is read back.
            c.InitLiaison();
            c.InitBoolVariable();
            using (StreamWriter w = new StreamWriter(new MemoryStream()))
            {
                c.DeclareBoolVariable(w);
                c.GenereVariable(w);
                w.Flush();
                w.BaseStream.Position = 0;
                return new StreamReader(w.BaseStream).ReadToEnd();
            }
        }

        static Block Horloge(int i)
        {
            // Each clock has one event input on link i, so i = 1 to 17 gives seventeen distinct
            // event links.
            return new Block { block_name = "CLKINV_f", sim_name = "CLK_" + i, pin = new[] { new Pin { name = "inclk_1", link = i } } };
        }

        [Fact]
        public void EventLinksPackedSixteenToAWord()
        {
            Correcteur c = new Correcteur();
            for (int i = 1; i <= 17; i++)
                c.l_block.Add(Horloge(i));
            string s = Variables(c);
            // Links are packed sixteen to a word in order: links 1 to 16 take EV0 bits 0 to 15, so
            // link 17 opens EV1 at bit 0.
            Assert.Contains("union word_bits EV1;", s);
            Assert.Contains("#define Ev_16  EV0.bit.b15", s);
            Assert.Contains("#define Ev_17  EV1.bit.b0", s);

            // An event link two diagrams down takes the next bit.
            c = LibraryTests.Lit<XCosScsM>(DeuxNiveaux.Replace("<Block><block_name>CLR", "<Block><block_name>CLKINV_f</block_name><sim_name>C</sim_name><Pin><name>inclk_1</name><link>9</link></Pin></Block><Block><block_name>CLR")).correcteur;
            c.l_block.Add(Horloge(1));
            s = Variables(c);
            // The top-level link takes bit 0 even though its block was added last, and the nested
            // one takes bit 1.
            Assert.Contains("#define Ev_1  EV0.bit.b0", s);
            Assert.Contains("#define Ev_8_9  EV0.bit.b1", s);
        }

        [Fact]
        public void LinesAfterALoopAreWritten()
        {
            string d = Path.Combine(Path.GetTempPath(), "bib_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            // A minimal library file: a DEFINE section, then a calculation section whose POUR loop
            // repeats its two lines for i = 1 to IPAR, followed by two lines after the loop.
            File.WriteAllText(Path.Combine(d, "SUMMATION.c"), "//DEFINE\n#define N_BLK // IPAR \n//END_SEC\n//Calcul_Block\npout_1=0;\n//POUR i=1 TO IPAR\npout_1=pout_1 ipar_<i> pin_<i>;\nc=0.1*pin_<i>+1*pin_<i>*2;\n//END_POUR\na=1;\nb=2;\n//END_SEC\n");
            // Index 3 is SOM_2; its splits are not removed here, so its second input is still link
            // 5.
            Block b = LibraryTests.Lit<Correcteur>(Boucle).block[3];
            Assert.True(b.LoadBibliXcos(d));
            MemoryStream m = new MemoryStream();
            StreamWriter w = new StreamWriter(m);
            b.GenereDefine(w);
            b.GenereCalcul(w);
            w.Flush();
            string s = System.Text.Encoding.UTF8.GetString(m.ToArray());
            // A line ending in a space keeps its last word; only a whole "1*" is dropped.
            Assert.Contains("#define N_SOM_2 2", s);
            // With IPAR = 2: pout_1 becomes Link_2, pin_1 Link_1, pin_2 Link_5, and ipar_1 and
            // ipar_2 become + and -. Line ends are set to the platform's so the text matches
            // everywhere.
            Assert.Contains("Link_2=Link_2 + Link_1;\r\nc=0.1*Link_1+Link_1*2;\r\nLink_2=Link_2 - Link_5;".Replace("\r\n", Environment.NewLine), s);
            // The lines between END_POUR and END_SEC are written after the loop and end the
            // output.
            Assert.EndsWith("a=1;" + Environment.NewLine + "b=2;" + Environment.NewLine, s);
        }
    }
}
