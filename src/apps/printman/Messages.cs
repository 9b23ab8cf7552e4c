/*
 * Holds the German user-facing texts and the print-to-file extension as static strings; each
 * {0:00} placeholder takes a sheet or format number padded to two digits.
 */
namespace obrorix.apps.printman
{
    class Messages
    {
        public static string demo = "Hinweis: Eingeschränkte Demoversion. Einschränkungen siehe Dokumentation.";
        public static string printErr = "Fehler beim Plot, bitte prüfen Sie die Konfiguration!";

        public static string errPrinter = " Drucker zu Format {0:00} nicht gefunden.";
        public static string errFormat = " Format {0:00} nicht in Konfiguration gefunden.";
        public static string errMain = "  Blatt {0:00}:";

        public static string P2fExtension = "prn";

        public static string errLicense = "Keine Lizenz gefunden!";
    }
}
