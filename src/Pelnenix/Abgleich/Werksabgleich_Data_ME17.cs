/*
 * Holds one ParameterData_ME17 instance and gives a calibration UI indexed accessors and
 * properties for its factory and user values. It also moves the raw parameter pages between that
 * instance, a Sio_Basis device link and a versioned binary file. Init and GetWerksData read pages
 * from the device, LoadParameter and SaveParameter exchange them with a file, and SendWerksData
 * and ActivateUserCalibration write back to the device. Calls that use the device stop measurement
 * while the link is in listen mode and start it again afterwards. The BEZUG-driven conversions
 * translate between normalized values and readings, and the linearization-table helpers use them
 * to fill a DataGridView and read it back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Pelnenix.Sio;
using Pelnenix.ParameterData;
using common_lib;

using System.IO;

namespace Pelnenix.Abgleich
{
    using ParameterData = Pelnenix.ParameterData.ParameterData;

    /// <summary>
    /// Property setters change MyParameter's fields. SendWerksData sends those fields, while
    /// SaveParameter writes the raw pages returned by GetRohdaten.
    /// </summary>
    public class Werksabgleich_Data_ME17 : Werksabgleich_Data_Basis
    {
        /// <summary>
        /// An index outside AbglAdc, including a negative one, returns 0 instead of throwing, so a
        /// caller cannot tell a stored 0 from a bad index.
        /// </summary>
        public int GetADC(int index)
        {
            int rv = 0;
            if (index >= 0 && index < MyParameter.AbglAdc.Length)
            {
                rv = MyParameter.AbglAdc[index];
            }

            return rv;
        }
        /// <summary>
        /// An index outside AbglAdc is ignored silently, and nothing is sent to the device here;
        /// SendWerksData does that.
        /// </summary>
        public void SetADC(int index, int value)
        {
            if (index >= 0 && index < MyParameter.AbglAdc.Length)
            {
                MyParameter.AbglAdc[index] = value;
            }
        }
        /// <summary>
        /// The stored UInt32 is cast to int, so values above int.MaxValue come back negative. In
        /// the default unchecked context 4294967295 returns -1.
        /// </summary>
        public int GetDAC(int index)
        {
            int rv = 0;
            if (index >= 0 && index < MyParameter.Dac.Length)
            {
                rv = (int)MyParameter.Dac[index];
            }
            return rv;
        }
        /// <summary>
        /// Negative values wrap through the UInt32 cast, so -1 is stored as 4294967295. An
        /// out-of-range index is ignored.
        /// </summary>
        public void SetDAC(int index, int value)
        {
            if (index >= 0 && index < MyParameter.Dac.Length)
            {
                MyParameter.Dac[index] = (UInt32)value;
            }
        }
        public int KommaPosition
        {
            get { return MyParameter.KommaPos; }
            set { MyParameter.KommaPos = value; }
        }
        /// <summary>
        /// Follows the same bounds rule as GetADC: an index outside AbglTemperaturAdc returns 0.
        /// </summary>
        public int GetTemperaturADC(int index)
        {
            int rv = 0;
            if (index >= 0 && index < MyParameter.AbglTemperaturAdc.Length)
            {
                rv = MyParameter.AbglTemperaturAdc[index];
            }

            return rv;
        }
        public void SetTemperaturADC(int index, int value)
        {
            if (index >= 0 && index < MyParameter.AbglTemperaturAdc.Length)
            {
                MyParameter.AbglTemperaturAdc[index] = value;
            }
        }
        public int GrundMessbereichAnfang
        {
            get { return MyParameter.GrundMessbereichsAnfang_RohDaten; }
            set { MyParameter.GrundMessbereichsAnfang_RohDaten = value; }
        }
        public int GrundMessbereichEnde
        {
            get { return MyParameter.GrundMessbereichsEnde_RohDaten; }
            set { MyParameter.GrundMessbereichsEnde_RohDaten = value; }
        }
        public int Gain_P
        {
            get { return MyParameter.Gain_P; }
            set { MyParameter.Gain_P = value; }
        }
        public int Gain_T
        {
            get { return MyParameter.Gain_T; }
            set { MyParameter.Gain_T = value; }
        }
        public int GrundEinheit
        {
            get { return MyParameter.Einheit; }
            set { MyParameter.Einheit = value; }
        }
        /// <summary>
        /// Any nonzero stored value reads as true, and a write stores exactly 1 or 0. A stored 2
        /// therefore becomes 1 after a read and write back.
        /// </summary>
        public bool EnableParametrierung
        {
            get { return MyParameter.EnableParametrierung == 0 ? false : true; }
            set { MyParameter.EnableParametrierung = (value == true) ? 1 : 0; }
        }
        public float Offset_K0
        {
            get { return MyParameter.Offset_K0; }
            set { MyParameter.Offset_K0 = value; }
        }
        public float Offset_K1
        {
            get { return MyParameter.Offset_K1; }
            set { MyParameter.Offset_K1 = value; }
        }
        public float Offset_K2
        {
            get { return MyParameter.Offset_K2; }
            set { MyParameter.Offset_K2 = value; }
        }
        public float Offset_K3
        {
            get { return MyParameter.Offset_K3; }
            set { MyParameter.Offset_K3 = value; }
        }
        public float Spanne_K0
        {
            get { return MyParameter.Spanne_K0; }
            set { MyParameter.Spanne_K0 = value; }
        }
        public float Spanne_K1
        {
            get { return MyParameter.Spanne_K1; }
            set { MyParameter.Spanne_K1 = value; }
        }
        public float Spanne_K2
        {
            get { return MyParameter.Spanne_K2; }
            set { MyParameter.Spanne_K2 = value; }
        }
        public float Spanne_K3
        {
            get { return MyParameter.Spanne_K3; }
            set { MyParameter.Spanne_K3 = value; }
        }
        public string Seriennummer
        {
            get { return MyParameter.Seriennummer; }
            set { MyParameter.Seriennummer = value; }
        }
        public int TemperaturLimit
        {
            get { return MyParameter.TempLimit; }
            set { MyParameter.TempLimit = value; }
        }
        public int TemperaturRangeAnfang
        {
            get { return MyParameter.TempRangeMin; }
            set { MyParameter.TempRangeMin = value; }
        }
        public int TemperaturRangeEnde
        {
            get { return MyParameter.TempRangeMax; }
            set { MyParameter.TempRangeMax = value; }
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
        public double Damping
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
        /// <summary>
        /// The stored int is cast to the enum without validation, so an unknown number yields an
        /// enum value that has no name.
        /// </summary>
        public ParameterData_ME17.UNIT_LIST UserEinheit
        {
            get { return (ParameterData_ME17.UNIT_LIST)MyParameter.UserEinheit; }
            set { MyParameter.UserEinheit = (int)value; }
        }
        public int AnzeigeKommaPosition
        {
            get { return MyParameter.Anzeige_KommaPos; }
            set { MyParameter.Anzeige_KommaPos = value; }
        }
        public int AnzeigeRangeAnfang
        {
            get { return MyParameter.Anzeige_Range_Anfang; }
            set { MyParameter.Anzeige_Range_Anfang = value; }
        }
        public int AnzeigeRangeEnde
        {
            get { return MyParameter.Anzeige_Range_Ende; }
            set { MyParameter.Anzeige_Range_Ende = value; }
        }
        public int Sprache
        {
            get { return MyParameter.Sprache; }
            set { MyParameter.Sprache = value; }
        }
        public int TemperaturMaxWert
        {
            get { return MyParameter.TempMax; }
            set { MyParameter.TempMax = value; }
        }
        public int TemperaturMaxCount
        {
            get { return MyParameter.TempMaxCount; }
            set { MyParameter.TempMaxCount = value; }
        }

        public int TabelleCount
        {
            get { return MyParameter.TabelleCount; }
            set { MyParameter.TabelleCount = value; }
        }
        public string TableUnit
        {
            get { return MyParameter.TableUnit; }
            set { MyParameter.TableUnit = value; }
        }
        /// <summary>
        /// An out-of-range index returns a freshly constructed entry, so Table2DataGrid still
        /// produces a row when TabelleCount exceeds the array length.
        /// </summary>
        public ParameterData_ME17.LinTabEntry GetTableItem(int index)
        {
            ParameterData_ME17.LinTabEntry tabItem = new ParameterData_ME17.LinTabEntry();
            if (index >= 0 && index < MyParameter.TabelleItems.Length)
            {
                tabItem = MyParameter.TabelleItems[index];
            }
            return tabItem;
        }
        /// <summary>
        /// Writes past the end of TabelleItems are dropped, which also caps InitTable at the array
        /// length.
        /// </summary>
        public void SetTableItem(int index, ParameterData_ME17.LinTabEntry item)
        {
            if (index >= 0 && index < MyParameter.TabelleItems.Length)
            {
                MyParameter.TabelleItems[index] = item;
            }
        }
        /// <summary>
        /// Reads the grid back into normalized table entries without touching MyParameter;
        /// RestoreTable turns the list into rows again.
        /// </summary>
        public void SaveTable(DataGridView dgv, out List<ParameterData_ME17.LinTabEntry> saveTab)
        {
            saveTab = new List<ParameterData_ME17.LinTabEntry>();

            foreach (DataGridViewRow row in dgv.Rows)
            {
                double userWert = 0;
                double anzWert = 0;

                // Column 1 holds the user-range reading and column 2 the display reading; column 0
                // is the row number that RestoreTable and Table2DataGrid write. A cell whose Value
                // is null throws here.
                userWert = Converter.StringToDouble(row.Cells[1].Value.ToString(), -1);
                anzWert = Converter.StringToDouble(row.Cells[2].Value.ToString(), -1);

                // Each column goes back through the same BEZUG that Norm2Messwert_String used to
                // display it, so the grid and the list stay consistent.
                double userNw = Messwert2Norm(BEZUG.USER_MESSBEREICH, userWert);
                double anzNw = Messwert2Norm(BEZUG.ANZEIGEBEREICH, anzWert);

                ParameterData_ME17.LinTabEntry tab = new ParameterData_ME17.LinTabEntry();
                // The long cast truncates toward zero, so 123.9 becomes 123 and -0.7 becomes 0. A
                // save followed by a restore can therefore move a value by up to one normalized
                // step.
                tab.ist = (long)userNw;
                tab.soll = (long)anzNw;

                saveTab.Add(tab);
            }
        }
        /// <summary>
        /// Rebuilds the grid from a list made by SaveTable, numbering rows from 1 through ++cnt.
        /// MyParameter.TabelleItems is not changed.
        /// </summary>
        public void RestoreTable(DataGridView dgv, List<ParameterData_ME17.LinTabEntry> saveTab)
        {
            dgv.Rows.Clear();

            // Tabellenwerte an die DataGrid Tabelle uebergeben
            int cnt = 0;
            foreach (ParameterData_ME17.LinTabEntry tabLine in saveTab)
            {
                string user = Norm2Messwert_String(BEZUG.USER_MESSBEREICH, tabLine.ist);
                string anz = Norm2Messwert_String(BEZUG.ANZEIGEBEREICH, tabLine.soll);

                dgv.Rows.Add( new Object[] { ++cnt, user, anz } );
            }
        }
        /// <summary>
        /// Shows the first TabelleCount stored entries. ist goes through the user range and soll
        /// through the display range, which is the column mapping SaveTable reads back.
        /// </summary>
        public void Table2DataGrid(DataGridView dgv)
        {
            dgv.Rows.Clear(); // Tabelle löschen

            int tabCount = TabelleCount;

            // Arbeitstabelle in DataGrid uebergeben
            dgv.Rows.Clear();
            for (int i = 0; i < tabCount; i++)
            {
                ParameterData_ME17.LinTabEntry tab = GetTableItem(i);
                string user = Norm2Messwert_String(BEZUG.USER_MESSBEREICH, tab.ist);
                string anz = Norm2Messwert_String(BEZUG.ANZEIGEBEREICH, tab.soll);

                dgv.Rows.Add(new Object[] { (i + 1), user, anz });
            }
        }
        /// <summary>
        /// Spreads TabCount points evenly over 0 to 50000 with ist equal to soll, so each point
        /// maps onto itself. For TabCount 3 the values are 0, 25000 and 50000; for 4 they are 0,
        /// 16667, 33333 and 50000 after rounding. TabelleCount is not changed here.
        /// </summary>
        public void InitTable(int TabCount)
        {
            ParameterData_ME17.LinTabEntry item;

            for (int i = 0; i < TabCount; i++)
            {
                long tmp = (long)Math.Round(((double)(50000 * i) / (double)(TabCount - 1)), 0);

                item = new ParameterData_ME17.LinTabEntry();

                item.soll = tmp;
                item.ist = tmp;
                SetTableItem(i, item);
            }
        }

        #region ************************** public member ***************************
        /// <summary>
        /// The device link handed in through the constructor; every device operation in this class
        /// goes through it.
        /// </summary>
        private Sio_Basis MySio;
        /// <summary>
        /// Set by Init. When true, Init skips stopping, initializing and opening the link, and
        /// GetWerksData does nothing and returns NO_ERROR.
        /// </summary>
        private bool Simulation;
        /// <summary>
        /// Result codes of the device operations. Init stops at its first failure, while
        /// SendWerksData attempts every send and reports any failure as COMMUNICATION_ERROR.
        /// </summary>
        public enum ME17_ERROR_LIST
        {
            NO_ERROR,
            INTERFACE_ERROR,
            OPEN_ERROR,
            CONNECT_ERROR,
            COMMUNICATION_ERROR,
            READ_ERROR,
            WRITE_ERROR,
        }
        /// <summary>
        /// Chooses the range a conversion uses: the factory base range, the user measuring range
        /// together with UserEinheit, or the display range.
        /// </summary>
        public enum BEZUG
        {
            GRUND_MESSBEREICH,
            USER_MESSBEREICH,
            ANZEIGEBEREICH,
        }
        #endregion

        #region ************************** private member **************************
        /// <summary>
        /// SaveParameter writes this as the Int32 file header, and LoadParameter rejects any file
        /// whose header differs.
        /// </summary>
        private int FileVersion = 1000;
        /// <summary>
        /// The single store behind every property, table accessor and conversion in this class.
        /// </summary>
        private ParameterData_ME17 MyParameter = new ParameterData_ME17("");
        public string WriteFilename = "";
        public string ReadFilename = "";
        #endregion

        /// <summary>
        /// Only stores the link. MySio copies the reference, so reassigning the caller's variable
        /// later does not change which link this object uses.
        /// </summary>
        public Werksabgleich_Data_ME17(ref Sio_Basis mySio)
        {
            MySio = mySio;
        }
        /// <summary>
        /// Prepares the link unless simulating, then reads the device info, the factory page and
        /// the user page in that order. Each step runs only if every earlier step succeeded.
        /// parameter is filled by Clone only after both pages were stored.
        /// </summary>
        public ME17_ERROR_LIST Init(bool simFlag, ref ParameterData_ME17 parameter)
        {
            ME17_ERROR_LIST rv = ME17_ERROR_LIST.NO_ERROR;
            // This value captured at entry, not a later read of ListenMode, decides whether
            // MessungStart runs at the end.
            bool listenMode = MySio.ListenMode;
            List<short> arr = null;
            bool releaseFlag = true;

            Simulation = simFlag;
            
            // In listen mode only measurement is stopped; otherwise the link is initialized and
            // then opened. A failure in either step skips all reads below.
            if (Simulation == false)
            {
                if (listenMode == true)
                {
                    releaseFlag = MySio.MessungStop();
                }
                else
                {
                    if (MySio.Init(Simulation) == false)
                    {
                        rv = ME17_ERROR_LIST.INTERFACE_ERROR;
                    }
                    if (rv == ME17_ERROR_LIST.NO_ERROR)
                    {
                        if (MySio.Open() == false)
                        {
                            rv = ME17_ERROR_LIST.OPEN_ERROR;
                        }
                    }
                }
            }

            if (releaseFlag == false)
            {
                releaseFlag = true;
            }

            string devString = null;
            if (rv == ME17_ERROR_LIST.NO_ERROR)
            {
                // DeviceInfoString is assigned even when this call fails, so it then holds
                // whatever devString contains, possibly null.
                if (MySio.GetDeviceInfo(ref devString) == false)
                {
                    rv = ME17_ERROR_LIST.CONNECT_ERROR;
                }
                MyParameter.DeviceInfoString = devString;
            }

            if (rv == ME17_ERROR_LIST.NO_ERROR)
            {
                // A failure on the factory page skips the user page and the Clone, so the caller's
                // parameter is left as it was.
                if (MySio.GetAbglFlashPage(ref arr) == false)
                {
                    rv = ME17_ERROR_LIST.COMMUNICATION_ERROR;
                }
                else
                {
                    MyParameter.SetRohdaten(ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref arr);
                }
            }
            if (rv == ME17_ERROR_LIST.NO_ERROR)
            {
                if (MySio.GetAnwenderFlashPage(ref arr) == false)
                {
                    rv = ME17_ERROR_LIST.COMMUNICATION_ERROR;
                }
                else
                {
                    MyParameter.SetRohdaten(ParameterData.PARAMETER_TYP.ANWENDERPARAMETER, ref arr);
                    MyParameter.Clone(ref parameter);
                }
            }

            // Measurement restarts whenever the link was in listen mode at entry, including after
            // a failed read.
            if (listenMode == true)
            {
                MySio.MessungStart();
            }

            // DataValid is true only when every step succeeded. When simulating, it depends only
            // on the device info and the two page reads.
            DataValid = (rv == ME17_ERROR_LIST.NO_ERROR);

            return rv;
        }
        public string DeviceInfo
        {
            set { MyParameter.DeviceInfoString = value; }
            get { return MyParameter.DeviceInfoString; }
        }
        /// <summary>
        /// Same as the overload below, without progress reporting.
        /// </summary>
        public ME17_ERROR_LIST GetUserData(Sio_Basis.SIO_TAB_LIST tab)
        {
            return GetUserData(tab, null);
        }
        /// <summary>
        /// Starts from the current user page, so MySio.GetUserData receives the existing words
        /// together with the tab to read. Only on success is the list stored back as the user page;
        /// on failure SetRohdaten is not called.
        /// </summary>
        public ME17_ERROR_LIST GetUserData(Sio_Basis.SIO_TAB_LIST tab, ProgressBar progressBar)
        {
            List<short> arr = new List<short>();
            MyParameter.GetRohdaten(ParameterData.PARAMETER_TYP.ANWENDERPARAMETER, ref arr);
            if (MySio.GetUserData(tab, ref arr, progressBar) == false)
            {
                return ME17_ERROR_LIST.READ_ERROR;
            }
            else
            {
                MyParameter.SetRohdaten(ParameterData.PARAMETER_TYP.ANWENDERPARAMETER, ref arr);
            }
            return ME17_ERROR_LIST.NO_ERROR;
        }
        public short GetAnwenderDaten(ParameterData_ME17.ANWENDER_PARAMETER_LIST_ME17 index)
        {
            return MyParameter.GetAnwenderDaten(index);
        }
        public string GetSn()
        {
            return MyParameter.Seriennummer;
        }
        public string GetBezeichnung()
        {
            return MyParameter.GetBezeichnung();
        }
        /// <summary>
        /// File layout: an Int32 version equal to FileVersion (1000), then 59 Int16 factory words,
        /// then 95 Int16 user words (35 parameters and the 30 table pairs). It must match
        /// SaveParameter exactly. A wrong version, a short file or any I/O error returns false.
        /// </summary>
        public bool LoadParameter(string fname, ref ParameterData_ME17 parameter)
        {
            // A missing file returns false before MyParameter is touched.
            if (File.Exists(fname) == false)
            {
                return false;
            }
  
            try
            {
                using (BinaryReader sr = new BinaryReader(File.OpenRead(fname)))
                {

                    int fileVersion = sr.ReadInt32();

                    // A version mismatch returns before Clear, so MyParameter keeps its previous
                    // contents.
                    if (fileVersion != FileVersion)
                    {
                        sr.Close();
                        return false;
                    }

                    // From here on, any read error, such as EndOfStreamException on a short file,
                    // is caught and returns false. In that case MyParameter stays cleared or
                    // partly filled, and the caller's parameter is not updated.
                    MyParameter.Clear();

                    List<short> arr = new List<short>();

                    short data;
                    arr.Clear();
                    for (int i = 0; i < 59; i++)
                    {
                        data = sr.ReadInt16();
                        arr.Add(data);
                    }
                    MyParameter.SetRohdaten(ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref arr);


                    arr = new List<short>();
                    arr.Clear();
                    for (int i = 0; i < 95; i++)
                    {
                        data = sr.ReadInt16();
                        arr.Add(data);
                    }
                    MyParameter.SetRohdaten(ParameterData.PARAMETER_TYP.ANWENDERPARAMETER, ref arr);

                    // Both pages are decoded into fields only after both were stored, the factory
                    // page first.
                    MyParameter.Rohdaten2Parameter(ParameterData.PARAMETER_TYP.WERKSABGLEICH);
                    MyParameter.Rohdaten2Parameter(ParameterData.PARAMETER_TYP.ANWENDERPARAMETER);

                    MyParameter.Clone(ref parameter);

                    sr.Close();
                }
       
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Writes the layout that LoadParameter expects. The raw pages must hold at least 59 and 95
        /// words, or indexing throws. File errors are not caught here.
        /// </summary>
        public bool SaveParameter(string fname)
        {
            // FileMode.Create truncates an existing file. The result is 4 + 59*2 + 95*2 = 312
            // bytes, in BinaryWriter's little-endian format.
            using (BinaryWriter sw = new BinaryWriter(File.Open(fname, FileMode.Create)))
            {
                sw.Write(FileVersion);
                List<short> arr = new List<short>();

                arr.Clear();
                MyParameter.GetRohdaten(ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref arr);
                for (int i = 0; i < 59; i++)
                {
                    sw.Write(arr[i]);
                }

                arr = new List<short>();
                MyParameter.GetRohdaten(ParameterData.PARAMETER_TYP.ANWENDERPARAMETER, ref arr);
                for (int i = 0; i < 95; i++)
                {
                   sw.Write(arr[i]);
                }
                sw.Close();
            }
            return true;
        }

        public void WerksAbgleichRohdaten2Parameter()
        {
            MyParameter.WerksAbgleichRohdaten2Parameter();
        }
        /// <summary>
        /// Only the WERK tab is accepted; any other tab returns WRITE_ERROR before the link or the
        /// progress bar is touched. The bar moves from 1 to 2 around the single device call, and
        /// measurement resumes if it was listening at entry, whatever the result.
        /// </summary>
        public ME17_ERROR_LIST ActivateUserCalibration(Sio_Basis.SIO_TAB_LIST selectedTab, ProgressBar progressBar)
        {
            bool listeningFlag = MySio.ListenMode;
            int maxValue = 0;

            if (selectedTab == Sio_Basis.SIO_TAB_LIST.WERK)
            {
                maxValue = 2;
            }
            else
            {
                return ME17_ERROR_LIST.WRITE_ERROR;
            }

            if (MySio.ListenMode == true)
            {
                MySio.MessungStop();
            }
            if (progressBar != null)
            {
                progressBar.Minimum = 0;
                progressBar.Maximum = maxValue;
                progressBar.Value = 1;
                progressBar.Update();
            }

            bool flag = MySio.ActivateUserCalibration();
            if (progressBar != null)
            {
                progressBar.Value++;
                progressBar.Update();
            }

            if (listeningFlag == true)
            {
                MySio.MessungStart();
            }

            if (flag == true)
            {
                return ME17_ERROR_LIST.NO_ERROR;
            }

            return ME17_ERROR_LIST.WRITE_ERROR;
        }
        /// <summary>
        /// Uses the same dispatch as Norm2Messwert_String but returns the number. The decimals
        /// count n is discarded, and a BEZUG outside the three cases returns 0.0 instead of
        /// throwing.
        /// </summary>
        public double Norm2Messwert(BEZUG bezug, double norm)
        {
            double rv = 0.0;
            int n = 0;
            switch (bezug)
            {
                case BEZUG.GRUND_MESSBEREICH:
                    rv = MyParameter.GrundNorm2Messwert(norm, out n);
                    break;
                case BEZUG.USER_MESSBEREICH:
                    rv = MyParameter.Norm2Messwert(norm, UserEinheit, out n);
                    break;
                case BEZUG.ANZEIGEBEREICH:
                    rv = MyParameter.Norm2Anzeige(norm, out n);
                    break;
            }
            return rv;

        }
        /// <summary>
        /// Formats the converted value with the number of decimals that the MyParameter conversion
        /// reports through n.
        /// </summary>
        public string Norm2Messwert_String(BEZUG bezug, double norm)
        {
            double rv = 0.0;
            int n = 0;
            switch (bezug)
            {
                case BEZUG.GRUND_MESSBEREICH:
                    rv = MyParameter.GrundNorm2Messwert(norm, out n);
                    break;
                case BEZUG.USER_MESSBEREICH:
                    rv = MyParameter.Norm2Messwert(norm, UserEinheit, out n);
                    break;
                case BEZUG.ANZEIGEBEREICH:
                    rv = MyParameter.Norm2Anzeige(norm, out n);
                    break;
                default:
                    throw new System.NotImplementedException();
            }
            // The inner Format builds a pattern from the decimals count: n = 2 gives {0:F2}, so
            // 3.14159 prints as 3.14 using the current culture's decimal separator.
            return string.Format(string.Format("{{0:F{0}}}", n), rv);
        }

        /// <summary>
        /// The inverse of the Norm2Messwert pair. The base and user ranges both take UserEinheit as
        /// the unit of mw, and the display range needs no unit.
        /// </summary>
        public double Messwert2Norm(BEZUG bezug, double mw)
        {
            double rv = 0.0;

            switch (bezug)
            {
                case BEZUG.GRUND_MESSBEREICH:
                    rv = MyParameter.Messwert2GrundNorm(mw, UserEinheit);
                    break;
                case BEZUG.USER_MESSBEREICH:
                    rv = MyParameter.Messwert2Norm(mw, UserEinheit);
                    break;
                case BEZUG.ANZEIGEBEREICH:
                    rv = MyParameter.Anzeige2Norm(mw);
                    break;
                default:
                    throw new System.NotImplementedException();
            }
            return rv;
        }

        /// <summary>
        /// Passes the display text straight to MyParameter's string overload, without going through
        /// Converter.StringToDouble.
        /// </summary>
        public double Anzeige2Norm(string anz)
        {
            return MyParameter.Anzeige2Norm(anz);
        }

        /// <summary>
        /// Assigns MyParameter itself to parameter, whereas Init and LoadParameter fill parameter
        /// through Clone.
        /// </summary>
        public void GetParameter(ref ParameterData_ME17 parameter)
        {
            parameter = MyParameter;
        }
        
        /// <summary>
        /// Converts through the base range only, whatever UserEinheit is set to.
        /// </summary>
        public double Norm2Offset(double norm)
        {
            return Norm2Messwert(BEZUG.GRUND_MESSBEREICH, norm);
        }
        /// <summary>
        /// Parses the last three characters of DeviceInfo as an integer and returns true from 227
        /// upward. For example, an info ending in 230 gives true and one ending in 226 gives false.
        /// A null info, one shorter than three characters or a non-numeric ending throws inside the
        /// try and returns false.
        /// </summary>
        public bool is_EBC_BEZUGSWERT_Enable()
        {
            try
            {
                string subDeviceString = DeviceInfo.Substring(DeviceInfo.Length - 3);
                if (Convert.ToInt32(subDeviceString) < 227)
                {
                    return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Parses the text, converts it from the base range to a normalized value and stores it as
        /// the start of the measuring range.
        /// </summary>
        public void SetMessbereichsAnfang(string str_value)
        {
            double mb = Messwert2Norm(
                    BEZUG.GRUND_MESSBEREICH,
                    Converter.StringToDouble(str_value, -1)
            );
            MessbereichsAnfang = mb;
        }
        /// <summary>
        /// Same conversion as SetMessbereichsAnfang, stored as the end of the measuring range.
        /// </summary>
        public void SetMessbereichsEnde(string str_value)
        {
            double mb = Messwert2Norm(
                    BEZUG.GRUND_MESSBEREICH,
                    Converter.StringToDouble(str_value, -1)
            );
            MessbereichsEnde = mb;
        }
        /// <summary>
        /// Stores the offset as the normalized distance from reading 0, not as an absolute
        /// normalized value. If the conversion were norm = 1000*mw + 200, the input 1.5 would give
        /// 1700 - 200 = 1500, removing the constant part.
        /// </summary>
        public void SetOffset(string str_value)
        {
            double osf = Messwert2Norm(
                    BEZUG.GRUND_MESSBEREICH,
                    Converter.StringToDouble(str_value, -1)
            );
            double osf_tmp = Messwert2Norm(
                    BEZUG.GRUND_MESSBEREICH,
                    0.0
            );
            // Math.Round with 0 digits rounds halves to even, so 2.5 stores 2 and 3.5 stores 4.
            UserOffset = (int)Math.Round(osf - osf_tmp, 0);
        }
        /// <summary>
        /// global:: skips the ParameterData alias declared in this namespace and resolves
        /// ParameterData from the root. The parsed value is scaled by the divisor for
        /// AnzeigeKommaPosition and rounded; with a divisor of 100, 12.34 stores 1234.
        /// </summary>
        public void SetAnzeigeRangeAnfang(string str_value)
        {
            double rb = Converter.StringToDouble(str_value, -1);
            rb *= global::ParameterData.MesswertItem.GetTeiler(AnzeigeKommaPosition);
            AnzeigeRangeAnfang = (int)Math.Round(rb, 0);
        }
        /// <summary>
        /// Same scaling and rounding as SetAnzeigeRangeAnfang, stored as the end of the display
        /// range.
        /// </summary>
        public void SetAnzeigeRangeEnde(string str_value)
        {
            double re = Converter.StringToDouble(str_value, -1);
            re *= global::ParameterData.MesswertItem.GetTeiler(AnzeigeKommaPosition);
            AnzeigeRangeEnde = (int)Math.Round(re, 0);
        }

        #region Hersteller
        /// <summary>
        /// Reads only the factory page and stores it as raw data, without decoding it into fields
        /// and without stopping measurement. When simulating, it returns NO_ERROR and leaves
        /// MyParameter unchanged.
        /// </summary>
        public ME17_ERROR_LIST GetWerksData(ProgressBar pb = null)
        {
            ME17_ERROR_LIST rv = ME17_ERROR_LIST.NO_ERROR;
            List<short> arr = null;

            if (Simulation == false)
            {
                int maxCount = 40;
                int i = 1;
                Progressbar_Utils.SetProgressbar(pb, i++, maxCount);

                if (MySio.GetAbglFlashPage(ref arr) == false)
                {
                    rv = ME17_ERROR_LIST.COMMUNICATION_ERROR;
                }
                else
                {
                    MyParameter.SetRohdaten(ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref arr);

                    // Once the page is stored, the bar maximum is reset to the page's word count
                    // plus one, and the bar then steps once per word.
                    Progressbar_Utils.SetProgressbar(pb, i++, arr.Count + 1);
                    for (int j = 0; j < arr.Count; j++)
                    {
                        Progressbar_Utils.SetProgressbar(pb, i++, -1);
                        // The 10 ms pause per word only animates the bar, since the data is
                        // already stored; 59 words add roughly 0.6 s.
                        System.Threading.Thread.Sleep(10);
                    }
                }
            }
            return rv;
        }
        /// <summary>
        /// Each group adds its number of sends to the bar maximum: serial number 2, AD 15, DA 5,
        /// measuring range 8 and temperature 3, which is 33 for TAB_ALL. Groups are sent in that
        /// order, and each send advances the bar once beforehand.
        /// </summary>
        public ME17_ERROR_LIST SendWerksData(Sio_Basis.ABGL_SIO_TAB_LIST_ME17 selectedTab, ProgressBar progressBar)
        {
            bool flag = true;
            bool autoStop = MySio.ListenMode;
            int maxValue = 0;

            if (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.SERIENNUMMER || selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL)
            {
                maxValue = maxValue + 2;
            }
            if (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.AD_WANDLUNG || selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL)
            {
                maxValue = maxValue + 15;
            }
            if (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.DA_WANDLUNG || selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL)
            {
                maxValue = maxValue + 5;
            }
            if (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.MESSBEREICH || selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL)
            {
                maxValue = maxValue + 8;
            }
            if (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TEMPERATUR || selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL)
            {
                maxValue = maxValue + 3;
            }

            // Measurement is stopped before sending and started again at the end, as in Init and
            // ActivateUserCalibration.
            if (MySio.ListenMode == true)
            {
                MySio.MessungStop();
            }

            Progressbar_Utils.SetProgressbar(progressBar, 0, maxValue);

            int cnt = 0;

            if (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.SERIENNUMMER || selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL)
            {
                // The &= operator on bool does not short-circuit, so every send is still attempted
                // after a failure, and any false makes the result COMMUNICATION_ERROR.
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendSeriennummer(MyParameter.Seriennummer);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendEnableParametrierung(MyParameter.EnableParametrierung);
            }

            if (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.AD_WANDLUNG || selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL)
            {
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglGainP(MyParameter.Gain_P);
                // The fixed counts 5 and 4, and 5 for Dac below, read the arrays directly without
                // the bounds checks of GetADC, so shorter arrays throw.
                for (int i = 0; i < 5; i++)
                {
                    Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                    flag &= MySio.SendWerksAbglADC(i, MyParameter.AbglAdc[i]);
                }
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglGainT(MyParameter.Gain_T);
                for (int i = 0; i < 4; i++)
                {
                    Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                    flag &= MySio.SendWerksAbglTempADC(i, MyParameter.AbglTemperaturAdc[i]);
                }

                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglKommaPos(MyParameter.KommaPos);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglGrundMessbereichAnfang(MyParameter.GrundMessbereichsAnfang_RohDaten);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglGrundMessbereichEnde(MyParameter.GrundMessbereichsEnde_RohDaten);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglEinheit(MyParameter.Einheit);
               }

            if (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.DA_WANDLUNG || selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL)
            {
                for (int i = 0; i < 5; i++)
                {
                    Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                    flag &= MySio.SendWerksAbglDAC(i, MyParameter.Dac[i]);
                }
            }

            if (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.MESSBEREICH || selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL)
            {
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglOffset(0, MyParameter.Offset_K0);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglOffset(1, MyParameter.Offset_K1);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglOffset(2, MyParameter.Offset_K2);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglOffset(3, MyParameter.Offset_K3);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglSpanne(0, MyParameter.Spanne_K0);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglSpanne(1, MyParameter.Spanne_K1);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglSpanne(2, MyParameter.Spanne_K2);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglSpanne(3, MyParameter.Spanne_K3);
            }

            if (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TEMPERATUR || selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL)
            {
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglTempLimit(MyParameter.TempLimit);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglTempRangeAnfang(MyParameter.TempRangeMin);
                Progressbar_Utils.SetProgressbar(progressBar, cnt++, -1);
                flag &= MySio.SendWerksAbglTempRangeEnde(MyParameter.TempRangeMax);
            }

            // autoStop holds the listen mode from entry, so measurement restarts only if it had
            // been stopped above, whatever the send results.
            if (autoStop == true)
            {
                MySio.MessungStart();
            }

            if (flag == false)
            {
                return ME17_ERROR_LIST.COMMUNICATION_ERROR;
            }
            return ME17_ERROR_LIST.NO_ERROR;
        }
        #endregion
    }
}
