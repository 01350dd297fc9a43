/*
 * Talks to a master with up to eight ports over a serial port or a TCP/IP socket, using telegrams
 * with a fixed frame: byte 0 is an E_FNCID_t function, byte 1 is the total length, then the
 * payload, then an XOR checksum in the last byte. The call order is Init, then InitComPort, then
 * Connect, then Start. Connect reads the master's port count, info strings and per-port settings
 * synchronously. Start launches TelegramSendingThread, which on each pass sends either one queued
 * command or a STAT telegram and decodes the answer into the callbacks. Blocking requests pause
 * that thread, write directly, and poll the shared answer buffer until the receive handler marks
 * an answer complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Timers;
using System.Net.Sockets;
using System.Net;


namespace RENLEZA
{
    /// <summary>
    /// Every member is static, so the class holds a single connection state. Init must run before
    /// any other member because it creates the port object, the buffers and the per-port arrays
    /// that everything else uses.
    /// </summary>
    public class SerialInterface
    {
        #region Constants, Enums and definitions
        /// <summary>
        /// Sizes the per-port arrays and PD settings lists. Port indexes throughout are 0 to 7, and
        /// the per-port switch statements and flag fields cover exactly these eight.
        /// </summary>
        private const int MAXNUMBEROFPORTS = 8;
        /// <summary>
        /// The cyclic thread compares its miss counter against this before each send. Seven
        /// consecutive missing or bad answers therefore trigger the lost-connection callback on the
        /// following pass.
        /// </summary>
        private const int MAXLOSTTELEGRAMS = 6;
        #endregion Constants


        #region Variables
        /// <summary>
        /// Created by Init and configured by InitComPort. Its DataReceived handler appends incoming
        /// bytes to the shared answer buffer.
        /// </summary>
        private static SerialPort _serialPort;
        /// <summary>
        /// Holds the outgoing command queue and the incoming answer bytes. It is created by Init,
        /// so every method that builds or sends a telegram needs Init first.
        /// </summary>
        private static CommBuffer_t _commBuffer;
        /// <summary>
        /// Gates the cyclic thread's loop. Pause clears it; Start and Continue set it again.
        /// </summary>
        private static bool _isOperating = false;
        /// <summary>
        /// Filled by Connect. Its numOfPorts sizes both the STAT telegram and the decoding of STAT
        /// answers.
        /// </summary>
        private static MasterInfo_t _masterInfo;
        /// <summary>
        /// Holds one-shot command bits for the STAT telegram. The cyclic thread clears them right
        /// after each STAT is built, so a bit set by SetPDOutValid or AcknowledgeEvent is sent at
        /// most once.
        /// </summary>
        private static StatusFlags_t _statusFlags;
        private static System.Timers.Timer _statusTimer;
        /// <summary>
        /// Packs the per-port PD lengths into one in-stream and one out-stream. STAT telegrams
        /// carry the out-stream, and STAT answers are sliced using the in-stream positions.
        /// </summary>
        private static PDStreams_t _pdstreams;
        /// <summary>
        /// Mirrors each port's operating mode, indexed 0 to 7. It is filled from GETCNFPAR answers
        /// and by SetOperatingMode.
        /// </summary>
        private static E_OPERATINGMODE_t[] _operatingmodes = new E_OPERATINGMODE_t[MAXNUMBEROFPORTS];
        private static CheckISDUAnswer_t _checkISDUAnswer;
        private static ReadISDUAnswer_t _readISDUAnswer;
        /// <summary>
        /// Set by the full SetCnfPar and cleared when that port's SETCNFPAR answer arrives. While
        /// it is set, that answer raises the port's operate and start bits for the next STAT
        /// telegram.
        /// </summary>
        private static bool[] _switchPort;

        /// <summary>
        /// Replaced by InitComPort when the TCP/IP transport is chosen, together with IPport.
        /// </summary>
        private static System.Net.IPAddress IPaddress = System.Net.IPAddress.Parse("192.168.0.1");
        private static int IPport = 7;
        /// <summary>
        /// Used only after a TCP/IP InitComPort. isTCPIP makes every send path choose this socket
        /// over the serial port.
        /// </summary>
        private static Socket _Socket = null;
        private static bool isTCPIP = false;
        /// <summary>
        /// Selects the SPI helper branch in the send routines; Disconnect resets it.
        /// </summary>
        private static bool _isAardvark = false;

        /// <summary>
        /// Runs TelegramSendingThread. Start and Continue replace it with a new thread; Stop and
        /// Pause join it.
        /// </summary>
        private static Thread _backgroundWorkerTelegramSending = null;
        /// <summary>
        /// Runs backgroundWorkerTCPRX, which feeds socket data into the answer buffer while the
        /// socket stays connected.
        /// </summary>
        private static Thread _backgroundWorkerTCPRX = null;

        /// <summary>
        /// Cleared by Stop, by a failed send on the cyclic thread, or by the lost-connection check.
        /// While it is false, Continue will not restart the loop; only Start sets it again.
        /// </summary>
        private static bool _telegramSending = false;
        /// <summary>
        /// Counts consecutive passes without a valid answer. It resets to 0 when the thread starts
        /// and on each answer that passes crcCheck.
        /// </summary>
        private static int _missedTelegrams = 0;
        /// <summary>
        /// When true, RequestISDU accepts only calls that pass getinfo as true.
        /// </summary>
        private static bool _getinfo = false;
        /// <summary>
        /// Updated from GETIPINFO answers handled on the cyclic thread, together with _ipaddress.
        /// RequestIPInfo instead returns its values to its caller.
        /// </summary>
        private static bool _fixip = false;
        private static byte[] _ipaddress = new byte[4];
        /// <summary>
        /// Last known configuration of each port. It is written by the full SetCnfPar and by
        /// readPortStatus, and resent by the parameterless SetCnfPar.
        /// </summary>
        private static PortSettings[] _portSetting;
        #endregion


        #region Delegates
        /// <summary>
        /// Invoked on the cyclic thread before each valid answer is decoded.
        /// </summary>
        private static Action _telegramReceivedCallback;
        /// <summary>
        /// Invoked when a serial write throws, or when too many answers in a row are missing or
        /// fail the checksum.
        /// </summary>
        private static Action _connectionLostCallback;
        /// <summary>
        /// Receives an E_ERRORID_t code cast to byte and a null payload from InitComPort.
        /// </summary>
        private static Action<byte, byte[]> _errorCallback;
        /// <summary>
        /// Receives the port index and that port's two status bytes from each STAT answer.
        /// </summary>
        private static Action<ushort, byte[]> _statusCallback;
        /// <summary>
        /// Receives the port index, that port's PD-in length and its slice of the STAT answer.
        /// </summary>
        private static Action<ushort, ushort, byte[]> _pdinCallback;
        /// <summary>
        /// Receives the port, the answer kind, the error code, the additional error code and the
        /// data from every ISDURDA answer. The data is null for negative answers.
        /// </summary>
        private static Action<ushort, E_ISDUANSWER_t, byte, byte, byte[]> _isduReadAnswerCallback;
        /// <summary>
        /// Receives port, event qualifier, error type, instance, mode code, event code and event
        /// count, in that order, from RDEVENT answers.
        /// </summary>
        private static Action<byte, byte, byte, byte, byte, ushort, byte> _eventReadCallback;
        /// <summary>
        /// Optional. Receives the byte before the checksum of a STAT answer that is longer than the
        /// status and PD-in part.
        /// </summary>
        private static Action<byte> _masterPhyEventNumberCallback;
        /// <summary>
        /// Optional. Receives the diagnosis byte and word of a GETMASTERPHYEVENT answer whose valid
        /// byte is nonzero.
        /// </summary>
        private static Action<byte, ushort> _masterPHYEventReadCallback;
        #endregion Delegates


        #region Properties
        /// <summary>
        /// Returns the live object that Connect fills, not a copy. Changes made through it are seen
        /// by this class, and later updates are seen by the caller.
        /// </summary>
        public static MasterInfo_t MasterInfo
        {
            get { return _masterInfo; }
        }


        /// <summary>
        /// True between Start and Stop, except while a blocking request has paused the loop.
        /// </summary>
        public static bool IsOperating
        {
            get { return _isOperating; }
        }

        /// <summary>
        /// Returns the internal array itself. Writing an element changes the stored mode just as
        /// SetOperatingMode does.
        /// </summary>
        public static E_OPERATINGMODE_t[] OperatingModes
        {
            get { return _operatingmodes; }
        }

        /// <summary>
        /// Reports the flag that restricts RequestISDU to getinfo calls.
        /// </summary>
        public static bool GetInfo
        {
            get { return _getinfo; }
        }
        #endregion


        #region Public methods
        /// <summary>
        /// Creates all shared state and stores the callbacks. It must run before InitComPort,
        /// Connect or any telegram method, and calling it again drops queued commands and stored
        /// port settings. The two PHY callbacks may be null and are checked before use; the others
        /// are invoked without null checks.
        /// </summary>
        public static void Init( Action telegramreceivedcallback,
                          Action connectionlostcallback,
                          Action<ushort, byte[]> statuscallback,
                          Action<ushort, ushort, byte[]> pdincallback,
                          Action<ushort, E_ISDUANSWER_t, byte, byte, byte[]> isdureadanswercallback,
                          Action<byte, byte, byte, byte, byte, ushort, byte> eventreadcallback,
                          Action<byte, byte[]> errorcallback,
                          Action<byte> masterPHYEventNumberCallback = null,
                          Action<byte, ushort> masterPHYEventReadCallback = null )
        {
            _serialPort = new SerialPort();
            _commBuffer = new CommBuffer_t();
            _masterInfo = new MasterInfo_t();
            _statusFlags = new StatusFlags_t();
            _statusTimer = new System.Timers.Timer();
            _pdstreams = new PDStreams_t();
            _checkISDUAnswer = new CheckISDUAnswer_t();
            _readISDUAnswer = new ReadISDUAnswer_t();

            // The callbacks are invoked from the cyclic thread and from serialPortWrite, not from
            // the thread that called Init.
            _telegramReceivedCallback = telegramreceivedcallback;
            _statusCallback = statuscallback;
            _pdinCallback = pdincallback;
            _isduReadAnswerCallback = isdureadanswercallback;
            _eventReadCallback = eventreadcallback;
            _connectionLostCallback = connectionlostcallback;
            _errorCallback = errorcallback;
            _masterPhyEventNumberCallback = masterPHYEventNumberCallback;
            _masterPHYEventReadCallback = masterPHYEventReadCallback;

            // Both arrays are sized for eight ports, whatever count the master later reports.
            _switchPort = new bool[MAXNUMBEROFPORTS];
            _portSetting = new PortSettings[MAXNUMBEROFPORTS];
            // Each PortSettings starts with its constructor defaults, so the parameterless
            // SetCnfPar can run before any configuration has been stored.
            for ( int i = 0; i < MAXNUMBEROFPORTS; i++ )
            {
                _portSetting[i] = new PortSettings();
            }
        }

        /// <summary>
        /// Writes the whole telegram array to the serial port. It returns false without writing
        /// when the port is missing or closed. A write exception closes the transport and reports a
        /// lost connection, so callers only need to check the result.
        /// </summary>
        private static bool serialPortWrite( byte[] telegram, int startBit, int telegramLength )
        {
            if ( (_serialPort == null) || (!_serialPort.IsOpen) )
            {
                return false;
            }
            else
            {
                try
                {
                    _serialPort.Write( telegram, 0, telegram.Length );
                    return true;
                }
                catch
                {
                    // Disconnect runs before the callback, so the handler already sees the
                    // transport closed.
                    Disconnect();
                    _connectionLostCallback.Invoke();
                    return false;
                }
            }
        }

        /// <summary>
        /// Opens the transport named by portname and returns whether it is usable. For TCP/IP it
        /// connects a socket and starts the receive thread. For a serial name it configures and
        /// opens the port. Errors in socket setup return false quietly, while a failed connect or a
        /// serial failure also reports through the error callback.
        /// </summary>
        public static bool InitComPort( string portname, string ipaddress , string port, int aardvarkPort = -1)
        {
            // TCP/IP and the other special name both select a non-serial transport. Only TCP/IP is
            // opened here; the other name reports that the master cannot be reached.
            if ( ( portname == "TCP/IP" ) || (portname == "Aardvark") )
            {
                if ( portname == "TCP/IP" )
                {
                    try
                    {
                        // A malformed address or port number throws and lands in the catch below,
                        // which returns false without calling the error callback.
                        IPaddress = IPAddress.Parse( ipaddress );
                        IPport = Convert.ToInt32( port );
                        _Socket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
                        // The largest telegram is 255 bytes, since its length byte holds the
                        // total. Sends block for at most 300 ms.
                        _Socket.SendBufferSize = 255;
                        _Socket.SendTimeout = 300;
                        // Waits up to 2 s for the connection attempt, then reads the outcome from
                        // Connected rather than calling EndConnect.
                        _Socket.BeginConnect( IPaddress, IPport, null, null ).AsyncWaitHandle.WaitOne( 2000, true );
                        if ( _Socket.Connected )
                        {
                            // The receive thread polls until the socket disconnects and hands each
                            // chunk to dataReceivedTCP.
                            _backgroundWorkerTCPRX = new Thread( backgroundWorkerTCPRX );
                            _backgroundWorkerTCPRX.Start();
                            // Set only after the thread starts, so sends switch to the socket only
                            // once reception is running.
                            isTCPIP = true;
                            return true;
                        }
                        else
                        {
                            // A failed connect closes the socket before reporting, so a later
                            // InitComPort starts with a fresh socket.
                            _Socket.Close();
                            _errorCallback.Invoke( (byte)E_ERRORID_t.E_ERRORID_CANTCONNECTTOTHEMASTER, null );
                            return false;
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    _errorCallback.Invoke( (byte)E_ERRORID_t.E_ERRORID_CANTCONNECTTOTHEMASTER, null );
                    return false;
                }
            }
            else
            {
                try
                {
                    // Closing first lets PortName change on a port that is already open, because
                    // SerialPort refuses a new name while open.
                    if ( _serialPort.IsOpen )
                    {
                        _serialPort.Close();
                    }

                    _serialPort.PortName = portname;
                    // Configures 115200 baud, 8 data bits, no parity, one stop bit and no
                    // handshake. Timeouts are infinite, and the threshold of one byte makes
                    // DataReceived fire as soon as anything arrives.
                    _serialPort.BaudRate = 115200;
                    _serialPort.DataBits = 8;
                    _serialPort.Handshake = Handshake.None;
                    _serialPort.Parity = Parity.None;
                    _serialPort.ReadBufferSize = 4096;
                    _serialPort.ReadTimeout = -1;
                    _serialPort.ReceivedBytesThreshold = 1;
                    _serialPort.StopBits = StopBits.One;
                    _serialPort.WriteBufferSize = 2048;
                    _serialPort.WriteTimeout = -1;
                    // Removing the handler before adding it keeps exactly one handler when
                    // InitComPort is called again.
                    _serialPort.DataReceived -= dataReceived;
                    _serialPort.DataReceived += dataReceived;

                    // allocate memory for take over the received incoming bytes from the serial master
                    _commBuffer.telegramBuffer = new List<byte>();

                    // Open comes last, so a bad setting above throws before the port is in use.
                    // Every failure in this branch reports E_ERRORID_CANTOPENSERIALPORT.
                    _serialPort.Open();
                    // Clearing the flag makes all send paths use the serial port again after an
                    // earlier TCP/IP session.
                    isTCPIP = false;
                    return true;
                }
                catch
                {
                    _errorCallback.Invoke( (byte)E_ERRORID_t.E_ERRORID_CANTOPENSERIALPORT, null );
                    return false;
                }
            }
        }

        /// <summary>
        /// Queries the master synchronously before Start: the port count, seven info strings and
        /// each port's configuration. Any failed exchange returns false at once and leaves later
        /// fields as they were. It returns true only when the reported port count equals
        /// numofports; otherwise it sets wrongmaster, though the info and settings have already
        /// been read by then.
        /// </summary>
        public static bool Connect( int numofports, string mastername )
        {
            ushort count = 0;
            string sTemp = "";

            // Reset so that a mismatch from an earlier attempt is not reported for this one.
            _masterInfo.wrongmaster = false;
            // This runs before Start, so the sending thread is not competing for the answer
            // buffer.
            if ( SendGetPortNumber( ref count ) == false )
            {
                return false;
            }
            else
            {
                // From here on, numOfPorts sizes the STAT telegram and the decoding of STAT
                // answers.
                _masterInfo.numOfPorts = count;
            }
            if ( SendGetInfo( E_INFO_t.E_INFO_VENDOR, ref sTemp ) == false )
            {
                return false;
            }
            else
            {
                // SendGetInfo's string ends with the byte at which its scan stopped, normally the
                // zero terminator, so dropping the last character removes it. For example, answer
                // text A, B, 0 gives a three-character string and the vendor AB. An empty string
                // is kept as is.
                _masterInfo.vendor = (sTemp.Length > 0) ? sTemp.Substring( 0, sTemp.Length - 1 ) : sTemp.Substring( 0, sTemp.Length );
            }
            if ( SendGetInfo( E_INFO_t.E_INFO_PRDNAME, ref sTemp ) == false )
            {
                return false;
            }
            else
            {
                _masterInfo.productName = (sTemp.Length > 0) ? sTemp.Substring( 0, sTemp.Length - 1 ) : sTemp.Substring( 0, sTemp.Length );
            }
            if ( SendGetInfo( E_INFO_t.E_INFO_PRDID, ref sTemp ) == false )
            {
                return false;
            }
            else
            {
                _masterInfo.productID = (sTemp.Length > 0) ? sTemp.Substring( 0, sTemp.Length - 1 ) : sTemp.Substring( 0, sTemp.Length );
            }
            if ( SendGetInfo( E_INFO_t.E_INFO_SRNNUMB, ref sTemp ) == false )
            {
                return false;
            }
            else
            {
                _masterInfo.serialNumber = (sTemp.Length > 0) ? sTemp.Substring( 0, sTemp.Length - 1 ) : sTemp.Substring( 0, sTemp.Length );
            }
            if ( SendGetInfo( E_INFO_t.E_INFO_HWREV, ref sTemp ) == false )
            {
                return false;
            }
            else
            {
                _masterInfo.HWRev = (sTemp.Length > 0) ? sTemp.Substring( 0, sTemp.Length - 1 ) : sTemp.Substring( 0, sTemp.Length );
            }
            if ( SendGetInfo( E_INFO_t.E_INFO_SWREV, ref sTemp ) == false )
            {
                return false;
            }
            else
            {
                _masterInfo.SWRev = (sTemp.Length > 0) ? sTemp.Substring( 0, sTemp.Length - 1 ) : sTemp.Substring( 0, sTemp.Length );
            }
            if ( SendGetInfo( E_INFO_t.E_INFO_DESC, ref sTemp ) == false )
            {
                return false;
            }
            else
            {
                _masterInfo.Description = (sTemp.Length > 0) ? sTemp.Substring( 0, sTemp.Length - 1 ) : sTemp.Substring( 0, sTemp.Length );
            }

            // Reads numofports configurations, not the count the master reported. Each answer is
            // stored under the port index it carries, with 30 ms between requests.
            for ( ushort port = 0; port < numofports; port++ )
            {
                if ( SendGetPortStatus( port ) == false )
                {
                    return false;
                }
                Thread.Sleep( 30 );
            }

            // count holds the port number from GETPDI; the settings read above stay stored even
            // when it differs.
            if ( count == numofports )
            {
                return true;
            }
            else
            {
                _masterInfo.wrongmaster = true;
                return false;
            }
        }

        /// <summary>
        /// Closes whichever transport the flags select: TCP/IP first, then the _isAardvark flag,
        /// otherwise the serial port. It does not stop the cyclic thread, and it returns false if
        /// closing throws.
        /// </summary>
        public static bool Disconnect()
        {
            try
            {
                if ( isTCPIP )
                {
                    isTCPIP = false;
                    // isTCPIP is cleared before Close, so even if Close throws, later sends take
                    // the serial branch.
                    _Socket.Close();
                }
                else
                    if ( _isAardvark )
                    {
                        _isAardvark = false;
                    }
                    else
                    {
                        _serialPort.Close();
                    }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Starts the cyclic thread only if it is not already running, and returns false otherwise.
        /// Clearing the flags first means the first STAT telegram carries no commands left over
        /// from before.
        /// </summary>
        public static bool Start()
        {
            if ( _isOperating == false )
            {
                _isOperating = true;

                _statusFlags.Clear();

                // Setting this also allows Continue to restart the loop again after Stop has
                // cleared it.
                _telegramSending = true;
                _backgroundWorkerTelegramSending = new Thread( TelegramSendingThread );
                _backgroundWorkerTelegramSending.Start();

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clears both flags, so neither the running loop nor a later Continue keeps the cyclic
        /// thread alive. The join waits at most 2 s for the current pass to end.
        /// </summary>
        public static void Stop()
        {
            _isOperating = false;

            _telegramSending = false;
            if ( _backgroundWorkerTelegramSending != null )
            {
                _backgroundWorkerTelegramSending.Join( 2000 );
            }
            // With the port count reset, Connect must run again before STAT telegrams and STAT
            // answers cover the ports.
            _masterInfo.numOfPorts = 0;
        }

        /// <summary>
        /// Lists the serial port names known to the system; these are the serial values InitComPort
        /// accepts as portname.
        /// </summary>
        public static string[] GetSerialPortNames()
        {
            return SerialPort.GetPortNames();
        }

        public static string[] GetAardvarkPortNames()
        {
            string[] strArr = new string[0];
            return strArr;
        }

        public static bool GetSPISupportion( int port )
        {
            return true;
        }

        /// <summary>
        /// Changes only the local mirror; no telegram is sent. port must be below 8 or the array
        /// access throws.
        /// </summary>
        public static void SetOperatingMode( ushort port, E_OPERATINGMODE_t opmode )
        {
            _operatingmodes[port] = opmode;
        }

        /// <summary>
        /// Returns the length last stored through SetPDLength for this port.
        /// </summary>
        public static ushort GetPDOutLength( ushort port )
        {
            return _pdstreams.GetPDOutLength( port );
        }

        /// <summary>
        /// Stores one port's lengths, recomputes the totals and the packed positions of every port,
        /// then queues SETPDI. For example, in-lengths 2, 0 and 3 for ports 0 to 2 give positions
        /// 0, 2 and 2, and an in-total of 5. Positions must be current before the next STAT answer
        /// is sliced, or PD-in data would go to the wrong port.
        /// </summary>
        public static void SetPDLength( ushort port, ushort lenin, ushort lenout )
        {
            _pdstreams.SetPDInlength( port, lenin );
            _pdstreams.SetPDOutlength( port, lenout );
            // Positions are recomputed for all ports because a change in one port's length shifts
            // every later port.
            _pdstreams.SetPDInPositions();
            _pdstreams.SetPDOutPositions();
            SetPDI( port, (ushort)_pdstreams.PDOutStreamLength, (ushort)_pdstreams.PDInStreamLength );
        }

        /// <summary>
        /// Returns a new array of the port's out-length copied from the out-stream; it has zero
        /// length when that length is 0.
        /// </summary>
        public static byte[] GetPDOut( ushort port )
        {
            return _pdstreams.GetPDOut( port );
        }

        /// <summary>
        /// Writes into the out-stream at the port's position, and the next STAT telegram carries
        /// it. Queued commands take priority, so STAT can be delayed while the queue is busy.
        /// </summary>
        public static void SetPDOut( ushort port, byte[] pdout )
        {
            _pdstreams.SetPDOut( port, pdout );
        }

        /// <summary>
        /// Raises the port's PD-out-valid bit for the next STAT telegram only, since the flags are
        /// cleared after each STAT is built. Ports above 7 fall through the switch and are ignored.
        /// </summary>
        public static void SetPDOutValid( ushort port )
        {
            switch ( port )
            {
                case 0:
                    _statusFlags.pdOutValidPort1 = true;
                    break;
                case 1:
                    _statusFlags.pdOutValidPort2 = true;
                    break;
                case 2:
                    _statusFlags.pdOutValidPort3 = true;
                    break;
                case 3:
                    _statusFlags.pdOutValidPort4 = true;
                    break;
                case 4:
                    _statusFlags.pdOutValidPort5 = true;
                    break;
                case 5:
                    _statusFlags.pdOutValidPort6 = true;
                    break;
                case 6:
                    _statusFlags.pdOutValidPort7 = true;
                    break;
                case 7:
                    _statusFlags.pdOutValidPort8 = true;
                    break;
            }
        }

        /// <summary>
        /// Raises the PD-out-invalid bit with the same one-shot behaviour; ports above 7 are
        /// ignored.
        /// </summary>
        public static void SetPDOutInvalid( ushort port )
        {
            switch ( port )
            {
                case 0:
                    _statusFlags.pdOutInvalidPort1 = true;
                    break;
                case 1:
                    _statusFlags.pdOutInvalidPort2 = true;
                    break;
                case 2:
                    _statusFlags.pdOutInvalidPort3 = true;
                    break;
                case 3:
                    _statusFlags.pdOutInvalidPort4 = true;
                    break;
                case 4:
                    _statusFlags.pdOutInvalidPort5 = true;
                    break;
                case 5:
                    _statusFlags.pdOutInvalidPort6 = true;
                    break;
                case 6:
                    _statusFlags.pdOutInvalidPort7 = true;
                    break;
                case 7:
                    _statusFlags.pdOutInvalidPort8 = true;
                    break;
            }
        }

        /// <summary>
        /// Queues a four-byte telegram: function, length 4, port and checksum. The cyclic thread
        /// sends it in place of a STAT on its next pass. It returns true at once because sending
        /// happens later.
        /// </summary>
        public static bool SwitchOFFPort( ushort port )
        {
            ushort telegramlength;
            byte[] telegram;

            telegramlength = 4;
            telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_SWITCHOFF;
            telegram[1] = (byte)telegramlength;
            telegram[2] = (byte)port;
            // The checksum slot is still 0 here, which addChecksumByte relies on.
            addChecksumByte( telegram, telegramlength );

            // The queue is locked because the cyclic thread removes entries concurrently.
            lock ( _commBuffer.commandBuffer ) _commBuffer.commandBuffer.Add( telegram );
            return true;
        }

        /// <summary>
        /// Same layout and queuing as SwitchOFFPort, with the switch-on function.
        /// </summary>
        public static bool SwitchONPort( ushort port )
        {
            ushort telegramlength;
            byte[] telegram;

            telegramlength = 4;
            telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_SWITCHON;
            telegram[1] = (byte)telegramlength;
            telegram[2] = (byte)port;
            addChecksumByte( telegram, telegramlength );

            lock ( _commBuffer.commandBuffer ) _commBuffer.commandBuffer.Add( telegram );
            return true;
        }


        /// <summary>
        /// Stores a port's full configuration, builds a SETCNFPAR telegram from it and queues it,
        /// then marks the port so that the answer starts it. It returns true at once; the master's
        /// answer is handled later on the cyclic thread.
        /// </summary>
        public static bool SetCnfPar( ushort port, E_OPERATINGMODE_t e_operatingmode, E_PORTCYCLE_t e_portcycle,
                                      E_INSPECTIONLEVEL_t e_inspectionlevel,
                                      E_DSACTIVATIONSTATE_t e_dsactivationstate,
                                      E_DSENABLE_t e_dsdownload, E_DSENABLE_t e_dsupload,
                                      uint cycletime, ushort vendorID, uint deviceID,
                                      string serialnumber, ushort pdinlength, ushort pdoutlength )
        {
            ushort telegramlength;
            byte[] telegram;

            // The settings are stored first so that the parameterless overload can resend them
            // unchanged.
            _portSetting[port].e_operatingmode = e_operatingmode;
            _portSetting[port].e_portcycle = e_portcycle;
            _portSetting[port].cycletime = cycletime;
            _portSetting[port].e_inspectionlevel = e_inspectionlevel;
            _portSetting[port].e_dsactivationstate = e_dsactivationstate;
            _portSetting[port].e_dsdownload = e_dsdownload;
            _portSetting[port].e_dsupload = e_dsupload;
            _portSetting[port].vendorID = vendorID;
            _portSetting[port].deviceID = deviceID;
            _portSetting[port].serialnumber = serialnumber;
            _portSetting[port].pdinlength = pdinlength;
            _portSetting[port].pdoutlength = pdoutlength;

            // 40 bytes: function, length, port, mode and cycle at 3 and 4, cycle time at 5 and 6,
            // PD bytes at 7 to 12, IDs at 13 to 18, serial number at 19 to 34, the four DS bytes
            // at 35 to 38, and the checksum at 39.
            telegramlength = (ushort)(16 + 8 + 16);
            telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_SETCNFPAR;
            telegram[1] = (byte)telegramlength;
            telegram[2] = (byte)port;
            telegram[3] = (byte)e_operatingmode;
            telegram[4] = (byte)e_portcycle;
            // Values above 132800 become 40000 and values below 400 become 400. Time divided by
            // 100 is then sent high byte first. For example, 1000 gives 10, sent as 0x00 0x0A;
            // 132800 gives 1328, sent as 0x05 0x30.
            uint time = cycletime;
            if ( time > 132800 )
            {
                time = 40000;
            }
            if ( time < 400 )
            {
                time = 400;
            }
            telegram[5] = (byte)((time / 100) >> 8 & 0xff);
            telegram[6] = (byte)((byte)(time / 100) & 0xff);

            // The PD bytes come from _pdstreams, not from the pdinlength and pdoutlength
            // arguments. SetPDLength must therefore have run for this port for its lengths and
            // positions to be sent.
            telegram[7] = (byte)_pdstreams.pdInsettings[port].length;
            telegram[8] = (byte)_pdstreams.pdInsettings[port].position;
            telegram[9] = (byte)_pdstreams.pdInsettings[port].srcoffset;
            telegram[10] = (byte)_pdstreams.pdOutsettings[port].length;
            telegram[11] = (byte)_pdstreams.pdOutsettings[port].position;
            telegram[12] = (byte)_pdstreams.pdOutsettings[port].srcoffset;

            // BitConverter puts the low byte first on a little-endian machine, so taking index 1
            // then 0 sends the vendor ID high byte first. The device ID goes out as its four bytes
            // from the top down.
            telegram[13] = BitConverter.GetBytes( vendorID )[1];
            telegram[14] = BitConverter.GetBytes( vendorID )[0];
            telegram[15] = BitConverter.GetBytes( deviceID )[3];
            telegram[16] = BitConverter.GetBytes( deviceID )[2];
            telegram[17] = BitConverter.GetBytes( deviceID )[1];
            telegram[18] = BitConverter.GetBytes( deviceID )[0];
            // The serial number is right-aligned in 16 bytes and padded with '0'. For example,
            // "1234" gives twelve '0' bytes at 19 to 30 and the digits at 31 to 34. Each character
            // is cast to byte, keeping only its low 8 bits.
            int fileNoLen = 16 - serialnumber.Length;
            for ( int i = 19; i < (19 + fileNoLen); i++ )
            {
                telegram[i] = (byte)'0';
            }
            for ( int i = (19 + fileNoLen); i < 35; i++ )
            {
                telegram[i] = (byte)serialnumber[i - (19 + fileNoLen)];
            }

            telegram[35] = (byte)e_inspectionlevel;
            telegram[36] = (byte)e_dsactivationstate;
            telegram[37] = (byte)e_dsdownload;
            telegram[38] = (byte)e_dsupload;

            addChecksumByte( telegram, telegramlength );

            lock ( _commBuffer.commandBuffer ) _commBuffer.commandBuffer.Add( telegram );
            // Marks the port so that its SETCNFPAR answer raises the operate and start bits in the
            // next STAT telegram.
            _switchPort[port] = true;
            return true;
        }

        /// <summary>
        /// Resends a port's stored settings, taken from the full overload or from the last
        /// GETCNFPAR answer, with the same layout and cycle-time clamping.
        /// </summary>
        public static bool SetCnfPar( ushort port )
        {
            ushort telegramlength;
            byte[] telegram;

            telegramlength = (ushort)(16 + 8 + 16);
            telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_SETCNFPAR;
            telegram[1] = (byte)telegramlength;
            telegram[2] = (byte)port;
            telegram[3] = (byte)_portSetting[port].e_operatingmode;
            telegram[4] = (byte)_portSetting[port].e_portcycle;
            // A stored cycle time of 0 from the constructor defaults is raised to 400 below.
            uint time = _portSetting[port].cycletime;
            if ( time > 132800 )
            {
                time = 40000;
            }
            if ( time < 400 )
            {
                time = 400;
            }
            telegram[5] = (byte)((time / 100) >> 8 & 0xff);
            telegram[6] = (byte)((byte)(time / 100) & 0xff);

            telegram[7] = (byte)_pdstreams.pdInsettings[port].length;
            telegram[8] = (byte)_pdstreams.pdInsettings[port].position;
            telegram[9] = (byte)_pdstreams.pdInsettings[port].srcoffset;
            telegram[10] = (byte)_pdstreams.pdOutsettings[port].length;
            telegram[11] = (byte)_pdstreams.pdOutsettings[port].position;
            telegram[12] = (byte)_pdstreams.pdOutsettings[port].srcoffset;

            telegram[13] = BitConverter.GetBytes( _portSetting[port].vendorID )[1];
            telegram[14] = BitConverter.GetBytes( _portSetting[port].vendorID )[0];
            telegram[15] = BitConverter.GetBytes( _portSetting[port].deviceID )[3];
            telegram[16] = BitConverter.GetBytes( _portSetting[port].deviceID )[2];
            telegram[17] = BitConverter.GetBytes( _portSetting[port].deviceID )[1];
            telegram[18] = BitConverter.GetBytes( _portSetting[port].deviceID )[0];
            // The stored serial from readPortStatus is already 16 characters, so no padding is
            // added for it.
            int fileNoLen = 16 - _portSetting[port].serialnumber.Length;
            for ( int i = 19; i < (19 + fileNoLen); i++ )
            {
                telegram[i] = (byte)'0';
            }
            for ( int i = (19 + fileNoLen); i < 35; i++ )
            {
                telegram[i] = (byte)_portSetting[port].serialnumber[i - (19 + fileNoLen)];
            }

            telegram[35] = (byte)_portSetting[port].e_inspectionlevel;
            telegram[36] = (byte)_portSetting[port].e_dsactivationstate;
            telegram[37] = (byte)_portSetting[port].e_dsdownload;
            telegram[38] = (byte)_portSetting[port].e_dsupload;

            addChecksumByte( telegram, telegramlength );

            lock ( _commBuffer.commandBuffer ) _commBuffer.commandBuffer.Add( telegram );
            // Cleared here, so the answer to this resend raises no start bits.
            _switchPort[port] = false;
            return true;
        }

        /// <summary>
        /// Queues GETCNFPAR. When the cyclic thread handles the answer, readPortStatus stores it
        /// into the port's settings.
        /// </summary>
        public static bool GetCnfPar( ushort port )
        {
            ushort telegramlength;
            byte[] telegram;

            telegramlength = 4;
            telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_GETCNFPAR;
            telegram[1] = (byte)telegramlength;
            telegram[2] = (byte)port;
            addChecksumByte( telegram, telegramlength );

            lock ( _commBuffer.commandBuffer ) _commBuffer.commandBuffer.Add( telegram );
            return true;
        }

        /// <summary>
        /// Pauses the cyclic loop so that RequestIPInfo has sole use of the line and the answer
        /// buffer, then restarts it. ipaddress must hold at least four bytes.
        /// </summary>
        public static bool GetIPSettings( ref bool fixip, ref byte[] ipaddress )
        {
            Pause();
            bool sendOK = RequestIPInfo( ref fixip, ref ipaddress );
            Continue();
            return sendOK;

        }

        /// <summary>
        /// Works only while the loop is running. It pauses the loop, sends directly, waits for any
        /// complete answer and then continues. The answer's content is not examined; any complete
        /// answer counts as success.
        /// </summary>
        public static bool SetIPSettings( bool fixip , byte[] ipaddress )
        {
            if ( _isOperating == true )
            {
                Pause();
                ushort telegramlength = 8;
                byte[] telegram = new byte[telegramlength];
                telegram[0] = (byte)E_FNCID_t.E_FNCID_SETIPINFO;
                // The fix flag goes at byte 2 as 0 or 1, the four address bytes at 3 to 6, and the
                // checksum at 7.
                telegram[1] = Convert.ToByte( telegramlength );
                telegram[2] = Convert.ToByte( fixip );
                telegram[3] = ipaddress[0];
                telegram[4] = ipaddress[1];
                telegram[5] = ipaddress[2];
                telegram[6] = ipaddress[3];
                addChecksumByte( telegram, telegramlength );

                // Clearing before sending makes the answer flag polled below belong to this
                // request.
                _commBuffer.clearIncomingBuffer();

                if ( isTCPIP == false )
                {
                    if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                    {
                        return false;
                    }
                }
                else
                {
                    _Socket.Send( telegram );
                }


                // cnt++ < 50 tests before incrementing, so the loop sleeps at most 51 times, about
                // 10.2 s.
                uint cnt = 0;
                do
                {
                    Thread.Sleep( 200 );
                } while ( _commBuffer.isAnswerReceived == false && cnt++ < 50 );
                Continue();

                if ( _commBuffer.isAnswerReceived == true )
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Queues an ISDU read or write. Layout: function, length, port, a flag that is 1 when no
        /// data follows, index high byte then low byte, subindex, data, checksum. For example, a
        /// two-byte write has length 10, data at 7 and 8 and the checksum at 9; a read has length 8
        /// with the checksum at 7.
        /// </summary>
        public static bool RequestISDU( ushort port, E_ISDUDIRECTION_t e_isdudirection, ushort index, byte subindex, byte[] data , bool getinfo = false )
        {
            ushort cntFixedByte = 8;
            // For a read, data is never touched, so it may be null.
            ushort dataLength = ( e_isdudirection == E_ISDUDIRECTION_t.READ ) ? (ushort)0 : (ushort)data.Length;

            // The condition reduces to getinfo or not _getinfo: while _getinfo is set, only calls
            // that pass getinfo as true are queued, and others return false.
            if ( ( ( getinfo == false ) && ( _getinfo == true ) ) == false )
            {
                ushort telegramlength = (ushort)( cntFixedByte + dataLength );
                byte[] telegram = new byte[telegramlength];
                telegram[0] = (byte)E_FNCID_t.E_FNCID_ISDUREQ;
                // Convert.ToByte throws above 255, so write data is limited to 247 bytes.
                telegram[1] = Convert.ToByte(cntFixedByte + dataLength);
                telegram[2] = (byte)port;
                // The flag follows the data length, not the direction, so a write with empty data
                // is sent with flag 1.
                telegram[3] = (byte)((dataLength == 0) ? 1 : 0);
                // BitConverter gives the low byte first on a little-endian machine, so index 1 is
                // the high byte of the index.
                telegram[4] = BitConverter.GetBytes(index)[1];
                telegram[5] = BitConverter.GetBytes(index)[0];
                telegram[6] = subindex;
                for (int i = 0; i < dataLength; i++)
                {
                    telegram[7 + i] = Convert.ToByte(data[i]);
                }

                addChecksumByte(telegram, (ushort)(cntFixedByte + dataLength));

                lock ( _commBuffer.commandBuffer ) _commBuffer.commandBuffer.Add( telegram );
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Queues ISDURDA. Its answer is decoded on the cyclic thread and passed to the ISDU
        /// callback. It is refused while the loop is not running.
        /// </summary>
        public static bool ReadISDUAnswer( ushort port )
        {
            if ( _isOperating == false )
            {
                return false;
            }

            ushort telegramlength;
            byte[] telegram;

            telegramlength = 4;
            telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_ISDURDA;
            telegram[1] = (byte)telegramlength;
            telegram[2] = (byte)port;
            addChecksumByte( telegram, telegramlength );

            lock ( _commBuffer.commandBuffer ) _commBuffer.commandBuffer.Add( telegram );
            return true;
        }

        /// <summary>
        /// Queues RDEVENT. Its answer reaches the event callback only when the answer's error code
        /// is zero.
        /// </summary>
        public static void ReadEvent( ushort port )
        {
            ushort telegramlength = 4;
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_RDEVENT;
            telegram[1] = (byte)telegramlength;
            telegram[2] = (byte)port;
            addChecksumByte( telegram, telegramlength );

            lock ( _commBuffer.commandBuffer ) _commBuffer.commandBuffer.Add( telegram );
        }

        /// <summary>
        /// Three bytes: function, length 3 and checksum. The answer goes to the optional PHY event
        /// read callback.
        /// </summary>
        public static void ReadMasterPHYEvent()
        {
            ushort telegramlength = 3;
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_GETMASTERPHYEVENT;
            telegram[1] = (byte)telegramlength;
            addChecksumByte( telegram, telegramlength );

            lock ( _commBuffer.commandBuffer ) _commBuffer.commandBuffer.Add( telegram );
        }


        /// <summary>
        /// Raises the port's event-acknowledge bit for the next STAT telegram only; ports above 7
        /// are ignored.
        /// </summary>
        public static void AcknowledgeEvent( byte port )
        {
            switch ( port )
            {
                case 0:
                    _statusFlags.eventAckPort1 = true;
                    break;
                case 1:
                    _statusFlags.eventAckPort2 = true;
                    break;
                case 2:
                    _statusFlags.eventAckPort3 = true;
                    break;
                case 3:
                    _statusFlags.eventAckPort4 = true;
                    break;
                case 4:
                    _statusFlags.eventAckPort5 = true;
                    break;
                case 5:
                    _statusFlags.eventAckPort6 = true;
                    break;
                case 6:
                    _statusFlags.eventAckPort7 = true;
                    break;
                case 7:
                    _statusFlags.eventAckPort8 = true;
                    break;
            }
        }


        /// <summary>
        /// Pauses the loop and sends directly. Nothing here calls Continue, so the loop stays
        /// stopped after return until a method that calls Continue runs, such as
        /// ClearFirmwareUpdateMode(true). Success needs an answer whose byte 2 is nonzero, and byte
        /// 3 is returned as firmwareRevision.
        /// </summary>
        public static bool SetDeviceFirmwareupgrademode( ref byte firmwareRevision )
        {
            Pause();
            ushort telegramlength = 3;
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_SETDEVICEFIRMWAREUPGRADEMODE;
            telegram[1] = Convert.ToByte( telegramlength );
            addChecksumByte( telegram, telegramlength );

            _commBuffer.clearIncomingBuffer();

            if ( isTCPIP == false )
            {
                if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                {
                    return false;
                }
            }
            else
            {
                _Socket.Send( telegram );
            }


            // With the postfix increment, this allows at most 1001 sleeps of 10 ms, about 10 s.
            uint cnt = 0;
            do
            {
                Thread.Sleep( 10 );
            } while ( ( _commBuffer.isAnswerReceived == false ) && ( cnt++ < 1000 ) );

            // Short-circuiting keeps answerBuffer[2] from being read when no answer arrived.
            if ( ( _commBuffer.isAnswerReceived == false ) || ( Convert.ToBoolean( _commBuffer.answerBuffer[2] ) == false ) )
            {
                return false;
            }

            firmwareRevision = _commBuffer.answerBuffer[3];
            return true;
        }

        /// <summary>
        /// Sends directly without calling Pause or Continue, so the loop is left in whatever state
        /// the caller had. Success means an answer with nonzero byte 2 within about 10 s.
        /// </summary>
        public static bool ClearDeviceFirmwareupgrademode()
        {
            ushort telegramlength = 3;
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_CLEARDEVICEFIRMWAREUPGRADEMODE;
            telegram[1] = Convert.ToByte( telegramlength );
            addChecksumByte( telegram, telegramlength );

            _commBuffer.clearIncomingBuffer();

            if ( isTCPIP == false )
            {
                if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                {
                    return false;
                }
            }
            else
            {
                _Socket.Send( telegram );
            }

            uint cnt = 0;
            do
            {
                Thread.Sleep( 10 );
            } while ( ( _commBuffer.isAnswerReceived == false ) && ( cnt++ < 1000 ) );

            return (( _commBuffer.isAnswerReceived == true ) && (Convert.ToBoolean( _commBuffer.answerBuffer[2] ) == true));
        }

        /// <summary>
        /// Layout: function, length, dataLength payload bytes from index 2, checksum. The length
        /// byte limits dataLength to 252, because Convert.ToByte throws above 255 before anything
        /// is sent.
        /// </summary>
        public static bool WriteDeviceFirmwareFlashPage( byte[] data , ushort dataLength )
        {
            ushort telegramlength = (ushort)(3 + dataLength);
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_WRITEFLASHPAGE;
            telegram[1] = Convert.ToByte( telegramlength );
            for ( int i = 0; i < dataLength; i++ )
            {
                telegram[2 + i] = data[i];
            }
            addChecksumByte( telegram, telegramlength );

            _commBuffer.clearIncomingBuffer();

            if ( isTCPIP == false )
            {
                if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                {
                    return false;
                }
            }
            else
            {
                _Socket.Send( telegram );
            }

            uint cnt = 0;
            do
            {
                Thread.Sleep( 10 );
            } while ( ( _commBuffer.isAnswerReceived == false ) && ( cnt++ < 1000 ) );

            return ( ( _commBuffer.isAnswerReceived == true ) && ( Convert.ToBoolean( _commBuffer.answerBuffer[2] ) == true ) );
        }


        /// <summary>
        /// Pauses the loop and does not continue it. The requested type goes at byte 2, and the
        /// wait is up to 1001 sleeps of 2 ms.
        /// </summary>
        public static bool SetFirmwareupgrademode( byte newfirmwaretype )
        {
            Pause();
            ushort telegramlength = 4;
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_FIRMWAREUPGRADEMODE;
            telegram[1] = Convert.ToByte( telegramlength );
            telegram[2] = newfirmwaretype;
            addChecksumByte( telegram, telegramlength );

            _commBuffer.clearIncomingBuffer();

            if ( isTCPIP == false )
            {
                if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                {
                    return false;
                }
            }
            else
            {
                _Socket.Send( telegram );
            }


            uint cnt = 0;
            do
            {
                Thread.Sleep( 2 );
            } while ( ( _commBuffer.isAnswerReceived == false ) && ( cnt++ < 1000 ) );

            return ((_commBuffer.isAnswerReceived == true ) && (Convert.ToBoolean( _commBuffer.answerBuffer[ 2 ] ) == true ));
        }

        /// <summary>
        /// Layout: address high byte first at 2 to 5, data from 6, checksum last. datalength up to
        /// 248 keeps the length byte valid. For example, address 0x00012345 goes out as 00 01 23
        /// 45. The wait is shorter here, at most 501 sleeps of 2 ms.
        /// </summary>
        public static bool WriteFlash( uint address, byte[] data , ushort datalength )
        {
            ushort telegramlength = (ushort)( 7 + datalength);
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_WRITEFLASH;
            telegram[1] = Convert.ToByte( telegramlength );
            telegram[2] = (byte)( address >> 24 );
            telegram[3] = (byte)( address >> 16 );
            telegram[4] = (byte)( address >> 8 );
            telegram[5] = (byte)( address );
            for ( int i = 0; i < datalength; i++ )
            {
                telegram[6 + i] = data[i];
            }
            addChecksumByte( telegram, telegramlength );

            _commBuffer.clearIncomingBuffer();

            if ( isTCPIP == false )
            {
                if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                {
                    return false;
                }
            }
            else
            {
                _Socket.Send( telegram );
            }


            uint cnt = 0;
            do
            {
                Thread.Sleep( 2 );
            } while ( ( _commBuffer.isAnswerReceived == false ) && ( cnt++ < 500 ) );


            return ( ( _commBuffer.isAnswerReceived == true ) && ( Convert.ToBoolean( _commBuffer.answerBuffer[2] ) == true ) );
        }

        /// <summary>
        /// Sends the total length high byte first at 2 to 5 and the given crc byte at 6. It returns
        /// true when byte 2 of the answer is nonzero.
        /// </summary>
        public static bool CheckFlashWrite( uint length, byte crc )
        {
            ushort telegramlength = 8;
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_CHECKFLASHWRITE;
            telegram[1] = Convert.ToByte( telegramlength );
            telegram[2] = (byte)( length >> 24 );
            telegram[3] = (byte)( length >> 16 );
            telegram[4] = (byte)( length >> 8 );
            telegram[5] = (byte)( length );
            telegram[6] = crc;
            addChecksumByte( telegram, telegramlength );

            _commBuffer.clearIncomingBuffer();

            if ( isTCPIP == false )
            {
                if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                {
                    return false;
                }
            }
            else
            {
                _Socket.Send( telegram );
            }

            uint cnt = 0;
            do
            {
                Thread.Sleep( 2 );
            } while ( ( _commBuffer.isAnswerReceived == false ) && ( cnt++ < 1000 ) );

            return ( ( _commBuffer.isAnswerReceived == true ) && ( Convert.ToBoolean( _commBuffer.answerBuffer[2] ) == true ) );
        }


        /// <summary>
        /// Pauses the loop, asks the master for a port's device data, and fills completeInfo from
        /// the fixed fields and three length-prefixed strings. It calls Continue on every return
        /// path. It returns false when no answer arrives, when the function or byte 3 check fails,
        /// or when a fixed field read throws.
        /// </summary>
        public static bool GetCompleteInfo( ushort port, ref CompleteDeviveInfo_t completeInfo )
        {
            bool retVal = false;

            Pause();
            ushort telegramlength = 4;
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_GETCOMPLETEINFO;
            telegram[1] = Convert.ToByte( telegramlength );
            telegram[2] = (byte)port;
            addChecksumByte( telegram, telegramlength );

            // Cleared before sending so the polling below sees only this answer.
            _commBuffer.clearIncomingBuffer();
            if ( isTCPIP == true )
            {
                _Socket.Send( telegram );
            }
            else
            {
                if ( _isAardvark == true )
                {
                    SPISendTelegram( telegram );
                    Thread.Sleep( 20 );
                    SPIReceiveAnswer();
                    Thread.Sleep( 30 );
                }
                else
                {
                    if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                    {
                        Continue();
                        return false;
                    }
                }
            }

            // Waits at most 1001 sleeps of 2 ms.
            uint cnt = 0;
            do
            {
                Thread.Sleep( 2 );
            } while ( ( _commBuffer.isAnswerReceived == false ) && ( cnt++ < 1000 ) );


            if ( _commBuffer.isAnswerReceived == true )
            {
                // The answer must carry this function and a nonzero byte 3; otherwise completeInfo
                // is left untouched.
                if ( ( _commBuffer.answerBuffer[0] == (byte)E_FNCID_t.E_FNCID_GETCOMPLETEINFO ) && ( _commBuffer.answerBuffer[3] != 0 ) )
                {
                    try
                    {
                        // Bytes 4 to 9 hold, in order, the cycle time, minimum cycle time,
                        // m-sequence capability, revision ID, PD-in length and PD-out length.
                        completeInfo.cycleTime = _commBuffer.answerBuffer[4];
                        completeInfo.minCycleTime = _commBuffer.answerBuffer[5];
                        completeInfo.msequenceCapability = _commBuffer.answerBuffer[6];
                        completeInfo.revisionID = _commBuffer.answerBuffer[7];
                        completeInfo.processDataIn = _commBuffer.answerBuffer[8];
                        completeInfo.processDataOut = _commBuffer.answerBuffer[9];
                        // The vendor ID at 10 and 11 and the function ID at 15 and 16 are
                        // big-endian. The device ID uses three bytes, 12 to 14, so its top byte is
                        // always zero.
                        completeInfo.vendorID = (ushort)( ( _commBuffer.answerBuffer[10] << 8 ) + ( _commBuffer.answerBuffer[11] << 0 ) );
                        completeInfo.deviceID = (uint)( ( _commBuffer.answerBuffer[12] << 16 ) + ( _commBuffer.answerBuffer[13] << 8 ) + ( _commBuffer.answerBuffer[14] << 0 ) );
                        completeInfo.functionID = (ushort)( ( _commBuffer.answerBuffer[15] << 8 ) + ( _commBuffer.answerBuffer[16] << 0 ) );

                        // Byte 18 flags whether the fixed 16-byte serial number at 19 to 34 is
                        // present.
                        if ( _commBuffer.answerBuffer[18] != 0 )
                        {
                            try
                            {
                                // Encoding.Default depends on the system code page, so characters
                                // above 127 decode differently on different machines.
                                completeInfo.serialNumber = Encoding.Default.GetString( _commBuffer.answerBuffer.ToArray(), 19, 16 );
                            }
                            catch { }
                        }

                        // Three length-prefixed strings follow back to back. For example, a
                        // product ID length of 3 at byte 35 uses bytes 36 to 38; the vendor name
                        // length at 39, say 4, uses 40 to 43; the product name length is at 44 and
                        // its text starts at 45.
                        byte cntProductID = _commBuffer.answerBuffer[35];
                        if ( cntProductID > 0 )
                        {
                            try
                            {
                                // Each string has its own try, so a short answer keeps the default
                                // dash for that field. An index past the end in one of the length
                                // reads falls to the outer catch and returns false.
                                completeInfo.productID = Encoding.Default.GetString( _commBuffer.answerBuffer.ToArray(), 36, cntProductID );
                            }
                            catch { }
                        }

                        byte cntVendorName = _commBuffer.answerBuffer[35 + cntProductID + 1];
                        if ( cntVendorName > 0 )
                        {
                            try
                            {
                                completeInfo.vendorName = Encoding.Default.GetString( _commBuffer.answerBuffer.ToArray(), 35 + cntProductID + 2, cntVendorName );
                            }
                            catch { }
                        }

                        byte cntProductName = _commBuffer.answerBuffer[35 + cntProductID + cntVendorName + 2];
                        if ( cntProductName > 0 )
                        {
                            try
                            {
                                completeInfo.productName = Encoding.Default.GetString( _commBuffer.answerBuffer.ToArray(), 35 + cntProductID + cntVendorName + 3, cntProductName );
                            }
                            catch { }
                        }
                        Continue();
                        return true;
                    }
                    catch
                    {
                        Continue();
                        return false;
                    }
                }
                else
                {
                    Continue();
                    return false;
                }
            }
            else
            {
                Continue();
                return retVal;
            }
        }
        /// <summary>
        /// Pauses the loop, sends GETUCID, waits, and calls Continue on every return path. On
        /// success byte 2 is nonzero; bytes 3 to 14 become a new 12-byte ucID, bytes 15 and 16
        /// become usedKey, and bytes 17 to 20 become remainedTime, each high byte first. For
        /// example, 00 00 0E 10 gives a remainedTime of 3600.
        /// </summary>
        public static bool GetuCID( ref byte[] ucID, ref ushort usedKey, ref uint remainedTime )
        {
            Pause();
            ushort telegramlength = 3;
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_GETUCID;
            telegram[1] = Convert.ToByte( telegramlength );
            addChecksumByte( telegram, telegramlength );

            _commBuffer.clearIncomingBuffer();
            if ( isTCPIP == true )
            {
                _Socket.Send( telegram );
            }
            else
            {
                if ( _isAardvark == true )
                {
                    SPISendTelegram( telegram );
                    Thread.Sleep( 20 );
                    SPIReceiveAnswer();
                    Thread.Sleep( 30 );
                }
                else
                {
                    if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                    {
                        Continue();
                        return false;
                    }
                }
            }

            // The extra 50 ms applies only on the serial and TCP/IP paths, before the polling of
            // up to about 2 s.
            if ( !_isAardvark )
            {
                Thread.Sleep( 50 );
            }

            uint cnt = 0;
            do
            {
                Thread.Sleep( 2 );
            } while ( ( _commBuffer.isAnswerReceived == false ) && ( cnt++ < 1000 ) );


            if ( _commBuffer.isAnswerReceived == true )
            {
                if ( ( _commBuffer.answerBuffer[0] == (byte)E_FNCID_t.E_FNCID_GETUCID ) && ( _commBuffer.answerBuffer[2] != 0 ) )
                {
                    int i;

                    // A new array replaces whatever the caller passed, so the caller's array need
                    // not be preallocated.
                    ucID = new byte[12];
                    for ( i = 0; i < 12; i++ )
                    {
                        ucID[i] = _commBuffer.answerBuffer[i + 3];
                    }

                    usedKey = 0;
                    usedKey = (ushort)( _commBuffer.answerBuffer[15] << 8 );
                    usedKey = (ushort)( usedKey | _commBuffer.answerBuffer[16] );

                    remainedTime = 0;
                    remainedTime = remainedTime | ( (uint)_commBuffer.answerBuffer[17] << 24 );
                    remainedTime = remainedTime | ( (uint)_commBuffer.answerBuffer[18] << 16 );
                    remainedTime = remainedTime | ( (uint)_commBuffer.answerBuffer[19] << 8 );
                    remainedTime = remainedTime | _commBuffer.answerBuffer[20];

                    Continue();
                    return true;
                }
                else
                {
                    Continue();
                    return false;
                }
            }
            else
            {
                Continue();
                return false;
            }
        }
        /// <summary>
        /// Layout: 15 bytes with function and length, the key from byte 2, period high byte first
        /// at 10 to 13, and the checksum at 14. An eight-byte key fills bytes 2 to 9. The key is
        /// copied by its own length, and Continue runs on every return path.
        /// </summary>
        public static bool SetLicenceKey( byte[] licenceKey, uint period )
        {
            Pause();
            ushort telegramlength = 15;
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_SETLICENCEKEY;
            telegram[1] = Convert.ToByte( telegramlength );

            for ( int i = 0; i < licenceKey.Length; i++ )
            {
                telegram[2 + i] = licenceKey[i];
            }
            telegram[10] = (byte)( period >> 24 );
            telegram[11] = (byte)( period >> 16 );
            telegram[12] = (byte)( period >> 8 );
            telegram[13] = (byte)period;
            addChecksumByte( telegram, telegramlength );

            _commBuffer.clearIncomingBuffer();

            if ( isTCPIP == true )
            {
                _Socket.Send( telegram );
            }
            else
            {
                if ( _isAardvark == true )
                {
                    SPISendTelegram( telegram );
                    Thread.Sleep( 100 );
                    SPIReceiveAnswer();
                    Thread.Sleep( 30 );
                }
                else
                {
                    if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                    {
                        Continue();
                        return false;
                    }
                }
            }

            // On the _isAardvark path the answer is read right after the SPI calls, without the
            // polling loop.
            if ( !_isAardvark )
            {
                Thread.Sleep( 50 );
                uint cnt = 0;
                do
                {
                    Thread.Sleep( 2 );
                } while ( ( _commBuffer.isAnswerReceived == false ) && ( cnt++ < 1000 ) );
            }


            if ( _commBuffer.isAnswerReceived == true )
            {
                // Only byte 2 is checked, not the function ID of the answer.
                if ( _commBuffer.answerBuffer[2] != 0 )
                {
                    Continue();
                    return true;
                }
                else
                {
                    Continue();
                    return false;
                }
            }
            else
            {
                Continue();
                return false;
            }
        }

        /// <summary>
        /// Sends a three-byte telegram directly without pausing the loop. It returns true when an
        /// answer with nonzero byte 2 arrives within about 2 s.
        /// </summary>
        public static bool Restart()
        {
            ushort telegramlength = 3;
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_RESTART;
            telegram[1] = Convert.ToByte( telegramlength );
            addChecksumByte( telegram, telegramlength );

            _commBuffer.clearIncomingBuffer();

            if ( isTCPIP == false )
            {
                if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                {
                    return false;
                }
            }
            else
            {
                _Socket.Send( telegram );
            }


            uint cnt = 0;
            do
            {
                Thread.Sleep( 2 );
            } while ( ( _commBuffer.isAnswerReceived == false ) && ( cnt++ < 1000 ) );


            return ( ( _commBuffer.isAnswerReceived == true ) && ( Convert.ToBoolean( _commBuffer.answerBuffer[2] ) == true ) );

        }
        #endregion


        #region private methods
        /// <summary>
        /// Sends GETIPINFO, then waits a fixed 200 ms with no polling before reading the fix flag
        /// at byte 2 and the address at 3 to 6. A short answer, or an ipaddress with fewer than
        /// four elements, throws and returns false. GetIPSettings pauses the loop around it.
        /// </summary>
        private static bool RequestIPInfo( ref bool fixip, ref byte[] ipaddress )
        {
            ushort telegramlength = 3;
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_GETIPINFO;
            telegram[1] = Convert.ToByte( telegramlength );
            addChecksumByte( telegram, telegramlength );

            _commBuffer.clearIncomingBuffer();

            if ( isTCPIP == false )
            {
                if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                {
                    return false;
                }
            }
            else
            {
                _Socket.Send( telegram );
            }

            // A single fixed wait: an answer arriving after 200 ms counts as missing.
            Thread.Sleep( 200 );

            if ( _commBuffer.isAnswerReceived == true )
            {
                try
                {
                    fixip = Convert.ToBoolean( _commBuffer.answerBuffer[2] );
                    ipaddress[0] = _commBuffer.answerBuffer[3];
                    ipaddress[1] = _commBuffer.answerBuffer[4];
                    ipaddress[2] = _commBuffer.answerBuffer[5];
                    ipaddress[3] = _commBuffer.answerBuffer[6];
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Queues seven bytes: function, length, the total out-stream length and the total
        /// in-stream length, each high byte first, then the checksum. The totals are read from
        /// _pdstreams, which SetPDLength updates just before queuing this.
        /// </summary>
        private static bool SetPDI( ushort port, ushort pdinlength, ushort pdoutlength )
        {
            ushort telegramlength = (ushort)(1 + 1 + 2 + 2 + 1);
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_SETPDI;
            telegram[1] = (byte)telegramlength;
            telegram[2] = (byte)( _pdstreams.PDOutStreamLength >> 8 );
            telegram[3] = (byte)( _pdstreams.PDOutStreamLength );
            telegram[4] = (byte)( _pdstreams.PDInStreamLength >> 8 );
            telegram[5] = (byte)( _pdstreams.PDInStreamLength );
            addChecksumByte( telegram, telegramlength );

            lock ( _commBuffer.commandBuffer ) _commBuffer.commandBuffer.Add( telegram );
            return true;
        }

        /// <summary>
        /// Sends GETCNFPAR directly rather than through the queue, waits 50 ms on serial and
        /// TCP/IP, and parses the answer at once. Connect calls it before Start, while no cyclic
        /// thread competes for the buffer.
        /// </summary>
        private static bool SendGetPortStatus( ushort port )
        {
            ushort telegramlength = 4;
            byte[] telegram = new byte[telegramlength];
            telegram[0] = (byte)E_FNCID_t.E_FNCID_GETCNFPAR;
            telegram[1] = (byte)telegramlength;
            telegram[2] = (byte)port;
            addChecksumByte( telegram, telegramlength );

            // Clearing before the write makes readPortStatus see only this request's answer.
            _commBuffer.clearIncomingBuffer();

            if ( isTCPIP == true )
            {
                _Socket.Send( telegram );
            }
            else
            {
                if ( _isAardvark == true )
                {
                    SPISendTelegram( telegram );
                    Thread.Sleep( 20 );
                    SPIReceiveAnswer();
                    Thread.Sleep( 30 );
                }
                else
                {
                    if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                    {
                        return false;
                    }
                }
            }

            if ( !_isAardvark )
            {
                Thread.Sleep( 50 );
            }

            return readPortStatus();
        }

        /// <summary>
        /// Takes a GETCNFPAR answer into the port's settings, for Connect and for GetCnfPar.
        /// </summary>
        private static bool readPortStatus()
        {
            // More than 38 bytes are needed for the fields up to byte 38. Any other answer returns
            // false untouched, including every non-GETCNFPAR answer passed in from the cyclic
            // thread.
            if ( ( _commBuffer.isAnswerReceived == true ) && ( _commBuffer.answerBuffer.Count > 38 ) && ( _commBuffer.answerBuffer[0] == (byte)E_FNCID_t.E_FNCID_GETCNFPAR ) )
            {
                // The port index comes from the answer itself, so an answer for another port
                // updates that port's entry. Indexes of 8 or more are rejected.
                ushort cntPort = _commBuffer.answerBuffer[2];
                if ( cntPort >= MAXNUMBEROFPORTS )
                {
                    return false;
                }
                E_OPERATINGMODE_t opmode = (E_OPERATINGMODE_t)_commBuffer.answerBuffer[3];
                E_PORTCYCLE_t portcycle = (E_PORTCYCLE_t)_commBuffer.answerBuffer[4];
                // The master reports the cycle time in units of 100, as SetCnfPar sends it; it is
                // stored in the unit SetCnfPar takes, so a value read here and sent again stays.
                ushort time = (ushort)( (ushort)( _commBuffer.answerBuffer[5] << 8 ) | ( _commBuffer.answerBuffer[6] ) );
                ushort vendorID = (ushort)( (ushort)( _commBuffer.answerBuffer[13] << 8 ) | ( _commBuffer.answerBuffer[14] ) );
                // Device ID bytes 15 to 18 are combined high byte first.
                uint deviceID = (uint)( ( ( ( ( (uint)_commBuffer.answerBuffer[15] << 8 ) | ( (uint)_commBuffer.answerBuffer[16] ) ) << 8 ) | ( (uint)_commBuffer.answerBuffer[17] ) ) << 8 | ( (uint)_commBuffer.answerBuffer[18] ) );
                // The 16 serial bytes are kept as they arrive, including any '0' padding that
                // SetCnfPar added.
                char[] serialnumber = new char[16];
                for ( int i = 0; i < 16; i++ )
                {
                    serialnumber[i] = (char)_commBuffer.answerBuffer[19 + i];
                }
                E_INSPECTIONLEVEL_t e_itl = (E_INSPECTIONLEVEL_t)_commBuffer.answerBuffer[35];
                E_DSACTIVATIONSTATE_t e_das = (E_DSACTIVATIONSTATE_t)_commBuffer.answerBuffer[36];
                E_DSENABLE_t e_dsd = (E_DSENABLE_t)_commBuffer.answerBuffer[37];
                E_DSENABLE_t e_dsu = (E_DSENABLE_t)_commBuffer.answerBuffer[38];

                // The mirror in _operatingmodes and the stored settings are updated together, so
                // OperatingModes and the parameterless SetCnfPar agree.
                _operatingmodes[cntPort] = opmode;
                _portSetting[cntPort].e_operatingmode = opmode;
                _portSetting[cntPort].e_portcycle = portcycle;
                _portSetting[cntPort].cycletime = (uint)( time * 100 );
                _portSetting[cntPort].vendorID = vendorID;
                _portSetting[cntPort].deviceID = deviceID;
                _portSetting[cntPort].serialnumber = new string( serialnumber );
                _portSetting[cntPort].e_inspectionlevel = e_itl;
                _portSetting[cntPort].e_dsactivationstate = e_das;
                _portSetting[cntPort].e_dsdownload = e_dsd;
                _portSetting[cntPort].e_dsupload = e_dsu;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends GETPDI with no payload: function, length 3, and a zero that addChecksumByte
        /// replaces with the checksum. The port count is answer byte 2. On serial and TCP/IP it
        /// waits a fixed 50 ms and checks neither the function ID nor the checksum.
        /// </summary>
        private static bool SendGetPortNumber( ref ushort data )
        {
            byte[] telegram = new byte[] { (byte)E_FNCID_t.E_FNCID_GETPDI, (byte)3, 0 };
            addChecksumByte( telegram, 3 );

            _commBuffer.clearIncomingBuffer();

            if ( isTCPIP == false )
            {
                if ( _isAardvark == true )
                {
                    SPISendTelegram( telegram );
                    Thread.Sleep( 20 );
                    SPIReceiveAnswer();
                    Thread.Sleep( 30 );
                    // The _isAardvark path needs more than three bytes before reading byte 2; the
                    // other paths need only a complete answer.
                    if ( ( _commBuffer.isAnswerReceived == true ) && ( _commBuffer.answerBuffer.Count > 3 ) )
                    {
                        data = _commBuffer.answerBuffer[2];
                        return true;
                    }
                    else
                        return false;
                }

                if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                {
                    return false;
                }
            }
            else
            {
                _Socket.Send( telegram );
            }

            if ( !_isAardvark )
            {
                Thread.Sleep( 50 );
            }

            // Completion on serial means the byte count matched byte 1, so byte 2 exists whenever
            // this is true.
            if ( _commBuffer.isAnswerReceived == true )
            {
                data = _commBuffer.answerBuffer[2];
                return true;
            }
            else
            {
                return false;
            }
        }

        private static void SPISendTelegram( byte[] telegram )
        {
        }

        private static void SPIReceiveAnswer()
        {
            Thread.Sleep( 1 );
            byte[] inBuf = new byte[2];
            byte[] outBuf = new byte[]
              {
                (byte)187,
                (byte) 187
              };
            int length = inBuf[1];
            if ( length > 2 )
            {
                byte[] rxBuffer = new byte[length];
                rxBuffer[0] = inBuf[0];
                rxBuffer[1] = inBuf[1];
                byte[] tempOut = new byte[1];
                byte[] tempIn = new byte[1];
                tempOut[0] = (byte)187;
                for ( int j = 0; j < length - 2; j++ )
                {
                    Thread.Sleep( 1 );
                    rxBuffer[j + 2] = tempIn[0];
                }
                for ( int i = 0; i < length; i++ )
                {
                    _commBuffer.answerBuffer.Add( rxBuffer[i] );
                }
                _commBuffer.numOfBytes = length;
                _commBuffer.isAnswerReceived = true;
            }
            Thread.Sleep( 1 );
        }

        /// <summary>
        /// Sends GETINFO with the selector at byte 2 and waits 50 ms. The text is taken from answer
        /// byte 3 up to the byte before the checksum, cut just after the first zero byte, which
        /// stays in the string.
        /// </summary>
        private static bool SendGetInfo( E_INFO_t e_info, ref string stemp )
        {
            byte[] telegram = new byte[4] { (byte)E_FNCID_t.E_FNCID_GETINFO, (byte)4, (byte)e_info, 0 };
            addChecksumByte( telegram, 4 );

            _commBuffer.clearIncomingBuffer();

            if ( isTCPIP == false )
            {
                if ( _isAardvark == true )
                {
                    SPISendTelegram( telegram );
                    Thread.Sleep( 20 );
                    SPIReceiveAnswer();
                    Thread.Sleep( 30 );
                }
                else
                {

                    if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                    {
                        return false;
                    }
                }
            }
            else
            {
                _Socket.Send( telegram );
            }


            if ( !_isAardvark )
            {
                Thread.Sleep( 50 );
            }

            if ( _commBuffer.isAnswerReceived == true )
            {
                try
                {
                    // Count minus 4 drops function, length, selector and checksum. An answer of
                    // exactly four bytes gives an empty array whose first read throws; fewer than
                    // four makes the size negative. Both cases return false.
                    byte[] os = new byte[_commBuffer.answerBuffer.Count - 4];
                    // cntRealBytes ends one past the first zero byte, or at the array length if
                    // there is none. For example, A, B, 0, 0 stops at 3, so the string is A, B and
                    // the zero.
                    int cntRealBytes = 0;
                    for ( int i = 0; i < os.Length; i++ )
                    {
                        os[i] = _commBuffer.answerBuffer[i + 3];
                    }
                    while ( ( os[cntRealBytes++] != 0 ) && ( cntRealBytes < os.Length ) ) ;
                    // Decoded as UTF8; Connect drops the last character afterwards.
                    stemp = Encoding.UTF8.GetString( os, 0, cntRealBytes );
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on a serial event thread each time bytes arrive, appending them to the answer
        /// buffer and adding their count to numOfBytes. The answer counts as complete when that
        /// count equals the length in byte 1. For example, a 7-byte answer arriving as 4 then 3
        /// bytes completes on the second event, when numOfBytes reaches 7.
        /// </summary>
        private static void dataReceived( object sender, SerialDataReceivedEventArgs e )
        {
            int availableBytes = _serialPort.BytesToRead;
            byte[] RXdata = new byte[(ushort)availableBytes];

            _serialPort.Read( RXdata, 0, availableBytes );
            // numOfBytes is reset with the buffer before each send, so it counts only bytes of the
            // current answer.
            _commBuffer.numOfBytes += RXdata.Length;

            for ( int i = 0; i < RXdata.Length; i++ )
            {
                _commBuffer.answerBuffer.Add( RXdata[i] );
            }

            if ( ( _commBuffer.answerBuffer.Count > 1 ) && ( _commBuffer.numOfBytes > 0 ) )
            {
                // The count must match exactly. An answer whose bytes overshoot its declared
                // length within the same clearing never completes and counts as missing.
                if ( _commBuffer.numOfBytes == _commBuffer.answerBuffer[1] )
                {
                    _commBuffer.isAnswerReceived = true;
                }
            }
        }

        /// <summary>
        /// Appends one received chunk and marks the answer complete at once. numOfBytes becomes
        /// this chunk's length, so crcCheck covers the first that many bytes of the buffer.
        /// </summary>
        private static void dataReceivedTCP( byte[] RXdata, int length )
        {
            for ( int i = 0; i < length; i++ )
            {
                _commBuffer.answerBuffer.Add( RXdata[i] );
            }

            _commBuffer.numOfBytes = length;
            _commBuffer.isAnswerReceived = true;            
        }

        /// <summary>
        /// Decodes one valid answer on the cyclic thread, dispatching on the function byte to the
        /// matching callback or to stored state. IP info, STAT, SETCNFPAR, ISDURDA, RDEVENT and
        /// GETMASTERPHYEVENT answers are handled; other functions only reach the generic callback
        /// and readPortStatus.
        /// </summary>
        private static void completeTelegramReceived()
        {
            _telegramReceivedCallback.Invoke();
            // readPortStatus changes state only for GETCNFPAR answers, so the result of a queued
            // GetCnfPar lands in the port settings here.
            readPortStatus();

            if ( _commBuffer.answerBuffer[0] == (byte)E_FNCID_t.E_FNCID_GETIPINFO )
            {
                _fixip = Convert.ToBoolean( _commBuffer.answerBuffer[2] );
                _ipaddress[0] = _commBuffer.answerBuffer[3];
                _ipaddress[1] = _commBuffer.answerBuffer[4];
                _ipaddress[2] = _commBuffer.answerBuffer[5];
                _ipaddress[3] = _commBuffer.answerBuffer[6];
            }
            else
            {
                if ( _commBuffer.answerBuffer[0] == (byte)E_FNCID_t.E_FNCID_STAT )
                {
                    // STAT answer layout: function, length, two status bytes per port, the packed
                    // PD-in stream, an optional extra byte, then the checksum. Port p's status is
                    // at 2 + 2p.
                    for ( ushort port = 0; port < _masterInfo.numOfPorts; port++ )
                    {
                        try
                        {
                            byte[] status = new byte[2] { _commBuffer.answerBuffer[2 + port * 2], _commBuffer.answerBuffer[3 + port * 2] };
                            _statusCallback.Invoke( port, status );

                            if ( _pdstreams.pdInsettings[port].length != 0 )
                            {
                                byte[] _pdinback = new byte[_pdstreams.pdInsettings[port].length];
                                try
                                {
                                    // A port's PD-in starts after all the status bytes, at its
                                    // packed position. For example, with 2 ports, port 1 at
                                    // position 2 with length 2 reads bytes 8 and 9. A short answer
                                    // throws, and only that port's PD-in callback is skipped.
                                    Array.Copy( _commBuffer.answerBuffer.ToArray(), (2 + _masterInfo.numOfPorts * 2 + _pdstreams.pdInsettings[port].position), _pdinback, 0, _pdstreams.pdInsettings[port].length );
                                    _pdinCallback.Invoke( port, _pdstreams.pdInsettings[port].length, _pdinback );
                                }
                                catch
                                { }
                            }
                        }
                        catch
                        { }
                    }

                    // An answer longer than numOfPorts*2 + 3 + the PD-in total carries one more
                    // byte before the checksum. For example, 2 ports and 4 PD-in bytes give a base
                    // of 11, and a length of 12 puts the PHY event number at index 10.
                    if ( ( _commBuffer.answerBuffer[1] > ( _masterInfo.numOfPorts * 2 + 3 + _pdstreams.PDInStreamLength ) ) && ( _commBuffer.answerBuffer[1] <= _commBuffer.answerBuffer.Count ) )
                    {
                        if ( _masterPhyEventNumberCallback != null )
                        {
                            _masterPhyEventNumberCallback( _commBuffer.answerBuffer[_commBuffer.answerBuffer[1] - 2] );
                        }
                    }

                }
                else
                {
                    if ( _commBuffer.answerBuffer[0] == (byte)E_FNCID_t.E_FNCID_SETCNFPAR )
                    {
                        // Byte 2 of a SETCNFPAR answer is the port index. Only a port marked by
                        // the full SetCnfPar gets its operate, odStart, pdStart and duStart bits,
                        // and clearing the mark makes this happen once.
                        if ( _commBuffer.answerBuffer[2] == 0 )
                        {
                            if ( _switchPort[0] )
                            {
                                _statusFlags.operatePort1 = true;
                                _statusFlags.odStartPort1 = true;
                                _statusFlags.pdStartPort1 = true;
                                _statusFlags.duStartPort1 = true;
                                _switchPort[0] = false;
                            }
                        }
                        else
                        {
                            if ( _commBuffer.answerBuffer[2] == 1 )
                            {
                                if ( _switchPort[1] )
                                {
                                    _statusFlags.operatePort2 = true;
                                    _statusFlags.odStartPort2 = true;
                                    _statusFlags.pdStartPort2 = true;
                                    _statusFlags.duStartPort2 = true;
                                    _switchPort[1] = false;
                                }
                            }
                            else
                            {
                                if ( _commBuffer.answerBuffer[2] == 2 )
                                {
                                    if ( _switchPort[2] )
                                    {
                                        _statusFlags.operatePort3 = true;
                                        _statusFlags.odStartPort3 = true;
                                        _statusFlags.pdStartPort3 = true;
                                        _statusFlags.duStartPort3 = true;
                                        _switchPort[2] = false;
                                    }
                                }
                                else
                                {
                                    if ( _commBuffer.answerBuffer[2] == 3 )
                                    {
                                        if ( _switchPort[3] )
                                        {
                                            _statusFlags.operatePort4 = true;
                                            _statusFlags.odStartPort4 = true;
                                            _statusFlags.pdStartPort4 = true;
                                            _statusFlags.duStartPort4 = true;
                                            _switchPort[3] = false;
                                        }
                                    }
                                    else
                                    {
                                        if ( _commBuffer.answerBuffer[2] == 4 )
                                        {
                                            if ( _switchPort[4] )
                                            {
                                                _statusFlags.operatePort5 = true;
                                                _statusFlags.odStartPort5 = true;
                                                _statusFlags.pdStartPort5 = true;
                                                _statusFlags.duStartPort5 = true;
                                                _switchPort[4] = false;
                                            }
                                        }
                                        else
                                        {
                                            if ( _commBuffer.answerBuffer[2] == 5 )
                                            {
                                                if ( _switchPort[5] )
                                                {
                                                    _statusFlags.operatePort6 = true;
                                                    _statusFlags.odStartPort6 = true;
                                                    _statusFlags.pdStartPort6 = true;
                                                    _statusFlags.duStartPort6 = true;
                                                    _switchPort[5] = false;
                                                }
                                            }
                                            else
                                            {
                                                if ( _commBuffer.answerBuffer[2] == 6 )
                                                {
                                                    if ( _switchPort[6] )
                                                    {
                                                        _statusFlags.operatePort7 = true;
                                                        _statusFlags.odStartPort7 = true;
                                                        _statusFlags.pdStartPort7 = true;
                                                        _statusFlags.duStartPort7 = true;
                                                        _switchPort[6] = false;
                                                    }
                                                }
                                                else
                                                {
                                                    if ( _commBuffer.answerBuffer[2] == 7 )
                                                    {
                                                        if ( _switchPort[7] )
                                                        {
                                                            _statusFlags.operatePort8 = true;
                                                            _statusFlags.odStartPort8 = true;
                                                            _statusFlags.pdStartPort8 = true;
                                                            _statusFlags.duStartPort8 = true;
                                                            _switchPort[7] = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if ( _commBuffer.answerBuffer[0] == (byte)E_FNCID_t.E_FNCID_ISDURDA )
                        {
                            // ISDURDA answer layout: function, length, port, answer kind at 3,
                            // data from 5, checksum last. A length below 6 or beyond the received
                            // bytes is dropped without a callback.
                            ushort port = _commBuffer.answerBuffer[2];
                            ushort length = _commBuffer.answerBuffer[1];
                            if ( ( length >= 6 ) && ( length <= _commBuffer.answerBuffer.Count ) )
                            {
                                E_ISDUANSWER_t e_isduanswer = (E_ISDUANSWER_t)_commBuffer.answerBuffer[3];
                                byte errorcode = 0;
                                byte additionalerrorcode = 0;
                                // For example, length 9 gives three data bytes, 5 to 7, with the
                                // checksum at 8.
                                byte[] data = new byte[length - 6];
                                if ( ( e_isduanswer == E_ISDUANSWER_t.READPOSITIVE ) || ( e_isduanswer == E_ISDUANSWER_t.WRTIEPOSITIVE ) )
                                {
                                    Array.Copy( _commBuffer.answerBuffer.ToArray(), 5, data, 0, length - 6 );
                                }
                                else
                                {
                                    // Negative answers carry the error code at 5 and the
                                    // additional code at 6; when the answer is too short, both
                                    // stay 0.
                                    if ( _commBuffer.answerBuffer.Count > 6 )
                                    {
                                        errorcode = _commBuffer.answerBuffer[5];
                                        additionalerrorcode = _commBuffer.answerBuffer[6];
                                    }
                                    data = null;
                                }
                                _isduReadAnswerCallback.Invoke( port, e_isduanswer, errorcode, additionalerrorcode, data );
                            }
                        }
                        else
                        {
                            if ( _commBuffer.answerBuffer[0] == (byte)E_FNCID_t.E_FNCID_RDEVENT )
                            {
                                // RDEVENT layout: port at 2, error code 3, error type 4, instance
                                // 5, mode code 6, qualifier 7, event code at 8 and 9 high byte
                                // first, event count 10.
                                ushort port = _commBuffer.answerBuffer[2];
                                byte errorcode = _commBuffer.answerBuffer[3];
                                byte errortype = _commBuffer.answerBuffer[4];
                                byte instance = _commBuffer.answerBuffer[5];
                                byte modecode = _commBuffer.answerBuffer[6];
                                byte eventqualifier = _commBuffer.answerBuffer[7];
                                ushort eventcode = (ushort)( ( _commBuffer.answerBuffer[8] << 8 ) | ( _commBuffer.answerBuffer[9] ) );
                                byte cntEvent = _commBuffer.answerBuffer[10];
                                // A nonzero error code means no event was read, so the callback is
                                // not invoked.
                                if ( errorcode == 0 )
                                {
                                    _eventReadCallback.Invoke( (byte)port, eventqualifier, errortype, instance, modecode, eventcode, cntEvent );
                                }
                            }
                            else
                            {
                                if ( _commBuffer.answerBuffer[0] == (byte)E_FNCID_t.E_FNCID_GETMASTERPHYEVENT )
                                {
                                    if ( _masterPHYEventReadCallback != null )
                                    {
                                        // Byte 2 is the valid flag. The diagnosis word at 4 and 5
                                        // is high byte first and is delivered only when the flag
                                        // is nonzero.
                                        bool isValid = _commBuffer.answerBuffer[2] == 0 ? false : true;
                                        byte phyDiagByte = _commBuffer.answerBuffer[3];
                                        ushort phyDiagWord = (ushort)( ( _commBuffer.answerBuffer[4] << 8 ) + ( _commBuffer.answerBuffer[5] ) );
                                        if ( isValid == true )
                                        {
                                            _masterPHYEventReadCallback.Invoke( phyDiagByte, phyDiagWord );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ending the cyclic loop gives the caller sole use of the line for a blocking request. The
        /// loop exits because _isOperating is false. The join waits up to 5 s, so a pass in
        /// progress finishes first. Before the first Start there is no thread to wait for.
        /// </summary>
        private static void Pause()
        {
            _isOperating = false;
            if ( _backgroundWorkerTelegramSending != null )
            {
                _backgroundWorkerTelegramSending.Join( 5000 );
            }
        }

        /// <summary>
        /// Restarts the cyclic loop only if it is not already running and Stop has not ended it.
        /// It returns false when nothing was restarted, so after Stop, Start runs the loop again.
        /// </summary>
        private static bool Continue()
        {
            if ( _isOperating == true || _telegramSending == false )
            {
                return false;
            }
            else
            {
                _isOperating = true;
                _backgroundWorkerTelegramSending = new Thread( TelegramSendingThread );
                _backgroundWorkerTelegramSending.Start();
                return true;
            }
        }

        /// <summary>
        /// Each pass sends one telegram: the oldest queued command if there is one, otherwise a
        /// STAT built from the flags, which are then cleared. About 100 ms later it checks for a
        /// complete answer with a valid checksum, dispatching it and resetting the miss count, or
        /// else counting a miss; another 100 ms sleep follows. A failed send clears
        /// _telegramSending and ends the loop.
        /// </summary>
        private static void TelegramSendingThread()
        {
            // Reset each time the thread starts, so a Pause followed by Continue also restarts the
            // miss count.
            _missedTelegrams = 0;
            while ( ( _telegramSending == true ) && ( _isOperating == true ) )
            {
                // Checked before sending: seven misses in a row make the next pass report the lost
                // connection and stop.
                if ( _missedTelegrams > MAXLOSTTELEGRAMS )
                {
                    _connectionLostCallback.Invoke();
                    _telegramSending = false;
                }
                else
                {
                    byte[] telegram = null;

                    // Only this method removes entries, so a nonzero count checked outside the
                    // lock still holds once the lock is taken.
                    if ( _commBuffer.commandBuffer.Count > 0 )
                    {
                        // Callers queue commands from other threads; the queue is taken under
                        // the same lock.
                        lock ( _commBuffer.commandBuffer )
                        {
                            telegram = _commBuffer.commandBuffer[0];
                            _commBuffer.commandBuffer.RemoveAt( 0 );
                        }
                    }
                    else
                    {
                        // Commands take priority, so while the queue is not empty no STAT is sent,
                        // and flags set in the meantime wait for the next STAT.
                        telegram = assembleStatTelegram();
                        _statusFlags.Clear();
                    }
                    // Clearing just before sending makes the answer check below belong to this
                    // telegram.
                    _commBuffer.clearIncomingBuffer();

                    if ( isTCPIP == false )
                    {
                        if ( _isAardvark == true )
                        {
                            try
                            {
                                SPISendTelegram( telegram );
                                Thread.Sleep( 20 );
                                SPIReceiveAnswer();
                                Thread.Sleep( 30 );
                            }
                            catch
                            {
                                _telegramSending = false;
                            }

                        }
                        else
                        {
                            try
                            {
                                // A serial write failure has already called Disconnect and the
                                // lost-connection callback inside serialPortWrite.
                                if ( serialPortWrite( telegram, 0, telegram.Length ) == false )
                                {
                                    _telegramSending = false;
                                }
                            }
                            catch
                            {
                                _telegramSending = false;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            _Socket.Send( telegram );
                        }
                        catch
                        {
                            // A socket send failure ends the loop without the lost-connection
                            // callback.
                            _telegramSending = false;
                        }
                    }

                    // Both branches wait 100 ms for the answer before checking.
                    if ( _isAardvark == false )
                    {
                        Thread.Sleep( 100 );
                    }
                    else
                    {
                        Thread.Sleep( 100 );
                    }

                    if ( _commBuffer.isAnswerReceived == true )
                    {
                        // Complete but corrupted answers count as misses just like absent ones.
                        if ( _commBuffer.crcCheck() == true )
                        {
                            _missedTelegrams = 0;
                            completeTelegramReceived();
                        }
                        else
                        {
                            _missedTelegrams++;
                        }
                    }
                    else
                    {
                        _missedTelegrams++;
                    }

                    // This second sleep spaces the passes, so one pass takes a little over 200 ms.
                    Thread.Sleep( 100 );
                }
            }
        }

        /// <summary>
        /// Polls the socket until it reports disconnected. It reads up to 255 bytes into a buffer,
        /// hands the count actually read to dataReceivedTCP, and ignores exceptions so the loop
        /// keeps running.
        /// </summary>
        private static void backgroundWorkerTCPRX()
        {
            byte[] buffer = new byte[255];
            while ( _Socket.Connected )
            {
                try
                {
                    if ( _Socket.Available > 0 )
                    {
                        int available = _Socket.Receive( buffer );
                        dataReceivedTCP( buffer, available );
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Builds the STAT telegram. Its length is 3 + 2 per port + the out-stream total, which
        /// must stay within 255 or Convert.ToByte throws. For example, 2 ports and 4 PD-out bytes
        /// give 11 bytes: function, length, flags at 2 to 5, PD-out at 6 to 9, and the checksum at
        /// 10.
        /// </summary>
        private static byte[] assembleStatTelegram()
        {
            ushort telegramlength = (ushort)( 3 + ( _masterInfo.numOfPorts * 2 ) + _pdstreams.PDOutStreamLength );
            byte[] telegram = new byte[telegramlength];
            // bitArray2ByteArray maps bits[i] to value 1 << i, so bits[7] is the top bit. The
            // first byte per port holds operate 0x80, startToOperate 0x40, dsDelete 0x20, eventAck
            // 0x10, pdOutValid 0x08 and pdOutInvalid 0x04; bits 1 and 0 stay clear. For example,
            // operate with pdOutValid gives 0x88.
            BitArray bits = new BitArray( 8 );

            byte fncid = (byte)E_FNCID_t.E_FNCID_STAT;
            telegram[0] = fncid;
            byte length = Convert.ToByte( telegramlength );
            telegram[1] = length;

            {
                bits[7] = _statusFlags.operatePort1;
                bits[6] = _statusFlags.startToOperatePort1;
                bits[5] = _statusFlags.dsDeletePort1;
                bits[4] = _statusFlags.eventAckPort1;
                bits[3] = _statusFlags.pdOutValidPort1;
                bits[2] = _statusFlags.pdOutInvalidPort1;
                bits[1] = false;
                bits[0] = false;
                byte[] bytes = bitArray2ByteArray( bits );
                telegram[2] = bytes[0];

                // The second byte per port holds odStart 0x80, odStop 0x40, duStart 0x20, duStop
                // 0x10, pdStart 0x08 and pdStop 0x04.
                bits[7] = _statusFlags.odStartPort1;
                bits[6] = _statusFlags.odStopPort1;
                bits[5] = _statusFlags.duStartPort1;
                bits[4] = _statusFlags.duStopPort1;
                bits[3] = _statusFlags.pdStartPort1;
                bits[2] = _statusFlags.pdStopPort1;
                bits[1] = false;
                bits[0] = false;
                byte[] bytes1 = bitArray2ByteArray( bits );
                telegram[3] = bytes1[0];

                // Each further port's pair is written only when the master reported that many
                // ports, matching the length computed above.
                if ( _masterInfo.numOfPorts > 1 )
                {
                    bits[7] = _statusFlags.operatePort2;
                    bits[6] = _statusFlags.startToOperatePort2;
                    bits[5] = _statusFlags.dsDeletePort2;
                    bits[4] = _statusFlags.eventAckPort2;
                    bits[3] = _statusFlags.pdOutValidPort2;
                    bits[2] = _statusFlags.pdOutInvalidPort2;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes2 = bitArray2ByteArray( bits );
                    telegram[4] = bytes2[0];

                    bits[7] = _statusFlags.odStartPort2;
                    bits[6] = _statusFlags.odStopPort2;
                    bits[5] = _statusFlags.duStartPort2;
                    bits[4] = _statusFlags.duStopPort2;
                    bits[3] = _statusFlags.pdStartPort2;
                    bits[2] = _statusFlags.pdStopPort2;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes3 = bitArray2ByteArray( bits );
                    telegram[5] = bytes3[0];
                }

                if ( _masterInfo.numOfPorts > 2 )
                {
                    bits[7] = _statusFlags.operatePort3;
                    bits[6] = _statusFlags.startToOperatePort3;
                    bits[5] = _statusFlags.dsDeletePort3;
                    bits[4] = _statusFlags.eventAckPort3;
                    bits[3] = _statusFlags.pdOutValidPort3;
                    bits[2] = _statusFlags.pdOutInvalidPort3;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes4 = bitArray2ByteArray( bits );
                    telegram[6] = bytes4[0];

                    bits[7] = _statusFlags.odStartPort3;
                    bits[6] = _statusFlags.odStopPort3;
                    bits[5] = _statusFlags.duStartPort3;
                    bits[4] = _statusFlags.duStopPort3;
                    bits[3] = _statusFlags.pdStartPort3;
                    bits[2] = _statusFlags.pdStopPort3;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes5 = bitArray2ByteArray( bits );
                    telegram[7] = bytes5[0];
                }

                if ( _masterInfo.numOfPorts > 3 )
                {
                    bits[7] = _statusFlags.operatePort4;
                    bits[6] = _statusFlags.startToOperatePort4;
                    bits[5] = _statusFlags.dsDeletePort4;
                    bits[4] = _statusFlags.eventAckPort4;
                    bits[3] = _statusFlags.pdOutValidPort4;
                    bits[2] = _statusFlags.pdOutInvalidPort4;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes6 = bitArray2ByteArray( bits );
                    telegram[8] = bytes6[0];

                    bits[7] = _statusFlags.odStartPort4;
                    bits[6] = _statusFlags.odStopPort4;
                    bits[5] = _statusFlags.duStartPort4;
                    bits[4] = _statusFlags.duStopPort4;
                    bits[3] = _statusFlags.pdStartPort4;
                    bits[2] = _statusFlags.pdStopPort4;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes7 = bitArray2ByteArray( bits );
                    telegram[9] = bytes7[0];
                }

                if ( _masterInfo.numOfPorts > 4 )
                {
                    bits[7] = _statusFlags.operatePort5;
                    bits[6] = _statusFlags.startToOperatePort5;
                    bits[5] = _statusFlags.dsDeletePort5;
                    bits[4] = _statusFlags.eventAckPort5;
                    bits[3] = _statusFlags.pdOutValidPort5;
                    bits[2] = _statusFlags.pdOutInvalidPort5;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes8 = bitArray2ByteArray( bits );
                    telegram[10] = bytes8[0];

                    bits[7] = _statusFlags.odStartPort5;
                    bits[6] = _statusFlags.odStopPort5;
                    bits[5] = _statusFlags.duStartPort5;
                    bits[4] = _statusFlags.duStopPort5;
                    bits[3] = _statusFlags.pdStartPort5;
                    bits[2] = _statusFlags.pdStopPort5;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes9 = bitArray2ByteArray( bits );
                    telegram[11] = bytes9[0];
                }

                if ( _masterInfo.numOfPorts > 5 )
                {
                    bits[7] = _statusFlags.operatePort6;
                    bits[6] = _statusFlags.startToOperatePort6;
                    bits[5] = _statusFlags.dsDeletePort6;
                    bits[4] = _statusFlags.eventAckPort6;
                    bits[3] = _statusFlags.pdOutValidPort6;
                    bits[2] = _statusFlags.pdOutInvalidPort6;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes10 = bitArray2ByteArray( bits );
                    telegram[12] = bytes10[0];

                    bits[7] = _statusFlags.odStartPort6;
                    bits[6] = _statusFlags.odStopPort6;
                    bits[5] = _statusFlags.duStartPort6;
                    bits[4] = _statusFlags.duStopPort6;
                    bits[3] = _statusFlags.pdStartPort6;
                    bits[2] = _statusFlags.pdStopPort6;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes11 = bitArray2ByteArray( bits );
                    telegram[13] = bytes11[0];
                }

                if ( _masterInfo.numOfPorts > 6 )
                {
                    bits[7] = _statusFlags.operatePort7;
                    bits[6] = _statusFlags.startToOperatePort7;
                    bits[5] = _statusFlags.dsDeletePort7;
                    bits[4] = _statusFlags.eventAckPort7;
                    bits[3] = _statusFlags.pdOutValidPort7;
                    bits[2] = _statusFlags.pdOutInvalidPort7;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes12 = bitArray2ByteArray( bits );
                    telegram[14] = bytes12[0];

                    bits[7] = _statusFlags.odStartPort7;
                    bits[6] = _statusFlags.odStopPort7;
                    bits[5] = _statusFlags.duStartPort7;
                    bits[4] = _statusFlags.duStopPort7;
                    bits[3] = _statusFlags.pdStartPort7;
                    bits[2] = _statusFlags.pdStopPort7;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes13 = bitArray2ByteArray( bits );
                    telegram[15] = bytes13[0];
                }

                if ( _masterInfo.numOfPorts > 7 )
                {
                    bits[7] = _statusFlags.operatePort8;
                    bits[6] = _statusFlags.startToOperatePort8;
                    bits[5] = _statusFlags.dsDeletePort8;
                    bits[4] = _statusFlags.eventAckPort8;
                    bits[3] = _statusFlags.pdOutValidPort8;
                    bits[2] = _statusFlags.pdOutInvalidPort8;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes14 = bitArray2ByteArray( bits );
                    telegram[16] = bytes14[0];

                    bits[7] = _statusFlags.odStartPort8;
                    bits[6] = _statusFlags.odStopPort8;
                    bits[5] = _statusFlags.duStartPort8;
                    bits[4] = _statusFlags.duStopPort8;
                    bits[3] = _statusFlags.pdStartPort8;
                    bits[2] = _statusFlags.pdStopPort8;
                    bits[1] = false;
                    bits[0] = false;
                    byte[] bytes15 = bitArray2ByteArray( bits );
                    telegram[17] = bytes15[0];
                }

                // The out-stream follows directly after the last port's flag bytes.
                for ( int i = 0; i < _pdstreams.PDOutStreamLength; i++ )
                {
                    telegram[2 + ( _masterInfo.numOfPorts * 2 ) + i] = _pdstreams.PDOutStream[i];
                }
                // The checksum slot is still 0 from allocation when the XOR is taken.
                addChecksumByte( telegram, Convert.ToUInt16( telegramlength ) );

                return telegram;
            }
        }

        /// <summary>
        /// Rounds the bit count up to whole bytes and puts bit i into byte i/8 at position i mod 8.
        /// For the 8-bit arrays used here it returns exactly one byte.
        /// </summary>
        private static byte[] bitArray2ByteArray( BitArray bits )
        {
            int sa = bits.Count / 8;
            if ( ( bits.Count % 8 ) != 0 )
            {
                sa++;
            }
            byte[] bytes = new byte[sa];
            int byteIndex = 0, bitIndex = 0;
            for ( int i = 0; i < bits.Count; i++ )
            {
                if ( bits[i] )
                {
                    bytes[byteIndex] |= (byte)( 1 << ( bitIndex ) );
                }
                bitIndex++;
                if ( bitIndex == 8 )
                {
                    bitIndex = 0;
                    byteIndex++;
                }
            }
            return bytes;
        }

        /// <summary>
        /// XORs every byte of the array, including the last slot, and stores the result there.
        /// Callers leave that slot 0, so the whole telegram then XORs to 0, which crcCheck tests on
        /// answers. For example, 0x0D, 0x04, 0x02, 0 gives a checksum of 0x0B.
        /// </summary>
        private static void addChecksumByte( byte[] telegram, ushort telegramLength )
        {
            byte crc = 0;
            foreach ( byte b in telegram )
            {
                crc ^= b;
            }

            // telegramLength must equal the array length so that the checksum lands in the final
            // byte.
            telegram[telegramLength - 1] = crc;
        }
        #endregion


        #region classes, enums and structures
        /// <summary>
        /// Sent as byte 3 of SETCNFPAR and read back from byte 3 of GETCNFPAR answers.
        /// </summary>
        public enum E_OPERATINGMODE_t
        {
            INACTIVE = 0,
            DO = 1,
            DI = 2,
            FIXEDMODE = 3,
            SCANMODE = 4
        }

        /// <summary>
        /// Sent as byte 4 of SETCNFPAR.
        /// </summary>
        public enum E_PORTCYCLE_t
        {
            FREERUNNING = 0,
            FIXEDVALUE = 1,
            MESSAGESYNC = 2
        }

        /// <summary>
        /// Sent as byte 35 of SETCNFPAR.
        /// </summary>
        public enum E_INSPECTIONLEVEL_t
        {
            NOCHECK = 0,
            TYPECOMP = 1,
            IDENTICAL = 2
        }

        /// <summary>
        /// Sent as byte 36 of SETCNFPAR.
        /// </summary>
        public enum E_DSACTIVATIONSTATE_t
        {
            DSDISABLED = 0,
            DSENABLED = 1,
            DSCLEARED = 2
        }

        /// <summary>
        /// Used for the DS download and upload bytes 37 and 38; note that ENABLE is 0.
        /// </summary>
        public enum E_DSENABLE_t
        {
            ENABLE = 0,
            DISABLE = 1
        }

        /// <summary>
        /// Only READ is compared, in RequestISDU; the wire flag at byte 3 follows the data length
        /// instead.
        /// </summary>
        public enum E_ISDUDIRECTION_t
        {
            WRITE = 0,
            READ = 1
        }

        public enum E_ISDUREQSTAT_t
        {
            IDLE = 0,
            BUSY = 1,
            OK = 2,
            ALERROR = 3,
            SERVICENOTAVAILABLE = 4
        }

        /// <summary>
        /// Byte 3 of ISDURDA answers. The two positive values carry data; the others carry error
        /// codes.
        /// </summary>
        public enum E_ISDUANSWER_t
        {
            NOREQUEST = 0,
            WRTIEPOSITIVE = 1,
            WRITENEGATIVE = 2,
            READPOSITIVE = 3,
            READNEGATIVE = 4
        }

        /// <summary>
        /// Passed as a byte to the error callback by InitComPort.
        /// </summary>
        public enum E_ERRORID_t : byte
        {
            E_ERRORID_CANTOPENSERIALPORT = 0x01,
            E_ERRORID_CANTCONNECTTOTHEMASTER = 0x02
        }

        /// <summary>
        /// Filled by Connect. The strings keep "-" until their GETINFO exchange succeeds, and Stop
        /// resets numOfPorts.
        /// </summary>
        public class MasterInfo_t
        {
            public ushort numOfPorts;
            public bool wrongmaster;
            public string vendor = "-";
            public string productName = "-";
            public string productID = "-";
            public string serialNumber = "-";
            public string SWRev = "-";
            public string HWRev = "-";
            public string Description = "-";
        }

        /// <summary>
        /// Filled by GetCompleteInfo. The string fields keep "-" when their part of the answer is
        /// absent or cannot be read.
        /// </summary>
        public class CompleteDeviveInfo_t
        {
            public ushort vendorID;
            public uint deviceID;
            public byte cycleTime;
            public byte minCycleTime;
            public byte msequenceCapability;
            public byte revisionID;
            public byte processDataIn;
            public byte processDataOut;
            public ushort functionID;
            public string productID = "-";
            public string serialNumber = "-";
            public string vendorName = "-";
            public string productName = "-";
        }

        /// <summary>
        /// Per-port command bits packed into STAT telegrams by assembleStatTelegram. Clear resets
        /// every field after each STAT, so each request is sent once.
        /// </summary>
        public class StatusFlags_t
        {
            public bool operatePort1;
            public bool operatePort2;
            public bool operatePort3;
            public bool operatePort4;
            public bool operatePort5;
            public bool operatePort6;
            public bool operatePort7;
            public bool operatePort8;

            public bool startToOperatePort1;
            public bool startToOperatePort2;
            public bool startToOperatePort3;
            public bool startToOperatePort4;
            public bool startToOperatePort5;
            public bool startToOperatePort6;
            public bool startToOperatePort7;
            public bool startToOperatePort8;

            public bool dsDeletePort1;
            public bool dsDeletePort2;
            public bool dsDeletePort3;
            public bool dsDeletePort4;
            public bool dsDeletePort5;
            public bool dsDeletePort6;
            public bool dsDeletePort7;
            public bool dsDeletePort8;

            public bool odStartPort1;
            public bool odStartPort2;
            public bool odStartPort3;
            public bool odStartPort4;
            public bool odStartPort5;
            public bool odStartPort6;
            public bool odStartPort7;
            public bool odStartPort8;

            public bool odStopPort1;
            public bool odStopPort2;
            public bool odStopPort3;
            public bool odStopPort4;
            public bool odStopPort5;
            public bool odStopPort6;
            public bool odStopPort7;
            public bool odStopPort8;

            public bool duStartPort1;
            public bool duStartPort2;
            public bool duStartPort3;
            public bool duStartPort4;
            public bool duStartPort5;
            public bool duStartPort6;
            public bool duStartPort7;
            public bool duStartPort8;

            public bool duStopPort1;
            public bool duStopPort2;
            public bool duStopPort3;
            public bool duStopPort4;
            public bool duStopPort5;
            public bool duStopPort6;
            public bool duStopPort7;
            public bool duStopPort8;

            public bool pdStartPort1;
            public bool pdStartPort2;
            public bool pdStartPort3;
            public bool pdStartPort4;
            public bool pdStartPort5;
            public bool pdStartPort6;
            public bool pdStartPort7;
            public bool pdStartPort8;

            public bool pdStopPort1;
            public bool pdStopPort2;
            public bool pdStopPort3;
            public bool pdStopPort4;
            public bool pdStopPort5;
            public bool pdStopPort6;
            public bool pdStopPort7;
            public bool pdStopPort8;

            public bool eventAckPort1;
            public bool eventAckPort2;
            public bool eventAckPort3;
            public bool eventAckPort4;
            public bool eventAckPort5;
            public bool eventAckPort6;
            public bool eventAckPort7;
            public bool eventAckPort8;

            public bool pdOutValidPort1;
            public bool pdOutValidPort2;
            public bool pdOutValidPort3;
            public bool pdOutValidPort4;
            public bool pdOutValidPort5;
            public bool pdOutValidPort6;
            public bool pdOutValidPort7;
            public bool pdOutValidPort8;
            public bool pdOutInvalidPort1;
            public bool pdOutInvalidPort2;
            public bool pdOutInvalidPort3;
            public bool pdOutInvalidPort4;
            public bool pdOutInvalidPort5;
            public bool pdOutInvalidPort6;
            public bool pdOutInvalidPort7;
            public bool pdOutInvalidPort8;
            /// <summary>
            /// Called by Start and after each STAT is built.
            /// </summary>
            public void Clear()
            {
                operatePort1 = false;
                operatePort2 = false;
                operatePort3 = false;
                operatePort4 = false;
                operatePort5 = false;
                operatePort6 = false;
                operatePort7 = false;
                operatePort8 = false;
                startToOperatePort1 = false; ;
                startToOperatePort2 = false; ;
                startToOperatePort3 = false; ;
                startToOperatePort4 = false; ;
                startToOperatePort5 = false; ;
                startToOperatePort6 = false; ;
                startToOperatePort7 = false; ;
                startToOperatePort8 = false; ;
                dsDeletePort1 = false;
                dsDeletePort2 = false;
                dsDeletePort3 = false;
                dsDeletePort4 = false;
                dsDeletePort5 = false;
                dsDeletePort6 = false;
                dsDeletePort7 = false;
                dsDeletePort8 = false;
                odStartPort1 = false;
                odStartPort2 = false;
                odStartPort3 = false;
                odStartPort4 = false;
                odStartPort5 = false;
                odStartPort6 = false;
                odStartPort7 = false;
                odStartPort8 = false;
                odStopPort1 = false;
                odStopPort2 = false;
                odStopPort3 = false;
                odStopPort4 = false;
                odStopPort5 = false;
                odStopPort6 = false;
                odStopPort7 = false;
                odStopPort8 = false;
                duStartPort1 = false;
                duStartPort2 = false;
                duStartPort3 = false;
                duStartPort4 = false;
                duStartPort5 = false;
                duStartPort6 = false;
                duStartPort7 = false;
                duStartPort8 = false;
                duStopPort1 = false; ;
                duStopPort2 = false; ;
                duStopPort3 = false; ;
                duStopPort4 = false; ;
                duStopPort5 = false; ;
                duStopPort6 = false; ;
                duStopPort7 = false; ;
                duStopPort8 = false; ;
                pdStartPort1 = false; ;
                pdStartPort2 = false; ;
                pdStartPort3 = false; ;
                pdStartPort4 = false; ;
                pdStartPort5 = false; ;
                pdStartPort6 = false; ;
                pdStartPort7 = false; ;
                pdStartPort8 = false; ;
                pdStopPort1 = false; ;
                pdStopPort2 = false; ;
                pdStopPort3 = false; ;
                pdStopPort4 = false; ;
                pdStopPort5 = false; ;
                pdStopPort6 = false; ;
                pdStopPort7 = false; ;
                pdStopPort8 = false; ;
                eventAckPort1 = false; ;
                eventAckPort2 = false; ;
                eventAckPort3 = false; ;
                eventAckPort4 = false; ;
                eventAckPort5 = false; ;
                eventAckPort6 = false; ;
                eventAckPort7 = false; ;
                eventAckPort8 = false; ;
                pdOutValidPort1 = false;
                pdOutValidPort2 = false;
                pdOutValidPort3 = false;
                pdOutValidPort4 = false;
                pdOutValidPort5 = false;
                pdOutValidPort6 = false;
                pdOutValidPort7 = false;
                pdOutValidPort8 = false;
                pdOutInvalidPort1 = false;
                pdOutInvalidPort2 = false;
                pdOutInvalidPort3 = false;
                pdOutInvalidPort4 = false;
                pdOutInvalidPort5 = false;
                pdOutInvalidPort6 = false;
                pdOutInvalidPort7 = false;
                pdOutInvalidPort8 = false;
            }
        }

        /// <summary>
        /// position is the byte offset of a port's slice in the packed stream. length and srcoffset
        /// are sent as single bytes in SetCnfPar.
        /// </summary>
        public class PDSettings_t
        {
            public ushort length;
            public ushort position;
            public ushort srcoffset;
        }

        /// <summary>
        /// Ports are packed in index order with no gaps, each starting where the previous one ends.
        /// PDOutStream holds 256 bytes of out-stream content.
        /// </summary>
        public class PDStreams_t
        {
            public int PDOutStreamLength;
            public int PDInStreamLength;
            public byte[] PDOutStream = new byte[256];
            public byte[] PDInStream = new byte[256];
            public List<PDSettings_t> pdInsettings = new List<PDSettings_t>();
            public List<PDSettings_t> pdOutsettings = new List<PDSettings_t>();

            /// <summary>
            /// Eight entries each, so any port index from 0 to 7 is valid.
            /// </summary>
            public PDStreams_t()
            {
                for ( int i = 0; i < MAXNUMBEROFPORTS; i++ )
                {
                    pdInsettings.Add( new PDSettings_t() );
                    pdOutsettings.Add( new PDSettings_t() );
                }
            }

            /// <summary>
            /// Stores one port's length and recomputes the total over all eight ports. Positions
            /// are not updated here, so SetPDInPositions must follow.
            /// </summary>
            public void SetPDInlength( ushort port, ushort lenin )
            {
                ushort newlenin = 0;
                pdInsettings[port].length = lenin;
                for ( int i = 0; i < MAXNUMBEROFPORTS; i++ )
                {
                    newlenin += pdInsettings[i].length;
                }
                PDInStreamLength = newlenin;
            }

            /// <summary>
            /// Positions are running sums of the lengths in port order.
            /// </summary>
            public void SetPDInPositions()
            {
                ushort pos = 0;
                for ( int i = 0; i < MAXNUMBEROFPORTS; i++ )
                {
                    pdInsettings[i].position = pos;
                    pos += pdInsettings[i].length;
                }
            }

            /// <summary>
            /// Same as SetPDInlength for the out-stream; SetPDOutPositions must follow.
            /// </summary>
            public void SetPDOutlength( ushort port, ushort lenout )
            {
                ushort newlenout = 0;
                pdOutsettings[port].length = lenout;
                for ( int i = 0; i < MAXNUMBEROFPORTS; i++ )
                {
                    newlenout += pdOutsettings[i].length;
                }
                PDOutStreamLength = newlenout;
            }

            /// <summary>
            /// For example, out-lengths 1, 2, 0 and 4 give positions 0, 1, 3 and 3.
            /// </summary>
            public void SetPDOutPositions()
            {
                ushort pos = 0;
                for ( int i = 0; i < MAXNUMBEROFPORTS; i++ )
                {
                    pdOutsettings[i].position = pos;
                    pos += pdOutsettings[i].length;
                }
            }

            /// <summary>
            /// Bytes beyond the 256-byte buffer stay 0. An invalid port index is caught and the
            /// method returns null.
            /// </summary>
            public byte[] GetPDOut( ushort port )
            {
                byte[] pdOut = null;
                try
                {
                    pdOut = new byte[pdOutsettings[port].length];
                    if ( pdOut.Length > 0 )
                    {
                        for ( int i = 0; i < pdOut.Length; i++ )
                        {
                            if ( ( i + pdOutsettings[port].position ) < PDOutStream.Length )
                            {
                                pdOut[i] = PDOutStream[i + pdOutsettings[port].position];
                            }
                        }
                    }
                }
                catch
                {
                }
                return pdOut;
            }

            /// <summary>
            /// Copies at most the port's length and at most pdout.Length bytes. A null pdout or an
            /// invalid port is caught and leaves the stream unchanged.
            /// </summary>
            public void SetPDOut( ushort port, byte[] pdout )
            {
                try
                {
                    for ( int i = 0; i < pdOutsettings[port].length; i++ )
                    {
                        if ( i < pdout.Length )
                        {
                            if ( ( i + pdOutsettings[port].position ) < PDOutStream.Length )
                            {
                                PDOutStream[i + pdOutsettings[port].position] = pdout[i];
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Throws for a port index of 8 or more, since nothing catches it here.
            /// </summary>
            public ushort GetPDOutLength( ushort port )
            {
                return pdOutsettings[port].length;
            }
        }

        /// <summary>
        /// First byte of every telegram and of every answer; completeTelegramReceived dispatches on
        /// it.
        /// </summary>
        private enum E_FNCID_t : byte
        {
            E_FNCID_GETINFO = 0x00,
            E_FNCID_SETPDI = 0x01,
            E_FNCID_GETPDI = 0x02,
            E_FNCID_STAT = 0x03,
            E_FNCID_SETCNFPAR = 0x04,
            E_FNCID_GETCNFPAR = 0x05,
            E_FNCID_SETDSHDR = 0x06,
            E_FNCID_GETDSHDR = 0x07,
            E_FNCID_UPLDS = 0x08,
            E_FNCID_DWNDS = 0x09,
            E_FNCID_ISDUREQ = 0x0A,
            E_FNCID_ISDURDA = 0x0B,
            E_FNCID_RDEVENT = 0x0C,
            E_FNCID_SWITCHOFF = 0x0D,
            E_FNCID_SWITCHON = 0x0E,
            E_FNCID_FIRMWAREUPGRADEMODE = 0x10,
            E_FNCID_WRITEFLASH = 0x11,
            E_FNCID_CHECKFLASHWRITE = 0x12,
            E_FNCID_RESTART = 0x13,
            E_FNCID_GETUCID = 0x14,
            E_FNCID_SETLICENCEKEY = 0x15,
            E_FNCID_GETCOMPLETEINFO = 0x20,
            E_FNCID_GETIPINFO = 0x30,
            E_FNCID_SETIPINFO = 0x31,
            E_FNCID_SETDEVICEFIRMWAREUPGRADEMODE = 0x40,
            E_FNCID_CLEARDEVICEFIRMWAREUPGRADEMODE = 0x41,
            E_FNCID_WRITEFLASHPAGE = 0x42,
            E_FNCID_READFLASHPAGE = 0x43,
            E_FNCID_WRITEEEPROMPAGE = 0x44,
            E_FNCID_READEEPROMPAGE = 0x45,
            E_FNCID_GETMASTERPHYEVENT = 0x50
        }

        /// <summary>
        /// Selector sent at byte 2 of GETINFO.
        /// </summary>
        private enum E_INFO_t : byte
        {
            E_INFO_VENDOR = 0x00,
            E_INFO_PRDNAME = 0x01,
            E_INFO_PRDID = 0x02,
            E_INFO_SRNNUMB = 0x03,
            E_INFO_SWREV = 0x04,
            E_INFO_HWREV = 0x05,
            E_INFO_DESC = 0x06
        }

        /// <summary>
        /// Last known configuration of a port. The constructor defaults let the parameterless
        /// SetCnfPar run before any real settings exist: cycle time 0 is raised to 400, and the
        /// empty serial is padded to sixteen '0' characters.
        /// </summary>
        public class PortSettings
        {
            public E_OPERATINGMODE_t e_operatingmode;
            public E_PORTCYCLE_t e_portcycle;
            public E_INSPECTIONLEVEL_t e_inspectionlevel;
            public E_DSACTIVATIONSTATE_t e_dsactivationstate;
            public E_DSENABLE_t e_dsdownload;
            public E_DSENABLE_t e_dsupload;
            public uint cycletime;
            public ushort vendorID;
            public uint deviceID;
            public string serialnumber;
            public ushort pdinlength;
            public ushort pdoutlength;

            public PortSettings()
            {
                e_operatingmode = E_OPERATINGMODE_t.INACTIVE;
                e_portcycle = E_PORTCYCLE_t.FREERUNNING;
                e_inspectionlevel = E_INSPECTIONLEVEL_t.NOCHECK;
                e_dsactivationstate = E_DSACTIVATIONSTATE_t.DSDISABLED;
                e_dsdownload = E_DSENABLE_t.DISABLE;
                e_dsupload = E_DSENABLE_t.DISABLE;
                cycletime = 0;
                vendorID = 0;
                deviceID = 0;
                serialnumber = "";
                pdinlength = 0;
                pdoutlength = 0;
            }
        }

        /// <summary>
        /// Start marks a port as awaiting an answer. Answer stores the result and flips the two
        /// flags, and GetAnswer copies the stored values out by ref.
        /// </summary>
        public class ReadISDUAnswer_t
        {
            private bool isCheck;
            private bool isRead;
            private ushort port;
            private E_ISDUANSWER_t e_isduanswer;
            private byte errorcode;
            private byte additionalerrorcode;
            private byte[] data;

            public bool IsCheck
            {
                get { return isCheck; }
            }
            public ushort Port
            {
                get { return port; }
            }
            public bool IsRead
            {
                get { return isRead; }
            }

            public void Start( ushort p )
            {
                port = p;
                isCheck = true;
                isRead = false;
            }

            public void Answer( E_ISDUANSWER_t e_ia, byte ec, byte aec, byte[] d )
            {
                isCheck = false;
                isRead = true;
                e_isduanswer = e_ia;
                errorcode = ec;
                additionalerrorcode = aec;
                data = d;
            }

            public void GetAnswer( ref E_ISDUANSWER_t e_ia, ref byte ec, ref byte aec, ref byte[] d )
            {
                e_ia = e_isduanswer;
                ec = errorcode;
                aec = additionalerrorcode;
                d = data;
            }
        }

        /// <summary>
        /// Start marks a port as awaiting an answer and resets isReceived; Received sets it and
        /// ends the wait.
        /// </summary>
        public class CheckISDUAnswer_t
        {
            private bool isCheck;
            private bool isReceived;
            private ushort port;

            public bool IsCheck
            {
                get { return isCheck; }
            }
            public bool IsReceived
            {
                get { return isReceived; }
            }
            public ushort Port
            {
                get { return port; }
            }

            public void Start( ushort p )
            {
                port = p;
                isCheck = true;
                isReceived = false;
            }

            public void Received()
            {
                isReceived = true;
                isCheck = false;
            }
        }

        /// <summary>
        /// Shared between the caller, the cyclic thread and the receive handlers; only the command
        /// queue is locked.
        /// </summary>
        private class CommBuffer_t
        {
            /// <summary>
            /// Counts bytes of the current answer; crcCheck XORs exactly this many.
            /// </summary>
            public int numOfBytes;
            public uint sentTelegrams;
            public uint receivedTelegrams;
            /// <summary>
            /// Receives bytes from dataReceived, dataReceivedTCP or the SPI path; byte 0 is the
            /// function and byte 1 the declared length.
            /// </summary>
            public List<byte> answerBuffer = new List<byte>();
            public List<byte> telegramBuffer = new List<byte>();
            /// <summary>
            /// Telegrams waiting for the cyclic thread, sent oldest first, one per pass.
            /// </summary>
            public List<byte[]> commandBuffer = new List<byte[]>();
            /// <summary>
            /// Set by the receive paths once an answer is complete; pollers and the cyclic thread
            /// test it.
            /// </summary>
            public bool isAnswerReceived;

            /// <summary>
            /// Every request calls this before sending, so the next answer starts at index 0 with a
            /// fresh completion flag.
            /// </summary>
            public void clearIncomingBuffer()
            {
                numOfBytes = 0;
                answerBuffer.Clear();
                isAnswerReceived = false;
            }

            /// <summary>
            /// XORs the first numOfBytes bytes, checksum included, and a valid answer gives 0. For
            /// example, 0x03, 0x04, 0x88, 0x8F gives 0. Without a complete answer it returns false.
            /// </summary>
            public bool crcCheck()
            {
                if ( isAnswerReceived == true )
                {
                    byte crc = 0;

                    for ( int i = 0; i < numOfBytes; i++ )
                    {
                        crc ^= answerBuffer[i];
                    }
                    return (crc == 0);
                }
                return false;
            }
        }
        #endregion

        /// <summary>
        /// With true, restarts the cyclic loop that the firmware upgrade mode methods left paused,
        /// unless Stop has run; with false it does nothing.
        /// </summary>
        public static void ClearFirmwareUpdateMode( bool p )
        {
            if ( p == false )
            {
                return;
            }

            Continue();
        }
    }
}
