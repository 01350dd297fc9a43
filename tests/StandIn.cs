/*
 * Runs a socat process that joins two pseudo-terminals: one end is opened here and handed to
 * Me17Transmitter.Serve on a background thread, the other is left as a device path for the code
 * under test. The assembly attribute makes all tests run one after another, so devices and message
 * boxes from one test do not overlap another's. MessageBoxes closes, on a Windows Forms timer, any
 * message box an action opens and collects its text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The stand-in transmitter of stubs/ on a socat pty pair, linked as /dev/ttyUSB&lt;N&gt; so that
/// Sio_Basis.FindTransmitter finds it.
/// </summary>
sealed class StandIn : IDisposable
{
    /// <summary>
    /// Each StandIn takes the next number, so the first is /dev/ttyUSB40, the next /dev/ttyUSB41;
    /// numbers are never reused within a run.
    /// </summary>
    static int next = 40;
    public readonly Me17Transmitter Transmitter;
    readonly Process socat;
    readonly SerialPort port;
    readonly string device, pty;

    public StandIn(string deviceInfo = "ME17 V1.230")
    {
        int n = next++;
        device = "/dev/ttyUSB" + n;
        pty = Path.Combine(Path.GetTempPath(), "me17-pty-" + n);
        // raw and echo=0 on both ends pass bytes through unchanged and send nothing written back
        // to the writer.
        socat = Process.Start(new ProcessStartInfo("socat", "PTY,link=" + device + ",raw,echo=0 PTY,link=" + pty + ",raw,echo=0") { UseShellExecute = false });
        // Waits at most 100 × 50 ms = 5 s for both links to appear; if they never do, the
        // constructor carries on anyway.
        for (int i = 0; i < 100 && !(File.Exists(device) && File.Exists(pty)); i++) Thread.Sleep(50);
        Transmitter = new Me17Transmitter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "me17-pages.txt")) { DeviceInfo = deviceInfo };
        port = new SerialPort(pty);
        port.Open();
        // The thread is a background thread so it cannot keep the test process alive, and any
        // exception from Serve just ends it.
        new Thread(() => { try { Transmitter.Serve(port.BaseStream); } catch (Exception) { } }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Both properties return the transmitter's own page arrays, so a test that writes into them
    /// changes what the transmitter serves next.
    /// </summary>
    public short[] Werk { get { return Transmitter.Pages[Me17Transmitter.WERKS_ABGLEICH]; } }
    public short[] User { get { return Transmitter.Pages[Me17Transmitter.ANWENDER_PARAMETER]; } }

    public void Dispose()
    {
        // socat is stopped and waited for before its link files are deleted.
        if (!socat.HasExited) socat.Kill();
        socat.WaitForExit();
        File.Delete(device);
        File.Delete(pty);
    }
}

static class MessageBoxes
{
    /// <summary>
    /// Runs the action and closes every message box it shows; returns their texts.
    /// </summary>
    public static List<string> Closed(Action action)
    {
        var texts = new List<string>();
        // A Windows Forms timer ticks on the UI thread's message loop, which a modal message box
        // keeps running, so ticks arrive while the action is blocked in the box.
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // Copied with ToList first, because closing a form changes Application.OpenForms
            // during the loop.
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                var field = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                // Reads the box's private message text by reflection; where that field does not
                // exist, the form's caption is taken instead.
                texts.Add(field == null ? box.Text : (string)field.GetValue(box));
                box.Close();
            }
        };
        timer.Start();
        // The timer is stopped and disposed even when the action throws.
        try { action(); }
        finally { timer.Stop(); timer.Dispose(); }
        return texts;
    }
}
