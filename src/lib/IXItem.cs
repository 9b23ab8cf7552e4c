using System.Windows.Forms;
/// <summary>
/// Specification for file handling
/// </summary>
/// 
namespace obrorix.lib
{
  public interface IXItem
  {
     /// <summary>
     /// Fills the item from the INI entry at the given index.
     /// </summary>
     void Load(INI ini, int index);
     string getName();
     IXItem getInstance();
  }
}
