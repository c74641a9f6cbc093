/*
 * Tests of the D_CCA_Eval viewer: tabs built from configuration files, tree nodes that open
 * documents, software and examples through a logging xdg-open script put first on PATH, and folder
 * trees with icons and figures. Each test works in its own temporary folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using D_CCA_Eval;
using Xunit;

namespace Tests
{
    public class EvalTests
    {
        static string Dossier()
        {
            // The GUID in "N" form gives each call its own folder, so tests never read each
            // other's files.
            string d = Path.Combine(Path.GetTempPath(), "eval_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        [Fact]
        public void TabsBuiltFromTheConfiguration()
        {
            D_CCA_EVAL f = new D_CCA_EVAL();
            // The constructor adds the TabControl as its one control, so it sits at index 0.
            TabControl tab = (TabControl)f.Controls[0];
            // Nothing beside the test host; then the sample that the build copies beside the program.
            Assert.Equal(0, tab.TabPages.Count);
            f.ChargeOnglets(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "d_cca_eval.xml"));
            // A folder-list tab holds the tree at index 0 and the PictureBox, added after it, at
            // index 1.
            Assert.Equal(2, tab.TabPages.Count);
            Assert.Equal("Ressources", tab.TabPages[1].Text);
            Assert.IsType<PictureBox>(tab.TabPages[1].Controls[1]);

            string d = Dossier();
            Directory.CreateDirectory(Path.Combine(d, "livre"));
            Directory.CreateDirectory(Path.Combine(d, "vide"));
            File.WriteAllText(Path.Combine(d, "livre", "l.xml"), "<Livre><Nom>L</Nom></Livre>");
            string conf = Path.Combine(d, "d_cca_eval.xml");
            // Only one of these three Onglets should pass IsLoad; ChargeOnglets appends to the
            // tabs already there, so the count goes from 2 to 3 and the new tab is at index 2.
            File.WriteAllText(conf, "<D_CCA_EVAL>" +
                "<Onglet><titre>Absent</titre><repertoire>absent</repertoire><Conf>l</Conf></Onglet>" +
                "<Onglet><titre>Vide</titre><repertoire>vide</repertoire><Conf>l</Conf></Onglet>" +
                "<Onglet><titre>Livre</titre><repertoire>livre</repertoire><Conf>l</Conf></Onglet></D_CCA_EVAL>");
            f.ChargeOnglets(conf);
            Assert.Equal(3, tab.TabPages.Count);
            Assert.Equal("Livre", tab.TabPages[2].Text);
            Assert.Equal("L", ((TreeView)tab.TabPages[2].Controls[0]).Nodes[0].Text);

            // mode is read in OnLoad, which runs when the form is first shown, so it must be set
            // before Show.
            f.mode = "Livre";
            f.Show();
            Assert.Equal("Livre", tab.SelectedTab.Text);
            f.Close();
        }

        /// <summary>
        /// The script appends its arguments in brackets to the log, one line per call; chmod is
        /// waited on so the script is executable before any test starts it.
        /// </summary>
        static string Trace(string d, out string script)
        {
            script = Path.Combine(d, "xdg-open");
            string log = Path.Combine(d, "log");
            File.WriteAllText(script, "#!/bin/sh\nprintf '[%s]\\n' \"$*\" >> " + log + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            return log;
        }

        /// <summary>
        /// Started processes run on their own, so this polls every 50 ms, about 5 s at most, for
        /// the wanted line count; on timeout it still returns the log and the assertion then fails.
        /// </summary>
        static string Attend(string log, int lignes)
        {
            for (int i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length < lignes); i++)
                Thread.Sleep(50);
            return File.ReadAllText(log);
        }

        [Fact]
        public void BookTreeStartsDocumentsSoftwareAndExamples()
        {
            string d = Dossier();
            string script;
            string log = Trace(d, out script);
            string doc = Path.Combine(d, "sujet.txt");
            File.WriteAllText(doc, "sujet");
            // Putting the folder first on PATH makes the bare name xdg-open, used by Document.Show
            // on Unix, resolve to the logging script.
            Environment.SetEnvironmentVariable("PATH", d + ":" + Environment.GetEnvironmentVariable("PATH"));
            // The Logiciel's Fichier is the script itself, so starting the software or an example
            // is logged as well.
            Livre l = LibraryTests.Lit<Livre>("<Livre><Nom>L</Nom><Exercice><Nom>E</Nom>" +
                "<Document><Nom>Sujet</Nom><Fichier>" + doc + "</Fichier></Document>" +
                "<Logiciel><Nom>D_CCA</Nom><Fichier>" + script + "</Fichier><Type>DCCA</Type><Exemple><Nom>Ex</Nom><Fichier>ex.xcos</Fichier></Exemple></Logiciel>" +
                "</Exercice></Livre>");
            TreeNode ex = l.Tree.Nodes[0];
            Assert.Equal("Sujet", ex.Nodes[0].Text);
            TreeNode logiciel = ex.Nodes[1];
            Assert.Equal("Ex", logiciel.Nodes[0].Text);

            l.Command(ex.Nodes[0]);
            // Show passes the path in quotes, so the script gets it as one argument and logs it
            // between brackets.
            Assert.Contains("[" + doc + "]", Attend(log, 1));
            l.Command(logiciel);
            // Execute with an empty argument passes no arguments at all, which logs as "[]".
            Assert.Contains("[]", Attend(log, 2));
            l.Command(logiciel.Nodes[0]);
            // The example path is built from the program folder with backslashes whatever the
            // platform, as the expected text shows.
            Assert.Contains("[" + Application.StartupPath + "\\Exemples\\ex.xcos]", Attend(log, 3));

            // A missing document fails before any start; a missing program fails inside
            // Process.Start and is caught as false.
            Assert.False(new Document { Fichier = Path.Combine(d, "absent.txt") }.Show());
            Assert.False(new Logiciel { Fichier = Path.Combine(d, "absent") }.Execute(""));
            Assert.False(new Logiciel { Type = "D_SCIL" }.IsDcca);
        }

        [Fact]
        public void FolderTreeIconsAndFigures()
        {
            string d = Dossier();
            string png = Path.Combine(d, "i.png");
            new Bitmap(4, 4).Save(png, System.Drawing.Imaging.ImageFormat.Png);
            ListRepertoire lr = LibraryTests.Lit<ListRepertoire>("<ListRepertoire><Repertoire><Titre>R</Titre><Figure>0</Figure>" +
                "<Repertoire><Titre>S</Titre><Document><Nom>D</Nom><Fichier>d.txt</Fichier></Document></Repertoire></Repertoire>" +
                "<Image><Fichier>" + png + "</Fichier></Image><Image><Fichier>" + Path.Combine(d, "absent.png") + "</Fichier></Image>" +
                "<Figure><Fichier>" + png + "</Fichier></Figure></ListRepertoire>");
            // Of the two Image entries only the one whose file exists is kept.
            Assert.Single(lr.TabImage);
            TreeNode racine = lr.Tree;
            TreeView tv = new TreeView();
            tv.Nodes.Add(racine);
            lr.ExpandTree(racine);
            Assert.True(racine.IsExpanded);
            TreeNode document = racine.Nodes[0].Nodes[0];
            Assert.Equal("D", document.Text);
            // Here R's figure index is 0; with it set to -1 below, nothing is found for the same
            // document two levels down, so the lookup for that document depends on R's index.
            Assert.NotNull(lr.RechercheFigure(document));

            lr.rep.Figure = -1;
            // Tree is read again because it is rebuilt from the current values on each call.
            Assert.Null(lr.RechercheFigure(lr.Tree.Nodes[0].Nodes[0]));
        }
    }
}
