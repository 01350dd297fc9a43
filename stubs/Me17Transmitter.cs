// Stand-in for the ME17 transmitter, a device this machine lacks (not part of the program).
// It answers the telegrams of Pelnenix.Sio.Sio_Basis (described at the top of Sio_Basis.cs) as
// an ME17 would: it holds the factory page (59 words) and the user page (95 words) in memory,
// starting from me17-pages.txt beside it. A page read answers what the page holds now, a write
// changes one word, set-default restores the user page it started with, the enable byte is
// stored and reported back. It speaks on one end of a socat pty pair (see run.sh); like the
// program it opens the pty as a serial port, with pty_ioctl.so preloaded.
//   mono Me17Transmitter.exe <pty> <me17-pages.txt>
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;

public class Me17Transmitter
{
    public const int WERKS_ABGLEICH = 1;
    public const int ANWENDER_PARAMETER = 0;

    public readonly Dictionary<int, short[]> Pages = new Dictionary<int, short[]>();
    public string DeviceInfo = "ME17 V1.230";
    public byte EnableByte;
    public int Dac = -1;
    public bool Messung;
    public int UserCalibrationActivations;
    private readonly short[] UserPageAtStart;

    public Me17Transmitter(string dataFile)
    {
        foreach (string line in File.ReadAllLines(dataFile).Where(l => !l.StartsWith("#") && l.Trim() != ""))
        {
            string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int page = parts[0] == "WERKS_ABGLEICH" ? WERKS_ABGLEICH : ANWENDER_PARAMETER;
            Pages[page] = parts.Skip(1).Select(short.Parse).ToArray();
        }
        UserPageAtStart = (short[])Pages[ANWENDER_PARAMETER].Clone();
    }

    /// <summary>
    /// Answers telegrams until the stream ends.
    /// </summary>
    public void Serve(Stream port)
    {
        var line = new StringBuilder();
        int c;
        while ((c = port.ReadByte()) >= 0)
        {
            if (c == ':')
            {
                line.Clear();
            }
            else if (c == '\r')
            {
                byte[] answer = Answer(line.ToString());
                if (answer != null)
                {
                    port.Write(answer, 0, answer.Length);
                    port.Flush();
                }
            }
            else
            {
                line.Append((char)c);
            }
        }
    }

    /// <summary>
    /// The answer frame to one telegram (its text between ':' and CR), or null for a telegram
    /// with a wrong checksum, which a device does not answer.
    /// </summary>
    public byte[] Answer(string hex)
    {
        if (hex.Length < 4 || hex.Length % 2 != 0)
        {
            return null;
        }
        byte[] bytes = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        byte cmd = bytes[0];
        byte[] data = bytes.Skip(1).Take(bytes.Length - 2).ToArray();
        if ((byte)bytes.Take(bytes.Length - 1).Sum(b => b) != bytes[bytes.Length - 1])
        {
            return null;
        }
        byte[] reply = Execute(cmd, data);
        return reply == null ? Frame(0x15, new[] { cmd }) : Frame(cmd, reply);
    }

    private byte[] Execute(byte cmd, byte[] data)
    {
        short[] page;
        switch (cmd)
        {
            case 0x31:
                return Encoding.ASCII.GetBytes(DeviceInfo);
            case 0x34:
                if (data.Length != 2) return null;
                Dac = (short)(data[0] << 8 | data[1]);
                return data;
            case 0x40:
                if (data.Length != 1) return null;
                EnableByte = data[0];
                return new[] { EnableByte };
            case 0x65:
                if (data.Length != 4 || !Pages.TryGetValue(data[0], out page) || data[1] >= page.Length) return null;
                page[data[1]] = (short)(data[2] << 8 | data[3]);
                return data;
            case 0x67:
                if (data.Length != 1 || !Pages.TryGetValue(data[0], out page)) return null;
                return new[] { (byte)page.Length }.Concat(page.SelectMany(w => new[] { (byte)(w >> 8), (byte)w })).ToArray();
            case 0x68:
                if (data.Length != 1) return null;
                Pages[ANWENDER_PARAMETER] = (short[])UserPageAtStart.Clone();
                return data;
            case 0x69:
                UserCalibrationActivations++;
                return new byte[0];
            case 0x90:
                if (data.Length != 1) return null;
                Messung = data[0] != 0;
                return data;
        }
        return null;
    }

    private static byte[] Frame(byte cmd, byte[] data)
    {
        byte sum = (byte)(cmd + data.Sum(b => b));
        string text = ":" + cmd.ToString("X2") + string.Concat(data.Select(b => b.ToString("X2"))) + sum.ToString("X2") + "\r";
        return Encoding.ASCII.GetBytes(text);
    }

    public static void Main(string[] args)
    {
        var transmitter = new Me17Transmitter(args[1]);
        using (var port = new SerialPort(args[0]))
        {
            port.Open();
            transmitter.Serve(port.BaseStream);
        }
    }
}
