/*
 * Moves a WinForms ProgressBar from code running on the UI thread and lets the message loop run so
 * the change is drawn.
 */
using System.Windows.Forms;

namespace common_lib
{
    public static class Progressbar_Utils
    {
        public static void SetProgressbar(ProgressBar pb, int pb_value, int pb_max = -1)
        {
            if (pb != null)
            { //** ProgressBar
                if (pb_max != -1)
                    if (pb.Maximum != pb_max)
                    {
                        pb.Maximum = pb_max;
                        pb.Minimum = 0;
                    }
                // A value equal to or above Maximum is not assigned, so the bar stays where it
                // was.
                if (pb_value < pb.Maximum)
                    pb.Value = pb_value;
                Show(pb);
                pb.Update();
            }
            // Runs even when pb is null, so pending window messages are processed on every call.
            Application.DoEvents();
        }

        static void Show(ProgressBar pb)
        {
            if (pb != null)
                pb.Show();
        }
        public static void Hide(ProgressBar pb)
        {
            if (pb != null)
                pb.Hide();
        }
    }
}
