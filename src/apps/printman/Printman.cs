/*
 * Entry point: "-INFO" opens the printer analysis form before any options are loaded, while every
 * other run calls opt.Init and then either shows the license dialog for "-LIC" or calls
 * PrintmanSW.Print when opt.cad equals opt.cadSW. StatusBar.isErr is checked after each stage, and
 * a set error is shown before the run ends.
 */
using System;
using System.Windows.Forms;
using obrorix.lib;
using StatusBar = obrorix.lib.StatusBar;

namespace obrorix.apps.printman
{
    class Printman
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Only the first argument is examined, and ToUpper makes the switch case-insensitive,
            // so "-info" works too.
            if (args.Length > 0 && args[0].ToUpper() == "-INFO")
            {
                Application.Run(new frmPrinterInfo());
                return;
            }

            opt.Init();
            if (StatusBar.isErr) { StatusBar.Show(true); return; }

            if (args.Length > 0 && args[0].ToUpper() == "-LIC")
            {
                frmInfoSimple frm1 = new frmInfoSimple();
                frm1.Init(Properties.Resources.Icon, StatusBar.GetAppPath().Replace(".exe", ".pdf"), opt.infNam, opt.infVer, opt.infLic);
                frm1.Display(0);
                return;
            }

            if (StatusBar.isErr) { StatusBar.Show(true); return; }

            if (opt.cad == opt.cadSW) { PrintmanSW.Print(); }

            if (StatusBar.isErr) StatusBar.Show(true);
        }
    }
}
