/*
 * Holds a fixed German license status text as a shared static string.
 */
namespace obrorix.lib
{
    internal class LicenseTexts
    {
        /// <summary>
        /// Not const or readonly, so any code in the assembly can reassign it.
        /// </summary>
        internal static string licRequested = "Lizenz angefordert";
    }
}
