using System;
using System.Windows.Forms;

namespace D_CCA_Eval
{
    static class Program
    {
        public static D_CCA_EVAL _main;
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main(String[] arg)
        {
            Application.EnableVisualStyles();    
            Application.SetCompatibleTextRenderingDefault(false);  
            _main = new D_CCA_EVAL();
	    
	    // An optional first argument sets the form's mode before the form starts.
	    if (arg.Length>0) {
		_main.mode = arg[0];
	    }
            // Blocks until the main form closes.
            Application.Run(_main);  // Lancer le principal Form pour l'application
	    
        }
    }
}
