/*
 * Holds one ET02 parameter set in memory and moves it between the GUI, the device and a binary
 * file. Most properties and get/set methods read or write fields of the private parameter object
 * directly and do not touch the device. Init opens the shared serial link (unless simulating),
 * reads the device info and both flash pages into the raw factory-calibration and user blocks, and
 * clones the result for the caller. GetUserData and SendUserData move user settings for one tab or
 * all tabs, stopping and restarting the measurement around transfers when the link is in listen
 * mode. LoadParameter and SaveParameter store the two raw blocks after a version number.
 */
using System;
using System.Collections.Generic;
using Pelnenix.Sio;
using Pelnenix.ParameterData;
using System.Windows.Forms;

namespace Pelnenix.ProgrammingCenter
{
    /// <summary>
    /// Wraps a serial interface and a parameter object; every transfer method here works on the
    /// single MyParameter instance, so values set through the properties are what SendUserData and
    /// SaveParameter write.
    /// </summary>
    public class ET02_Data
    {
        /// <summary>
        /// Serial interface handed in by the constructor; Init, the transfer methods and
        /// ActivateUserCalibration all use this one object.
        /// </summary>
        private Sio_Basis MySio;
        /// <summary>
        /// The only parameter store of this class; it starts empty and is filled by Init,
        /// GetUserData or LoadParameter.
        /// </summary>
        private ParameterData_ET02 MyParameter = new ParameterData_ET02("");

        /// <summary>
        /// Set only by Init; when true, Init skips both the interface setup and the listen-mode
        /// stop.
        /// </summary>
        private bool Simulation = false;

        public string WriteFilename = "";
        public string ReadFilename = "";
        /// <summary>
        /// First Int32 of every saved file; LoadParameter rejects any file whose first value
        /// differs from it.
        /// </summary>
        private const int FileVersion = 1000;

        #region Konstruktor, Interface, Schnittstelle, Destruktor

        /// <summary>
        /// Only stores the interface reference; no device I/O happens until Init is called.
        /// </summary>
        public ET02_Data(ref Sio_Basis mySio)
        {
            MySio = mySio;
        }

        #endregion

        /// <summary>
        /// Init returns INTERFACE, OPEN, CONNECT or COMMUNICATION errors, GetUserData returns
        /// READ_ERROR, and SendUserData and ActivateUserCalibration return WRITE_ERROR.
        /// </summary>
        public enum ET02_ERROR_LIST { NO_ERROR, INTERFACE_ERROR, OPEN_ERROR, CONNECT_ERROR, COMMUNICATION_ERROR, READ_ERROR, WRITE_ERROR }; // Store all errors in the same order in resource file

        #region DAC

