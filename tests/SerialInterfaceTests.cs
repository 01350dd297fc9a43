using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RENLEZA;
using Xunit;
using SI = RENLEZA.SerialInterface;

/// <summary>
/// RENLEZA.SerialInterface over TCP against the stand-in IO-Link master of stubs/.
/// </summary>
public class SerialInterfaceTests : IDisposable
{
    /// <summary>
    /// The master has eight ports, matching the port count passed to Connect.
    /// </summary>
    static readonly IoLinkMaster Master = new IoLinkMaster(8);
    /// <summary>
    /// Static initialisation starts the master before any test runs, and port 0 lets the system
    /// pick a free port.
    /// </summary>
    static readonly int MasterPort = StartMaster();

    static int StartMaster()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // The thread is a background thread, so the test process can end while Serve still blocks
        // on the listener.
        new Thread(() => Master.Serve(listener)) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    readonly ConcurrentQueue<Tuple<ushort, byte[]>> status = new ConcurrentQueue<Tuple<ushort, byte[]>>();
    readonly ConcurrentQueue<Tuple<ushort, byte[]>> pdIn = new ConcurrentQueue<Tuple<ushort, byte[]>>();
    readonly ConcurrentQueue<Tuple<ushort, SI.E_ISDUANSWER_t, byte, byte, byte[]>> isdu = new ConcurrentQueue<Tuple<ushort, SI.E_ISDUANSWER_t, byte, byte, byte[]>>();
    readonly ConcurrentQueue<byte[]> events = new ConcurrentQueue<byte[]>();
    readonly ConcurrentQueue<byte> phyNumbers = new ConcurrentQueue<byte>();
    readonly ConcurrentQueue<Tuple<byte, ushort>> phyEvents = new ConcurrentQueue<Tuple<byte, ushort>>();
    readonly ConcurrentQueue<byte> errors = new ConcurrentQueue<byte>();
    bool started;

    /// <summary>
    /// xUnit creates a new instance for each test, so Init is called again with this instance's
    /// queues.
    /// </summary>
    public SerialInterfaceTests()
    {
        // The event callback packs its arguments into one array: port, qualifier, type, instance,
        // mode, the high and then the low byte of code, and count.
        SI.Init(() => { }, () => { },
            (port, s) => status.Enqueue(Tuple.Create(port, s)),
            (port, length, data) => pdIn.Enqueue(Tuple.Create(port, data)),
            (port, answer, code, additional, data) => isdu.Enqueue(Tuple.Create(port, answer, code, additional, data)),
            (port, qualifier, type, instance, mode, code, count) => events.Enqueue(new byte[] { port, qualifier, type, instance, mode, (byte)(code >> 8), (byte)code, count }),
            (id, data) => errors.Enqueue(id),
            number => phyNumbers.Enqueue(number),
            (diag, word) => phyEvents.Enqueue(Tuple.Create(diag, word)));
    }

    /// <summary>
    /// InitComPort, Connect and Start run in this order, and started tells Dispose whether Stop is
    /// still needed.
    /// </summary>
    void Open()
    {
        Assert.True(SI.InitComPort("TCP/IP", "127.0.0.1", MasterPort.ToString()));
        Assert.True(SI.Connect(8, "Stand-in master"));
        Assert.True(SI.Start());
        started = true;
    }

    public void Dispose()
    {
        if (started) SI.Stop();
        SI.Disconnect();
        // The receive thread ends once it sees the socket closed; the next test opens a new one.
        Thread.Sleep(300);
    }

    /// <summary>
    /// WaitFor polls up to 100 times at 50 ms intervals, about five seconds, then asserts once more
    /// so that a timeout fails the test.
    /// </summary>
    static void WaitFor(Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
        Assert.True(condition());
    }

    /// <summary>
    /// The process data lengths are set first, then the full port configuration, which takes the
    /// same lengths again.
    /// </summary>
    static void ConfigurePort(ushort port, SI.E_OPERATINGMODE_t mode, ushort pdInLength, ushort pdOutLength)
    {
        SI.SetPDLength(port, pdInLength, pdOutLength);
        SI.SetCnfPar(port, mode, SI.E_PORTCYCLE_t.FIXEDVALUE, SI.E_INSPECTIONLEVEL_t.TYPECOMP,
            SI.E_DSACTIVATIONSTATE_t.DSENABLED, SI.E_DSENABLE_t.ENABLE, SI.E_DSENABLE_t.DISABLE,
            5000, 0x0123, 0x0A0B0C, "SN" + port, pdInLength, pdOutLength);
    }

