/*
 * Starts the ME17 factory calibration dialog with German localisation. It hands the dialog a new
 * serial connection object, and no port is opened here.
 */
using System;
using System.Windows.Forms;
using Pelnenix.Sio;

namespace Pelnenix.Abgleich
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            WelnoVik.Localisation.UpdateLanguage("de-DE", "de");
            Sio_Basis sio = new Sio_Basis();
            FormWerksabgleich_ME17 form = new FormWerksabgleich_ME17(sio, false);
            form.Init(ref sio, false);
            form.ShowDialog();
        }
    }
}
