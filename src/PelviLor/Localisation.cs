using System;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace PelviLor
{
    /// <summary>
    /// Enthält alle Funktionen zur Lokalisierung des Codes.
    /// </summary>
    public sealed class Localisation
    {
        /// <summary>
        /// Only set by UpdateLanguage; GetString relies on it being called first.
        /// </summary>
        private static ResourceManager resMgr;

        /// <summary>
        /// Aktualisiert die angezeige Sprache, basierend auf einer Sprachencode-ID.
        /// </summary>
        /// <param name="langID">Sprachencode-ID</param>
        /// <param name="defaultSprache">Standard-Sprache, wenn Sprachencode-ID nicht erkannt wird.</param>
        public static void UpdateLanguage(string langID, string defaultSprache)
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(langID);
            }
            catch
            {
                // Any failure building the culture from langID falls back here; an invalid
                // defaultSprache is not caught and throws out of this method.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(defaultSprache);
            }

            try
            {
                // The manager is rebuilt on every call and looks up texts in the current thread's
                // UI culture set above.
                resMgr = new ResourceManager("PelviLor.Resources.ResStringsRALRANOR", Assembly.GetExecutingAssembly());
            }
            catch (MissingManifestResourceException e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Gibt den Ressourcen-String zu einem gegebenen Schlüssel-String zurück.
        /// </summary>
        /// <param name="pattern">Schlüsselworte für die Aufzuzeigende Nachricht.</param>
        /// <returns>Nachricht in der Gegebenen Ersatzsprache</returns>
        public static string GetString(string pattern)
        {
            string erg = resMgr.GetString(pattern);

            // A key with no translation returns null here; marking it as "!key!" keeps missing
            // texts visible on screen, e.g. "Start" becomes "!Start!".
            if (null != erg)
            {
                return (erg);
            }
            else
            {
                StringBuilder str = new StringBuilder();
                str.Append("!");
                str.Append(pattern);
                str.Append("!");
                return (str.ToString());
            }
        }
    }
}
