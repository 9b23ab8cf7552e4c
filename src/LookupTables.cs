using System.Collections.Generic;
using System.Windows.Forms;
using SldWorks;
using SwConst;
using obrorix.lib;

/// <summary>
/// Class for Sharing Information and Options between Plugin components
/// </summary>

class LookupTables  // Global Information

{
  // Global ( key, value ) table
  internal static Dictionary<string, int> Entries;
}
