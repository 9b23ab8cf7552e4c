/*
 * Wraps the Win32 GetPrivateProfileString and WritePrivateProfileString calls around one file path
 * and one current section. Constructors derive the default file from the application path by
 * swapping its last three characters for "ini", and can redirect to another file named in the
 * Remote section. Getters read raw text and convert it, returning the default on empty or
 * unparsable text. Setters write text. Configure changes the file or section in place, so one
 * object can read many sections in turn.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace obrorix.lib
{
	public class INI
	{
		public static string keyMain		= "Main";
		public static string keyCount		= "Count";
		public static string keyList		= "##";
		public static string keyName		= "Name";
		public static string keyDesc		= "Desc";
		public static string keyOptUser		= "Opt.User";
		public static string keyOptSystem	= "Opt.System";
		public static string keyLogLevel	= "Log.Level";
		public static string keyHome		= "Home";
		public static string keyRemote		= "Remote";
		public static string keyConfig		= "Config";
		public static string keyItem		= "Item";

		[DllImport("kernel32")]
		private static extern long WritePrivateProfileString(string section,
			string key, string val, string filePath);

		[DllImport("kernel32")]
		private static extern int GetPrivateProfileString(string section,
			string key, string def, StringBuilder retVal,
			int size, string filePath);

		public string iniFile;
		public string iniSec;

		#region INI - Construction

		/// <summary>
		/// Reads Config from the Remote section of the default file. A nonzero value, such as 2,
		/// replaces the file path with the value of key "Remote02". The section stays Remote.
		/// </summary>
		public INI()
		{
			iniFile  = StatusBar.GetAppPath();
			// For example, "app.exe" becomes "app.ini".
			iniFile  = iniFile.Substring(0, iniFile.Length-3) + "ini";
			iniSec   = keyRemote;
			int cfg  = GetInt(keyConfig, 0);
			if (cfg!=0)
			{
				iniFile=GetStr(keyRemote + String.Format("{0:00}", cfg), "");
			}
		}

		public INI(string section="", bool remote=false)
		{
			iniFile  = StatusBar.GetAppPath();
			iniFile  = iniFile.Substring(0, iniFile.Length-3) + "ini";
			// Two-step lookup. The Config value in Remote names another key in the same section,
			// and that key holds the file path; %Home% in it is replaced by the application path.
			if(remote)
			{
				// first find config
				Configure(iniFile, keyRemote);
				string config = GetStr(keyConfig, "");
				// then get remote file
				iniFile    = GetStr(config, "").Replace("%"+keyHome+"%", StatusBar.GetAppPath());
			}
			Configure(iniFile, section);
		}

        /// <param name="file">just a file name, file gets combined with app path</param>
		public INI(string file, string section, bool useAppPath)
		{
			string fileName = Path.Combine(StatusBar.GetAppPath(), file);
			Configure(fileName, section);
		}

		public INI(string file, string section)
		{
			Configure(file, section);
		}

		public void Configure(string section)
		{
			// An empty argument leaves the current value unchanged.
			if("" != section) iniSec  = section;
		}

		public void Configure(string file, string section)
		{
			if(""!= file)    iniFile = file;
			if(""!= section) iniSec  = section;
		}

		#endregion

		#region INI - Get Values

		/// <summary>
		/// read indexed string from ini file
		/// </summary>
		/// <param name="key">
		/// base string
		/// </param>
		/// <param name="i">
		/// index to add to section string
		/// </param>
		public string GetStr(string key, int i)
		{
            string val = GetStr(StatusBar.Key(key, i));
			// For index 0, a missing indexed key falls back to the bare key.
			if(val=="" && i==0) val = GetStr(key);
			return val;
		}

		/// <summary>
		/// read string from ini file
		/// </summary>
		public string GetStr(string key, string defaultValue="") // getstring
		{
			StringBuilder sb = new StringBuilder(255);
			// Values longer than the 255-character buffer come back truncated. An empty default is
			// passed so that defaultValue is applied below instead.
			GetPrivateProfileString(iniSec, key, "", sb, 255, iniFile);
			string val = sb.ToString();
			// An empty entry and a missing key both produce defaultValue.
			if(val=="" && defaultValue!="")  val = defaultValue;
			return val;
		}

		/// <summary>
		/// read boolean from ini file
		/// </summary>
		public bool GetBol(string key, bool defaultValue=false)
		{
			string	val	= GetStr(key, "");
			bool	ret ;
			// Case-insensitive. "" or "-" give the default, "1", "YES", "TRUE" or "WAHR" give
			// true, and anything else, including "0", gives false.
			switch(val.ToUpper())
			{
				case "":
				case "-":
					ret = defaultValue;
					break;
				case "1":
				case "YES":
				case "TRUE":
				case "WAHR":
					ret = true;
					break;
				default:
					ret = false;
					break;
			}
			return ret;
		}

		/// <summary>
		/// read integer from ini file
		/// </summary>
		public int GetInt(string key, int defaultValue=0)
		{
			// Empty or non-integer text, such as "12.5", makes Convert throw, and defaultValue is
			// returned.
			try   { return Convert.ToInt32(GetStr(key, ""));}
			catch { return defaultValue; }
		}

		public int GetCount(string code, string section="")
		{
			if(section != "") Configure(section);
			// Tries three spellings, and the first nonzero count wins. For example, code "Pen"
			// tries "Pen##", then "PenCount", then "Pen.##".
			int count = GetInt(code + keyList, 0);
			if(count==0) count = GetInt(code + keyCount, 0);
			if(count==0) count = GetInt(code + ".##", 0);
			return count;
		}

		public int GetActive(string code)
		{
			return GetInt(code + ".AC", 0);
		}

		public void SetActive(string code, int val)
		{
			SetVal(code + ".AC", val);
		}

		public int GetDefault(string code)
		{
            int ind = GetInt(StatusBar.Key(code, "DF"), 0);
			// A missing or zero default index becomes 1.
			if(ind==0) ind=1;
			return ind;
		}

		/// <summary>
		/// read double from ini file
		/// internally ',' -> '.'
		/// </summary>
		public double GetDbl(string key, double defaultValue=0.0)
		{
			double ret;
			string val	= GetStr(key, "");
			// "1,5" becomes "1.5", which parses as 1.5. Text with both separators, such as
			// "1,000.5", becomes "1.000.5", fails, and returns defaultValue.
			val			= val.Replace(",", ".");
			try   { ret = Convert.ToDouble(val, CultureInfo.InvariantCulture); }
			catch { ret = defaultValue; }
			return ret;
		}

		public Color GetCol(string prop)
		{
			return StatusBar.xCol(GetStr(prop, ""));
		}

		#endregion

		#region INI - Set Values

		public void SetStr(string key, string value)
		{
			WritePrivateProfileString(iniSec, key, value, iniFile);
		}

		public void SetInt(string key, int value)
		{
			SetStr(key, value.ToString());
		}

		public void SetDbl(string key, double value)
		{
			// Writes with the current culture, which may produce a comma. GetDbl still reads that
			// back because it replaces commas with dots.
			SetStr(key, value.ToString());
		}

		public void SetVal(string key, float value)
		{
			SetStr(key, value.ToString());
		}

		public void SetBol(string key, bool value)
		{
			// Writes "1" or "0", and GetBol reads both back correctly.
			if(value)       SetStr(key, "1");
			else			SetStr(key, "0");
		}

		public TimeSpan GetTime(string prop)
		{
            // 10:30:00
			string[] val = GetStr(prop, "").Split(':');
			return new TimeSpan(StatusBar.ReadIntField(val, 0, 0), StatusBar.ReadIntField(val, 1, 0), StatusBar.ReadIntField(val, 2, 0));
		}

		#endregion
	}
}
