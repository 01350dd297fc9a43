/*
 * Talks to a transmitter over a serial port using hex-ASCII telegrams. Every public command builds
 * its data bytes and passes them to Transfer, which frames the telegram, sends it and waits for
 * the answer with the same command, returning null on any failure. FindTransmitter probes each
 * port and remembers the first one that answers, along with the device type read from its info
 * text. Init then creates a port on that name and Open opens it, so these calls must come in that
 * order before any command can succeed. The factory calibration Send methods write one flash word
 * per telegram into the calibration page, while GetFlashPage reads a whole page back as signed
 * words.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using common_lib;
using WERKS_LIST = Pelnenix.ParameterData.ParameterData_ME17.WERKS_ABGLEICH_LIST_ME17;

namespace Pelnenix.Sio
{
    /// <summary>
    /// Serielle Verbindung zum Transmitter (S.I.O).
    /// Ein Telegramm, in beide Richtungen gleich, ist Hex-ASCII:
    ///   ':'  KK  DD DD ...  CC  CR
    /// KK ist das Kommando (zwei Hex-Zeichen), DD die Datenbytes, CC die Prüfsumme: die Summe von
    /// Kommando und Datenbytes modulo 256. Der Transmitter antwortet mit dem gleichen Kommando und
    /// seinen Daten, oder mit dem Kommando 0x15 (NAK), wenn er das Telegramm ablehnt.
    /// Daten der Kommandos (Anfrage / Antwort):
    ///   0x31 Device Info          -            / ASCII-Text, z.B. "ME17 V1.230"
    ///   0x34 DAC setzen           Wert (2 Bytes, -1 gibt den Ausgang frei) / Echo
    ///   0x40 Freigabe Byte        Byte (Bit 0: SIO, Bit 1: Teach)          / gespeichertes Byte
    ///   0x65 Flash Wort schreiben Page, Index, Wort (2 Bytes, HSB zuerst)  / Echo
    ///   0x67 Flash Page lesen     Page         / Anzahl Worte, die Worte (je 2 Bytes, HSB zuerst)
    ///   0x68 Page auf Default     Page         / Page
    ///   0x69 Anwenderabgleich aktivieren -     / -
    ///   0x90 Messwertübertragung  1 an, 0 aus  / Echo
    /// Page ist der Wert von FLASH_PAGES.
    /// </summary>
    public class Sio_Basis
    {
        /// <summary>
        /// FindTransmitter matches each name against the start of the device info text, so a text
        /// such as "ME17 V1.230" selects ME17.
        /// </summary>
        public enum DEVICE_LIST
        {
            NO_DEVICE,
            ET01,
            ET02,
            ME17,
        }
        /// <summary>
        /// The numeric value of each page, 0 to 3, is sent as the page byte of the flash commands.
        /// </summary>
        public enum FLASH_PAGES
        {
            ANWENDER_PARAMETER,
            WERKS_ABGLEICH,
            LIN_TABELLE,
            DEVICE_CONFIG,
        }
        public enum SIO_TAB_LIST
        {
            ALL_TABS,
            UEBERSICHT,
            MESSUNG,
            SCHALTPUNKTE,
            ANALOGAUSGANG,
            WERK,
        }
        /// <summary>
        /// Tabs des Werksabgleichs; jeder Tab und der Block, der seine Werte sendet, haben je einen
        /// Namen.
        /// </summary>
        public enum ABGL_SIO_TAB_LIST_ME17
        {
            /// <summary>
            /// Each block name has the same number as the tab it belongs to, so either name selects
            /// the same value.
            /// </summary>
            TAB_ALL = -1,
            TAB_TRANSMITTER = 0,
            SERIENNUMMER = TAB_TRANSMITTER,
            TAB_WERKSABGLEICH_ADC = 1,
            AD_WANDLUNG = TAB_WERKSABGLEICH_ADC,
            TAB_WERKSABGLEICH_DAC = 2,
            DA_WANDLUNG = TAB_WERKSABGLEICH_DAC,
            TAB_WERKSABGLEICH_TEMP = 3,
            MESSBEREICH = TAB_WERKSABGLEICH_TEMP,
            TAB_WERKSABGLEICH_OPTIONS = 4,
            TEMPERATUR = TAB_WERKSABGLEICH_OPTIONS,
        }
        /// <summary>
        /// Each value is the command byte that is sent as two hex characters after the ':'.
        /// </summary>
        private enum CMD_LIST
        {
            CMD_GET_DEVICE_INFO = 0x31,
            CMD_SET_DAC = 0x34,
            CMD_SET_ENABLE = 0x40,
            CMD_SET_FLASH_VALUE = 0x65,
            CMD_GET_FLASH_PAGE = 0x67,
            CMD_SET_DEFAULT = 0x68,
            CMD_ACTIVATE_USER_CALIBRATION = 0x69,
            CMD_MW_TRANSMIT = 0x90,
            CMD_NAK = 0x15,
        }

        /// <summary>
        /// Ports are opened at 19200 baud, 8 data bits, no parity and one stop bit.
        /// </summary>
        private const int BAUDRATE = 19200;
        /// <summary>
        /// Every single read and write gives up after this time. A missing answer therefore makes
        /// Transfer return null after roughly half a second.
        /// </summary>
        private const int TIMEOUT_MS = 500;

        private SerialPort MyPort;
        /// <summary>
        /// Stays empty until FindTransmitter finds a port, and Init refuses to run while it is
        /// empty.
        /// </summary>
        private string ComPort = "";
        private bool Simulation;

        public DEVICE_LIST ConnectedDevice = DEVICE_LIST.NO_DEVICE;
        /// <summary>
        /// Set only when the measurement-on command was echoed. While it is set, Transfer skips
        /// measurement telegrams until the awaited answer arrives.
        /// </summary>
        public bool ListenMode;
        /// <summary>
        /// These hold what the transmitter last reported back through EnableParametrierung, and
        /// stay true until then.
        /// </summary>
        public bool SioEnable = true;
        public bool TeachEnable = true;

        /// <summary>
        /// Fragt jeden Port nach seiner Device Info und behält den ersten, der antwortet. In der
        /// Simulation wird kein Port geöffnet.
        /// </summary>
        public bool FindTransmitter(bool sim, ref string comPort)
        {
            Simulation = sim;
            ConnectedDevice = DEVICE_LIST.NO_DEVICE;
            if (Simulation == true)
            {
                return false;
            }
            // Each port is opened, asked for its device info and closed again, so no port is left
            // open when this returns. Init has to create the port anew.
            foreach (string name in SerialPort.GetPortNames())
            {
                string devString = null;
                try
                {
                    MyPort = NewPort(name);
                    MyPort.Open();
                    GetDeviceInfo(ref devString);
                }
                catch (Exception)
                {
                    // A port that cannot be opened or that times out counts as having no
                    // transmitter, and the search continues with the next port.
                    devString = null;
                }
                Close();
                if (devString != null)
                {
                    ComPort = name;
                    comPort = name;
                    // Every enum name is tested, and a later prefix match overwrites an earlier
                    // one. If no name matches, the port is still kept with NO_DEVICE.
                    foreach (DEVICE_LIST dev in Enum.GetValues(typeof(DEVICE_LIST)))
                    {
                        if (devString.StartsWith(dev.ToString()))
                        {
                            ConnectedDevice = dev;
                        }
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Richtet den gefundenen Port ein; false, wenn keiner gefunden wurde.
        /// </summary>
        public bool Init(bool sim)
        {
            Simulation = sim;
            if (Simulation == true || ComPort == "")
            {
                return false;
            }
            // Closes any earlier port before replacing it. Init only creates the port, and Open
            // must still be called.
            Close();
            MyPort = NewPort(ComPort);
            return true;
        }
        public bool Open()
        {
            try
            {
                MyPort.Open();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public bool MessungStart()
        {
            // Measurement mode counts as on only if the transmitter echoed the command.
            ListenMode = Transfer(CMD_LIST.CMD_MW_TRANSMIT, new byte[] { 1 }) != null;
            return ListenMode;
        }
        public bool MessungStop()
        {
            bool rv = Transfer(CMD_LIST.CMD_MW_TRANSMIT, new byte[] { 0 }) != null;
            // Cleared even when the stop command got no answer.
            ListenMode = false;
            return rv;
        }
        public bool GetDeviceInfo(ref string devString)
        {
            byte[] answer = Transfer(CMD_LIST.CMD_GET_DEVICE_INFO, new byte[0]);
            if (answer == null)
            {
                return false;
            }
            // The answer bytes after the command and before the checksum are taken as ASCII text.
            devString = Encoding.ASCII.GetString(answer);
            return true;
        }
        public bool GetAbglFlashPage(ref List<short> pageData)
        {
            return GetFlashPage(FLASH_PAGES.WERKS_ABGLEICH, ref pageData, null);
        }
        public bool GetAnwenderFlashPage(ref List<short> pageData)
        {
            return GetFlashPage(FLASH_PAGES.ANWENDER_PARAMETER, ref pageData, null);
        }
        /// <summary>
        /// Liest die Anwenderseite neu. Beim ET01 werden nur die Werte des gewählten Tabs
        /// übernommen, sonst die ganze Seite.
        /// </summary>
        public bool GetUserData(SIO_TAB_LIST selectedTab, ref List<short> userData, ProgressBar progressBar)
        {
            List<short> uData = null;
            if (GetFlashPage(FLASH_PAGES.ANWENDER_PARAMETER, ref uData, progressBar) == false)
            {
                return false;
            }
            // For an ET01, the full page is handed to Sio_ET01 together with the selected tab.
            // userData is left unchanged if the read fails.
            if (ConnectedDevice == DEVICE_LIST.ET01)
            {
                return new Sio_ET01().GetUserData(selectedTab, ref userData, uData, progressBar);
            }
            userData = uData;
            return true;
        }
        public bool ActivateUserCalibration()
        {
            return Transfer(CMD_LIST.CMD_ACTIVATE_USER_CALIBRATION, new byte[0]) != null;
        }
        public bool SetDefault(FLASH_PAGES page)
        {
            return Transfer(CMD_LIST.CMD_SET_DEFAULT, new byte[] { (byte)page }) != null;
        }
        public bool SetDAC(int value)
        {
            // The value is cast to uint and split into two bytes. A negative value such as -1
            // therefore reaches Sio_Utils as its two's-complement bit pattern.
            return Transfer(CMD_LIST.CMD_SET_DAC, new byte[] { Sio_Utils.HighByte((uint)value), Sio_Utils.LowByte((uint)value) }) != null;
        }
        /// <summary>
        /// Schreibt das Freigabe Byte (Passwortbyte) und merkt sich den Zustand, den der
        /// Transmitter zurückmeldet.
        /// </summary>
        public bool EnableParametrierung(bool sioEnable, bool teachEnable)
        {
            // Bit 0 carries the SIO flag and bit 1 the teach flag. For example, sioEnable true and
            // teachEnable false gives 1.
            byte enable = (byte)((sioEnable ? 1 : 0) | (teachEnable ? 2 : 0));
            byte[] answer = Transfer(CMD_LIST.CMD_SET_ENABLE, new byte[] { enable });
            if (answer == null || answer.Length < 1)
            {
                return false;
            }
            // The flags are taken from the byte the transmitter stored, not from the requested
            // flags, so a refused change shows up here.
            SioEnable = (answer[0] & 1) != 0;
            TeachEnable = (answer[0] & 2) != 0;
            return true;
        }

        #region Werksabgleich: jedes Send schreibt die Worte, die ParameterData_ME17 am gleichen Index liest
        /// <summary>
        /// 20 Zeichen, je vier in zwei Worten, das höhere Wort zuerst und in jedem Wort das
        /// höhere Byte zuerst.
        /// </summary>
        public bool SendSeriennummer(string sn)
        {
            // Shorter text is padded with spaces and longer text is cut to 20 characters. That
            // gives ten words, written from SN1 to SN1 + 9.
            string text = (sn ?? "").PadRight(20).Substring(0, 20);
            List<short> words = new List<short>();
            for (int i = 0; i < 20; i += 4)
            {
                // For each group of four characters, the pair at i+2 and i+3 is added before the
                // pair at i and i+1. For "ABCD" the words are 0x4344 and then 0x4142.
                words.Add((short)((text[i + 2] << 8) | (text[i + 3] & 0xFF)));
                words.Add((short)((text[i] << 8) | (text[i + 1] & 0xFF)));
            }
            return SendWerksWords(WERKS_LIST.SN1, 0, words);
        }
        public bool SendEnableParametrierung(int value)
        {
            return SendWerksWord(WERKS_LIST.ENABLE_PARAMETRIERUNG, value);
        }
        public bool SendWerksAbglGainP(int value)
        {
            // The value is shifted left by one bit before writing, so 100 is stored as 200.
            return SendWerksWord(WERKS_LIST.GAIN_ADC_P, value << 1);
        }
        public bool SendWerksAbglGainT(int value)
        {
            return SendWerksWord(WERKS_LIST.GAIN_ADC_T, value << 1);
        }
        public bool SendWerksAbglADC(int index, int value)
        {
            // Each index takes two flash words, so index 3 starts at ABGL_ADC0 + 6.
            return SendWerksWords(WERKS_LIST.ABGL_ADC0, index * 2, Sio_Utils.Int32_2_Rohdaten(value));
        }
        public bool SendWerksAbglTempADC(int index, int value)
        {
            return SendWerksWords(WERKS_LIST.ABGL_TEMP_ADC0, index * 2, Sio_Utils.Int32_2_Rohdaten(value));
        }
        public bool SendWerksAbglKommaPos(int value)
        {
            return SendWerksWord(WERKS_LIST.KommaPos, value);
        }
        public bool SendWerksAbglGrundMessbereichAnfang(int value)
        {
            return SendWerksWord(WERKS_LIST.GMB_ANFANG, value);
        }
        public bool SendWerksAbglGrundMessbereichEnde(int value)
        {
            return SendWerksWord(WERKS_LIST.GMB_ENDE, value);
        }
        public bool SendWerksAbglEinheit(int value)
        {
            return SendWerksWord(WERKS_LIST.EINHEIT, value);
        }
        public bool SendWerksAbglDAC(int index, uint value)
        {
            // DAC points take one word each, so the index is used without a multiplier.
            return SendWerksWords(WERKS_LIST.DAC_0, index, new List<short> { (short)value });
        }
        public bool SendWerksAbglOffset(int index, float value)
        {
            // Offsets and spans take two words per index, like the ADC points.
            return SendWerksWords(WERKS_LIST.OFFSET_K0, index * 2, Sio_Utils.Float_2_Rohdaten(value));
        }
        public bool SendWerksAbglSpanne(int index, float value)
        {
            return SendWerksWords(WERKS_LIST.SPANNE_K0, index * 2, Sio_Utils.Float_2_Rohdaten(value));
        }
        public bool SendWerksAbglTempLimit(int value)
        {
            return SendWerksWord(WERKS_LIST.TEMP_LIMIT, value);
        }
        public bool SendWerksAbglTempRangeAnfang(int value)
        {
            return SendWerksWord(WERKS_LIST.ABGL_TEMP_RANGE_MIN, value);
        }
        public bool SendWerksAbglTempRangeEnde(int value)
        {
            return SendWerksWord(WERKS_LIST.ABGL_TEMP_RANGE_MAX, value);
        }
        #endregion

        #region private
        private SerialPort NewPort(string name)
        {
            SerialPort port = new SerialPort(name, BAUDRATE, Parity.None, 8, StopBits.One);
            port.ReadTimeout = TIMEOUT_MS;
            port.WriteTimeout = TIMEOUT_MS;
            return port;
        }
        private void Close()
        {
            if (MyPort != null && MyPort.IsOpen)
            {
                MyPort.Close();
            }
        }
        private bool SendWerksWord(WERKS_LIST index, int value)
        {
            return SendWerksWords(index, 0, new List<short> { (short)value });
        }
        private bool SendWerksWords(WERKS_LIST index, int offset, List<short> words)
        {
            bool rv = true;
            for (int i = 0; i < words.Count && rv; i++)
            {
                // The flash index is the list position plus offset plus word number, followed by
                // the word as high byte then low byte. Each word is sent as its own 0x65 telegram.
                byte[] data = new byte[] { (byte)FLASH_PAGES.WERKS_ABGLEICH, (byte)((int)index + offset + i),
                                           Sio_Utils.HighByte((ushort)words[i]), Sio_Utils.LowByte((ushort)words[i]) };
                // The loop stops at the first word that gets no echo, and words written before it
                // stay in flash. An empty list sends nothing and returns true.
                rv = Transfer(CMD_LIST.CMD_SET_FLASH_VALUE, data) != null;
            }
            return rv;
        }
        private bool GetFlashPage(FLASH_PAGES page, ref List<short> pageData, ProgressBar progressBar)
        {
            byte[] answer = Transfer(CMD_LIST.CMD_GET_FLASH_PAGE, new byte[] { (byte)page });
            // The first answer byte is the word count, and the length must match it exactly. For
            // example, 3 words need 1 + 3 × 2 = 7 bytes.
            if (answer == null || answer.Length < 1 || answer.Length != 1 + answer[0] * 2)
            {
                return false;
            }
            // pageData is replaced only after the answer passes the length check, so a failed read
            // leaves the caller's list unchanged.
            pageData = new List<short>();
            for (int i = 0; i < answer[0]; i++)
            {
                if (progressBar != null)
                {
                    Progressbar_Utils.SetProgressbar(progressBar, i, answer[0]);
                }
                // The high byte comes first, and the result is cast to short, so 0xFF 0xFE yields
                // -2.
                pageData.Add((short)((answer[1 + i * 2] << 8) | answer[2 + i * 2]));
            }
            return true;
        }
        /// <summary>
        /// Sendet ein Telegramm und liefert die Daten der Antwort mit dem gleichen Kommando, oder
        /// null bei NAK, Zeitüberschreitung, falscher Prüfsumme oder ohne offenen Port. Antworten
        /// mit anderem Kommando (Messwerte) werden überlesen.
        /// </summary>
        private byte[] Transfer(CMD_LIST cmd, byte[] data)
        {
            // In simulation mode, without a port, or while the port is closed, every command
            // returns null, so all public methods report failure.
            if (Simulation == true || MyPort == null || MyPort.IsOpen == false)
            {
                return null;
            }
            try
            {
                // Drops stale input, such as earlier measurement telegrams, so that the answer
                // read below belongs to this telegram.
                MyPort.DiscardInBuffer();
                List<byte> frame = new List<byte>();
                byte[] hex = new byte[2];
                // The checksum adds the command and data bytes, and the cast below keeps only the
                // low byte. For example, 0x90 + 0x80 = 0x110 is sent as 0x10.
                int sum = (int)cmd;
                Sio_Utils.Bin2Hex8Bit((byte)cmd, ref hex);
                frame.Add((byte)':');
                frame.AddRange(hex);
                foreach (byte b in data)
                {
                    Sio_Utils.Bin2Hex8Bit(b, ref hex);
                    frame.AddRange(hex);
                    sum += b;
                }
                // Measurement on (0x90 with data 1) is therefore framed as ":900191" followed by
                // CR.
                Sio_Utils.Bin2Hex8Bit((byte)sum, ref hex);
                frame.AddRange(hex);
                frame.Add((byte)'\r');
                MyPort.Write(frame.ToArray(), 0, frame.Count);

                while (true)
                {
                    // Reading continues until an answer with this command arrives. Only a checksum
                    // failure, a NAK or a read timeout, which lands in the catch, ends the loop
                    // otherwise.
                    byte[] line = Encoding.ASCII.GetBytes(MyPort.ReadTo("\r"));
                    // Bytes before the last ':' in the line are ignored. An odd trailing hex
                    // character is also dropped, because count uses integer division.
                    int start = Array.LastIndexOf(line, (byte)':');
                    int count = (line.Length - start - 1) / 2;
                    // Lines without a ':' or with fewer than a command byte and a checksum byte
                    // are skipped.
                    if (start < 0 || count < 2)
                    {
                        continue;
                    }
                    byte[] answer = new byte[count];
                    int check = 0;
                    for (int i = 0; i < count; i++)
                    {
                        answer[i] = Sio_Utils.HexStr2ByteBin(line[start + 1 + i * 2], line[start + 2 + i * 2]);
                        // Every byte except the last is summed, and the last byte is the received
                        // checksum. For ":900191", 0x90 + 0x01 = 0x91 matches.
                        check += (i < count - 1) ? answer[i] : 0;
                    }
                    // A bad checksum or a NAK ends the transfer at once, with no retry.
                    if ((byte)check != answer[count - 1] || answer[0] == (byte)CMD_LIST.CMD_NAK)
                    {
                        return null;
                    }
                    if (answer[0] == (byte)cmd)
                    {
                        // Only the data bytes are returned, without the command and checksum. For
                        // ":900191" the result is { 0x01 }.
                        byte[] rv = new byte[count - 2];
                        Array.Copy(answer, 1, rv, 0, count - 2);
                        return rv;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