        /// <summary>
        /// Any exception, such as an index outside the Dac array, yields 0, so a failed read cannot
        /// be told apart from a stored 0.
        /// </summary>
        public uint GetDac(int index)
        {
            try
            {
                return MyParameter.Dac[index];
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns false instead of throwing when the write fails, for example for an index outside
        /// the Dac array.
        /// </summary>
        public bool SetDac(int index, uint value)
        {
            try
            {
                MyParameter.Dac[index] = value;
            }
            catch
            {
                return false;
            }
            return true;
        }

        public int AnalogausgangBereichMin
        {
            get { return MyParameter.DacMin; }
            set { MyParameter.DacMin = value; }
        }

        public int AnalogausgangBereichMax
        {
            get { return MyParameter.DacMax; }
            set { MyParameter.DacMax = value; }
        }

        /// <summary>
        /// Only element 0 of the temperature array is exposed; the int/UInt32 casts run unchecked
        /// by default, so a stored value above int.MaxValue reads back negative and a negative
        /// value is stored as a large unsigned number.
        /// </summary>
        public int TemperaturADC
        {
            get { return (int)MyParameter.Temperatur_adc[0]; }
            set { MyParameter.Temperatur_adc[0] = (UInt32)value; }
        }

        public int KommaPos
        {
            get { return MyParameter.KommaPos; }
            set { MyParameter.KommaPos = value; }
        }

        public int GrundMessbereichsAnfang_RohDaten
        {
            get { return MyParameter.GrundMessbereichsAnfang_RohDaten; }
            set { MyParameter.GrundMessbereichsAnfang_RohDaten = value; }
        }

        public int GrundMessbereichsEnde_RohDaten
        {
            get { return MyParameter.GrundMessbereichsEnde_RohDaten; }
            set { MyParameter.GrundMessbereichsEnde_RohDaten = value; }
        }

        /// <summary>
        /// Indexes outside the Gain array are ignored silently here, and GetADCGain returns 0 for
        /// them, so no exception reaches the caller.
        /// </summary>
        public void SetADCGain(int index, int value)
        {
            if (index >= 0 && index < MyParameter.Gain.Length)
                MyParameter.Gain[index] = value;
        }

        public int GetADCGain(int index)
        {
            if (index >= 0 && index < MyParameter.Gain.Length)
                return MyParameter.Gain[index];
            return 0;
        }

        public int Einheit_obsolet
        {
            get { return MyParameter.Einheit; }
            set { MyParameter.Einheit = value; }
        }

        public int EnableParametrierung
        {
            get { return MyParameter.EnableParametrierung; }
            set { MyParameter.EnableParametrierung = value; }

        }

        /// <summary>
        /// Same unchecked int/UInt32 cast as TemperaturADC, applied to a single value.
        /// </summary>
        public int DacLED
        {
            get { return (int)MyParameter.DacLED; }
            set { MyParameter.DacLED = (UInt32)value; }

        }

        #endregion

        #region Parameter

        public string Seriennummer
        {
            get { return MyParameter.Seriennummer; }
            set { MyParameter.Seriennummer = value; }
        }

        /// <summary>
        /// Divides the raw start value by the parameter divisor and rounds to KommaPos decimals;
        /// for example raw 1234 with divisor 100 and KommaPos 2 gives 12.34. Math.Round throws if
        /// KommaPos is outside 0 to 15.
        /// </summary>
        public double GrundMessbereichAnfang
        {
            get
            {
                double a = MyParameter.GetTeiler();
                double b = this.GrundMessbereichsAnfang_RohDaten;
				return Math.Round(b / a, MyParameter.KommaPos);
            }

        }

        /// <summary>
        /// Same conversion as GrundMessbereichAnfang, applied to the raw end value.
        /// </summary>
        public double GrundMessbereichEnde
        {
            get
            {
                double a = MyParameter.GetTeiler();
                double b = GrundMessbereichsEnde_RohDaten;

				return Math.Round((b / a), MyParameter.KommaPos);
            }
        }

        public string Bezeichnung
        {
            get { return MyParameter.Bezeichnung; }
            set { MyParameter.Bezeichnung = value; }
        }

        public double MessbereichsAnfang
        {
            get { return MyParameter.MessbereichsAnfangNorm; }
            set { MyParameter.MessbereichsAnfangNorm = value; }
        }

        public double MessbereichsEnde
        {
            get { return MyParameter.MessbereichsEndeNorm; }
            set { MyParameter.MessbereichsEndeNorm = value; }
        }

        public double DampingTemperatur
        {
            get { return MyParameter.DampingTemperatur; }
            set { MyParameter.DampingTemperatur = value; }
        }

        public double DampingTruebung
        {
            get { return MyParameter.DampingTruebung; }
            set { MyParameter.DampingTruebung = value; }
        }

        public int Nullpunktsfenster
        {
            get { return MyParameter.Nullpunktsfenster; }
            set { MyParameter.Nullpunktsfenster = value; }
        }

        public int UserOffset
        {
            get { return MyParameter.UserOffset; }
            set { MyParameter.UserOffset = value; }
        }

        public int Display
        {
            get { return MyParameter.Display; }
            set { MyParameter.Display = value; }
        }

        public int Keylock
        {
            get { return MyParameter.Keylock; }
            set { MyParameter.Keylock = value; }
        }

        public int UserDarkPoint
        {
            get { return MyParameter.UserDarkPoint; }
            set { MyParameter.UserDarkPoint = value; }
        }

        public double SchaltpunktAus
        {
            get { return MyParameter.SchaltpunktAus; }
            set { MyParameter.SchaltpunktAus = value; }
        }

        public double SchaltpunktEin
        {
            get { return MyParameter.SchaltpunktEin; }
            set { MyParameter.SchaltpunktEin = value; }
        }

        public double SchaltpunktDelay
        {
            get { return MyParameter.SchaltpunktDelay; }
            set { MyParameter.SchaltpunktDelay = value; }
        }

        public int SchaltpunktFunktion
        {
            get { return MyParameter.SchaltpunktFunktion; }
            set { MyParameter.SchaltpunktFunktion = value; }
        }

        public double Schaltpunkt2Aus
        {
            get { return MyParameter.Schaltpunkt2Aus; }
            set { MyParameter.Schaltpunkt2Aus = value; }
        }

        public double Schaltpunkt2Ein
        {
            get { return MyParameter.Schaltpunkt2Ein; }
            set { MyParameter.Schaltpunkt2Ein = value; }
        }

        public double Schaltpunkt2Delay
        {
            get { return MyParameter.Schaltpunkt2Delay; }
            set { MyParameter.Schaltpunkt2Delay = value; }
        }

        public int Schaltpunkt2Funktion
        {
            get { return MyParameter.Schaltpunkt2Funktion; }
            set { MyParameter.Schaltpunkt2Funktion = value; }
        }

        public double AusgangMin
        {
            get { return MyParameter.AusgangMin; }
            set { MyParameter.AusgangMin = value; }
        }

        public double AusgangMax
        {
            get { return MyParameter.AusgangMax; }
            set { MyParameter.AusgangMax = value; }
        }

        public double AusgangError
        {
            get { return MyParameter.AusgangError; }
            set { MyParameter.AusgangError = value; }
        }

        public int Nullung
        {
            get { return MyParameter.Nullung; }
            set { MyParameter.Nullung = value; }
        }

        public ParameterData_ET02.Messprinzip_List Messprinzip
        {
            get { return MyParameter.Messprinzip; }
            set { MyParameter.Messprinzip = value; }
        }

        public ParameterData_ET02.UNIT_LIST Unit
        {
            get { return MyParameter.Unit; }
            set { MyParameter.Unit = value; }
        }

        public int UserDP
        {
            get { return MyParameter.UserMeasuringRangeDP; }
            set { MyParameter.UserMeasuringRangeDP = value; }
        }

        public int UserMeasuringRange
        {
            get { return MyParameter.UserMeasuringRange; }
            set { MyParameter.UserMeasuringRange = value; }
        }

        public int UserCalibrationCount
        {
            get { return MyParameter.UserCalibrationCount; }
            set { MyParameter.UserCalibrationCount = value; }
        }

        /// <summary>
        /// The CalSoll and CalIst accessors check bounds: out-of-range reads return 0 and
        /// out-of-range writes are dropped.
        /// </summary>
        public int GetCalSoll(int index)
        {
            if (index >= 0 && index < MyParameter.CalSoll.Length)
                return MyParameter.CalSoll[index];
            return 0;
        }

        public void SetCalSoll(int index, int value)
        {
            if (index >= 0 && index < MyParameter.CalSoll.Length)
                MyParameter.CalSoll[index] = value;
        }


        public int GetCalIst(int index)
        {
            if (index >= 0 && index < MyParameter.CalIst.Length)
                return MyParameter.CalIst[index];
            return 0;
        }

        public void SetCalIst(int index, int value)
        {
            if (index >= 0 && index < MyParameter.CalIst.Length)
                MyParameter.CalIst[index] = value;
        }


        #endregion

        /// <summary>
        /// Connects to the device and loads both flash pages into MyParameter. Each step runs only
        /// while ret is still NO_ERROR, so the first failure decides the returned code. The
        /// caller's parameter receives a clone once the device info has been read.
        /// </summary>
        public ET02_ERROR_LIST Init(bool simFlag, ref ParameterData_ET02 parameter)
        {
            ET02_ERROR_LIST ret = ET02_ERROR_LIST.NO_ERROR;

            // The listen mode is captured before any call, and the same value later decides
            // whether the measurement is restarted.
            bool listenMode = MySio.ListenMode;
            List<Int16> dataList = null;
            
            bool flag = true;
            Simulation = simFlag;

            // In simulation no interface setup or stop is done, but the device-info and flash-page
            // calls below still go through MySio.
            if (!Simulation)
            {
                // In listen mode the interface is taken as already open, so the measurement is
                // only stopped and Init/Open are not called.
                if (listenMode)
                {
                    flag = MySio.MessungStop();
                }
                else
                {
                    // Open is attempted only after Init succeeded, so a failed Init reports
                    // INTERFACE_ERROR and never OPEN_ERROR.
                    if (!MySio.Init(Simulation))
                        ret = ET02_ERROR_LIST.INTERFACE_ERROR;

                    if (ret == ET02_ERROR_LIST.NO_ERROR)
                    {
                        if (!MySio.Open())
                            ret = ET02_ERROR_LIST.OPEN_ERROR;
                    }
                }
            }

            if (!flag)
                flag = true;

            string s = null;
            if (ret == ET02_ERROR_LIST.NO_ERROR)
            {
                if (!MySio.GetDeviceInfo(ref s))
                    ret = ET02_ERROR_LIST.CONNECT_ERROR;
                // The string is stored even when GetDeviceInfo failed, so DeviceInfo then holds
                // whatever the call left in s.
                MyParameter.DeviceInfoString = s;
            }

            // The factory-calibration page fills the WERKSABGLEICH raw block; dataList is passed
            // by ref and is then reused for the user page.
            if (ret == ET02_ERROR_LIST.NO_ERROR)
            {
                if (!MySio.GetAbglFlashPage(ref dataList))
                    ret = ET02_ERROR_LIST.COMMUNICATION_ERROR;
                else
                    MyParameter.SetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref dataList);
            }

            if (ret == ET02_ERROR_LIST.NO_ERROR)
            {
                // The user page fills the ANWENDER raw block; a failure here still lets the clone
                // below run, with the factory block already updated.
                if (!MySio.GetAnwenderFlashPage(ref dataList))
                    ret = ET02_ERROR_LIST.COMMUNICATION_ERROR;
                else
                    MyParameter.SetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.ANWENDER, ref dataList);

                // The caller gets a copy made through Clone, not the internal object.
                MyParameter.Clone(ref parameter);
            }        

            // Restarts the measurement whenever listen mode was on at entry, whatever error
            // occurred.
            if (listenMode)
            {
                MySio.MessungStart();
            }

            return ret;
        }

