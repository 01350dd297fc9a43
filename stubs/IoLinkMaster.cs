// Stand-in for an IO-Link master, a device this machine lacks (not part of the program). It
// listens on 127.0.0.1 and answers the telegrams of RENLEZA.SerialInterface over TCP ("TCP/IP" as
// the port name): function id, length, data, and a checksum byte that makes the XOR of the whole
// telegram 0. It holds what a master holds (its ports with their configuration, process data,
// ISDU values, events, its IP settings, flash, device firmware pages and uCID) and works out each
// answer from that and from what it is sent. A licence key is always refused.
//   mono IoLinkMaster.exe <tcp port>
// Its console is the bench: each line on standard input plugs in what a device would do.
//   event <port> <6 bytes hex>   queues a port event (type, instance, mode, qualifier, code)
//   phy <code hex>               queues a master PHY event
//   pdin <port> <bytes hex>      sets a port's input process data
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class IoLinkMaster
{
    public class Port
    {
        // Bytes 3 to 38 of the last SETCNFPAR telegram: mode, cycle, PD layout, ids, serial, levels.
        public byte[] Config = new byte[36];
        public bool On = true, Operate, PdRunning, PdOutValid;
        public byte[] PdIn = new byte[0], PdOut = new byte[0];
        public readonly Dictionary<int, byte[]> Isdu = new Dictionary<int, byte[]>();
        public byte[] IsduAnswer;
        // Each event: type, instance, mode, qualifier, code (2 bytes).
        public readonly List<byte[]> Events = new List<byte[]>();
        // The device on the port.
        public ushort VendorId = 0x0123, FunctionId = 0x0001;
        public uint DeviceId = 0x0A0B0C;
        public string Serial = "DEV0000000000001", ProductId = "ME17-IOL", VendorName = "Stand-in", ProductName = "Stand-in device";
        public byte Mode { get { return Config[0]; } }
    }

    public readonly string[] Info = { "Stand-in vendor", "Stand-in master", "SIM-8", "MS0001", "1.2.3", "A", "IO-Link master stand-in" };
    public readonly Port[] Ports;
    public int PdOutLength, PdInLength;
    public bool FixIp;
    public byte[] Ip = { 127, 0, 0, 1 };
    public readonly Queue<ushort> PhyEvents = new Queue<ushort>();
    public bool UpgradeMode, DeviceUpgradeMode;
    public readonly SortedDictionary<uint, byte> Flash = new SortedDictionary<uint, byte>();
    public byte DeviceFirmwareRevision = 3;
    public readonly List<byte[]> DeviceFirmwarePages = new List<byte[]>();
    public byte[] UCID = Encoding.ASCII.GetBytes("UCID00112233");
    public ushort UsedKey = 7;
    public uint RemainedTime = 3600;
    public int Restarts;
    public readonly List<byte[]> Received = new List<byte[]>();

    public IoLinkMaster(int ports)
    {
        Ports = Enumerable.Range(0, ports).Select(i => new Port()).ToArray();
        foreach (Port p in Ports)
        {
            p.Config[3] = 25;                        // cycle time 2500 us / 100
            for (int i = 16; i < 32; i++) p.Config[i] = (byte)'0';
            p.Config[34] = p.Config[35] = 1;         // data storage up- and download disabled
            p.Isdu[0x10 << 8] = Encoding.ASCII.GetBytes(p.VendorName);
            p.Isdu[0x12 << 8] = Encoding.ASCII.GetBytes(p.ProductName);
            p.Isdu[0x15 << 8] = Encoding.ASCII.GetBytes(p.Serial);
        }
    }

    /// <summary>
    /// Accepts one client after another and answers its telegrams; runs until the listener stops.
    /// </summary>
    public void Serve(TcpListener listener)
    {
        while (true)
        {
            Socket client;
            try { client = listener.AcceptSocket(); }
            catch (Exception) { return; }
            client.NoDelay = true;
            var buffer = new List<byte>();
            var chunk = new byte[512];
            try
            {
                int n;
                while ((n = client.Receive(chunk)) > 0)
                {
                    buffer.AddRange(chunk.Take(n));
                    while (buffer.Count >= 2 && buffer.Count >= buffer[1])
                    {
                        byte[] telegram = buffer.Take(Math.Max(buffer[1], (byte)3)).ToArray();
                        buffer.RemoveRange(0, telegram.Length);
                        byte[] answer = Answer(telegram);
                        if (answer != null) client.Send(answer);
                    }
                }
            }
            catch (Exception) { }
            client.Close();
        }
    }

    /// <summary>
    /// The answer to one telegram, or null where the checksum is wrong (no answer then).
    /// </summary>
    public byte[] Answer(byte[] t)
    {
        if (t.Aggregate(0, (x, b) => x ^ b) != 0) return null;
        lock (this)
        {
            Received.Add(t);
            Port port = t.Length > 3 && t[2] < Ports.Length ? Ports[t[2]] : null;
            switch (t[0])
            {
                case 0x00: // GETINFO: the text with its terminating zero
                    return Frame(0x00, new[] { t[2] }.Concat(Encoding.UTF8.GetBytes(Info[t[2]])).Concat(new byte[] { 0 }));
                case 0x01: // SETPDI: total PD-out and PD-in lengths
                    PdOutLength = t[2] << 8 | t[3];
                    PdInLength = t[4] << 8 | t[5];
                    return Frame(0x01, new byte[] { 1 });
                case 0x02: // GETPDI: the number of ports
                    return Frame(0x02, new[] { (byte)Ports.Length });
                case 0x03:
                    return Stat(t);
                case 0x04: // SETCNFPAR
                    if (port == null) return null;
                    Array.Copy(t, 3, port.Config, 0, 36);
                    return Frame(0x04, new[] { t[2] });
                case 0x05: // GETCNFPAR
                    if (port == null) return null;
                    return Frame(0x05, new[] { t[2] }.Concat(port.Config));
                case 0x0A:
                    return IsduRequest(port, t);
                case 0x0B: // ISDURDA: the answer of the last request, once
                    if (port == null) return null;
                    byte[] isdu = port.IsduAnswer ?? new byte[] { 0, 0 };
                    port.IsduAnswer = null;
                    return Frame(0x0B, new[] { t[2] }.Concat(isdu));
                case 0x0C: // RDEVENT: the oldest event, until it is acknowledged
                    if (port == null) return null;
                    byte[] ev = port.Events.FirstOrDefault() ?? new byte[6];
                    return Frame(0x0C, new[] { t[2], (byte)(port.Events.Count > 0 ? 0 : 1) }.Concat(ev).Concat(new[] { (byte)port.Events.Count }));
                case 0x0D:
                case 0x0E: // SWITCHOFF, SWITCHON
                    if (port == null) return null;
                    port.On = t[0] == 0x0E;
                    if (!port.On) port.Operate = false;
                    return Frame(t[0], new[] { t[2] });
                case 0x10: // FIRMWAREUPGRADEMODE
                    UpgradeMode = true;
                    Flash.Clear();
                    return Frame(0x10, new byte[] { 1 });
                case 0x11: // WRITEFLASH: address most significant byte first, then the data
                    if (!UpgradeMode) return Frame(0x11, new byte[] { 0 });
                    uint address = (uint)(t[2] << 24 | t[3] << 16 | t[4] << 8 | t[5]);
                    for (int i = 6; i < t.Length - 1; i++) Flash[address + (uint)(i - 6)] = t[i];
                    return Frame(0x11, new byte[] { 1 });
                case 0x12: // CHECKFLASHWRITE: length and the XOR of the bytes written
                    uint length = (uint)(t[2] << 24 | t[3] << 16 | t[4] << 8 | t[5]);
                    bool complete = UpgradeMode && Enumerable.Range(0, (int)length).All(i => Flash.ContainsKey((uint)i));
                    byte crc = (byte)Enumerable.Range(0, complete ? (int)length : 0).Aggregate(0, (x, i) => x ^ Flash[(uint)i]);
                    return Frame(0x12, new[] { (byte)(complete && crc == t[6] ? 1 : 0) });
                case 0x13: // RESTART
                    Restarts++;
                    UpgradeMode = DeviceUpgradeMode = false;
                    return Frame(0x13, new byte[] { 1 });
                case 0x14: // GETUCID
                    return Frame(0x14, new byte[] { 1 }.Concat(UCID).Concat(new[] { (byte)(UsedKey >> 8), (byte)UsedKey })
                        .Concat(new[] { (byte)(RemainedTime >> 24), (byte)(RemainedTime >> 16), (byte)(RemainedTime >> 8), (byte)RemainedTime }));
                case 0x15: // SETLICENCEKEY: always refused
                    return Frame(0x15, new byte[] { 0 });
                case 0x20:
                    return CompleteInfo(port, t);
                case 0x30: // GETIPINFO
                    return Frame(0x30, new[] { (byte)(FixIp ? 1 : 0) }.Concat(Ip));
                case 0x31: // SETIPINFO
                    FixIp = t[2] != 0;
                    Ip = t.Skip(3).Take(4).ToArray();
                    return Frame(0x31, new byte[] { 1 });
                case 0x40: // SETDEVICEFIRMWAREUPGRADEMODE: accepted, with the device's revision
                    DeviceUpgradeMode = true;
                    DeviceFirmwarePages.Clear();
                    return Frame(0x40, new byte[] { 1, DeviceFirmwareRevision });
                case 0x41: // CLEARDEVICEFIRMWAREUPGRADEMODE: a written firmware counts as the next revision
                    bool was = DeviceUpgradeMode;
                    if (was && DeviceFirmwarePages.Count > 0) DeviceFirmwareRevision++;
                    DeviceUpgradeMode = false;
                    return Frame(0x41, new[] { (byte)(was ? 1 : 0) });
                case 0x42: // WRITEFLASHPAGE
                    if (DeviceUpgradeMode) DeviceFirmwarePages.Add(t.Skip(2).Take(t.Length - 3).ToArray());
                    return Frame(0x42, new[] { (byte)(DeviceUpgradeMode ? 1 : 0) });
                case 0x50: // GETMASTERPHYEVENT: the oldest PHY event, removed
                    if (PhyEvents.Count == 0) return Frame(0x50, new byte[] { 0, 0, 0, 0 });
                    ushort phy = PhyEvents.Dequeue();
                    return Frame(0x50, new byte[] { 1, (byte)PhyEvents.Count, (byte)(phy >> 8), (byte)phy });
            }
            return null;
        }
    }

    /// <summary>
    /// A status telegram: two flag bytes per port and the PD-out stream. The answer has two status
    /// bytes per port (on, operate, PD-out valid, event pending; the mode), the PD-in stream and,
    /// while PHY events wait, their number.
    /// </summary>
    private byte[] Stat(byte[] t)
    {
        var answer = new List<byte>();
        var pdIn = new byte[PdInLength];
        for (int p = 0; p < Ports.Length; p++)
        {
            Port port = Ports[p];
            byte flags = t.Length > 3 + 2 * p ? t[2 + 2 * p] : (byte)0;
            byte flags2 = t.Length > 4 + 2 * p ? t[3 + 2 * p] : (byte)0;
            if ((flags & 0x80) != 0 && port.On) port.Operate = true;
            if ((flags & 0x10) != 0 && port.Events.Count > 0) port.Events.RemoveAt(0);
            if ((flags & 0x08) != 0)
            {
                port.PdOut = t.Skip(2 + 2 * Ports.Length + port.Config[8]).Take(port.Config[7]).ToArray();
                port.PdOutValid = true;
            }
            if ((flags & 0x04) != 0) port.PdOutValid = false;
            if ((flags2 & 0x08) != 0) port.PdRunning = true;
            if ((flags2 & 0x04) != 0) port.PdRunning = false;
            if (port.On && port.PdRunning)
                for (int i = 0; i < port.Config[4] && i < port.PdIn.Length && port.Config[5] + i < pdIn.Length; i++)
                    pdIn[port.Config[5] + i] = port.PdIn[i];
            answer.Add((byte)((port.On ? 0x80 : 0) | (port.Operate ? 0x40 : 0) | (port.PdOutValid ? 0x20 : 0) | (port.Events.Count > 0 ? 0x10 : 0)));
            answer.Add(port.Mode);
        }
        answer.AddRange(pdIn);
        if (PhyEvents.Count > 0) answer.Add((byte)PhyEvents.Count);
        return Frame(0x03, answer);
    }

    /// <summary>
    /// ISDUREQ: byte 3 is 1 for a read; index at 4 and 5, subindex at 6, write data from 7. The
    /// request is answered at once; its result waits for ISDURDA: answer type, a status byte and
    /// the data, or the IO-Link error 0x80 0x11 (index not available) for an index never written.
    /// </summary>
    private byte[] IsduRequest(Port port, byte[] t)
    {
        if (port == null) return null;
        int key = (t[4] << 8 | t[5]) << 8 | t[6];
        byte[] data;
        if (t[3] == 1)
            port.IsduAnswer = port.Isdu.TryGetValue(key, out data)
                ? new byte[] { 3, 2 }.Concat(data).ToArray()
                : new byte[] { 4, 3, 0x80, 0x11 };
        else
        {
            port.Isdu[key] = t.Skip(7).Take(t.Length - 8).ToArray();
            port.IsduAnswer = new byte[] { 1, 2 };
        }
        return Frame(0x0A, new[] { t[2], (byte)1 });
    }

    /// <summary>
    /// GETCOMPLETEINFO: the port's cycle times, PD lengths and the identity of its device.
    /// </summary>
    private byte[] CompleteInfo(Port port, byte[] t)
    {
        if (port == null) return Frame(0x20, new byte[] { t[2], 0 });
        var data = new List<byte> { t[2], 1, port.Config[3], 4, 0x2B, 0x11, port.Config[4], port.Config[7],
            (byte)(port.VendorId >> 8), (byte)port.VendorId, (byte)(port.DeviceId >> 16), (byte)(port.DeviceId >> 8), (byte)port.DeviceId,
            (byte)(port.FunctionId >> 8), (byte)port.FunctionId, 0, 1 };
        data.AddRange(Encoding.ASCII.GetBytes(port.Serial.PadRight(16).Substring(0, 16)));
        foreach (string text in new[] { port.ProductId, port.VendorName, port.ProductName })
        {
            data.Add((byte)text.Length);
            data.AddRange(Encoding.ASCII.GetBytes(text));
        }
        return Frame(0x20, data);
    }

    private static byte[] Frame(byte fncid, IEnumerable<byte> data)
    {
        var t = new List<byte> { fncid, 0 };
        t.AddRange(data);
        t.Add(0);
        t[1] = (byte)t.Count;
        t[t.Count - 1] = (byte)t.Aggregate(0, (x, b) => x ^ b);
        return t.ToArray();
    }

    public static void Main(string[] args)
    {
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        var master = new IoLinkMaster(8);
        new Thread(() => master.Serve(listener)).Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                string hex = string.Concat(words.Skip(2));
                byte[] bytes = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
                lock (master)
                {
                    if (words[0] == "phy") master.PhyEvents.Enqueue(Convert.ToUInt16(words[1], 16));
                    else if (words[0] == "event" && bytes.Length == 6) master.Ports[int.Parse(words[1])].Events.Add(bytes);
                    else if (words[0] == "pdin") master.Ports[int.Parse(words[1])].PdIn = bytes;
                    else throw new FormatException();
                }
            }
            catch (Exception) { Console.WriteLine("? event <port> <6 bytes hex> | phy <code hex> | pdin <port> <bytes hex>"); }
        }
    }
}
