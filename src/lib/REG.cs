using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;


namespace obrorix.lib
{
	/// <summary>
	/// Wrapper around one open registry key in HKCU or HKLM; most members throw if the key could
	/// not be opened.
	/// </summary>
	public class REG
	{
		#region declarations

		public static string EmptyDefault				= "";

		public static string keyWinL					= "WinL";
		public static string keyWinT					= "WinT";
		public static string keyWinW					= "WinW";
		public static string keyWinH					= "WinH";
		public static string keyWinC					= "WinC";

		public static string keyOBRORIX					= "Software\\obrorix";
		public static string keyHKCU					= "hkcu";
		public static string keyHKLM					= "hklm";
		public static string keySep						= "\\";

		private bool				hkcu;
		private string				keyPath;
		private RegistryKey			curkey;
		#endregion

		#region constructors

		/// <summary>
		/// Create Registry key object inside hive
		/// </summary>
		/// <param name="regRoot">Root (hkcu, hklm)</param>
		/// <param name="regPath">subkeys (sub\\key\\etc)</param>
		/// <param name="write">write enabled?</param>
		public REG(string regRoot, string regPath, bool write=false)
		{
			// An unknown root leaves curkey null, and later reads throw.
			Init(regRoot, regPath, write);
		}

		public REG()
		{
			// Default key is HKCU\\Software\\obrorix\\<app id>, opened writable.
			string regPath = keyOBRORIX + keySep + StatusBar.GetAppID();
			Init(keyHKCU, regPath, true);
		}

		~REG()
		{
			if(null != curkey) curkey.Close();
		}

		private bool Init(string regRoot, string regPath, bool write)
		{
			bool ret	= false;
			if(regRoot == keyHKCU)
			{
				ret = InitHKCU(regPath, write);
			}
			else if(regRoot == keyHKLM)
			{
				ret = InitHKLM(regPath, write);
			}
			return ret;
		}

		public bool InitHKLM(string regPath, bool write)
		{
			bool ret	= false;
			hkcu        = false;
			// The previous key is closed before reopening so handles do not leak when Init is
			// called again.
			if(null != curkey) curkey.Close();
			keyPath        = "";
			if(write)
			{
				// CreateSubKey makes the key if it is missing and its handle is closed; a writable
				// OpenSubKey then gives curkey.
				Registry.LocalMachine.CreateSubKey(regPath).Close();
				curkey     = Registry.LocalMachine.OpenSubKey(regPath, write);
				keyPath    = regPath;
				ret        = true;
			}
			else
			{
				// In read-only mode a missing key leaves curkey null and returns false.
				curkey = Registry.LocalMachine.OpenSubKey(regPath, false);
				if(curkey != null)
				{
					keyPath = regPath;
					ret     = true;
				}
			}
			return ret;
		}

		public bool InitHKCU(string regPath, bool write)
		{
			bool ret	   = false;
			hkcu           = true;
			if(null != curkey) curkey.Close();
			keyPath        = "";
			if(write)
			{
				Registry.CurrentUser.CreateSubKey(regPath).Close();
				curkey     = Registry.CurrentUser.OpenSubKey(regPath, true);
				keyPath    = regPath;
				ret        = true;
			}
			else
			{
				curkey = Registry.CurrentUser.OpenSubKey(regPath, false);
				if(curkey != null)
				{
					keyPath = regPath;
					ret     = true;
				}
			}
			return ret;
		}
		#endregion

		#region reading
		/// <summary>
		/// returns a registry value of type string
		/// </summary>
		/// <param name="prop">property name</param>
		public string GetStr(string prop)
		{
			// A missing value returns an empty string.
			return curkey.GetValue(prop, "").ToString();
		}
		/// <summary>
		/// returns a registry value of type Boolean
		/// </summary>
		/// <param name="prop">property name</param>
		public bool GetBol(string prop)
		{
			return GetInt(prop) == 1;
		}

		/// <summary>
		/// returns a registry value of type Integer
		/// </summary>
		/// <param name="prop">property name</param>
		public int GetInt(string prop)
		{
			int retval = 0;
			RegistryValueKind rkind;
			if(curkey.GetValue(prop) == null) return 0;
			try
			{
				// GetValueKind throws when the value does not exist; that case returns 0.
				rkind = curkey.GetValueKind(prop);
			}
			catch { return 0; }
			
			switch(rkind)
			{
				case (RegistryValueKind.DWord):
					retval = Convert.ToInt32(curkey.GetValue(prop));
					break;
				case (RegistryValueKind.String):
					try   { retval = Convert.ToInt32(curkey.GetValue(prop)); }
					catch { retval = -32768; }
					break;
				default:
					// Any other value kind shows a message box and returns 0.
					MessageBox.Show("Typ des Registry-Werts " + prop + " nicht erkannt");
					break;
			}
			return retval;
		}

		/// <summary>
		/// Holt eine Liste der in diesem Key enthaltenen Subkeys
		/// </summary>
		/// <returns>Array der Subkeys</returns>
		public string[] GetSubKeys()
		{
			return curkey.GetSubKeyNames();
		}
		#endregion

		#region writing
		/// <summary>
		/// sets a registry value of type string
		/// </summary>
		/// <param name="prop">property name</param>
		public void SetStr(string prop, string val)
		{
			curkey.SetValue(prop, val, RegistryValueKind.String);
		}

		/// <summary>
		/// sets a registry value of type bool
		/// </summary>
		/// <param name="prop">property name</param>
		public void SetBol(string prop, bool val)
		{
			int bol = 0;
			if (val) bol = 1;
			SetInt(prop, bol);
		}

		/// <summary>
		/// sets a registry value of type int
		/// </summary>
		/// <param name="prop">property name</param>
		public void SetInt(string prop, int val)
		{
			// Integers are stored as strings; GetInt accepts both strings and DWORDs.
			curkey.SetValue(prop, 
				val.ToString(), RegistryValueKind.String);
		}

		/// <summary>
		/// sets a registry value of type int
		/// </summary>
		/// <param name="prop">property name</param>
		public void SetDWord(string prop, int val)
		{
			// SetValue with DWord kind must convert the string; this relies on the registry API
			// accepting a numeric string.
			curkey.SetValue(prop,
				val.ToString(), RegistryValueKind.DWord);
		}
		#endregion

		#region Key maintenance

		/// <summary>
		/// Close registry
		/// </summary>
		public void CloseKey()
		{
			curkey.Close();
		}

		/// <summary>
		/// deletes the selected registry key
		/// </summary>
		public void DelKey()
		{
			if(null != curkey) curkey.Close();
			// DeleteSubKey fails if the key still has subkeys.
			if(hkcu)  Registry.CurrentUser.DeleteSubKey(keyPath);
			else      Registry.LocalMachine.DeleteSubKey(keyPath);
		}

		/// <summary>
		/// static method to delete a registry key from any path
		/// </summary>
		/// <param name="regPath">path to delete</param>
		/// <param name="hkcUser">true: HKCU, false: HKLM</param>
		public static void DelKey(string regPath, bool hkcUser)
		{
			if(hkcUser) Registry.CurrentUser.DeleteSubKey(regPath);
			else        Registry.LocalMachine.DeleteSubKey(regPath);
		}

		/// <summary>
		/// returns the path to the key as string
		/// </summary>
		public override string ToString()
		{
			string retStr;
			if(hkcu) retStr = "HKEY_CURRENT_USER\\" + keyPath;
			else     retStr = "HKEY_LOCAL_MACHINE\\" + keyPath;
			return retStr;
		}
		#endregion
	}
}
