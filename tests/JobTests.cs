using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using obrorix.apps.printman;
using obrorix.cad;
using obrorix.lib;
using StatusBar = obrorix.lib.StatusBar;
using Xunit;

namespace printman.Tests
{
    /// <summary>
    /// One test a job of shared/JOBS.md.
    /// </summary>
    public class JobTests
    {
        internal static void Start(params string[] args)
        {
            // Invoke takes the arguments as an object array, so args is wrapped as a single
            // element to reach Main as one string[] instead of being spread over parameters.
            typeof(Printman).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        }

        [Fact]
        public void Print_PrintsEachSheetWithItsProfile()
        {
            // Two sheets, A with paper code 8 and B with paper code 10, matching the FormatID
            // values of the two profiles below.
            string drawing = Settings.Drawing("Zeichnung", "A;8", "B;10");
            string dir = Path.GetDirectoryName(drawing);
            Settings.Write(Settings.MainSection(13, 2, dir)
                + Settings.Format(1, 8, "Laser", "Slot=8\nSource=1\nAlign=2\nColor=1\nHighQuality=1")
                + Settings.Format(2, 10, "Plotter", "Scale=50"));
            // Start calls Main in this domain, not through Session.Main and its Attach, so the
            // session is set here by hand.
            SWX.app = new SldWorks.SldWorks(drawing);

            string output = Settings.Output(() => Start());

            Assert.False(StatusBar.isErr);
            // Sheet A takes the Laser profile: Slot=8 gives paper=8, Source gives source=1,
            // Align=2 gives orientation=2, and with no Scale key the profile fits the page, hence
            // scale=0 and fit=True.
            Assert.Contains("PrintOut3 pages=1-1 copies=1 | sheet=A printer=Laser paper=8 source=1 orientation=2 color=1 scale=0 fit=True highquality=True", output);
            // Sheet B's profile sets only Scale=50, so paper, source, orientation and colour stay
            // 0 and fitting is off.
            Assert.Contains("PrintOut3 pages=2-2 copies=1 | sheet=B printer=Plotter paper=0 source=0 orientation=0 color=0 scale=50 fit=False highquality=False", output);
            // The file is named after the drawing title and lies in FilePrintDir. Because the
            // stub's WriteAllText replaces the file, this shows that the last print-to-file call
            // was for sheet B.
            Assert.Equal("PrintOut2 pages=2-2 scale=50 | sheet=B printer=Plotter paper=0 source=0 orientation=0 color=0 scale=50 fit=False highquality=False\n",
                File.ReadAllText(Path.Combine(dir, "Zeichnung.prn")));
        }

        [Fact]
        public void Print_SheetsWithoutProfileOrPrinter_GiveOneError()
        {
            // One profile, for paper 8, names the printer "Fehlt", which is expected not to be
            // installed. Sheets B (9) and C (0) have no profile at all.
            Settings.Load(Settings.MainSection(9, 1) + Settings.Format(1, 8, "Fehlt"));
            SWX.app = new SldWorks.SldWorks(Settings.Drawing("Z", "A;8", "B;9", "C;0"));

            string output = Settings.Output(PrintmanSW.Print);

            // When any sheet fails, no sheet is printed, and all failures are collected into one
            // message.
            Assert.DoesNotContain("PrintOut", output);
            // Sheets and formats are numbered with two digits. A missing printer and a missing
            // profile give different lines, matching FindSetup's negative and positive returns.
            Assert.Equal("Fehler beim Plot, bitte prüfen Sie die Konfiguration!\n\n  Blatt 01: Drucker zu Format 08 nicht gefunden.\r\n"
                + "  Blatt 02: Format 09 nicht in Konfiguration gefunden.\r\n  Blatt 03: Format 00 nicht in Konfiguration gefunden.", Settings.Error());

            // no SolidWorks running
            Settings.Load(Settings.MainSection(1, 0));
            PrintmanSW.Print();
            Assert.Equal("Keine laufende SolidWorks-Sitzung gefunden.", Settings.Error());
        }

        [Fact]
        public void PrinterInfo_ListsPrintersWithPaperSizesAndKeepsPlacement()
        {
            string[] printers = null, sizes = null, sources = null;
            Settings.OnShown<frmPrinterInfo>(frm =>
            {
                ComboBox cbPrinters = (ComboBox)frm.Controls["cbPrinters"];
                cbPrinters.SelectedItem = "Laser";
                printers = cbPrinters.Items.Cast<string>().ToArray();
                sizes = ((ListBox)frm.Controls["lsSlots"]).Items.Cast<string>().ToArray();
                sources = ((ListBox)frm.Controls["lsSrc"]).Items.Cast<string>().ToArray();
                // The bounds are changed before closing so that the close stores them; the fresh
                // instance opened afterwards must come up at exactly this rectangle.
                frm.SetBounds(31, 42, 320, 340);
                ((Button)frm.Controls["cmdClose"]).PerformClick();
            });
            Start("-INFO");

            // This relies on the test machine having printers named Laser and Plotter installed.
            Assert.Contains("Laser", printers);
            Assert.Contains("Plotter", printers);
            // Paper size entries show the code padded to three digits, then the size name.
            Assert.Contains("001    -    US Letter", sizes);
            Assert.NotEmpty(sources);
            using (frmPrinterInfo again = new frmPrinterInfo())
            {
                Assert.Equal(new Rectangle(31, 42, 320, 340), again.Bounds);
            }
        }

        [Fact]
        public void InfoDialog_ShowsNameVersionLicenceAndKeepsPlacement()
        {
            Settings.Write(Settings.MainSection(0, 0));
            string texts = null;
            Settings.OnShown<frmInfoSimple>(frm =>
            {
                texts = String.Join("|", new[] { "lblTool", "lblToolInfo", "lblInfoA2" }.Select(n => frm.Controls.Find(n, true)[0].Text));
                frm.Location = new Point(23, 34);
                ((Button)frm.Controls["cmdClose"]).PerformClick();
            });
            Start("-LIC");
            // The three labels are joined with "|" in the order tool name, version, licence.
            Assert.Equal("Printman|Version: 2.07|Lizenz: n/a", texts);

            Point restored = Point.Empty;
            // The second start must reopen at the location stored when the first dialog closed.
            Settings.OnShown<frmInfoSimple>(frm => { restored = frm.Location; frm.Close(); });
            Start("-LIC");
            Assert.Equal(new Point(23, 34), restored);
        }

        [Fact]
        public void Log_Level4_WritesLogFileClearedAtStart()
        {
            string logFile = Path.ChangeExtension(StatusBar.GetAppPath(), "log");
            // The earlier content must be gone after a load with log level 4, which shows the log
            // is recreated at start.
            File.WriteAllText(logFile, "vorher\n");

            Settings.Load(Settings.MainSection(1, 1, "", 4) + Settings.Format(1, 8, "Laser"));

            string text = File.ReadAllText(logFile);
            Assert.DoesNotContain("vorher", text);
            // Debug lines carry the "* DEBUG * " prefix and report the format count and then each
            // profile's printer.
            Assert.Contains("* DEBUG * Formats: 1\n", text);
            Assert.Contains("* DEBUG *  - Printer: Laser\n", text);
        }
    }
}
