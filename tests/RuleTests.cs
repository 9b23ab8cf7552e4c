/*
 * These tests pin down single rules that the print jobs depend on: how a paper code finds its
 * profile, mode bits, profile scale and fit, line widths, INI and registry reading, form
 * placement, StatusBar helpers and log levels. They share the program's static state, such as
 * opt.psList, PrintmanSW.psCur, SWX.app and the StatusBar error flag, so each test first writes or
 * sets what it reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using obrorix.apps.printman;
using obrorix.cad;
using obrorix.lib;
using StatusBar = obrorix.lib.StatusBar;
using Xunit;

namespace printman.Tests
{
    /// <summary>
    /// The rules the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void FindSetup_FirstMatchWins_MissingPrinterNegative_AbsentPositive()
        {
            // The first profile for format 8 uses printer 0. A second profile for 8 comes later,
            // and format 9 has printerId -1, which marks a missing printer.
            psObject first = new psObject { formatId = 8, printerId = 0 };
            opt.psList = new List<psObject> { first, new psObject { formatId = 8, printerId = 1 }, new psObject { formatId = 9, printerId = -1 } };

            // The first matching entry wins and becomes psCur. Format 9's missing printer gives -9
            // with psCur null, and format 10, which is absent, gives 10.
            Assert.Equal(0, PrintmanSW.FindSetup(8));
            Assert.Same(first, PrintmanSW.psCur);
            Assert.Equal(-9, PrintmanSW.FindSetup(9));
            Assert.Null(PrintmanSW.psCur);
            Assert.Equal(10, PrintmanSW.FindSetup(10));
            Assert.Null(PrintmanSW.psCur);
        }

        [Fact]
        public void GetFormatId_UserDefinedSizes_FindTheirOwnProfiles()
        {
            // For paper code 12 the format id is taken from the sheet size: width in millimetres
            // times 10000 plus height in millimetres. For example, 0.42 × 0.297 m gives 420·10000
            // + 297 = 4200297, and 1.261 × 0.297 m gives 12610297.
            Settings.Load(Settings.MainSection(9, 3) + Settings.Format(1, 4200297, "Laser") + Settings.Format(2, 2970210, "Plotter")
                + Settings.Format(3, 12610297, "Laser"));
            SWX.app = new SldWorks.SldWorks(Settings.Drawing("Z", "A;12;0.42;0.297", "B;12;0.297;0.21", "C;12;1.261;0.297"));

            string output = Settings.Output(PrintmanSW.Print);

            Assert.False(StatusBar.isErr);
            Assert.Contains("sheet=A printer=Laser", output);
            Assert.Contains("sheet=B printer=Plotter", output);
            Assert.Contains("sheet=C printer=Laser", output);
        }

        [Fact]
        public void CadOtherThanSW_PrintsNothing()
        {
            Settings.Write(Settings.MainSection(1, 1, "", 0, "SE") + Settings.Format(1, 8, "Laser"));
            SWX.app = new SldWorks.SldWorks(Settings.Drawing("Z", "A;8"));

            // With CAD=SE the run prints nothing, yet SWX.app is left as set. It is cleared
            // afterwards so that later tests start without a session.
            Assert.Equal("", Settings.Output(() => JobTests.Start()));
            Assert.NotNull(SWX.app);
            SWX.app = null;
        }

        [Fact]
        public void Load_ModeBits_ScaleAndFitPage_PrinterMatchedWithoutCase()
        {
            // PrintMode 6 sets preview and print-to-file, while standard and all stay off.
            Settings.Load(Settings.MainSection(6, 4)
                + Settings.Format(1, 8, "LASER", "Scale=0")
                + Settings.Format(2, 9, "Laser", "Scale=50\nFitPage=0")
                + Settings.Format(3, 10, "Laser", "Scale=2.5")
                + Settings.Format(4, 11, "Fehlt"));

            Assert.False(opt.modeStandard);
            Assert.True(opt.modePreview);
            Assert.True(opt.modeP2F);
            Assert.False(opt.modeAll);
            // printerId is the position of the printer in InstalledPrinters; "LASER" in the
            // settings still finds "Laser".
            int laser = PrinterSettings.InstalledPrinters.Cast<string>().ToList().IndexOf("Laser");
            Assert.Equal(laser, opt.psList[0].printerId);
            // Scale=0 means fit to page. Scale=2.5 keeps the fraction and turns fitting off.
            Assert.True(opt.psList[0].fitPage);
            Assert.False(opt.psList[1].fitPage);
            Assert.Equal(100, opt.psList[1].scale);
            Assert.False(opt.psList[2].fitPage);
            Assert.Equal(2.5, opt.psList[2].scale);
            // A printer that is not installed gives printerId -1.
            Assert.Equal(-1, opt.psList[3].printerId);
        }

        [Fact]
        public void LoadLineSet_WritesWidthsInMillimetres_IdBelowOneChangesNothing()
        {
            // LineSet02 lists width entries 01, 03 and 04.
            Settings.Load(Settings.MainSection(0, 0) + "[LineSet02]\n01=350\n03=250\n04=50.5\n");
            SWX.doc = (SldWorks.ModelDoc2)new SldWorks.SldWorks(Settings.Drawing("Z", "A;8")).ActiveDoc;

            string output = null;
            Settings.InCulture("en-US", () => output = Settings.Output(() => opt.LoadLineSet(2)));
            // Each entry is divided by 1000 and goes to preference id 47 plus the entry number:
            // 01=350 gives 48 and 0.35, and 04=50.5 gives 51 and 0.0505. The "\r" is removed
            // because WriteLine ends lines with the platform newline.
            Assert.Equal("SetUserPreferenceDoubleValue 48 0.35\nSetUserPreferenceDoubleValue 50 0.25\nSetUserPreferenceDoubleValue 51 0.0505\n", output.Replace("\r", ""));
            // Line set 0 writes no preference.
            Assert.Equal("", Settings.Output(() => opt.LoadLineSet(0)));
        }

        [Fact]
        public void INI_ReadsWordsNumbersCountsAndDefaults()
        {
            File.WriteAllText(Settings.IniFile, "[t]\nb1=Wahr\nb2=yes\nb3=1\nb4=0\nb5=-\nb6=nein\ni=12\nx=abc\nd=2.5\n"
                + "a##=3\nbCount=4\nc.##=5\nz##=0\nf.DF=3\n");
            INI ini = new INI("t");

            Assert.True(ini.GetBol("b1") && ini.GetBol("b2") && ini.GetBol("b3"));
            // "0" and "nein" give false even when the default is true, while "-" and a missing key
            // give the default.
            Assert.False(ini.GetBol("b4", true) || ini.GetBol("b6", true));
            Assert.True(ini.GetBol("b5", true) && ini.GetBol("fehlt", true));
            Assert.Equal(12, ini.GetInt("i", 7));
            // A value that is not a number, or a missing key, gives the default.
            Assert.Equal(7, ini.GetInt("x", 7));
            Assert.Equal(7, ini.GetInt("fehlt", 7));
            Assert.Equal(2.5, ini.GetDbl("d", 1));
            // "2.5" reads as 2.5 under the start culture and under en-US alike.
            Settings.InCulture("en-US", () => Assert.Equal(2.5, ini.GetDbl("d", 1)));
            Assert.Equal(1.5, ini.GetDbl("x", 1.5));
            // A count is read from the key name followed by "##", "Count" or ".##". A count of 0
            // is returned as 0.
            Assert.Equal(3, ini.GetCount("a"));
            Assert.Equal(4, ini.GetCount("b"));
            Assert.Equal(5, ini.GetCount("c"));
            Assert.Equal(0, ini.GetCount("z"));
            // GetDefault reads the key name plus ".DF", and gives 1 when that key is missing.
            Assert.Equal(3, ini.GetDefault("f"));
            Assert.Equal(1, ini.GetDefault("g"));
        }

        [Fact]
        public void INI_SetStr_IsReadBack()
        {
            File.WriteAllText(Settings.IniFile, "[a]\nk=1\n[b]\nk=2\n");
            INI ini = new INI("a");
            ini.SetStr("k", "neu");
            ini.SetStr("m", "Größe");
            // Configure switches the section, so SetInt writes to [c] while [a] keeps its two keys
            // and [b] stays untouched.
            ini.Configure("c");
            ini.SetInt("k", 3);

            Assert.Equal("neu", new INI("a").GetStr("k"));
            Assert.Equal("Größe", new INI("a").GetStr("m"));
            Assert.Equal("2", new INI("b").GetStr("k"));
            Assert.Equal(3, new INI("c").GetInt("k"));
        }

        [Fact]
        public void INI_Remote_RedirectsToTheNamedFile()
        {
            string remote = Path.GetTempFileName();
            File.WriteAllText(remote, "[s]\nk=fern\n");
            File.WriteAllText(Settings.IniFile, "[Remote]\nConfig=1\nRemote01=" + remote + "\n[s]\nk=nah\n");
            INI ini = new INI();
            // With Config=1 in [Remote], reads of [s] come from the file named by Remote01 rather
            // than from the local [s].
            ini.Configure("s");
            Assert.Equal("fern", ini.GetStr("k"));

            File.Copy(remote, StatusBar.GetAppPath() + ".remote", true);
            // Config may also name a key, here Datei, whose path has %Home% replaced by the
            // program path, so it points at the copied .remote file.
            File.WriteAllText(Settings.IniFile, "[Remote]\nConfig=Datei\nDatei=%Home%.remote\n[s]\nk=nah\n");
            Assert.Equal("fern", new INI("s", true).GetStr("k"));
        }

        [Fact]
        public void REG_RoundTrips_MissingIsZero_TextIsMinus32768()
        {
            REG reg = new REG();
            reg.SetInt("test.Int", 42);
            reg.SetStr("test.Str", "Wert");
            reg.SetBol("test.Bol", true);

            Assert.Equal(42, reg.GetInt("test.Int"));
            Assert.Equal("Wert", reg.GetStr("test.Str"));
            Assert.True(reg.GetBol("test.Bol"));
            // A missing value reads as 0, and reading text as a number gives -32768.
            Assert.Equal(0, reg.GetInt("test.Fehlt"));
            Assert.Equal(-32768, reg.GetInt("test.Str"));
        }

        [Fact]
        public void OPT_FirstStartCentred_StoredPlacementHeldOnScreen()
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            using (Form frm = new Form { Name = "frmTest", Width = 200, Height = 100 })
            {
                OPT.Init(frm);
                // With WinC set to 0 the form is centred on the primary screen.
                OPT.reg.SetInt("frmTest.WinC", 0);
                OPT.LoadFormSettingsReg();
                Assert.Equal(new Rectangle((screen.Width - 200) / 2, (screen.Height - 100) / 2, 500, 300), frm.Bounds);

                // A stored placement off the screen is pulled back: left -50 becomes 0, width
                // 99999 becomes the screen width, and top 99999 becomes screen height minus the
                // height of 200.
                OPT.reg.SetInt("frmTest.WinL", -50);
                OPT.reg.SetInt("frmTest.WinT", 99999);
                OPT.reg.SetInt("frmTest.WinW", 99999);
                OPT.reg.SetInt("frmTest.WinH", 200);
                OPT.LoadFormSettingsReg();
                Assert.Equal(new Rectangle(0, screen.Height - 200, screen.Width, 200), frm.Bounds);
            }
        }

        [Fact]
        public void StatusBar_KeysColoursParsingAndErrors()
        {
            // A number is appended as two digits after a dot, an empty suffix leaves the key bare,
            // and text is appended after a dot.
            Assert.Equal("Pos.03", StatusBar.Key("Pos", 3));
            Assert.Equal("Pos", StatusBar.Key("Pos", ""));
            Assert.Equal("Pos.DF", StatusBar.Key("Pos", "DF"));
            Assert.Equal(Color.FromArgb(255, 128, 0), StatusBar.xCol("255,128,000"));
            string[] cells = { "12", "", "x" };
            // An index beyond the cells, an empty cell or a non-number gives the default 5.
            Assert.Equal(12, StatusBar.ReadIntField(cells, 0, 5));
            Assert.Equal(5, StatusBar.ReadIntField(cells, 1, 5));
            Assert.Equal(5, StatusBar.ReadIntField(cells, 2, 5));
            Assert.Equal(5, StatusBar.ReadIntField(cells, 3, 5));
            // With start 2 and length 2 the digits "12" are read. Without a range, "ab12cd" gives
            // 0.
            Assert.Equal(12, StatusBar.ParseIntSubstring("ab12cd", 2, 2));
            Assert.Equal(0, StatusBar.ParseIntSubstring("ab12cd"));

            StatusBar.SetErr("Fehler");
            Assert.True(StatusBar.isErr);
            // Showing the error through Settings.Error also clears isErr.
            Assert.Equal("Fehler", Settings.Error());
            Assert.False(StatusBar.isErr);
        }

        [Fact]
        public void Log_LevelsBelowTheSetOneAreDropped()
        {
            string logFile = Path.ChangeExtension(StatusBar.GetAppPath(), "log");
            // At warn level, debug and info lines are dropped.
            log.Init(log.levelWarn);
            log.Debug("d1");
            log.Info("i1");
            log.Warn("w1");
            log.Error("e1");
            string text = File.ReadAllText(logFile);
            // Switching to levelNone afterwards must leave the file as it was, neither clearing
            // nor writing it.
            log.Init(log.levelNone);

            Assert.DoesNotContain("d1", text);
            Assert.DoesNotContain("i1", text);
            Assert.Contains("* WARN  * w1", text);
            Assert.Contains("* ERROR * e1", text);
            Assert.Equal(text, File.ReadAllText(logFile));
        }
    }
}
