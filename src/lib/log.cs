using System;
using System.Windows.Forms;

namespace obrorix.lib
{
	/// <summary>
	/// Static, process-wide logger. Text is buffered in logText and written by Commit; nothing is
	/// written while enabled is false only by callers checking it, since Write itself does not test
	/// enabled.
	/// </summary>
	public class log
	{
        public static string	logFile;
		public const int levelNone	= 0;
		public const int levelError	= 1;
		public const int levelWarn	= 2;
		public const int levelInfo	= 3;
		public const int levelDebug	= 4;
		
		public static string RX_errLog = "Fehler beim Logging!";

		public static bool	enabled			= false;
		public static int	level			= 0;
		public static bool	logError		= false;
		public static bool	autoCommit		= false;
		public static bool	autoClear		= true;
		public static string logOffset		= "";
		private static string logText;

		public static void Init(string path)
		{
			logFile     = path;
			autoCommit	= true;
			enabled		= true;
			// Level 5 is above levelDebug (4), so every Debug, Info, Warn and Error call is
			// written.
			level		= 5;
			logText		= "";
			// Truncates the log file before the first entry is written.
			Commit(false);
			Debug("Logging start...", true);
		}

		public static void Init(int levelIn)
		{
			level = levelIn;
			Init(true, true);
		}

		/// <summary>
		/// Initialise log based on app name and app path
		/// </summary>
		/// <param name="autoCommitIn">
		/// write text immedialety while logging
		/// </param>
		public static void Init(bool start=true, bool autoCommitIn=true)
		{
            logFile  = StatusBar.GetAppPath();
            // Replaces the last three characters of the app path, so "C:\\x\\printman.exe" becomes
            // "C:\\x\\printman.log"; this assumes a three-letter extension.
            logFile  = logFile.Substring(0, logFile.Length-3) + "log";
			autoCommit = autoCommitIn;
            // The file is only cleared when logging is on; with level 0 an existing log is kept.
            if (autoClear && level>0)
            {
                logText = "";
                Commit(false);
            }
			enabled = true;
				
		}

		public static void Stop()
		{
			autoCommit		= false;
			enabled			= false;
		}

		#region LOGGING
		public static void setLogOffset(int level)
		{
			// Indents each following entry by the given number of spaces; the parameter shadows
			// the static level field.
			logOffset = "".PadRight(level);
		}

		public static void Debug(string text = "", bool lf = true)
		{
			if (level >= levelDebug) Write(text, "DEBUG", lf, true);
		}

		public static void Info(string text = "", bool lf = true)
		{
			if (level >= levelInfo) Write(text, "INFO ", lf, true);
		}

		public static void Warn(string text, bool lf = true)
		{
			if (level >= levelWarn) Write(text, "WARN ", lf, true);
		}

		public static void Error(string text, bool lf = true)
		{
			if (level >= levelError) Write(text, "ERROR", lf, true);
		}

		/// <summary>
		/// Write text to log file
		/// </summary>
		/// <param name="text">
		/// text to write to log
		/// </param>
		/// <param name="logType">
		/// typ of log (logInfo, logErr, logWarn)
		/// </param>
        /// <param name="lf">
        /// add linefeed
        /// </param>
		public static void Write(string text, string logType, bool lf, bool append)
		{
			// Once a write has failed, all further logging is dropped silently so the error box is
			// shown only once.
			if(logError) return;
            // Timestamp looks like "240131-14:05:09.123"; the prefix is always written, so with lf
            // false the next entry continues on the same line with its own prefix.
            log.logText += string.Format("{0:yy}{0:MM}{0:dd}-{0:HH}:{0:mm}:{0:ss.fff} * {1} * ",
                                    System.DateTime.Now,
									logType);
			log.logText += logOffset + text;
			if(lf) log.logText += "\n";
			if(autoCommit) Commit(true);

		}

		/// <summary>
		/// commit text to log file
		/// </summary>
		/// <param name="append">
		/// append == false clears log file
		/// </param>
		public static void Commit(bool append = true)
		{
			if(logError) return;
			try 
			{
				if(append) System.IO.File.AppendAllText(logFile, logText);
				else       System.IO.File.WriteAllText(logFile, logText);
			}
			catch 
			{
				// Set before the message box so any logging triggered while it is open returns at
				// once.
				logError = true;
				MessageBox.Show(
					RX_errLog + "\n<" + logFile + ">");
			}
			// The buffer is emptied even after a failed write, so that text is lost.
			logText = "";
		}

		#endregion

	}
}
