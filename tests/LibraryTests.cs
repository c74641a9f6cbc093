/*
 * Tests the Class_xcos_graph library, mostly on XML fixtures read through Lit. It covers blocks
 * and setpoints from an XCos export, target variables and gains, number formatting under another
 * culture, saved target and compiler files, curves, matrices and the discretisation of state-space
 * blocks. Parallel runs are turned off because these tests change process-wide state: the thread
 * culture, the current directory, an environment variable and the console.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Class_xcos_graph;
using Class_xcos_graph.matrice;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// XmlSerializer throws if the root element differs from the one T maps to, so each fixture
        /// opens with that element.
        /// </summary>
        public static T Lit<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        /// <summary>
        /// The setpoint has one generator diagram holding a RAMP and then a STEP. The corrector has
        /// three blocks: an input, a SUPER_f with its own nested diagram, and a SUMMATION with a
        /// data input, an event input and a data output.
        /// </summary>
        const string Export = @"<XCos>
  <Consigne><Generateur><Nom>G</Nom><Diagram>
    <Block><block_name>RAMP</block_name><sim_name>R_1</sim_name>
      <ListParam><Param><nom>rpar_1</nom><value>2.5</value></Param><Param><nom>rpar_2</nom><value>0.1</value></Param><Param><nom>rpar_3</nom><value>10.0</value></Param></ListParam></Block>
    <Block><block_name>STEP</block_name><sim_name>S_1</sim_name>
      <ListParam><Param><nom>rpar_1</nom><value>1.0</value></Param><Param><nom>rpar_2</nom><value>50.0</value></Param><Param><nom>firing_1</nom><value>0.5</value></Param></ListParam></Block>
  </Diagram></Generateur></Consigne>
  <Correcteur>
    <Block><block_name>IN_f</block_name><sim_name>IN_1</sim_name><Pin><name>input_1</name><link>1</link></Pin></Block>
    <Block><block_name>SUPER_f</block_name><sim_name>SUPER_2</sim_name>
      <Pin><name>pin_1</name><link>1</link></Pin><Pin><name>pout_1</name><link>2</link></Pin>
      <Diagram><Block><block_name>IN_f</block_name><sim_name>IN_s</sim_name><Pin><name>input_1</name><link>1</link></Pin></Block></Diagram>
    </Block>
    <Block><block_name>SUMMATION</block_name><sim_name>SOM_3</sim_name>
      <Pin><name>pin_1</name><link>2</link></Pin><Pin><name>pein_1</name><link>4</link></Pin><Pin><name>pout_1</name><link>3</link></Pin>
      <ListParam><Param><nom>ipar_1</nom><value>-1</value></Param></ListParam></Block>
  </Correcteur>
</XCos>";

        /// <summary>
        /// Axe has a compiler, a servo with a 500-count encoder and tev 0.005, and two variables.
        /// Four has no servo and no variables, but it does have a process entry.
        /// </summary>
        const string Cibles = @"<List_cible>
  <Cible><Nom>Axe</Nom><D_CCA>D_AXNUM</D_CCA><Periode_Echantillonnage>0.01</Periode_Echantillonnage>
    <Compilateur><Name>m68k-gcc</Name><Carte>EID210</Carte><l_option>-g</l_option><link>crt0.o</link></Compilateur>
    <ServoMeca><IP>ip1</IP><tev>0.005</tev><Codeur>500</Codeur></ServoMeca>
    <VarCible><direction>IN_f</direction><type>int</type><Nom_d_cca>Position</Nom_d_cca>
      <Unite><nom>inc</nom><gain>1</gain></Unite><Unite><nom>tr/mn</nom><gain>1</gain></Unite></VarCible>
    <VarCible><direction>OUT_f</direction><type>int</type><Nom_d_cca>Commande</Nom_d_cca></VarCible>
  </Cible>
  <Cible><Nom>Four</Nom><D_CCA>D_IRPI</D_CCA><Irpi /><Process><Nom>Four</Nom><Code>F</Code></Process></Cible>
</List_cible>";

        [Fact]
        public void ReadsAnXcosExport()
        {
            XCosScsM x = Lit<XCosScsM>(Export);
            Correcteur c = x.correcteur;
            // Pin name prefixes give the type: pin_ is IN_F, pein_ is IN_E, pout_ is OUT_F and
            // input_ is INPUT_F. ReadPin takes a type and an index counted only among pins of that
            // type.
            Assert.Equal(3, c.l_block.Count);
            Block som = (Block)c.l_block[2];
            Assert.Equal("SOM_3", som.sim_name);
            Assert.Equal(type_pin.IN_F, som.ReadPin(type_pin.IN_F, 0).Type);
            Assert.Equal(4, som.ReadPin(type_pin.IN_E, 0).link);
            Assert.Equal(3, som.ReadPin(type_pin.OUT_F, 0).link);
            Assert.Equal(-1, som.ListParam.param[0].ipar);
            Assert.Equal(type_pin.INPUT_F, ((Pin)((Block)c.l_block[0]).l_pin[0]).Type);
            Block sup = (Block)c.l_block[1];
            // A block holding a Diagram element reports IsDiagram, and LBlockNom lists the
            // sim_names of the nested blocks that have the given block_name.
            Assert.True(sup.IsDiagram);
            Assert.Equal("IN_s", sup.DIAGRAM.LBlockNom("IN_f")[0]);
            Assert.True(c.TestBlock("SUMMATION"));
            Assert.Equal(2, x.consigne.gene[0].diagram.l_block.Count);
            Assert.Equal("SUMMATION", Lit<BlockXcos>("<BlockXcos><Nom>SUMMATION</Nom></BlockXcos>").Nom);
        }

        [Fact]
        public void SetpointFromTheFirstStepOrRampGenerator()
        {
            XCosScsM x = Lit<XCosScsM>(Export);
            // With the RAMP first, rpar_2 (0.1) becomes Retard, rpar_3 (10.0) becomes Repos and
            // rpar_1 (2.5) becomes Rampe, each written without trailing zeros.
            Assert.Equal("<Consigne><Retard>0.1</Retard><Repos>10</Repos><Rampe>2.5</Rampe></Consigne>", Ecrit(x.consigne.Cons_dcca));

            // Once the RAMP is removed the STEP is used: firing_1 (0.5) gives Retard, rpar_1 gives
            // Repos and rpar_2 gives Echelon.
            x.consigne.gene[0].diagram.l_block.RemoveAt(0);
            Assert.Equal("<Consigne><Retard>0.5</Retard><Repos>1</Repos><Echelon>50</Echelon></Consigne>", Ecrit(x.consigne.Cons_dcca));

            x.consigne.gene[0].diagram.l_block.Clear();
            Assert.Null(x.consigne.Cons_dcca);
        }

        /// <summary>
        /// Flush moves the XmlTextWriter's buffered output into the StringWriter before it is read.
        /// </summary>
        static string Ecrit(Class_xcos_graph.consigne.InterConsigne c)
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter w = new XmlTextWriter(sw);
            c.ExportDcca(w);
            w.Flush();
            return sw.ToString();
        }

        [Fact]
        public void TargetListVariablesAndServoGains()
        {
            ListCible l = Lit<ListCible>(Cibles);
            Cible c = l.LitCible("Axe");
            // TabVar filters on direction and returns the cca names; TabUnite lists the units
            // declared for one variable.
            Assert.Equal(new[] { "Position" }, c.TabVar("IN_f"));
            Assert.Equal(new[] { "inc", "tr/mn" }, c.TabUnite("Position"));
            // SetVariable binds a cca name to a correspondent and a unit. LitVariable finds that
            // binding only when the direction also matches, and returns an empty string otherwise.
            c.SetVariable("Position", "IN_1", "tr/mn");
            c.SetVariable("Commande", "OUT_1", "inc");
            Assert.Equal("Position", c.LitVariable("IN_1", "IN_f"));
            Assert.Equal("", c.LitVariable("IN_1", "OUT_f"));
            c.InitGainVC();
            // 60 / (4 x 500 counts x 0.005 s x 0.9765 on the EID210)
            Assert.Equal(6.1444f, c.LitVar("Position").Gain, 3);
            Assert.Equal(1f, c.LitVar("Commande").Gain);
            Assert.Equal("X", c.CodeProcess);
            Assert.Null(l.LitCible("Inconnue"));
            Assert.Null(c.TabUnite("Inconnue"));
            Assert.Equal(c.servo.LitGainUnite("tr/mn", "EID210"), c.servo.GainVitesse("tr/mn", "EID210"));

            // Only the variables of a direction after the first nb lose their correspondent.
            c.l_variable.Add(new VariableCible { Direction = "OUT_f", cca = "Vitesse", n_cor = "OUT_2" });
            c.SetVariable("OUT_f", 1);
            // Commande is the first OUT_f variable, so it keeps OUT_1; Vitesse is the second, so
            // its correspondent is cleared.
            Assert.Equal("Commande", c.LitVariable("OUT_1", "OUT_f"));
            Assert.Equal("", c.LitVariable("OUT_2", "OUT_f"));
            Assert.Equal("Axe", new Cible("Axe").TreeCible.Text);

            VariableCible v = new VariableCible { Direction = "EVOUT", n_cor = "x", Gain = 2 };
            Assert.Equal("EVOUT", v.Direction);
            // Only the whole token x is scaled by the gain. The token xa, which starts with x,
            // stays as it is.
            Assert.Equal("x*2+xa", v.GainVariable("x+xa"));
        }

        [Fact]
        public void NumbersKeepTheirDotWhateverTheCulture()
        {
            // fr-FR writes decimals with a comma, so this checks that a serialise and read-back
            // still gives strings with a dot.
            System.Globalization.CultureInfo avant = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
            try
            {
                StringWriter sw = new StringWriter();
                new XmlSerializer(typeof(ServoMeca)).Serialize(sw, new ServoMeca { Reducteur = "0.5" });
                ServoMeca s = Lit<ServoMeca>(sw.ToString());
                Assert.Equal("0.005", s.Tev);
                Assert.Equal("0.5", s.Reducteur);
                Assert.Equal(0.25, new Class_xcos_graph.cible.ParamCible { ValFloat = 0.25 }.ValFloat);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = avant;
            }
        }

        /// <summary>
        /// Points XDG_CONFIG_HOME at a new folder named from a GUID; .NET on Unix uses that
        /// variable for the ApplicationData folder. It then creates and returns dossier/d_scil
        /// inside it, so each test saves into an empty folder.
        /// </summary>
        static string Config(string dossier)
        {
            string s = Path.Combine(Path.GetTempPath(), "config_" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", s);
            string d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), dossier, "d_scil");
            Directory.CreateDirectory(d);
            return d;
        }

        [Fact]
        public void SavesAndRestoresTheCurrentTarget()
        {
            string d = Config("didalab");
            ListCible l = Lit<ListCible>(Cibles);
            Cible axe = l.LitCible("Axe");
            axe.Nom_ip = "ip1";
            axe.SauveCurrent();
            Assert.True(File.Exists(Path.Combine(d, "current_cible.xml")));

            Cible lu = Lit<ListCible>(Cibles).LitCible("Four");
            // Four has no servo in the fixture, so one is assigned before loading. LoadCurrent
            // then replaces its name and IP with the saved Axe values.
            lu.servo = new ServoMeca();
            lu.LoadCurrent(null);
            Assert.Equal("Axe", lu.Nom);
            Assert.Equal("ip1", lu.Nom_ip);

            string avant = Environment.CurrentDirectory;
            // c_current reads current_cible.xml from the current directory and returns the list's
            // own instance with the saved name. Once the file is deleted it returns null.
            Environment.CurrentDirectory = d;
            try
            {
                Assert.Same(axe, l.c_current);
                File.Delete("current_cible.xml");
                Assert.Null(l.c_current);
            }
            finally
            {
                Environment.CurrentDirectory = avant;
            }
        }

        [Fact]
        public void CompilerSettingsSavedLoadedAndApplied()
        {
            string d = Config("telvoro");
            ListCompilateur l = new ListCompilateur();
            l.AddCompilateur(new Compilateur { Name = "m68k-gcc", Carte = "EID210", Path = "/opt/m68k/", c_option = "-O2", script = "eid210.ld", lib = new[] { "lib" } });
            l.AddCompilateur(new Compilateur { Name = "mb-gcc", Carte = "EID510" });
            l.SaveConfCompilateur();
            // mb-gcc, which was added with only a name and a board, does not appear in the saved
            // file.
            Assert.DoesNotContain("mb-gcc", File.ReadAllText(Path.Combine(d, "conf_compilateur.xml")));

            ListCompilateur l2 = new ListCompilateur();
            l2.AddCompilateur(new Compilateur { Name = "m68k-gcc", Carte = "EID210", c_option = "-O2", script = "eid210.ld", lib = new[] { "lib" } });
            // Loading fills in the path saved for the matching m68k-gcc entry.
            l2.LoadConfCompilateur();
            Assert.Equal("/opt/m68k/", l2.Recherche("m68k-gcc", ListCompilateur.TypeRecheche.Nom).Path);
            Assert.Null(l2.Recherche("EID999", ListCompilateur.TypeRecheche.Carte));

            Cible c = Lit<ListCible>(Cibles).LitCible("Axe");
            // Axe's compiler, m68k-gcc on EID210, takes its path and options from the list.
            c.ConfCompilateur(l2);
            Assert.Equal("/opt/m68k/", c.CompC.Path);
            Assert.Equal("-O2", c.CompC.c_option);
            // Lib builds the link arguments from a root folder. It writes the l_option first, then
            // the script, the link object and the lib folder, each placed under root\EID210 and
            // quoted.
            Assert.Equal("-g -T\"L\\EID210\\eid210.ld\"  \"L\\EID210\\crt0.o\" -L\"L\\EID210\\lib\" ", c.CompC.Lib("L"));
            Assert.Equal("_scil.abs", c.CompC.ext_link);
        }

        [Fact]
        public void CurvesReadTimeAxisDeleteAndAxisUnit()
        {
            CourbeXcos c = Lit<CourbeXcos>(@"<courbe><source>xcos</source><PasTemps>0.5</PasTemps>
  <colonne><numero>1</numero><nom>y</nom><unite>mm</unite><couleur>FF0000</couleur><point>1</point><point>2</point><point>3</point></colonne>
  <colonne><numero>2</numero><point>4</point></colonne></courbe>");
            // An xcos curve's time axis starts one step in, so 3 points at 0.5 s give 0.5, 1 and
            // 1.5. For mesure the axis starts at 0.
            Assert.Equal(new[] { 0.5f, 1f, 1.5f }, c.AxeTemps);
            // An unnamed column is called courbe plus its number. The colour FF0000 gives a red
            // component of 255.
            Assert.Equal("courbe 2", c.LitListP("2").Nom);
            Assert.Equal(255, c.LitListP("1").c_r);
            c.source = "mesure";
            Assert.Equal(new[] { 0f, 0.5f, 1f }, c.AxeTemps);

            CourbesParam cp = new CourbesParam();
            cp.AddCourbe(new CourbeParam { nom = "y", courbe = c });
            // An empty axey is taken from the curve as its capitalised name with the unit in
            // brackets; an axey that is already set is kept.
            Assert.Equal("Y (mm)", cp.axey);
            cp = new CourbesParam { axey = "Y" };
            cp.AddCourbe(new CourbeParam { nom = "y", courbe = c });
            Assert.Equal("Y", cp.axey);
            Assert.NotNull(cp.Recherche("y", "mesure"));

            // Deleting a curve needs both its name and its source to match; the one that succeeds
            // leaves one column.
            Assert.False(c.EffacerListPoint("y", "xcos"));
            Assert.False(c.EffacerListPoint("z", "mesure"));
            Assert.True(c.EffacerListPoint("y", "mesure"));
            Assert.Equal(1, c.NbCourbe);
        }

        [Fact]
        public void MatrixProductInverseDeterminant()
        {
            Matrice a = new Matrice(new double[,] { { 2, 0, 1 }, { 1, 3, 2 }, { 1, 1, 2 } });
            // Expanding along the first row gives 2·(3·2−2·1) + 1·(1·1−3·1) = 8 − 2 = 6.
            Assert.Equal(6, a.Determinant, 9);
            Matrice p = a * a.Inverse;
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    Assert.Equal(i == j ? 1 : 0, p[i, j], 9);
            Matrice b = new Matrice(2, 1);
            // Initialise fills the 2x1 column, so [1 2;3 4] times [1;2] gives 5 and 11.
            b.Initialise(new double[] { 1, 2 });
            Matrice ab = new Matrice(new double[,] { { 1, 2 }, { 3, 4 } }) * b;
            Assert.Equal(5, ab[0, 0]);
            Assert.Equal(11, ab[1, 0]);
            b.Initialise("3 4");
            Assert.Equal(4, b[1, 0]);
            // A product of mismatched sizes gives a 1x1 zero matrix.
            Assert.Equal("(1,1)", (b * b).Length);
        }
    
        /// <summary>
        /// Builds a block's parameter list from alternating name and value strings; the halving
        /// drops an odd last string. SetParam is called only after the array is in place.
        /// </summary>
        public static ListParamBlock Params(string nom, params string[] valeurs)
        {
            ListParamBlock l = new ListParamBlock();
            Param[] p = new Param[valeurs.Length / 2];
            for (int i = 0; i < p.Length; i++)
                p[i] = new Param { nom_p = valeurs[2 * i], value_p = valeurs[2 * i + 1] };
            l.param = p;
            l.SetParam(nom);
            return l;
        }

        [Fact]
        public void StateSpaceDiscretisedWithZeroOrderHold()
        {
            // 1/(s+1) at Te=0.01 s: Ad = e^-0.01 = 0.990050, Bd = 0.009950, times 65536.
            ListParamBlock l = Params("CLR", "rpar_1", "-1.0", "rpar_2", "1.0", "rpar_3", "1.0", "rpar_4", "0.0", "state_1", "0.0");
            // Calcul discretises with the target's sample period. RemplaceValeur replaces each
            // placeholder with the values times 65536, rounded to the nearest integer, and keeps
            // the surrounding braces. For example, 0.99005 × 65536 = 64883.9 gives 64884.
            l.Calcul(new Cible { Periode_Echant = 0.01 });
            Assert.Equal("{64884}", l.RemplaceValeur("{mat_A(:)}", ""));
            Assert.Equal("{652}", l.RemplaceValeur("{mat_B(:)}", ""));
            Assert.Equal("{65536}", l.RemplaceValeur("{mat_C(:)}", ""));
            Assert.Equal(1, l.NbParam("NB_ETAT"));
            Assert.Equal(65536, l.NbParam("DIV"));

            // 1/((s+1)(s+2)) as A=[0 1;-2 -3], B=[0;1], C=[1 0] at Te=0.1 s: DC gain 0.5 kept.
            l = Params("CLR", "rpar_1", "0.0", "rpar_2", "-2.0", "rpar_3", "1.0", "rpar_4", "-3.0", "rpar_5", "0.0", "rpar_6", "1.0",
                "rpar_7", "1.0", "rpar_8", "0.0", "rpar_9", "0.0", "state_1", "0.0", "state_2", "0.0");
            // A is given column by column in rpar_1 to rpar_4, followed by B, C and D. e^(0.1·A)
            // comes out row by row as 0.99094, 0.08611, −0.17221 and 0.73263, each times 65536.
            l.Calcul(new Cible { Periode_Echant = 0.1 });
            Assert.Equal("64943,5643,-11286,48013", l.RemplaceValeur("mat_A(:)", ""));
            Assert.Equal("297,5643", l.RemplaceValeur("mat_B(:)", ""));
            Assert.Equal(2, l.NbParam("NB_ETAT"));
            // Scaling back and computing C(I−Ad)⁻¹Bd with C = [1 0] gives the discrete DC gain,
            // which must match the continuous 1/(1·2) = 0.5 to two decimals despite the rounding.
            double[] ad = Array.ConvertAll(l.RemplaceValeur("mat_A(:)", "").Split(','), v => double.Parse(v) / 65536);
            double[] bd = Array.ConvertAll(l.RemplaceValeur("mat_B(:)", "").Split(','), v => double.Parse(v) / 65536);
            Matrice i_ad = new Matrice(new double[,] { { 1 - ad[0], -ad[1] }, { -ad[2], 1 - ad[3] } });
            Matrice g = i_ad.Inverse * new Matrice(new double[,] { { bd[0] }, { bd[1] } });
            Assert.Equal(0.5, g[0, 0], 2);
        }
    }
}