    [Fact]
    public void ConnectFillsTheMasterInfoAndChecksThePortCount()
    {
        Assert.True(SI.InitComPort("TCP/IP", "127.0.0.1", MasterPort.ToString()));
        Assert.True(SI.Connect(8, "Stand-in master"));
        Assert.False(SI.MasterInfo.wrongmaster);
        Assert.Equal(8, SI.MasterInfo.numOfPorts);
        Assert.Equal("Stand-in vendor", SI.MasterInfo.vendor);
        Assert.Equal("Stand-in master", SI.MasterInfo.productName);
        Assert.Equal("SIM-8", SI.MasterInfo.productID);
        Assert.Equal("MS0001", SI.MasterInfo.serialNumber);
        Assert.Equal("1.2.3", SI.MasterInfo.SWRev);
        Assert.Equal("A", SI.MasterInfo.HWRev);
        Assert.Equal("IO-Link master stand-in", SI.MasterInfo.Description);
        Assert.Equal((SI.E_OPERATINGMODE_t)Master.Ports[7].Mode, SI.OperatingModes[7]);

        // The master has 8 ports, so expecting 4 makes Connect fail and sets wrongmaster.
        Assert.False(SI.Connect(4, "Stand-in master"));
        Assert.True(SI.MasterInfo.wrongmaster);
        SI.Disconnect();

        // A listener is opened and closed to obtain a port with nothing listening on it.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int unused = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        Assert.False(SI.InitComPort("TCP/IP", "127.0.0.1", unused.ToString()));
        // The error callback fired only once, with the cannot-connect id; the wrong port count
        // added no error.
        Assert.Equal(new[] { (byte)SI.E_ERRORID_t.E_ERRORID_CANTCONNECTTOTHEMASTER }, errors.ToArray());
    }

    [Fact]
    public void CyclicOperationCarriesStatusAndProcessData()
    {
        Open();
        // A status for port 7 shows that the cyclic loop has reached the last port.
        WaitFor(() => status.Any(s => s.Item1 == 7));
        Master.Ports[1].PdIn = new byte[] { 0x12, 0x34 };
        ConfigurePort(1, SI.E_OPERATINGMODE_t.SCANMODE, 2, 3);
        SI.SetPDOut(1, new byte[] { 1, 2, 3 });
        SI.SetPDOutValid(1);
        // The master records PdOutValid once SetPDOutValid has been sent.
        WaitFor(() => Master.Ports[1].PdOutValid);
        Assert.Equal(new byte[] { 1, 2, 3 }, Master.Ports[1].PdOut);
        Assert.Equal(new byte[] { 1, 2, 3 }, SI.GetPDOut(1));
        WaitFor(() => pdIn.Any(p => p.Item1 == 1 && p.Item2.SequenceEqual(new byte[] { 0x12, 0x34 })));
        // The second status byte carries the operating mode set by ConfigurePort.
        WaitFor(() => status.Any(s => s.Item1 == 1 && s.Item2[0] == 0xE0 && s.Item2[1] == (byte)SI.E_OPERATINGMODE_t.SCANMODE));

        SI.SetPDOutInvalid(1);
        WaitFor(() => !Master.Ports[1].PdOutValid);
        SI.Stop();
        started = false;
        // After Stop no further requests reach the master, so its received count stays the same
        // over half a second.
        int received = Master.Received.Count;
        Thread.Sleep(500);
        Assert.Equal(received, Master.Received.Count);
        Assert.False(SI.IsOperating);
    }

    [Fact]
    public void PortConfigurationComesBackAndPortsSwitch()
    {
        Open();
        ConfigurePort(2, SI.E_OPERATINGMODE_t.DO, 1, 1);
        WaitFor(() => Master.Ports[2].Mode == (byte)SI.E_OPERATINGMODE_t.DO);
        // Bytes 16 to 31 hold the serial number right-aligned and padded with '0' to 16
        // characters; the extra leading "0" only lines up the expected text.
        Assert.Equal("00000000000000SN2", "0" + System.Text.Encoding.ASCII.GetString(Master.Ports[2].Config, 16, 16));
        // Byte 3 holds 50, the same cycle time that GetCompleteInfo reports later.
        Assert.Equal(50, Master.Ports[2].Config[3]);

        SI.SetOperatingMode(2, SI.E_OPERATINGMODE_t.INACTIVE);
        // GetCnfPar reads back the mode the master holds, DO, in place of the INACTIVE set
        // locally.
        Assert.True(SI.GetCnfPar(2));
        WaitFor(() => SI.OperatingModes[2] == SI.E_OPERATINGMODE_t.DO);

        // The stored configuration is sent again unchanged.
        var before = (byte[])Master.Ports[2].Config.Clone();
        // The master's copy is spoiled so that the resend becomes visible.
        Master.Ports[2].Config[0] = 0;
        Assert.True(SI.SetCnfPar(2));
        WaitFor(() => Master.Ports[2].Mode == (byte)SI.E_OPERATINGMODE_t.DO);
        Assert.Equal(before, Master.Ports[2].Config);

        Assert.True(SI.SwitchOFFPort(2));
        WaitFor(() => !Master.Ports[2].On);
        // Bit 0x80 of the first status byte clears once the port is off.
        WaitFor(() => status.Any(s => s.Item1 == 2 && (s.Item2[0] & 0x80) == 0));
        Assert.True(SI.SwitchONPort(2));
        WaitFor(() => Master.Ports[2].On);
    }

