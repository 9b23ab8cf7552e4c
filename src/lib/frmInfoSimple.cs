using System.Windows.Forms;

namespace obrorix.lib
{
  /// <summary>
  /// Information Dialog that can be used simple or as an splashscreen that closes by itselv automatically
  /// </summary>
  partial class frmInfoSimple : Form
  {
  }
}
