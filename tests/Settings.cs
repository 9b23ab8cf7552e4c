using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using obrorix.apps.printman;
using obrorix.lib;
using StatusBar = obrorix.lib.StatusBar;
using Xunit;

// the tests share the program's static state
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace printman.Tests
{
    /// <summary>
    /// Writes the settings (printman.Tests.ini beside the test exe) and drawings the tests need.
    /// </summary>
    static class Settings
    {
        public static string IniFile = Path.ChangeExtension(StatusBar.GetAppPath(), "ini");

        public static string MainSection(int printMode, int formatCount, string filePrintDir = "", int logLevel = 0, string cad = "SW")
        {
            return String.Format("[main]\nCAD={0}\nLog.Level={1}\nPrintMode={2}\nFilePrintDir={3}\nFormatCount={4}\n",
                cad, logLevel, printMode, filePrintDir, formatCount);
        }

        public static string Format(int nr, int formatId, string printer, string more = "")
        {
            return String.Format("[Format{0:00}]\nFormatID={1}\nPrinter={2}\n{3}\n", nr, formatId, printer, more);
        }

        // writes the settings for a new start
        public static void Write(string ini)
        {
            File.WriteAllText(IniFile, ini);
            opt.psList.Clear();
            StatusBar.ClearErr();
        }

        // writes the settings and runs opt.Load over them, as a start does
        public static void Load(string ini)
        {
            Write(ini);
            opt.Load();
        }

        public static string Drawing(string title, params string[] sheets)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, title + ".drw");
            File.WriteAllLines(file, sheets);
            return file;
        }

        // what the stand-in session writes while act runs
        public static string Output(Action act)
        {
            StringWriter text = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(text);
            try { act(); }
            finally { Console.SetOut(stdout); }
            return text.ToString();
        }

        // runs act in another culture than the start's
        public static void InCulture(string name, Action act)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(name);
            try { act(); }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        // the stored error as the status label shows it
        public static string Error()
        {
            Label label = new Label();
            StatusBar.Init(label, label);
            StatusBar.Error();
            return label.Text;
        }

        // runs act on the first shown form of type T once the message loop runs
        public static void OnShown<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form is T && form.Visible) { timer.Dispose(); act((T)form); return; }
                }
            };
            timer.Start();
        }
    }
}
