/*
 * Prints an open drawing sheet by sheet through the SldWorks API. Print links to the drawing and
 * picks either every sheet or only the active one. For each sheet it calls PrintSheet, which
 * derives a format id from the sheet, looks up its setup with FindSetup, applies it with setPs and
 * prints. The matched setup lives in the shared static psCur, which FindSetup sets and the others
 * read, so FindSetup must run first for each sheet. Failures are gathered into one message, shown
 * after the starting sheet is reactivated and the link released.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using SldWorks;
using obrorix.cad;
using obrorix.lib;

namespace obrorix.apps.printman
{
    class PrintmanSW
    {
        /// <summary>
        /// Setup found by the last FindSetup call, or null when the format is missing or has
        /// printerId -1; setPs reads it without checking, so it may only run after a successful
        /// lookup.
        /// </summary>
        public static psObject psCur;

        /// <summary>
        /// Preference id passed to SetUserPreferenceToggle together with psCur.highQuality before
        /// each sheet is printed.
        /// </summary>
        private const int printPreferenceToggle = 345;

        // --------------------
        internal static void Print()
        {
            if (StatusBar.isErr) return;

            // bring on
            SWX.Link(SWX.linkMode_Drw);
            // Stops before SWX.drw is touched when linking reported an error.
            if (StatusBar.isErr) return;

            Sheet curSheet = SWX.drw.GetCurrentSheet();
            int count = SWX.drw.GetSheetCount();
            string[] shNames = SWX.drw.GetSheetNames();
            int pos = 0;
            // Finds the active sheet's index by name; if no name matches, pos stays 0.
            for (int i = 0; i < count; i++)
            {
                if (shNames[i] == curSheet.GetName()) { pos = i; break; }
            }

            int p1=0, p2=0;
            // Every sheet is printed only in all-mode without preview; otherwise just the active
            // sheet. For example, 3 sheets with modeAll give p1 = 0 and p2 = 2.
            if (opt.modeAll && !opt.modePreview) { p1 = 0; p2 = count-1; }
            else { p1 = pos; p2 = pos; }
   
            string err = "";
            for (int i = p1; i <= p2; i++)
            {
                // Sheets are switched only for a range, because PrintSheet and GetFormatId read
                // the current sheet; a single-sheet run uses the one already active.
                if(p1!=p2) SWX.drw.ActivateSheet(shNames[i]);
                // sheet processing
                int act = PrintSheet(i);

                // act follows FindSetup: negative means the format has no printer, positive means
                // the format is missing. For example, -4 adds " Drucker zu Format 04 nicht
                // gefunden." Format 0 without a setup gives 0 and reads as missing.
                if (act != 0 || psCur == null)
                {
                    if (err != "") err += "\r\n";

                    // Sheet numbers are shown from 1, so index 0 appears as "Blatt 01:".
                    err += String.Format(Messages.errMain, i + 1);
                    if (act < 0)
                        err += String.Format(Messages.errPrinter, Math.Abs(act));
                    if (act >= 0)
                        err += String.Format(Messages.errFormat, Math.Abs(act));
                }
            }

            // Reactivates the sheet that was active at the start, since the loop leaves the last
            // sheet active.
            if(p1!=p2) SWX.drw.ActivateSheet(shNames[pos]);
 
            // bring off
            SWX.Unlink();

            // error handling
            if(err != "") StatusBar.errMisc(Messages.printErr + "\n\n" + err);
        }

        /// <summary>
        /// Copies psCur onto the sheet's page setup, then logs each stored value next to the one
        /// read back, so a setting the page setup did not take shows up in the debug log.
        /// </summary>
        private static void setPs(PageSetup pageSetup)
        {
            // A printerSource of 0 leaves the sheet's current paper source unchanged.
            if (psCur.printerSource != 0) pageSetup.PrinterPaperSource = psCur.printerSource;
            pageSetup.DrawingColor = psCur.colorMode;
            pageSetup.Orientation = psCur.orientation;
            pageSetup.PrinterPaperSize = psCur.printerSlot;

            pageSetup.Scale2 = psCur.scale;
            pageSetup.ScaleToFit = psCur.fitPage;

            pageSetup.HighQuality = psCur.highQuality;
            log.Debug(String.Format(" - Prnt: {0}", SWX.doc.Printer), true);
            log.Debug(String.Format(" - Slot: {0:00},{1:00}", psCur.printerSlot, pageSetup.PrinterPaperSize), true);
            log.Debug(String.Format(" - PSrc: {0:00},{1:00}", psCur.printerSource, pageSetup.PrinterPaperSource), true);
            log.Debug(String.Format(" - CMod: {0:00},{1:00}", psCur.colorMode, pageSetup.DrawingColor), true);
            log.Debug(String.Format(" - Fit:  {0},{1}", psCur.fitPage, pageSetup.ScaleToFit), true);
            log.Debug(String.Format(" - Scle: {0:00},{1:00}", psCur.scale, pageSetup.Scale2), true);
            log.Debug(String.Format(" - Ornt: {0:00},{1:00}", psCur.orientation, pageSetup.Orientation), true);
            log.Debug(String.Format(" - HighS: {0}", psCur.highQuality), true);

            log.Debug(String.Format(" - Resolution: {0:00}", pageSetup.GetResolution()), true);
            log.Debug(String.Format(" - HighP: {0:00}", pageSetup.HighQuality), true);
        }

        // -------
        private static int PrintSheet(int sheetNr)
        {
            // get format & find in cfg
            int formatId = GetFormatId();
            // act is 0 only when a setup with a printer was found; it is returned unchanged for
            // Print to report.
            int act = FindSetup(formatId);

            // printing
            if (psCur != null)
            {
                // open sheet
                opt.LoadLineSet(psCur.lineSet);
                // Sheet numbers in the log are 1-based, like the error text.
                log.Debug(string.Format("Printing sheet: {0:00}", (sheetNr+1)), true);

                log.Debug(string.Format(" - Frmt: {0}", formatId), true);

                Sheet sheetO = SWX.drw.GetCurrentSheet();
                PageSetup pageSetup = sheetO.PageSetup;

                // call SW print
                SWX.doc.Printer = PrinterSettings.InstalledPrinters[psCur.printerId];
                SWX.doc.Extension.UsePageSetup = 3; // opt: sheet = 3; drawing = 2;
                // The preference is set before setPs and printing, so the output uses this sheet's
                // highQuality value.
                SWX.app.SetUserPreferenceToggle(printPreferenceToggle, psCur.highQuality);

                // settings
                setPs(pageSetup);
                pageSetup.SetResolution(true, 0);

                // The three modes are checked independently, so each flag that is set produces its
                // own output for the same sheet.
                if (opt.modeStandard)
                {
                    log.Debug("Print: Standard", true);
                    // The range holds the 1-based sheet number twice, so index 2 gives {3, 3} and
                    // only that sheet is sent.
                    int[] pSheets = new int[2] { sheetNr+1, sheetNr+1 };
                    SWX.doc.Extension.PrintOut3(pSheets, 1, false, "", "", psCur.highQuality);
                }

                if (opt.modeP2F)
                {
                    log.Debug("Print: File", true);
                    // The path is built from the document title and the "prn" extension in
                    // opt.filePrintDir, so every sheet of a run gets the same file path.
                    string fPath = Path.Combine(opt.filePrintDir, SWX.doc.GetTitle() + "." + Messages.P2fExtension);
                    // start/end, copies
                    SWX.doc.PrintOut2(sheetNr + 1, sheetNr + 1, 1, false, "", psCur.scale, true, fPath);
                }

                if(opt.modePreview)
                {
                    log.Debug("Print: Preview", true);
                    SWX.doc.PrintPreview();
                }

            }
            // Logged for every sheet, including successful ones where act is 0.
            log.Debug("Error: " + act, true);
            return act;
        }

        // -------
        private static int GetFormatId()
        {
            Sheet sheetO = SWX.drw.GetCurrentSheet();
            double[] para = sheetO.GetProperties();
            // The first sheet property becomes the format id unless it equals 12, in which case
            // width and height are combined instead; Math.Round keeps a product such as
            // 4199999.9999 from truncating to the wrong id.
            int fId = (int)para[0];

            // Width and height in metres give width in mm * 10000 + height in mm, so 0.42 and
            // 0.297 give 4200297.
            if (para[0] == 12)
            {
                // test für individuelle Formate
                fId = (int)Math.Round(para[5] * 10000000 + para[6] * 1000);
            }

            return fId;
        }

        // ------------------------
        public static int FindSetup(int formatId)
        {
            // Clearing psCur first means a failed lookup never leaves the previous sheet's setup
            // in place.
            psCur = null;
            int ret = formatId;

            // Only the first entry with a matching formatId counts, because the loop breaks there;
            // later duplicates are never reached.
            for (int i = 0; i < opt.psList.Count; i++)
            {
                if (opt.psList[i].formatId == formatId)
                {
                    ret = -formatId;
                    // printerId -1 marks a configured format without a printer, so for example
                    // formatId 4 with printerId -1 returns -4 and psCur stays null.
                    if (opt.psList[i].printerId != -1)
                    {
                        ret = 0;
                        psCur = opt.psList[i];
                    }

                    break;
                }
            }

            return ret;
        }

        // ------------------------
    }
}
