using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace obrorix.lib
{
  /// <summary>
  /// General dialog routines and String managment
  /// </summary>
  public class StatusBar 
  {
    public const int keyInfo = 1;
    public const int keyWarn = 2;
    public const int keyError = 3;
    public const int keyAction = 4;
    public const int keyNull = 5;
    public const int keyIdle = 6;
    
    //Application Constants
    static string   msgReady    = "Bereit";
    public static Color colIdle     = Color.LightGray;
    public static Color colWorking  = Color.FromArgb(192, 245, 245);
    public static Color colError    = Color.FromArgb(255, 50, 50);
    public static Color colWarn     = Color.FromArgb(255, 255, 50);
    public static Color colInfo     = Color.LightGray;

    static string errDesc;
    static string errTitle;

    public static bool isErr = false;
    public static int errNum = 0;
    public static bool EventsEnabled = true;
    public static bool evtOff = false;
    public static Label lblColA;
    public static Label lblTxtA;
    public static Label lblColB;
    public static Label lblTxtB;
    public static Timer StatusTimer;
    static int tmrIntervall = 1000;

    #region Initialization

    /// <summary>
    /// Initialize common Information messag
    /// </summary>
    static StatusBar()
    {
      // The title comes from the entry assembly's file name and is fixed once for all later error
      // boxes.
      errTitle = StatusBar.GetAppID();
      StatusBar.isErr = false;
      StatusBar.Events(false);
    }

    #endregion

    public static void SayReady()
    {
      Say(msgReady, keyInfo, false);
    }

    /// <summary>
    /// Show Information in Status Area
    /// </summary>
    /// <param name="msg"></param>
    public static void Info(string msg)
    {
      Say(msg, StatusBar.keyInfo);
    }

    /// <summary>
    /// Show Information in Status Area
    /// </summary>
    /// <param name="msg"></param>
    public static void Warn(string msg)
    {
      Say(msg, StatusBar.keyWarn);
    }

    /// <summary>
    /// Show the stored error in Status Area
    /// </summary>
    public static void Error()
    {
      // The stored text is shown first, then cleared; calling this again shows an empty message.
      Say(errDesc, keyError);
      StatusBar.ClearErr();
    }

    public static void Error(string msg)
    {
      Say(msg, keyError);
    }

    public static void Dialog(string msg)
    {
      MessageBox.Show(msg);
    }

    /// <summary>
    /// Shows Message in a Label with colored Text
    /// </summary>
    public static void Error(string msg, Label lbl)
    {
      // The timer is stopped before the restart, so the reset to ready counts from this message.
      StatusTimer.Stop();
      lbl.Text = msg;
      lbl.BackColor = StatusBar.colError;
      StatusTimer.Start();
    }

    public static void Say(bool choice, string txtTrue, string txtFalse)
    {

        if (choice) 
          Say(txtTrue,StatusBar.keyInfo);
        else
          Say(txtFalse,StatusBar.keyInfo);
    }

    /// <summary>
    /// Shows Message
    /// </summary>
    public static void Say(string msg = "", int key = keyInfo, bool startTimer = true, Label lbl = null)
    {
      StatusTimer.Stop();
      int iv = tmrIntervall;
      // A label given takes both the colour and the text in place of the labels from Init.
      Label txt = lbl != null ? lbl : StatusBar.lblTxtA;
      // Colour goes to the colour label when one is set, otherwise to the text label itself;
      // Init must have run first, or StatusTimer and both labels are null here.
      Control ctrl = lbl != null ? lbl : StatusBar.lblColA != null ? lblColA : lblTxtA;
      if (key == StatusBar.keyNull) ctrl.BackColor = StatusBar.colIdle;
      else if (key == StatusBar.keyInfo) ctrl.BackColor = StatusBar.colInfo;
      else if (key == StatusBar.keyWarn) ctrl.BackColor = StatusBar.colWarn;
      else if (key == StatusBar.keyAction) ctrl.BackColor = StatusBar.colWorking;
      else if (key == StatusBar.keyError)
      {
        ctrl.BackColor = StatusBar.colError;
        // Errors stay visible twice as long before the timer resets to ready, e.g. 1000 ms
        // becomes 2000 ms.
        iv *= 2;
      }

      if (txt != null)
      {
        txt.Text = msg != null ? msg : "";
        // The interval is rewritten on every call, so a doubled error interval never carries
        // over to the next message.
        StatusTimer.Interval = iv;
      }
      // Repaints the labels at once, so a message shows even while the caller keeps the UI thread
      // busy.
      Application.DoEvents();
      // SayReady passes false here, so the ready message itself never restarts the timer and the
      // cycle ends after one tick.
      if (startTimer) StatusTimer.Start();
    }

    // Init.: Set the Controls (labels) for Statusinformation

    public static void Init(Label colCtrl, Label txtCtrl, string msgReadyIn = "")
    {
      lblColA = colCtrl;
      lblTxtA = txtCtrl;
      // A second Init disposes the old timer, so its tick can no longer reset the labels.
      if (StatusTimer != null) StatusTimer.Dispose(); StatusTimer = null;
      StatusTimer = new Timer();
      StatusTimer.Interval = tmrIntervall;
      StatusTimer.Tick += new EventHandler(tmr_Tick);
      // An empty argument keeps the previous ready text.
      if (msgReadyIn != "") msgReady = msgReadyIn;
    }

    /// <summary>
    /// Handle timer event
    /// gets called, when status info is to be set back to ready and idle color
    /// </summary>
    static private void tmr_Tick(object sender, EventArgs e)
    {
      SayReady();
    }


    #region Error Strings

    public static void errMisc(string descr)
    {
      StatusBar.errDesc = descr;
      StatusBar.isErr = true;
    }

    public static void errNoSWX()
    {
      SetErr("Keine laufende SolidWorks-Sitzung gefunden.");
    }

    public static void errNoDoc()
    {
      SetErr("Kein Dokument geöffnet.");
    }

    public static void errNoModel()
    {
      SetErr("Kein Modell geöffnet.");
    }

    public static void errNoPRT()
    {
      SetErr("Kein Teil geöffnet.");
    }

    public static void errNoASM()
    {
      SetErr("Kein Baugruppe geöffnet.");
    }

    public static void errNoDRW()
    {
      SetErr("Kein Zeichnung geöffnet.");
    }

    public static void errLic()
    {
      SetErr("Lizenzdaten ungültig.");
    }

    /// <summary>
    /// Set an global error with given Text
    /// </summary>
    /// <param name="eDscr">The error descriptiopn</param>

    public static void SetErr(string eDscr)
    {
      StatusBar.errDesc = eDscr;
      StatusBar.isErr = true;
    }

    public static void Show(bool clearError = false)
    {
      // Without a stored error nothing is shown, even when clearError is true.
      if (!isErr) return;
      MessageBox.Show(errDesc, errTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      if (clearError) ClearErr();
    }

    #endregion

    #region Name, Path Helper

    static string GetAppID(Assembly asm)
    {
      
      return Path.GetFileNameWithoutExtension(GetAppPath(asm));
    }


    public static string GetAppID()
    {
      return GetAppID(Assembly.GetEntryAssembly());
    }

    public static string GetAppPath()
    {
      return GetAppPath(Assembly.GetEntryAssembly());
    }

    static string GetAppPath(Assembly asm)
    {
      // CodeBase is a file URI; the replacements turn it into a plain Windows path, with "%20"
      // read as a space.
      Uri uri = new Uri(asm.CodeBase);
      if (Path.DirectorySeparatorChar == '/') return uri.LocalPath;
      string path = uri.AbsoluteUri;
      path = path.Replace(@"file:///", "");
      path = path.Replace("%20", " ");
      path = path.Replace(@"/", @"\");
      path = new Uri(path).LocalPath;

      return path;
    }

    
    public static void Events(bool val)
    {
      EventsEnabled = val;
      evtOff = !val;
    }

    #endregion

    public static void ClearErr()
    {
      StatusBar.isErr = false;
      StatusBar.errNum = 0;
      StatusBar.errDesc = "";
    }

    public static string ZeroPad(int val, int digit)
    {
      string sf = "";
      for(int i=0;i<digit;i++)
        sf = sf + "0";
      // The digit count builds a custom format, e.g. ZeroPad(7, 3) gives "007"; longer values keep
      // all their digits.
      return string.Format("{0:" + sf + "}",val);
    }


    #region Parsing

    /// <summary>
    /// Convert String at position i to integer value
    /// If not possible default value will be returned
    /// </summary>
    /// <param name="s">Split Key array</param>
    /// <param name="i">Index of cell</param>
    /// <param name="def">Default value in case of errors</param>
    /// <returns></returns>
    public static int ReadIntField(string[] s, int i, int def = 0)
    {
      int ret = def;
      try
      {
        // An empty cell keeps the default; a missing index or non-numeric text is caught and also
        // gives the default.
        if (s[i] != "")
          ret = Convert.ToInt32(s[i]);
      }
      catch { }
      return ret;
    }
    /// <summary>
    /// Trim String in split array at position i
    /// </summary>
    /// <param name="s">split array</param>
    /// <param name="i">array index</param>
    /// <param name="def">Default value when error has occurred</param>
    /// <returns>resulting text</returns>
    public static string xStr(string[] s, int i, string def = "")
    {
      string ret = def;
      try
      {
        ret = s[i].Trim();
      }
      catch { }
      return ret;
    }

    /// <summary>
    /// Convert String to integer in error tolerant way
    /// </summary>
    /// <param name="str"></param>
    /// <param name="pos"></param>
    /// <param name="len"></param>
    /// <returns> Wert wenn ok, 0 im Fehlerfall</returns>
    public static int ParseIntSubstring(string str, int pos = -1, int len = -1)
    {
      try
      {
        string xstr = str;
        // Only when pos is given is a substring taken, and then len must be given too; any failure
        // returns 0.
        if (pos != -1)
          xstr = str.Substring(pos, len);

        return Convert.ToInt32(xstr);
      }
      catch
      {
        return 0;
      }
    }

    
    /// <summary>
    /// Convert comma formated string into Color
    /// (3/3/3 -> 255/255/255)
    /// </summary>
    /// <param name="inp">formatted color text</param>
    /// <returns></returns>
    public static Color xCol(string inp)
    {
      // Expects three fixed-width three-digit fields with one separator each, e.g. "255,128,000";
      // shorter text or a value above 255 throws.
      return Color.FromArgb(Convert.ToInt32(inp.Substring(0, 3)), Convert.ToInt32(inp.Substring(4, 3)), Convert.ToInt32(inp.Substring(8, 3)));
    }

    public static Color xCol(string[] s, int index)
    {
      return xCol(s[index].Trim());
    }

    public static string Key(string keyStr, int id)
    {
      // The id is padded to two digits, e.g. Key("Pos", 3) gives "Pos.03".
      return string.Format("{0}.{1:00}", keyStr, id);
    }

    public static string Key(string keyStr, string id)
    {
      // An empty id returns the key unchanged, without a dot.
      return id == "" ? keyStr : string.Format("{0}.{1}", keyStr, id);
    }

    public string FormatFourDigits(int num)
    {
      return string.Format("{0:0000}", num);
    }

    #endregion
  }
}