        public string DeviceInfo
        {
            get { return MyParameter.DeviceInfoString; }
            set { MyParameter.DeviceInfoString = value; }
        }

        /// <summary>
        /// Liest anwenderdaten vom Gerät
        /// </summary>
        /// <returns></returns>
        public ET02_ERROR_LIST GetUserData(Sio_Basis.SIO_TAB_LIST tab)
        {
            return GetUserData(tab, null);
        }

        /// <summary>
        /// Reads the user data for one tab from the device. Unlike SendUserData, this does not stop
        /// the measurement in listen mode.
        /// </summary>
        public ET02_ERROR_LIST GetUserData(Sio_Basis.SIO_TAB_LIST tab, ProgressBar progressBar)
        {
            List<Int16> dataList = new List<short>();
            
            // The list is first seeded with the current raw user block, so MySio.GetUserData
            // starts from the present values for the selected tab.
            MyParameter.GetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.ANWENDER, ref dataList);

            // On a failed read SetRohdaten is skipped and READ_ERROR is returned.
            if (!MySio.GetUserData(tab, ref dataList, progressBar))
                return ET02_ERROR_LIST.READ_ERROR;

            MyParameter.SetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.ANWENDER, ref dataList);

            return ET02_ERROR_LIST.NO_ERROR;

        }

        /// <summary>
        /// Lädt bestimmte ausgewählte Anwenderdaten. 
        /// </summary>
        /// <param name="index">Index nach ANWENDER_PARAMETER_LIST_ET02</param>
        /// <returns>Wert</returns>
        public double FormatDoubleAnwenderDaten(ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02 index)
        {
            try
            {
                // The parameter divisor is the default; the branches below replace it for some
                // indexes, and a later branch wins when an index appears in more than one.
                double factor = MyParameter.GetTeiler();

                // These three indexes are divided by 10; for example a raw SchaltpunktDelay of 25
                // becomes 2.5.
                switch (index)
                {
                    case ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.UserMeasuringRange:
                    case ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.SchaltpunktDelay:
                    case ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.Schaltpunkt2Delay:
                        {
                factor = 10;
                        } break;
                }

                // These indexes are divided by 100; for example a raw UserMeasuringRangeDP of 150
                // becomes 1.5.
                if (index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.UserMeasuringRangeDP ||
                    index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.OffsetPunctum ||
                    index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.WindowNullpointPunctum)
                {
                    factor = 100;
                }

                // These indexes are returned unscaled, as the raw Int16 value converted to double.
                if (index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.UserNormrangeStart ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.UserNormrangeEnd ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.SchaltpunktAus || 
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.SchaltpunktEin ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.Schaltpunkt2Aus ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.Schaltpunkt2Ein ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.Nullpunktsfenster ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.Nullung ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.UserOffset ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.Display ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.Keylock ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.UserCalibrationCount ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.UserDarktPoint ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.SchaltpunktFunktion ||
                        index == ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02.Schaltpunkt2Funktion)
                {
                    factor = 1;
                }

                return ((double)MyParameter.GetAnwenderDaten(index)) / (factor);
            }
            catch
            {
                // Any exception, including one from GetTeiler or from GetAnwenderDaten for an
                // unknown index, gives 0.
                return 0;
            }
        }

        /// <summary>
        /// Returns the raw Int16 user value without any scaling, unlike FormatDoubleAnwenderDaten.
        /// </summary>
        public Int16 GetAnwenderDaten(ParameterData_ET02.ANWENDER_PARAMETER_LIST_ET02 index)
        {
            return MyParameter.GetAnwenderDaten(index);
        }

        /// <summary>
        /// Ermittelt die Seriennummer aus Werksabgleich
        /// </summary>
        /// <returns></returns>
        public string GetSn()
        {
            string ret = "";
            try
            {
                // Reads eight consecutive factory words starting at SN_0 and turns each into two
                // characters, giving a 16-character string.
                for (int i = 0; i < 8; i++)
                {
                    Int16 value = MyParameter.GetWerksParameterDaten((ParameterData_ET02.WERKS_ABGLEICH_LIST_ET02)((int)ParameterData_ET02.WERKS_ABGLEICH_LIST_ET02.SN_0 + i));
                    // High byte first, then low byte; for example a word 0x4142 gives "A" then
                    // "B".
                    ret += Convert.ToChar((value >> 8) & 0xFF).ToString();
                    ret += Convert.ToChar(value & 0xFF).ToString();
                }
            }
            catch
            {
                // Any failure drops all characters read so far and returns an empty string.
                ret = "";
            }
            return ret;
        }

        /// <summary>
        /// Sendet Anwenderdaten an das Gerät
        /// </summary>
        /// <returns></returns>
        public ET02_ERROR_LIST SendUserData(Sio_Basis.SIO_TAB_LIST selectedTab)
        {
            return SendUserData(selectedTab, null);
        }

        /// <summary>
        /// Sends the user settings of one tab, or of all tabs, as a chain of calls. Once a call
        /// fails, send stays false and every later call is skipped, while the progress bar still
        /// advances to its maximum.
        /// </summary>
        public ET02_ERROR_LIST SendUserData(Sio_Basis.SIO_TAB_LIST selectedTab, ProgressBar progressBar)
        {
            bool send = true;

            // Captured before the stop, so the restart at the end follows the state at entry.
            bool listenMode = MySio.ListenMode;

            int sendCount = 0;

            // Messung während Datentransfer ausschalten
            if (MySio.ListenMode)
                MySio.MessungStop();

            // Counts the progress steps per tab; for ALL this is 1 + 3 + 6 + 5 + 3 + 13 = 31,
            // which equals the number of increments made below.
            if (selectedTab == Sio_Basis.SIO_TAB_LIST.ALL || selectedTab == Sio_Basis.SIO_TAB_LIST.GERAET)
            {
                sendCount += 1; // Bezeichnung
            }
            if (selectedTab == Sio_Basis.SIO_TAB_LIST.ALL || selectedTab == Sio_Basis.SIO_TAB_LIST.MESSBEREICH)
            {
                sendCount += 3; // unit + DP + MBGR
            }
            if (selectedTab == Sio_Basis.SIO_TAB_LIST.ALL || selectedTab == Sio_Basis.SIO_TAB_LIST.DAMPING)
            {
                sendCount += 6; //  mbga + mbge + DampT + dampK + Nullf + UserOffset
            }
            if (selectedTab == Sio_Basis.SIO_TAB_LIST.ALL || selectedTab == Sio_Basis.SIO_TAB_LIST.SCHALTAUSGANG)
            {
                sendCount += 5; //  SPA + SPE + DelayEin + DelayAus + Funktion
            }
            if (selectedTab == Sio_Basis.SIO_TAB_LIST.ALL || selectedTab == Sio_Basis.SIO_TAB_LIST.ANALOGAUSGANG)
            {
                sendCount += 3; //  min + max + Error
            }
            if (selectedTab == Sio_Basis.SIO_TAB_LIST.ALL || selectedTab == Sio_Basis.SIO_TAB_LIST.USERCALIBRATION)
            {
                sendCount += 13; //  Anzahl + 6xIst + 6xSoll 
            }

            // Without a progress bar every update is skipped; the transfers themselves are the
            // same.
            if (progressBar != null)
            {
                progressBar.Minimum = 0;
                progressBar.Maximum = sendCount;
                progressBar.Value = 0;
                progressBar.Update();
            }

            if (selectedTab == Sio_Basis.SIO_TAB_LIST.ALL || selectedTab == Sio_Basis.SIO_TAB_LIST.GERAET)
            {
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }

                // Sent first and without a check, because send starts as true.
                send = MySio.SendBezeichnung(MyParameter.Bezeichnung); 
            }

            // Called for every tab, between the name and the measuring-range blocks; its return
            // value is not used here.
            MyParameter.GetNachkomma();

            if (selectedTab == Sio_Basis.SIO_TAB_LIST.ALL || selectedTab == Sio_Basis.SIO_TAB_LIST.MESSBEREICH)
            {
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }

                // Unit, decimal places and measuring range are sent in this order, each only after
                // the previous call succeeded.
                if (send)
                    send = MySio.SendUnit(MyParameter.Unit);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendUserDP(MyParameter.UserMeasuringRangeDP);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendUserMeasuringRange(MyParameter.UserMeasuringRange);
            }

            if (selectedTab == Sio_Basis.SIO_TAB_LIST.ALL || selectedTab == Sio_Basis.SIO_TAB_LIST.DAMPING)
            {
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                // The range limits go out with the Byte unit code and the damping values with the
                // Prozent code; here the progress bar advances before each send.
                if (send)
                    send = MySio.SendMessbereichsAnfang(MyParameter.MessbereichsAnfangNorm, (int)ParameterData_ET02.UNIT_LIST.Byte);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendMessbereichsEnde(MyParameter.MessbereichsEndeNorm, (int)ParameterData_ET02.UNIT_LIST.Byte);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendDampingTruebung(MyParameter.DampingTruebung, (int)ParameterData_ET02.UNIT_LIST.Prozent);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendDampingTemperatur(MyParameter.DampingTemperatur, (int)ParameterData_ET02.UNIT_LIST.Prozent);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendNullpunktsfenster(MyParameter.Nullpunktsfenster);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendUserOffset(MyParameter.UserOffset);

            }

            if (selectedTab == Sio_Basis.SIO_TAB_LIST.ALL || selectedTab == Sio_Basis.SIO_TAB_LIST.SCHALTAUSGANG)
            {
                // In this block and the analog-output block the progress bar advances after each
                // send; the five steps match the five counted above.
                if (send)
                    send = MySio.SendSchaltpunktAUS(MyParameter.SchaltpunktAus, (int)ParameterData_ET02.UNIT_LIST.Byte);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendSchaltpunktEIN(MyParameter.SchaltpunktEin, (int)ParameterData_ET02.UNIT_LIST.Byte);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendSchaltpunktDelay(MyParameter.SchaltpunktDelay, (int)ParameterData_ET02.UNIT_LIST.Prozent);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendSchaltpunktDelay(MyParameter.SchaltpunktDelay, (int)ParameterData_ET02.UNIT_LIST.Prozent);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendSchaltpunktFunktion(MyParameter.SchaltpunktFunktion);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
            }

            if (selectedTab == Sio_Basis.SIO_TAB_LIST.ALL || selectedTab == Sio_Basis.SIO_TAB_LIST.ANALOGAUSGANG)
            {
                // The three analog-output limits are sent with the mA unit code.
                if (send)
                    send = MySio.SendIGrenzMin(MyParameter.AusgangMin, (int)ParameterData_ET02.UNIT_LIST.mA);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendIGrenzMax(MyParameter.AusgangMax, (int)ParameterData_ET02.UNIT_LIST.mA);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
                if (send)
                    send = MySio.SendIError(MyParameter.AusgangError, (int)ParameterData_ET02.UNIT_LIST.mA);
                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }
            }

            if (selectedTab == Sio_Basis.SIO_TAB_LIST.ALL || selectedTab == Sio_Basis.SIO_TAB_LIST.USERCALIBRATION)
            {
                // The calibration count is sent before the point pairs.
                if (send)
                    send = MySio.SendUserCalCount(MyParameter.UserCalibrationCount);

                if (progressBar != null)
                {
                    progressBar.Value++;
                    progressBar.Update();
                }

                // Sends six Ist/Soll pairs by index, passing the whole array each time, for 12
                // progress steps besides the count.
                for (int i = 0; i < 6; i++)
                {
                    if (send)
                        send = MySio.SendUserCalIst(i, MyParameter.CalIst);
                    if (progressBar != null)
                    {
                        progressBar.Value++;
                        progressBar.Update();
                    }
                    if (send)
                        send = MySio.SendUserCalSoll(i, MyParameter.CalSoll);
                    if (progressBar != null)
                    {
                        progressBar.Value++;
                        progressBar.Update();
                    }
                }

                // The measuring range is sent once more after the calibration points; this call
                // has no progress step of its own.
                if (send)
                    send = MySio.SendUserMeasuringRange(MyParameter.UserMeasuringRange);
            }

            // Messung wieder fortführen

            if (listenMode)
            {
                MySio.MessungStart();
            }

            // A single false anywhere in the chain turns the whole call into WRITE_ERROR.
            if (!send) return ET02_ERROR_LIST.WRITE_ERROR;
            return ET02_ERROR_LIST.NO_ERROR;
        }

        public string GetBezeichnung()
        {
            return MyParameter.GetBezeichnung();
        }

        public double GetGrundMessbereichMax()
        {
            return MyParameter.GetGrundMessbereichMax();
        }

        public double GetGrundMessbereichMin()
        {
            return MyParameter.GetGrundMessbereichMin();
        }

        /// <summary>
        /// Reads a saved parameter file: an Int32 version followed by 63 factory and 48 user Int16
        /// values in little-endian order, 226 bytes in all. A missing file, a wrong version or any
        /// exception gives false.
        /// </summary>
        public bool LoadParameter(string fname, ref ParameterData_ET02 parameter)
        {
            if (!System.IO.File.Exists(fname))
                return false;

            try
            {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(System.IO.File.OpenRead(fname)))
                {
                    // A version other than FileVersion returns false before MyParameter is
                    // cleared.
                    int version = reader.ReadInt32();
                    if (version != FileVersion)
                    {
                        reader.Close();
                        return false;
                    }

                    // Clears the store before reading, so a file that ends early throws from the
                    // reader after the clear and the method returns false.
                    MyParameter.Clear();

                    Int16 value;
                    List<Int16> list = new List<Int16>();
                    list.Clear();
                    // Exactly 63 factory values are read; the count matches SaveParameter.
                    for (int i = 0; i < 63; i++)      // 63 Werte im EEPROM-Werksabgleich
                    {
                        value = reader.ReadInt16();
                        list.Add(value);
                    }
                    MyParameter.SetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref list);

                    list = new List<Int16>();
                    list.Clear();
                    // Exactly 48 user values follow the factory block.
                    for (int i = 0; i < 48; i++)                    // max. 48 Werte im EEPROM-Anwender
                    {
                        value = reader.ReadInt16();
                        list.Add(value);
                    }
                    MyParameter.SetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.ANWENDER, ref list);

                    // Both raw blocks are passed to Rohdaten2Parameter only after both have been
                    // read, factory block first.
                    MyParameter.Rohdaten2Parameter(ParameterData.ParameterData.PARAMETER_TYP.WERKSABGLEICH);
                    MyParameter.Rohdaten2Parameter(ParameterData.ParameterData.PARAMETER_TYP.ANWENDER);

                    // The caller receives a clone, as in Init.
                    MyParameter.Clone(ref parameter);

                    reader.Close();

                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the same layout LoadParameter reads. FileMode.Create replaces an existing file,
        /// and exceptions from opening or writing reach the caller; otherwise it returns true.
        /// </summary>
        public bool SaveParameter(string fname)
        {
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(System.IO.File.Open(fname, System.IO.FileMode.Create)))
            {
                writer.Write( FileVersion );

                List<Int16> list = new List<Int16>();
                list.Clear();
                MyParameter.GetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref list);
                // Indexes 0 to 62 directly, so a factory raw list shorter than 63 entries throws
                // here; the user loop needs 48.
                for (int i = 0; i < 63; i++)
                {
                    writer.Write(list[i]);
                }

                list.Clear();
                MyParameter.GetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.ANWENDER, ref list);
                for (int i = 0; i < 48; i++)
                {
                    writer.Write(list[i]);
                }

                writer.Close();
            }

            return true;

        }

        public void WerksAbgleichRohdaten2Parameter()
        {
            MyParameter.WerksAbgleichRohdaten2Parameter();
        }

        /// <summary>
        /// Works only for the USERCALIBRATION tab; any other tab returns WRITE_ERROR before the
        /// measurement is stopped or the device is contacted.
        /// </summary>
        public ET02_ERROR_LIST ActivateUserCalibration(Sio_Basis.SIO_TAB_LIST selectedTab, ProgressBar progressBar)
        {
            bool listemMode = MySio.ListenMode;

            int calibCount = 0;

            if (selectedTab == Sio_Basis.SIO_TAB_LIST.USERCALIBRATION)
                calibCount = 2;
            else
                return ET02_ERROR_LIST.WRITE_ERROR;

            // Messung während Datentransfer ausschalten
            if (MySio.ListenMode)
                MySio.MessungStop();

            // The bar starts at 1 of 2 and reaches 2 after the device call.
            if (progressBar != null)
            {
                progressBar.Minimum = 0;
                progressBar.Maximum = calibCount;
                progressBar.Value = 1;
                progressBar.Update();
            }


            bool send = MySio.ActivateUserCalibration();
            if (progressBar != null)
            {
                progressBar.Value++;
                progressBar.Update();
            }

            // Restarts the measurement if listen mode was on at entry, even when activation
            // failed.
            if (listemMode)
            {
                MySio.MessungStart();
            }

            if (!send) return ET02_ERROR_LIST.WRITE_ERROR;
            return ET02_ERROR_LIST.NO_ERROR;
        }

        public int Messwert2Norm(double x)
        {
            return MyParameter.Messwert2Norm(x);
        }

        public int Messwert2Norm(string mw)
        {
            return MyParameter.Messwert2Norm(mw);
        }

        public string Norm2Messwert_Formatiert(int x)
        {
            return MyParameter.Norm2Messwert_Formatiert(x);
        }

        public double Norm2Messwert(int x)
        {
            return MyParameter.Norm2Messwert(x);
        }

        /// <summary>
        /// Assigns MyParameter itself instead of going through Clone as Init and LoadParameter do.
        /// </summary>
        public void GetParameter(ref ParameterData_ET02 parameter)
        {
            parameter = MyParameter;
        }

        /// <summary>
        /// Converts a norm value with the Byte unit and divides it by the divisor for that same
        /// unit.
        /// </summary>
        public double Norm2Offset(double norm)
        {
            return (MyParameter.CalcNorm2MW(norm, ParameterData_ET02.UNIT_LIST.Byte) / MyParameter.GetTeiler(ParameterData_ET02.UNIT_LIST.Byte));
        }

        /// <summary>
        /// Parses the last three characters of DeviceInfo as an integer and compares it with 227;
        /// for example an info string ending in "230" gives true and one ending in "215" gives
        /// false.
        /// </summary>
        public bool is_EBC_BEZUGSWERT_Enable()
        {
            try
            {
                // A string shorter than three characters or ending in non-digits throws, and the
                // catch returns false.
                return Convert.ToInt32(this.DeviceInfo.Substring(DeviceInfo.Length-3)) >= 227;
            }
            catch
            {
                return false;
            }
        }
    }
}
