using System;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Globalization;

namespace WelnoVik
{
    /// <summary>
    /// Localisation class used to load the Resource files depending on the language.
    /// </summary>
    public sealed class Localisation
    {
        private static ResourceManager resMgr;

        /// <summary>
        /// Loads the corresponding language file.
        /// If loading faild, the default language is used.
        /// </summary>
        /// <param name="langID">Language ID of desired language</param>
        /// <param name="defaultSprache">Language ID of default language</param>
        public static void UpdateLanguage(string langID, String defaultSprache)
        {
            try
            {
                // An unknown or malformed language ID makes the CultureInfo constructor throw.
                // Only this thread's UI culture changes.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(langID);
            }
            catch
            {
                // If the default ID is also invalid, this exception is not caught.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(defaultSprache);
            }

            try
            {
                // Lookups use the thread's UI culture when GetString is called.
                resMgr = new ResourceManager("WelnoVik.Resources.ResStrings", Assembly.GetExecutingAssembly());
            }
            catch (MissingManifestResourceException exr)
            {
                Console.WriteLine(exr.Message);
            }
        }

        /// <summary>
        /// Searches the loaded resource file for the given string ID
        /// </summary>
        /// <param name="pattern">string ID</param>
        /// <returns>Translated string</returns>
        public static string GetString(string pattern)
        {
            // UpdateLanguage must run first, because resMgr stays null until then.
            string str = resMgr.GetString(pattern);

            // A key without a translation is shown as "!key!", so a missing entry stays visible in
            // the interface.
            return (str == null) ? "!" + pattern + "!" : str;
        }
    }
}