    [Fact]
    public void IsduWriteThenReadAndAnUnknownIndex()
    {
        Open();
        // Each request is followed by ReadISDUAnswer, which fetches its answer into the ISDU
        // callback.
        Assert.True(SI.RequestISDU(3, SI.E_ISDUDIRECTION_t.WRITE, 0x0140, 1, new byte[] { 9, 8, 7 }));
        Assert.True(SI.ReadISDUAnswer(3));
        Assert.True(SI.RequestISDU(3, SI.E_ISDUDIRECTION_t.READ, 0x0140, 1, null));
        Assert.True(SI.ReadISDUAnswer(3));
        Assert.True(SI.RequestISDU(3, SI.E_ISDUDIRECTION_t.READ, 0x0141, 0, null));
        Assert.True(SI.ReadISDUAnswer(3));
        WaitFor(() => isdu.Count == 3);
        var answers = isdu.ToArray();
        Assert.Equal(SI.E_ISDUANSWER_t.WRTIEPOSITIVE, answers[0].Item2);
        Assert.Equal(SI.E_ISDUANSWER_t.READPOSITIVE, answers[1].Item2);
        Assert.Equal(new byte[] { 9, 8, 7 }, answers[1].Item5);
        // The unknown index 0x0141 gets a negative answer with error code 0x80, additional code
        // 0x11 and no data.
        Assert.Equal(SI.E_ISDUANSWER_t.READNEGATIVE, answers[2].Item2);
        Assert.Equal(0x80, answers[2].Item3);
        Assert.Equal(0x11, answers[2].Item4);
        Assert.Null(answers[2].Item5);
        Assert.All(answers, a => Assert.Equal(3, a.Item1));
    }

    [Fact]
    public void EventsAreReadAndAcknowledged()
    {
        // Two events are queued before connecting, and the master keeps each one until it is
        // acknowledged.
        Master.Ports[4].Events.Add(new byte[] { 1, 2, 3, 0xE4, 0x18, 0x05 });
        Master.Ports[4].Events.Add(new byte[] { 1, 2, 3, 0xE4, 0x18, 0x06 });
        Master.PhyEvents.Enqueue(0x1234);
        Open();
        WaitFor(() => phyNumbers.Contains((byte)1));
        SI.ReadEvent(4);
        WaitFor(() => events.Count == 1);
        // The fourth byte of the master's record comes out as the qualifier, and the last byte
        // counts the events still queued: 2 here, then 1 below.
        Assert.Equal(new byte[] { 4, 0xE4, 1, 2, 3, 0x18, 0x05, 2 }, events.Single());
        SI.AcknowledgeEvent(4);
        WaitFor(() => Master.Ports[4].Events.Count == 1);
        SI.ReadEvent(4);
        WaitFor(() => events.Count == 2);
        Assert.Equal(new byte[] { 4, 0xE4, 1, 2, 3, 0x18, 0x06, 1 }, events.Last());
        SI.AcknowledgeEvent(4);
        WaitFor(() => Master.Ports[4].Events.Count == 0);
        // No event left: the answer carries an error and no callback follows.
        SI.ReadEvent(4);
        // The test waits longer than an answer takes, then checks that no third callback came.
        Thread.Sleep(600);
        Assert.Equal(2, events.Count);

        SI.ReadMasterPHYEvent();
        WaitFor(() => phyEvents.Count == 1);
        // The PHY event comes back with diag 0 and the queued word 0x1234.
        Assert.Equal(Tuple.Create((byte)0, (ushort)0x1234), phyEvents.Single());
    }

    [Fact]
    public void IpSettingsComeBackAsSet()
    {
        Open();
        bool fixIp = false;
        var ip = new byte[4];
        Assert.True(SI.GetIPSettings(ref fixIp, ref ip));
        Assert.False(fixIp);
        Assert.True(SI.SetIPSettings(true, new byte[] { 127, 0, 0, 2 }));
        Assert.True(SI.GetIPSettings(ref fixIp, ref ip));
        Assert.True(fixIp);
        Assert.Equal(new byte[] { 127, 0, 0, 2 }, ip);
        // The master is shared, so its IP settings are restored for later tests.
        Master.FixIp = false;
        Master.Ip = new byte[] { 127, 0, 0, 1 };
    }

