// Stand-in for SolidWorks: a plain session over a drawing read from a text file, with just the
// types and members of SolidWorks' API that printman calls. It draws and prints nothing; each
// print call writes one line to standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using SwConst;

namespace SwConst
{
    public enum swDocumentTypes_e
    {
        swDocPART = 1,
        swDocASSEMBLY = 2,
        swDocDRAWING = 3
    }
}

namespace SldWorks
{
    /// <summary>
    /// The session: mono SldWorks.exe DRAWING [printman arguments] runs printman.exe from this
    /// folder in an AppDomain of its own, attached to DRAWING.
    /// </summary>
    public class Session
    {
        static int Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = dir;
            AppDomain domain = AppDomain.CreateDomain("printman", null, setup);
            domain.SetData("drawing", Path.GetFullPath(args[0]));
            domain.DoCallBack(Attach);
            string[] rest = new string[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);
            return domain.ExecuteAssembly(Path.Combine(dir, "printman.exe"), rest);
        }

        // runs in printman's domain: sets obrorix.cad.SWX.app to this session
        static void Attach()
        {
            Assembly printman = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printman.exe"));
            SldWorks app = new SldWorks((string)AppDomain.CurrentDomain.GetData("drawing"));
            printman.GetType("obrorix.cad.SWX").GetField("app").SetValue(null, app);
        }
    }

    public class SldWorks
    {
        public object ActiveDoc { get; private set; }

        /// <param name="drawingFile">one sheet a line: name;paper size code[;width;height]</param>
        public SldWorks(string drawingFile)
        {
            ActiveDoc = new DrawingDoc(drawingFile);
        }

        public void SetUserPreferenceToggle(int id, bool value)
        {
            Console.WriteLine("SetUserPreferenceToggle {0} {1}", id, value);
        }

        /// <summary>
        /// OpenDoc6 here ignores every argument, leaves errors and warnings as they were and always
        /// returns null, whereas SolidWorks opens the named document and returns its ModelDoc2.
        /// </summary>
        public ModelDoc2 OpenDoc6(string name, int type, int options, string configuration, ref int errors, ref int warnings)
        {
            return null;
        }
    }

    public interface IModelDoc2
    {
        int GetType();
    }

    public class ModelDoc2 : IModelDoc2
    {
        public string Printer;
        public ModelDocExtension Extension;
        protected swDocumentTypes_e type;
        protected string title;
        // the sheet whose page setup the print calls report
        protected Sheet current;

        int IModelDoc2.GetType()
        {
            return (int)type;
        }

        public string GetTitle()
        {
            return title;
        }

        public void SetUserPreferenceDoubleValue(int id, double value)
        {
            Console.WriteLine(String.Format(CultureInfo.InvariantCulture, "SetUserPreferenceDoubleValue {0} {1}", id, value));
        }

        public void PrintPreview()
        {
            Report("PrintPreview");
        }

        /// <summary>
        /// PrintOut2 sends nothing to a printer here: it reports the call, and with printToFile it
        /// writes that one report line to file, replacing whatever the file held.
        /// </summary>
        public void PrintOut2(int from, int to, int copies, bool collate, string printer, double scale, bool printToFile, string file)
        {
            string line = Report(String.Format(CultureInfo.InvariantCulture, "PrintOut2 pages={0}-{1} scale={2}", from, to, scale));
            if (printToFile) File.WriteAllText(file, line + "\n");
        }

        internal string Report(string call)
        {
            PageSetup ps = current.PageSetup;
            string line = String.Format(CultureInfo.InvariantCulture,
                "{0} | sheet={1} printer={2} paper={3} source={4} orientation={5} color={6} scale={7} fit={8} highquality={9}",
                call, current.GetName(), Printer, ps.PrinterPaperSize, ps.PrinterPaperSource, ps.Orientation,
                ps.DrawingColor, ps.Scale2, ps.ScaleToFit, ps.HighQuality);
            Console.WriteLine(line);
            return line;
        }
    }

    public class ModelDocExtension
    {
        public int UsePageSetup;
        private ModelDoc2 doc;

        internal ModelDocExtension(ModelDoc2 docIn)
        {
            doc = docIn;
        }

        public void PrintOut3(int[] pages, int copies, bool collate, string printer, string file, bool highQuality)
        {
            doc.Report(String.Format("PrintOut3 pages={0}-{1} copies={2}", pages[0], pages[1], copies));
        }
    }

    public class DrawingDoc : ModelDoc2
    {
        private List<Sheet> sheets = new List<Sheet>();

        internal DrawingDoc(string file)
        {
            type = swDocumentTypes_e.swDocDRAWING;
            title = Path.GetFileNameWithoutExtension(file);
            Extension = new ModelDocExtension(this);
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim() != "") sheets.Add(new Sheet(line.Split(';')));
            }
            // the first line is the current sheet
            current = sheets[0];
        }

        public Sheet GetCurrentSheet()
        {
            return current;
        }

        public int GetSheetCount()
        {
            return sheets.Count;
        }

        public string[] GetSheetNames()
        {
            return sheets.ConvertAll(s => s.GetName()).ToArray();
        }

        public bool ActivateSheet(string name)
        {
            Sheet sheet = sheets.Find(s => s.GetName() == name);
            if (sheet != null) current = sheet;
            return sheet != null;
        }

        // a sheet view with no model; other views are not held
        public View GetFirstView()
        {
            return new View();
        }
    }

    public class Sheet
    {
        public PageSetup PageSetup = new PageSetup();
        private string name;
        // [0] paper size code, [5] width and [6] height in metres
        private double[] properties = new double[7];

        internal Sheet(string[] fields)
        {
            name = fields[0].Trim();
            properties[0] = Double.Parse(fields[1], CultureInfo.InvariantCulture);
            if (fields.Length > 3)
            {
                properties[5] = Double.Parse(fields[2], CultureInfo.InvariantCulture);
                properties[6] = Double.Parse(fields[3], CultureInfo.InvariantCulture);
            }
        }

        public string GetName()
        {
            return name;
        }

        public double[] GetProperties()
        {
            return properties;
        }
    }

    public class PageSetup
    {
        public int PrinterPaperSource;
        public int DrawingColor;
        public int Orientation;
        public int PrinterPaperSize;
        public double Scale2;
        public bool ScaleToFit;
        public bool HighQuality;
        private int resolution;

        public int GetResolution()
        {
            return resolution;
        }

        public void SetResolution(bool useSystem, int dpi)
        {
            resolution = dpi;
        }
    }

    public class View
    {
        public string GetReferencedModelName()
        {
            return "";
        }

        public View GetNextView()
        {
            return null;
        }
    }
}
