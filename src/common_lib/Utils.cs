/*
 * Splits a full path into its directory and file name, falling back to the user's documents folder
 * when no path is given.
 */
using System;
using System.IO;
using System.Windows.Forms;


namespace common_lib
{
    public static class Utils
    {
         public static void GetFilePath(string full_path, out string path, out string filename)
        {
            try
            {
                if ((full_path == null) || (full_path == ""))
                {
                    // Personal is the user's documents folder.
                    path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    filename = "";
                }
                else
                {
                    filename = Path.GetFileName(full_path);
                    path = Path.GetDirectoryName(full_path);
                }
            }
            catch (Exception)
            {
                // If the Path calls throw, both outputs come back empty.
                filename = "";
                path = "";
            }
        }
    }
}
