/*
 * Static helpers for file names: CleanPath replaces each *, \, : and / with an underscore and
 * turns null into an empty string, pathExists treats null or empty as missing, and GetDateTime
 * formats the local time as yyMMdd_HHmmss.
 */
using System;
using System.IO;

namespace obrorix.lib
{
    public class PathUtil
    {
        public static string CleanPath(string txt)
        {
            if (txt == null) return "";
            string s = txt;

            s = s.Replace("*", "_");
            s = s.Replace("\\", "_");
            s = s.Replace(":", "_");
            s = s.Replace("/", "_");
            return s;
        }

        // ----------
        public static bool pathExists(string path)
        {
            if(path == null ||path == "") return false;
            return Directory.Exists(path);
        }

        // -------------------
        public static string GetDateTime()
        {
            string dt = string.Format("{0:yy}{0:MM}{0:dd}_{0:HH}{0:mm}{0:ss}", System.DateTime.Now);
            return dt;
        }
    }
}