    [Fact]
    public void CompleteInfoGivesThePortsDevice()
    {
        Open();
        ConfigurePort(5, SI.E_OPERATINGMODE_t.SCANMODE, 4, 2);
        WaitFor(() => Master.Ports[5].Mode == (byte)SI.E_OPERATINGMODE_t.SCANMODE);
        var info = new SI.CompleteDeviveInfo_t();
        Assert.True(SI.GetCompleteInfo(5, ref info));
        Assert.Equal(Master.Ports[5].VendorId, info.vendorID);
        Assert.Equal(Master.Ports[5].DeviceId, info.deviceID);
        Assert.Equal(Master.Ports[5].FunctionId, info.functionID);
        Assert.Equal(50, info.cycleTime);
        Assert.Equal(4, info.processDataIn);
        Assert.Equal(2, info.processDataOut);
        Assert.Equal("DEV0000000000001", info.serialNumber);
        Assert.Equal("ME17-IOL", info.productID);
        Assert.Equal("Stand-in", info.vendorName);
        Assert.Equal("Stand-in device", info.productName);
        Assert.Equal("Stand-in master", SI.MasterInfo.productName);
        // Port 9 is beyond the eight ports and is refused.
        Assert.False(SI.GetCompleteInfo(9, ref info));

        // A request after Stop leaves the loop stopped, so Connect and Start run it again.
        SI.Stop();
        // The request still succeeds after Stop, but it does not restart the loop.
        Assert.True(SI.GetCompleteInfo(5, ref info));
        Assert.False(SI.IsOperating);
        Assert.True(SI.Connect(8, "Stand-in master"));
        Assert.True(SI.Start());
    }

    [Fact]
    public void MasterAndDeviceFirmwareUpgrade()
    {
        Open();
        var image = Enumerable.Range(0, 300).Select(i => (byte)(i * 7)).ToArray();
        // The checksum is the XOR of all bytes, which is the form CheckFlashWrite accepts.
        byte crc = image.Aggregate((byte)0, (x, b) => (byte)(x ^ b));
        Assert.True(SI.SetFirmwareupgrademode(1));
        Assert.True(SI.WriteFlash(0, image.Take(200).ToArray(), 200));
        // With only 200 of the 300 bytes written, the check fails.
        Assert.False(SI.CheckFlashWrite(300, crc));
        Assert.True(SI.WriteFlash(200, image.Skip(200).ToArray(), 100));
        // A wrong checksum fails even with all bytes written.
        Assert.False(SI.CheckFlashWrite(300, (byte)(crc ^ 1)));
        Assert.True(SI.CheckFlashWrite(300, crc));
        Assert.Equal(image, Master.Flash.Values.ToArray());

        byte revision = 0;
        Assert.True(SI.SetDeviceFirmwareupgrademode(ref revision));
        Assert.Equal(Master.DeviceFirmwareRevision, revision);
        // Each call writes one 128-byte page, so the second call starts at byte 128 of the image.
        Assert.True(SI.WriteDeviceFirmwareFlashPage(image, 128));
        Assert.True(SI.WriteDeviceFirmwareFlashPage(image.Skip(128).ToArray(), 128));
        Assert.True(SI.ClearDeviceFirmwareupgrademode());
        Assert.Equal(image.Take(128), Master.DeviceFirmwarePages[0]);
        // Leaving device upgrade mode raises the master's device firmware revision by one.
        Assert.Equal(revision + 1, Master.DeviceFirmwareRevision);
        // Once upgrade mode has been left, a further page write and a second clear are both
        // refused.
        Assert.False(SI.WriteDeviceFirmwareFlashPage(image, 16));
        Assert.False(SI.ClearDeviceFirmwareupgrademode());

        // The loop stays paused for the restart, and runs again afterwards.
        int restarts = Master.Restarts;
        Assert.True(SI.Restart());
        Assert.Equal(restarts + 1, Master.Restarts);
        // Restart also ends the master's upgrade mode.
        Assert.False(Master.UpgradeMode);
        SI.ClearFirmwareUpdateMode(true);
        Assert.True(SI.IsOperating);
    }

    [Fact]
    public void UcidIsReadAndALicenceKeyIsRefused()
    {
        Open();
        byte[] ucid = null;
        ushort usedKey = 0;
        uint remained = 0;
        Assert.True(SI.GetuCID(ref ucid, ref usedKey, ref remained));
        Assert.Equal(Master.UCID, ucid);
        Assert.Equal(7, usedKey);
        Assert.Equal(3600u, remained);
        Assert.False(SI.SetLicenceKey(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, 365));
        Assert.True(SI.IsOperating);
    }
}
