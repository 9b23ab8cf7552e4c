/*
 * Loads the print setup from the "main" section of the application's INI file into static fields:
 * a print-mode bit mask, a CAD selection, an output directory, and one psObject for each numbered
 * format section. Load first reads every FormatNN section into psList. It then matches each
 * format's printer name against the installed printers to set printerId. LoadLineSet reads up to
 * eight values from a LineSetNN section and writes them into SWX.doc, so SWX.Link must have set
 * doc before it is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using obrorix.lib;
using obrorix.cad;

namespace obrorix.apps.printman
{
    /// <summary>
    /// One print format read from a FormatNN section. printerId is the position of the matching
    /// installed printer, or -1 when no printer name matches.
    /// </summary>
    public class psObject
    {
        public int     id;
        public int     formatId;
        public int     printerId;
        public int     printerSlot;
        public int     printerSource;
        public int     orientation;
        public int     colorMode;
        public int     lineSet;
        public int     copies;
        public double  scale ;
        public string  name  ;
        public string  printerName;
        public bool    highQuality;
        public bool    fitPage	 ;
    }

    public class opt
    {
        public static bool logging = false;

        /// <summary>
        /// Decoded from separate bits of the PrintMode key in Load.
        /// </summary>
        public static bool  modeStandard;
        public static bool  modePreview;
        public static bool  modeP2F;
        public static bool  modeAll;

        /// <summary>
        /// After Load, entry i has id i+1 and came from section FormatNN with NN = i+1.
        /// </summary>
        public static List<psObject> psList = new List<psObject>();
        public static int    psCount;
        public static string cadSW   = "SW";
        public static string cadSE   = "SE";
        public static string cadIV   = "IV";
        public static string keyCAD  = "CAD";
        public static string cad;
        public static string filePrintDir;

        public static string keyFilePrintDir = "FilePrintDir";
        public static string keyPrintMode   = "PrintMode";
        public static string keyFormatId    = "FormatID";
        public static string keyPrinterSlot = "Slot";
        public static string keyPrinterSource = "Source";
        public static string keyAlign       = "Align";
        public static string keyCopies      = "Copies";
        public static string keyScale       = "Scale";
        public static string keyFitPage     = "FitPage";
        public static string keyLineSet     = "LineSet";
        public static string keyColorMode   = "Color";
        public static string keyPrinter     = "Printer";
        public static string keyHighQuality = "HighQuality";

        public static string infNam = "Printman";
        public static string infVer = "2.07";
        public static string infLic = "n/a";
        internal static void Init()
        {
            Load();
        }

        internal static void Load()
        {
            StatusBar.colInfo = System.Drawing.Color.LightGreen;
            INI ini          = new INI("main", false);
            log.Init(ini.GetInt(INI.keyLogLevel, 0));
            
            psCount        = ini.GetInt("FormatCount", 0);
            log.Debug("Formats: " + psCount);
            
            
            // Each flag tests one bit. For example, PrintMode=5 sets modeStandard and modeP2F, and
            // leaves modePreview and modeAll false. A missing or non-numeric value gives 0, which
            // clears all four.
            int mode         = ini.GetInt(keyPrintMode, 0);
            modeStandard     = !((mode & 0x0001) == 0);
            modePreview      = !((mode & 0x0002) == 0);
            modeP2F          = !((mode & 0x0004) == 0);
            modeAll          = !((mode & 0x0008) == 0);
            filePrintDir     = ini.GetStr(keyFilePrintDir, "");
            
            // Upper-cased, so a lower-case entry such as "sw" compares equal to cadSW.
            cad              = ini.GetStr(keyCAD, "").ToUpper();
            
            psObject     po  ;
            for(int i=0; i<psCount; i++)
            {
                // Switches the section of the same INI object before reading. For example, i=0
                // reads "Format01".
                ini.Configure(String.Format("Format{0:00}", (i+1)));
                po			  = new psObject();
                po.id		  = i+1;
                po.formatId	  = ini.GetInt(keyFormatId  ,  0);
                po.printerSlot= ini.GetInt(keyPrinterSlot,  0);
                po.printerSource=ini.GetInt(keyPrinterSource,  0);
                po.orientation= ini.GetInt(keyAlign,  0);
                po.copies	  = ini.GetInt(keyCopies  ,  0);
                po.name		  = ini.GetStr(INI.keyName, "");
                po.lineSet	  = ini.GetInt(keyLineSet , 0); 
                po.scale      = ini.GetDbl(keyScale   , 0);
				// Without a FitPage key, a Scale of 0 means fit to page; a missing or unparsable
				// Scale also reads as 0. A FitPage key overrides this. FitPage=1 keeps the read
				// scale. Any false value, such as "0", forces scale to 100, so Scale=75 with
				// FitPage=0 ends as 100. "-" also counts as present and reads as false.
				po.fitPage	  = po.scale == 0;
				string fitPage = ini.GetStr(keyFitPage , "");
				if("" != fitPage)
				{
					po.fitPage = ini.GetBol(keyFitPage, false);
					if(!po.fitPage) po.scale = 100;
				}
                po.colorMode  = ini.GetInt(keyColorMode,  0);
                po.highQuality= ini.GetBol(keyHighQuality,false);

                log.Debug("Config: " + po.id);
                log.Debug(" - Format: " + po.formatId);
                log.Debug(" - Name: " + po.name);
                log.Debug(" - Slot: " + po.printerSlot);
                po.printerName = ini.GetStr(keyPrinter, "");
                log.Debug(" - Printer: " + po.printerName);
                // -1 means "not found" until the matching pass below assigns an index.
                po.printerId   = -1;
                psList.Add(po);
            }
            log.Debug("Finding Printers...");
            log.Debug("Installed Printers: " + PrinterSettings.InstalledPrinters.Count);
            log.Debug("Checking Formats...");
            for(int i=0; i<psCount; i++)
            {
                po  = psList[i];
                int j = 0;
                log.Debug(" - " + String.Format("{0:00}", i+1) + ": " + po.printerName);
				// j counts positions in InstalledPrinters order, and the first match wins. For
				// example, a match on the third printer gives printerId 2.
				foreach(String printer in PrinterSettings.InstalledPrinters)
                {
                    log.Debug(" -- Check: " + j + " " + printer);
                    // The comparison ignores case because both names are upper-cased.
                    if(printer.ToUpper().Equals(psList[i].printerName.ToUpper()))
                    {
                        log.Debug(" -- Hit:" + j);
                        po.printerId = j;
                        break;
                    }
                    j++;
                }
                if(po.printerId == -1) log.Debug(" -- No Hit");
            }
        }

        /// <summary>
        /// An id below 1 means no line set, so nothing is read or applied.
        /// </summary>
        internal static void LoadLineSet(int id)
        {
            log.Debug("Apply line set");
			if(id < 1) return;
            // For example, id 3 reads section "LineSet03", keys "01" through "08". Empty or
            // missing keys are skipped.
            INI ini = new INI(keyLineSet + String.Format("{0:00}", id));
            for(int i=1; i<=8; i++)
            {
                string val = ini.GetStr(String.Format("{0:00}",i), "");
                if(val!="")
                {
                    // Values are divided by 1000, so 350 becomes 0.35. Parse uses the invariant
                    // culture after replacing a comma with the dot, and throws on text that is not
                    // a number.
                    double dVal = Double.Parse(val.Replace(",","."), CultureInfo.InvariantCulture)/1000.0;
                    log.Debug(String.Format(" - {0:00} = {1:0.0}", i, dVal));

                    // Slot i goes to preference number 47+i, so keys 01..08 map to 48..55.
                    SWX.doc.SetUserPreferenceDoubleValue(47+i, dVal);
                }
            }
        }
    }
}
