/*
 * A Windows Forms dialog that reads, edits and writes the factory calibration of an ME17
 * transmitter: pressure and temperature ADC points, DAC points, temperature offsets and spans,
 * measuring range, decimal format, unit and temperature options. The constructor calls
 * FindTransmitter on the shared Sio_Basis. Init must then create the Werksabgleich_Data_ME17
 * store, and the Load handler fills that store from the device and copies it into the controls.
 * Properties bridge controls and store: getters parse the control text, and setters write both the
 * control and the store. Reading refreshes all tabs from the store; sending first copies the
 * chosen tab's controls into the store and then transmits it, with each failure reported by
 * ShowError as a localized message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using WelnoVik;
using Pelnenix.ParameterData;
using Pelnenix.Sio;
using ParameterData;
using common_lib;

namespace Pelnenix.Abgleich
{
    /// <summary>
    /// Holds one Werksabgleich_Data_ME17 as the working copy of the device values. Controls are
    /// filled from it and copied back into it before each send, so the store, not the text boxes,
    /// is what the device receives.
    /// </summary>
    public class FormWerksabgleich_ME17 : Form
    {
#region Memberdaten
    /// <summary>
    /// Set by both the constructor and Init; the value from the later call is what Load passes to
    /// MyData.Init.
    /// </summary>
    private bool Simulation;
    /// <summary>
    /// Created only in Init, so Init has to run before Load and before any property setter, all of
    /// which use it.
    /// </summary>
    private Werksabgleich_Data_ME17 MyData;
    /// <summary>
    /// Passed by ref to MyData.Init in Load, which may replace it; nothing else in this class reads
    /// it.
    /// </summary>
    private ParameterData_ME17 MyParameter;
    /// <summary>
    /// SetupDialogDaten sets it to the window colour while it fills the controls and to a blue tint
    /// once it has finished.
    /// </summary>
    private Color ChangedColor;
    /// <summary>
    /// Shared serial object handed in by the caller; used for the device search, the DAC release,
    /// the device-config reset and the enable call on closing.
    /// </summary>
    private Sio_Basis MySio;
	/// <summary>
	/// Copied from MySio right after FindTransmitter, so it reflects the device state at
	/// construction time.
	/// </summary>
	public Sio_Basis.DEVICE_LIST ConnectedDevice;
	/// <summary>
	/// Set to true by every SendeParameter call, whether or not the send succeeded, so a caller can
	/// tell after the dialog closes that a write was attempted.
	/// </summary>
	public bool IsParameterChanged;
    /// <summary>
    /// Holds NO_ERROR after Init and the result of MyData.Init after Load; read and send handlers
    /// keep their own local error codes.
    /// </summary>
    public Werksabgleich_Data_ME17.ME17_ERROR_LIST ErrorCode;
#endregion

#region Form handling

    public FormWerksabgleich_ME17(Sio_Basis mySio, bool sim_flag)
    {
        // Serielle Verbindung aufbauen
	    string comPort = "";
	    Simulation = sim_flag;
	    MySio = mySio;
	    // The port name returned through comPort is not kept; only MySio.ConnectedDevice is copied
	    // afterwards.
	    MySio.FindTransmitter(Simulation, ref comPort);
	    ConnectedDevice = MySio.ConnectedDevice;
		    
        // Controls are created after the device search; MyData is still null here and stays so
        // until Init is called.
        InitializeComponent();       
    }



    ///<summary>
    ///Setzt alle Min-, Max- und Basiswerte für den angegeben NumericUpDown
    ///Wird z.B für den Dialog: Messwert Parameter gebraucht.
    ///</summary>
    ///<parm name="*ctl">Instanz der Klasse NumericUpDown.</parm>
    ///<parm name="min">Kleinster Wert für die Eingabe.</parm>
    ///<parm name="max">Größter Wert für die Eingabe.</parm>
    ///<parm name="nk">Anzahl der moglichen Kommastellen.</parm>
    private void SetupNumericUpDown(ref NumericUpDown ctl, decimal min, decimal max, int nk)
    {
        ctl.Minimum = min;
        ctl.Maximum = max;
        ctl.DecimalPlaces = nk;
        // The step is one unit of the last shown decimal place, 1 divided by GetTeiler(nk); with a
        // divisor of 100 for two places, the arrows move by 0.01.
        ctl.Increment = (decimal)(1.0 / MesswertItem.GetTeiler(nk));
    }
	
	///<summary>
	///Form wird geladen
	///</summary>
    private void FormWerksabgleich_ME17_Load(object sender, EventArgs e)
    {
        // Init Data in einer Klasse kapseln
        ErrorCode = MyData.Init(Simulation, ref MyParameter);
        // Any Init failure is shown as a message box before deciding whether to fill the tabs.
        ShowError(ErrorCode);

        // Klasse mit Daten fur Parameter und Messwert aufbauen, nur bei ID Abfrage ohne Fehler weiter gehen
        if (ErrorCode == Werksabgleich_Data_ME17.ME17_ERROR_LIST.NO_ERROR)
        {
            // Alle Tabs mit Daten setzen
            SetupDialogDaten(Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL);
        }

        // Closing depends only on DataValid, not on ErrorCode, so after an Init error the form can
        // stay open with controls still showing their designer text.
        if (!MyData.DataValid)
            Close();
    }

    public void Init(ref Sio_Basis mySio, bool simFlag)
    {
        // Resets the error state and builds a fresh data store over the caller's Sio_Basis; call
        // this after the constructor and before the form is shown.
        ErrorCode = Werksabgleich_Data_ME17.ME17_ERROR_LIST.NO_ERROR;
        MyData = new Werksabgleich_Data_ME17(ref mySio);
        Simulation = simFlag;
    }
#endregion

#region ProgrammingCenter
        /// <summary>
        /// The text box is read-only in the designer; it is only filled from MyData.DeviceInfo and
        /// never copied back.
        /// </summary>
        private string TransmitterTyp { get { return textBoxTyp.Text; } set { textBoxTyp.Text = value; } }
        /// <summary>
        /// Editable, but copied back to MyData.Seriennummer only by the Options block of
        /// GetDialogDaten.
        /// </summary>
        private string Seriennummer { get { return textBoxSeriennummer.Text; } set { textBoxSeriennummer.Text = value; } }
        // Werkabgleich ADC
        public int ADCAbgleich0{ get { return Converter.StringToInt32(textBoxADCAbgleich0.Text); } 
                                 // Each setter in these groups writes both the text box and
                                 // MyData, so assigning from MyData in SetupDialogDaten hands the
                                 // store the same value back. Getters read only the text box, so
                                 // typed but unsent edits are what GetDialogDaten collects.
                                 set { textBoxADCAbgleich0.Text = value.ToString(); MyData.SetADC(0, value); } }
        public int ADCAbgleich1{ get { return Converter.StringToInt32(textBoxADCAbgleich1.Text); } 
                                 set { textBoxADCAbgleich1.Text = value.ToString(); MyData.SetADC(1, value); } }
        public int ADCAbgleich2{ get { return Converter.StringToInt32(textBoxADCAbgleich2.Text); } 
                                 set { textBoxADCAbgleich2.Text = value.ToString(); MyData.SetADC(2, value); } }
        public int ADCAbgleich3{ get { return Converter.StringToInt32(textBoxADCAbgleich3.Text); } 
                                 set { textBoxADCAbgleich3.Text = value.ToString(); MyData.SetADC(3, value); } }
        public int ADCAbgleich4{ get { return Converter.StringToInt32(textBoxADCAbgleich4.Text); }
                                 set { textBoxADCAbgleich4.Text = value.ToString(); MyData.SetADC(4, value); } }
        // Werkabgleich DAC
        public int DACAbgleich0 { get { return Converter.StringToInt32(textBoxDACAbgleich0.Text);}
							      // DAC points 0 to 4 follow the same pattern through
							      // MyData.SetDAC with the matching index.
							      set { textBoxDACAbgleich0.Text = value.ToString(); MyData.SetDAC(0, value); }}
        public int DACAbgleich1 { get { return Converter.StringToInt32(textBoxDACAbgleich1.Text);}
							      set { textBoxDACAbgleich1.Text = value.ToString(); MyData.SetDAC(1, value); } }
        public int DACAbgleich2 { get { return Converter.StringToInt32(textBoxDACAbgleich2.Text);}
							      set { textBoxDACAbgleich2.Text = value.ToString(); MyData.SetDAC(2, value); } }
        public int DACAbgleich3 { get { return Converter.StringToInt32(textBoxDACAbgleich3.Text);}
							      set { textBoxDACAbgleich3.Text = value.ToString(); MyData.SetDAC(3, value); } }
        public int DACAbgleich4 { get { return Converter.StringToInt32(textBoxDACAbgleich4.Text);}
							      set { textBoxDACAbgleich4.Text = value.ToString(); MyData.SetDAC(4, value); } }
        // Messwertdefinition
        public int KommaPosition { get { return comboBoxKommaPosition.SelectedIndex; } 
                                   // Assigning SelectedIndex first raises
                                   // comboBoxKommaPosition_SelectedIndexChanged when the index
                                   // changes, while MyData.KommaPosition still holds the old
                                   // format, which that handler relies on; the store is set only
                                   // after that.
                                   set { comboBoxKommaPosition.SelectedIndex = value; MyData.KommaPosition = value; } }
        public int TemperaturADC0 { get { return Converter.StringToInt32(textBoxTemperaturADC0.Text);}
                                    // Four temperature ADC points, indices 0 to 3, sit beside the
                                    // -10, 20, 50 and 70 °C labels.
                                    set { textBoxTemperaturADC0.Text = value.ToString(); MyData.SetTemperaturADC(0,value); } }
        public int TemperaturADC1 { get { return Converter.StringToInt32(textBoxTemperaturADC1.Text);}
                                    set { textBoxTemperaturADC1.Text = value.ToString(); MyData.SetTemperaturADC(1,value); } }
        public int TemperaturADC2 { get { return Converter.StringToInt32(textBoxTemperaturADC2.Text);}
                                    set { textBoxTemperaturADC2.Text = value.ToString(); MyData.SetTemperaturADC(2,value); } }
        public int TemperaturADC3 { get { return Converter.StringToInt32(textBoxTemperaturADC3.Text);}
                                    set { textBoxTemperaturADC3.Text = value.ToString(); MyData.SetTemperaturADC(3,value); } }
        // Grundmessbereich
        public int GrundMessbereichAnfang { get { int kp = MyData.KommaPosition; 
                                                  // Parses the text with kp decimal places, multiplies
                                                  // it by GetTeiler(kp) and rounds to an integer; with
                                                  // one decimal place and a divisor of 10, the text
                                                  // 12.5 becomes 125.
                                                  return (int)Math.Round(Converter.StringToDouble(textBoxGrundMessbereichsanfang.Text, kp) * MesswertItem.GetTeiler(kp), 0); 
                                                }
                                            set { int kp = MyData.KommaPosition;
                                                  // The stored integer is formatted back with kp
                                                  // decimal places, the inverse of the getter, so 125
                                                  // with one place shows as 12.5.
                                                  textBoxGrundMessbereichsanfang.Text = Converter.Int2DoubleString_Formatiert(value, kp); 
                                                  MyData.GrundMessbereichAnfang = value; 
                                                }
                                          }
        public int GrundMessbereichEnde { get { int kp = MyData.KommaPosition; 
                                                return (int)Math.Round(Converter.StringToDouble(textBoxGrundMessbereichsEnde.Text, kp) * MesswertItem.GetTeiler(kp),0); 
                                              }
                                          set { int kp = MyData.KommaPosition;
                                                textBoxGrundMessbereichsEnde.Text = Converter.Int2DoubleString_Formatiert(value,kp); 
                                                MyData.GrundMessbereichEnde = value; 
                                              }
                                        }
        // Gain P
        public int Gain_P { get { return comboBoxGainP.SelectedIndex; }
                            // Clamps the index to the list bounds; with the eight gain entries, 9
                            // becomes 7 and -3 becomes 0 before it reaches the combo and MyData.
                            set { int index = Math.Min(comboBoxGainP.Items.Count-1, value);
                                  index = Math.Max(index, 0);
                                  comboBoxGainP.SelectedIndex = index; 
                                  MyData.Gain_P = index; 
                                }
                          }
        // Gain T
        public int Gain_T { get { return comboBoxGainT.SelectedIndex; }
                            set { int index = Math.Min(comboBoxGainT.Items.Count - 1, value);
                                  index = Math.Max(index, 0);
                                  comboBoxGainT.SelectedIndex = index; 
                                  MyData.Gain_T = index; 
                                }
                          }
        // Grundeinheit der Innensensoren
        public int GrundEinheit { get { return comboBoxGrundEinheit.SelectedIndex; }
                                  // Not clamped like the gains; valid indices are 0 to 2 for the
                                  // three units in the designer list.
                                  set { comboBoxGrundEinheit.SelectedIndex = value; 
                                        MyData.GrundEinheit = value; 
                                      }
                                }
        // Messabgleich freigeben
        public bool EnableParametrierung { get { return checkBoxEnableParametrierung.Checked; }
                                           // The checkbox and the MyData flag are set together;
                                           // the device enable state is restored separately by
                                           // MySio when the form closes.
                                           set { checkBoxEnableParametrierung.Checked = value; 
                                                 MyData.EnableParametrierung = value; 
                                               }
                                         }
        // T-Abgleich
        public float Offset_K0 { get { return Converter.StringToFloat(textBoxOffset_K0.Text);}
                                 // Offsets and spans are floats shown with float.ToString and
                                 // parsed back by Converter.StringToFloat, with no scaling, unlike
                                 // the tenths-based temperatures.
                                 set { textBoxOffset_K0.Text = value.ToString(); MyData.Offset_K0 = value; }
                               }
        public float Offset_K1 { get { return Converter.StringToFloat(textBoxOffset_K1.Text); }
                                 set { textBoxOffset_K1.Text = value.ToString(); MyData.Offset_K1 = value; }
                               }
        public float Offset_K2 { get { return Converter.StringToFloat(textBoxOffset_K2.Text); } 
                                 set { textBoxOffset_K2.Text = value.ToString(); MyData.Offset_K2 = value; }
                               }
        public float Offset_K3 { get { return Converter.StringToFloat(textBoxOffset_K3.Text); } 
                                 set { textBoxOffset_K3.Text = value.ToString(); MyData.Offset_K3 = value; }
                               }
        public float Spanne_K0 { get { return Converter.StringToFloat(textBoxSpanne_K0.Text); } 
                                 set { textBoxSpanne_K0.Text = value.ToString(); MyData.Spanne_K0 = value; }
                               }
        public float Spanne_K1 { get { return Converter.StringToFloat(textBoxSpanne_K1.Text); } 
                                 set { textBoxSpanne_K1.Text = value.ToString(); MyData.Spanne_K1 = value; }
                               }
        public float Spanne_K2 { get { return Converter.StringToFloat(textBoxSpanne_K2.Text); } 
                                 set { textBoxSpanne_K2.Text = value.ToString(); MyData.Spanne_K2 = value; }
                               }
        public float Spanne_K3 { get { return Converter.StringToFloat(textBoxSpanne_K3.Text); } 
                                 set { textBoxSpanne_K3.Text = value.ToString(); MyData.Spanne_K3 = value; }
                               }
        /// <summary>
        /// The text is parsed with one decimal place and multiplied by 10 before rounding, so 20,4
        /// reads back as 204.
        /// </summary>
        public int TemperaturLimit { get { return (int)Math.Round(10.0*Converter.StringToDouble(textBoxTemperaturLimit.Text, 1), 0); } 
                                     // Stored in tenths like the range below: 115 shows as 11,5.
                                     set { textBoxTemperaturLimit.Text = Converter.Int2DoubleString_Formatiert(value,1); MyData.TemperaturLimit = value; }
                                   }
        /// <summary>
        /// Range start and end use the same tenths scaling; the Options reset writes 200 and 700,
        /// shown as 20,0 and 70,0 next to the °C labels.
        /// </summary>
        public int TemperaturRangeAnfang { get { return (int)Math.Round(10.0*Converter.StringToDouble(textBoxTemperaturRangeAnfang.Text, 1), 0); } 
                                           set { textBoxTemperaturRangeAnfang.Text = Converter.Int2DoubleString_Formatiert(value,1); MyData.TemperaturRangeAnfang = value; }
                                         }
        public int TemperaturRangeEnde { get { return (int)Math.Round(10.0*Converter.StringToDouble(textBoxTemperaturRangeEnde.Text, 1), 0); } 
                                         set { textBoxTemperaturRangeEnde.Text = Converter.Int2DoubleString_Formatiert(value,1); MyData.TemperaturRangeEnde = value; }
                                       }
#endregion

#region Funktionen
        /// <summary>
        /// Selektierten Tab des Werksabgleichs bestimmen
        /// </summary>
        /// <param name="selTab">Selektiertes Tab</param>
        /// <returns>WerksabgleichTab Index</returns>
        private Sio_Basis.ABGL_SIO_TAB_LIST_ME17 GetWerksabgleichTabIndex(int selTab)
        {
            // The designer adds the pages in the order Transmitter, ADC, DAC, temperature,
            // options, so indices 0 to 4 map directly. -1, which TabControl reports when no page
            // is selected, means all tabs, and any other index is cast unchanged.
            switch (selTab)
            {
                case 0: return Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_TRANSMITTER;
                case 1: return Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_ADC;
                case 2: return Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_DAC;
                case 3: return Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_TEMP;
                case 4: return Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_OPTIONS;
                case -1: return Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL;
                default: return (Sio_Basis.ABGL_SIO_TAB_LIST_ME17)selTab;
            }
        }

        ///<summary>
        ///Button Reset aktuellen Tab auf Default setzen (Nur für ME17)
        ///</summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Only the selected tab is reset, and only in the controls and MyData; nothing reaches
            // the device until a send. TAB_ALL and any unmatched value do nothing.
            switch (GetWerksabgleichTabIndex(tabControlWerksAbgleichME17.SelectedIndex))
            {
                case Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_TRANSMITTER:
                                                                    // The Transmitter tab has no fixed defaults; it
                                                                    // reloads the values MyData currently holds.
                                                                    TransmitterTyp = MyData.DeviceInfo;
                                                                    Seriennummer = MyData.Seriennummer;
                                                                    EnableParametrierung = MyData.EnableParametrierung;
                                                                    break;
                case Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_ADC:
                                                                    // Index 3 of the gain list selects 8 and index 4 of
                                                                    // the temperature gain list selects 16; the ADC
                                                                    // points become an even ladder from 0 to 4000.
                                                                    Gain_P = 3;
                                                                    ADCAbgleich0 = 0;
                                                                    ADCAbgleich1 = 1000;
                                                                    ADCAbgleich2 = 2000;
                                                                    ADCAbgleich3 = 3000;
                                                                    ADCAbgleich4 = 4000;
                                                                    Gain_T = 4;
                                                                    TemperaturADC0 = 0;
                                                                    TemperaturADC1 = 1000;
                                                                    TemperaturADC2 = 2000;
                                                                    TemperaturADC3 = 3000;
                                                                    // The range is written with the decimal places still
                                                                    // in effect. Setting KommaPosition afterwards then
                                                                    // runs the combo handler when the index changes,
                                                                    // which reformats the range for format 1, 0000.0.
                                                                    // GrundEinheit 1 selects mbar.
                                                                    GrundMessbereichAnfang = 0;
                                                                    GrundMessbereichEnde = 1000;
                                                                    GrundEinheit = 1;
                                                                    KommaPosition = 1;
                                                                    break;
                case Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_DAC:
                                                                    // DAC points 0 and 1 sit beside the 4 mA and 20 mA
                                                                    // labels; the three reserve points get 2000, 400 and
                                                                    // 2000.
                                                                    DACAbgleich0 = 0;
                                                                    DACAbgleich1 = 1000;
                                                                    DACAbgleich2 = 2000;
                                                                    DACAbgleich3 = 400;
                                                                    DACAbgleich4 = 2000;
                                                                    break;
                case Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_TEMP:
                                                                    // All eight temperature coefficients are set to
                                                                    // zero.
                                                                    Offset_K0 = 0;
                                                                    Offset_K1 = 0;
                                                                    Offset_K2 = 0;
                                                                    Offset_K3 = 0;
                                                                    Spanne_K0 = 0;
                                                                    Spanne_K1 = 0;
                                                                    Spanne_K2 = 0;
                                                                    Spanne_K3 = 0;
                                                                    break;
                case Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_OPTIONS:
                                                                    // The values are tenths: a 20,0 to 70,0 °C range and
                                                                    // a 110,0 °C limit.
                                                                    TemperaturRangeAnfang = 200;
                                                                    TemperaturRangeEnde = 700;
                                                                    TemperaturLimit = 1100;
                                                                    break;
            }
        }

        /// <summary>
        /// Die Datenanzeige setzen
        /// </summary>
        /// <param name="selectedTab">Aktueller Tab</param>
        private void SetupDialogDaten(Sio_Basis.ABGL_SIO_TAB_LIST_ME17 selectedTab)
        {
            // Default Farbe für veränderte Werte rücksetzen
            ChangedColor = SystemColors.Window;

            // Transmittertyp
            if ((selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_TRANSMITTER) || (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL))
            {
                // Each block runs for its own tab or for TAB_ALL. Because the property setters
                // also write to MyData, the store receives the same values it supplied.
                TransmitterTyp = MyData.DeviceInfo;
                Seriennummer = MyData.Seriennummer;
                EnableParametrierung = MyData.EnableParametrierung;
            }

            // WerkabgleichDAC
            if ((selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_DAC) || (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL))
            {
                DACAbgleich0 = MyData.GetDAC(0);
                DACAbgleich1 = MyData.GetDAC(1);
                DACAbgleich2 = MyData.GetDAC(2);
                DACAbgleich3 = MyData.GetDAC(3);
                DACAbgleich4 = MyData.GetDAC(4);
            }

            // WerkabgleichTemp
            if ((selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_TEMP) || (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL))
            {
                Offset_K0 = MyData.Offset_K0;
                Offset_K1 = MyData.Offset_K1;
                Offset_K2 = MyData.Offset_K2;
                Offset_K3 = MyData.Offset_K3;
                Spanne_K0 = MyData.Spanne_K0;
                Spanne_K1 = MyData.Spanne_K1;
                Spanne_K2 = MyData.Spanne_K2;
                Spanne_K3 = MyData.Spanne_K3;
            }

            // WerkabgleichADC
            if ((selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_ADC) || (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL))
            {
                // The gains go through the clamping setters, so a stored index outside 0 to 7 is
                // shown and written back as the nearest valid index, for example 9 as 7.
                Gain_P = MyData.Gain_P;
                ADCAbgleich0 = MyData.GetADC(0);
                ADCAbgleich1 = MyData.GetADC(1);
                ADCAbgleich2 = MyData.GetADC(2);
                ADCAbgleich3 = MyData.GetADC(3);
                ADCAbgleich4 = MyData.GetADC(4);
                Gain_T = MyData.Gain_T;
                TemperaturADC0 = MyData.GetTemperaturADC(0);
                TemperaturADC1 = MyData.GetTemperaturADC(1);
                TemperaturADC2 = MyData.GetTemperaturADC(2);
                TemperaturADC3 = MyData.GetTemperaturADC(3);
                // The range is formatted with MyData.KommaPosition, which already holds the loaded
                // format. The following KommaPosition assignment moves the combo to match, and if
                // its index changes the combo handler re-reads and reformats the range.
                GrundMessbereichAnfang = MyData.GrundMessbereichAnfang;
                GrundMessbereichEnde = MyData.GrundMessbereichEnde;
                GrundEinheit = MyData.GrundEinheit;
                KommaPosition = MyData.KommaPosition;
            }

            //Werkoptionen
            if ((selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_OPTIONS) || (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL))
            {
                TemperaturRangeAnfang = MyData.TemperaturRangeAnfang;
                TemperaturRangeEnde = MyData.TemperaturRangeEnde;
                TemperaturLimit = MyData.TemperaturLimit;
            }

            ChangedColor = Color.FromArgb(145, 165, 255);
        }

        /// <summary>
        /// Button Read ausgewählten Tab auslesen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonRead_Click(object sender, EventArgs e)
        {
            Werksabgleich_Data_ME17.ME17_ERROR_LIST errorCode;
            // A read always refreshes every tab, because GetWerksData takes no tab argument and
            // the display is rebuilt for TAB_ALL.
            Sio_Basis.ABGL_SIO_TAB_LIST_ME17 selectedTab = Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL;

            labelAktion.Text = Localisation.GetString("LeseDaten");
            labelAktion.Visible = true;
            // Update repaints the label at once, because GetWerksData runs on the UI thread and
            // the label would otherwise not appear until it returns.
            labelAktion.Update();
            progressBarAktion.Visible = true;

            // Aktuellen Tab Lesen und anzeigen
            errorCode = MyData.GetWerksData(progressBarAktion);
            // The progress widgets are hidden before any error box is shown.
            labelAktion.Visible = false;
            progressBarAktion.Visible = false;

            ShowError(errorCode);
            // Controls are refreshed only on success; after a failed read they keep their previous
            // values.
            if (errorCode == Werksabgleich_Data_ME17.ME17_ERROR_LIST.NO_ERROR)
                SetupDialogDaten(selectedTab);
        }

        /// <summary>
        /// Selektierten Tab bestimmen
        /// </summary>
        /// <param name="selTab"></param>
        /// <returns></returns>
        private Sio_Basis.ABGL_SIO_TAB_LIST_ME17 GetProgrammingCenterTabIndex(int selTab)
        {
            // Same mapping as GetWerksabgleichTabIndex; in the reset-standard handler its result
            // is immediately replaced by TAB_ALL.
            switch (selTab)
            {
                case 0: return Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_TRANSMITTER;
                case 1: return Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_ADC;
                case 2: return Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_DAC;
                case 3: return Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_TEMP;
                case 4: return Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_OPTIONS;
                case -1: return Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL;
                default: return (Sio_Basis.ABGL_SIO_TAB_LIST_ME17)selTab;
            }
        }

        /// <summary>
        /// Ausgewählte Paramter senden
        /// </summary>
        /// <param name="selectedTab">Ausgewählter Tab</param>
        /// <param name="progressBarAktion">Progressbar</param>
		private bool SendeParameter(Sio_Basis.ABGL_SIO_TAB_LIST_ME17 selectedTab, ProgressBar progressBarAktion)
		{
		    // Erst die Parameter setzen
		    GetDialogDaten(selectedTab);
		
            // Progressanzeige einschalten
            labelAktion.Text = Localisation.GetString("SendeDaten");
            // GetDialogDaten has already copied the selected tab's controls into MyData, which
            // SendWerksData then transmits; calling them in the other order would send the
            // previous values.
            labelAktion.Visible = true;
            progressBarAktion.Visible = true;
            // Forces the label to paint before the blocking send, as in the read handler.
            labelAktion.Update();

            // Aktuellen Tab senden
            Werksabgleich_Data_ME17.ME17_ERROR_LIST errorCode = MyData.SendWerksData(selectedTab, progressBarAktion);

            labelAktion.Visible = false;
            progressBarAktion.Visible = false;
            ShowError(errorCode);
            IsParameterChanged = true;
			// Returns true only for NO_ERROR; the specific error has already been shown by
			// ShowError above.
			return (errorCode == Werksabgleich_Data_ME17.ME17_ERROR_LIST.NO_ERROR);
		}

        /// <summary>
        /// Button SendAll die im GUI getroffenen Einstellungen wegschreiben
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSendAll_Click(object sender, EventArgs e)
        {
		    // Selektierten Tab bestimmen und die geänderten Daten senden
            Sio_Basis.ABGL_SIO_TAB_LIST_ME17 selectedTab = GetWerksabgleichTabIndex(tabControlWerksAbgleichME17.SelectedIndex);
		    // The active page is ignored, and the whole parameter set is sent.
		    selectedTab = Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL;	    
		    SendeParameter(selectedTab, progressBarAktion);
        }

        ///<summary>
        ///Button Senden den akuellen Tab wegschreiben
        ///</summary>
        private void buttonSenden_Click(object sender, EventArgs e)
        {
		    // Selektierten Tab bestimmen und die geänderten Daten senden
            Sio_Basis.ABGL_SIO_TAB_LIST_ME17 selectedTab = GetWerksabgleichTabIndex(tabControlWerksAbgleichME17.SelectedIndex);
		    // Sends only the active page; with no page selected, the index -1 maps to all tabs.
		    SendeParameter(selectedTab, progressBarAktion);
        }

        ///  <summary>
        /// Die Datenbasis mit den neuen Werten fullen
        ///  </summary>
        /// <param name="selectedTab">Aktueller Tab</param>
        private void GetDialogDaten(Sio_Basis.ABGL_SIO_TAB_LIST_ME17 selectedTab)
        {
            // ADC Parameter zum Schreiben vorbereiten
            if ((selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_ADC) || (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL))
            {
                // Each block copies one page's control values into MyData, in the same grouping
                // SetupDialogDaten uses for display; TAB_TRANSMITTER matches none of the blocks.
                MyData.Gain_P = Gain_P;
                MyData.Gain_T = Gain_T;
                MyData.SetADC(0, ADCAbgleich0);
                MyData.SetADC(1, ADCAbgleich1);
                MyData.SetADC(2, ADCAbgleich2);
                MyData.SetADC(3, ADCAbgleich3);
                MyData.SetADC(4, ADCAbgleich4);
                MyData.SetTemperaturADC(0, TemperaturADC0);
                MyData.SetTemperaturADC(1, TemperaturADC1);
                MyData.SetTemperaturADC(2, TemperaturADC2);
                MyData.SetTemperaturADC(3, TemperaturADC3);
                // KommaPosition is stored before the range because the range getters scale the
                // text by MyData.KommaPosition; with a divisor of 10, the text 12.5 is stored as
                // 125.
                MyData.KommaPosition = KommaPosition;
                MyData.GrundEinheit = GrundEinheit;
                MyData.GrundMessbereichAnfang = GrundMessbereichAnfang;
                MyData.GrundMessbereichEnde = GrundMessbereichEnde;
            }

            if ((selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_DAC) || (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL))
            {
                MyData.SetDAC(0, DACAbgleich0);
                MyData.SetDAC(1, DACAbgleich1);
                MyData.SetDAC(2, DACAbgleich2);
                MyData.SetDAC(3, DACAbgleich3);
                MyData.SetDAC(4, DACAbgleich4);
            }

            if ((selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_TEMP) || (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL))
            {
                // Offsets and spans are taken as parsed floats with no scaling.
                MyData.Offset_K0 = Offset_K0;
                MyData.Offset_K1 = Offset_K1;
                MyData.Offset_K2 = Offset_K2;
                MyData.Offset_K3 = Offset_K3;
                MyData.Spanne_K0 = Spanne_K0;
                MyData.Spanne_K1 = Spanne_K1;
                MyData.Spanne_K2 = Spanne_K2;
                MyData.Spanne_K3 = Spanne_K3;
            }

            if ((selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_WERKSABGLEICH_OPTIONS) || (selectedTab == Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL))
            {
                // The serial number and the PC-parametrierung flag live on the Transmitter page
                // but are copied here, so they reach MyData only when the Options tab or all tabs
                // are selected.
                MyData.Seriennummer = Seriennummer;
                MyData.EnableParametrierung = EnableParametrierung;
                MyData.TemperaturLimit = TemperaturLimit;
                MyData.TemperaturRangeAnfang = TemperaturRangeAnfang;
                MyData.TemperaturRangeEnde = TemperaturRangeEnde;
            }
        }

        /// <summary>
        /// Fehler ausgeben
        /// </summary>
        /// <param name="errorNo"></param>
        public void ShowError(Werksabgleich_Data_ME17.ME17_ERROR_LIST errorNo)
        {
            // Empty text means no message; both NO_ERROR and any code without a case below leave
            // it empty.
            string errorText = "";
            
            switch (errorNo)
            {
                case Werksabgleich_Data_ME17.ME17_ERROR_LIST.NO_ERROR:  errorText = "";
                                                                        break;
                case Werksabgleich_Data_ME17.ME17_ERROR_LIST.INTERFACE_ERROR: 
                        errorText = Localisation.GetString("KannUSBInterfaceNichtInitialisieren");
                        break;
                case Werksabgleich_Data_ME17.ME17_ERROR_LIST.OPEN_ERROR: 
                        errorText = Localisation.GetString("KannUSBInterfaceNichtOeffnen");
                        break;
                case Werksabgleich_Data_ME17.ME17_ERROR_LIST.COMMUNICATION_ERROR: 
                        errorText = Localisation.GetString("KannTransmitterNichtAnsprechen");
                        break;
                case Werksabgleich_Data_ME17.ME17_ERROR_LIST.CONNECT_ERROR: 
                        errorText = Localisation.GetString("KannTransmitterNichtFinden");
                        break;
                case Werksabgleich_Data_ME17.ME17_ERROR_LIST.READ_ERROR: 
                        errorText = Localisation.GetString("KannKeineDatenAuslesen");
                        break;
                case Werksabgleich_Data_ME17.ME17_ERROR_LIST.WRITE_ERROR: 
                        errorText = Localisation.GetString("KannKeineDatenSchreiben");
                        break;

            }

            if (errorText != "")
            {
                // The box is modal, so the calling handler continues only after the user confirms
                // it.
                MessageBox.Show(errorText, Localisation.GetString("SioFehler"), MessageBoxButtons.OK);
            }
        }
#endregion

        
        ///<summary>
        ///Button release analog demand
        ///</summary>
        private void buttonRelease_Click(object sender, EventArgs e)
        {
            // Goes straight to MySio and bypasses MyData, so the stored DAC points are left
            // unchanged.
            MySio.SetDAC(-1);
        }

        ///<summary>
        ///Button Senden ( Einen Tab oder nur die gewünschte Kurve schreiben )
        ///</summary>
        private void buttonSenden_Click_1(object sender, EventArgs e)
        {
		    // Selektierten Tab bestimmen und die geänderten Daten senden
            Sio_Basis.ABGL_SIO_TAB_LIST_ME17 selectedTab = GetWerksabgleichTabIndex(tabControlWerksAbgleichME17.SelectedIndex);
		    // The active page is ignored here too; the designer attaches this handler to the
		    // Senden button, so that button sends every tab.
		    selectedTab = Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL;	    
		    // On failure the user first sees the specific error from SendeParameter and then the
		    // generic write-error text.
		    if (!SendeParameter(selectedTab, progressBarAktion))
                ShowError(Werksabgleich_Data_ME17.ME17_ERROR_LIST.WRITE_ERROR);
        }

        ///<summary>
        ///Button Reset Standardparameter
        ///</summary>
        ///<parm name="sender">Instanz des Button.</parm>
        ///<parm name="e">e-Parameter.</parm>
        private void buttonResetStandardparameter_Click(object sender, EventArgs e)
        {
            
            // Calls SetDefault on the device-config flash page; a false result is reported with
            // the read-error text and nothing is reloaded.
            if (MySio.SetDefault(Sio_Basis.FLASH_PAGES.DEVICE_CONFIG) == false)
            {
                ShowError(Werksabgleich_Data_ME17.ME17_ERROR_LIST.READ_ERROR);
                return;
            }
            
            // Selektierten Tab bestimmen und die geänderten Daten senden
            Sio_Basis.ABGL_SIO_TAB_LIST_ME17 selectedTab = GetProgrammingCenterTabIndex(tabControlWerksAbgleichME17.SelectedIndex);
            // After the reset, every tab is reloaded whatever page is active.
            selectedTab = Sio_Basis.ABGL_SIO_TAB_LIST_ME17.TAB_ALL;
            
            // Anzeige vorbereiten
            labelAktion.Text = Localisation.GetString("LeseDaten");
            labelAktion.Visible = true;
            labelAktion.Update();
            progressBarAktion.Visible = true;

            // Aktuellen Tab Lesen und anzeigen
            Werksabgleich_Data_ME17.ME17_ERROR_LIST errorCode = MyData.GetWerksData(null);
            // The read above got null instead of progressBarAktion, so the bar shown during it is
            // hidden again here without having been passed to the read.
            labelAktion.Visible = false;
            progressBarAktion.Visible = false;

            // As with the Read button, controls change only when the reload succeeds.
            ShowError(errorCode);
            if (errorCode == Werksabgleich_Data_ME17.ME17_ERROR_LIST.NO_ERROR)
                SetupDialogDaten(selectedTab);
        }

        ///<summary>
        ///Button Reset Tmax
        ///</summary>
        private void buttonTMaxReset_Click(object sender, EventArgs e)
        {
        }

        ///<summary>
        ///Form wird geschlossen
        ///</summary>
        private void FormWerksabgleich_ME17_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Passwortbyte-Status wieder herstellen
            MySio.EnableParametrierung(MySio.SioEnable, MySio.TeachEnable);
        }

        ///<summary>
        ///Auswahl in der Combobox comboBoxKommaPosition wurde geändert
        ///</summary>
        private void comboBoxKommaPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Fires on a user selection and on each programmatic SelectedIndex change made by the
            // KommaPosition setter, before that setter updates MyData.
            ComboBox cmb = sender as ComboBox;

            if (cmb != null)
            {
                // The range text is first read back while MyData.KommaPosition still holds the old
                // format, so the digits are scaled with the old number of decimal places.
                MyData.GrundMessbereichAnfang = GrundMessbereichAnfang;
                MyData.GrundMessbereichEnde = GrundMessbereichEnde;

                // Only now is the new format stored in MyData.
                MyData.KommaPosition = cmb.SelectedIndex;
                
                // The range is written back through the setters, which format it with the new
                // decimal places.
                GrundMessbereichAnfang = MyData.GrundMessbereichAnfang;
                GrundMessbereichEnde = MyData.GrundMessbereichEnde;
            }
        }

#region Designer
        /// <summary>
        /// Designer container; Dispose releases it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The handlers make the progress bar and action label visible while a read or send runs
        /// and hide them again afterwards.
        /// </summary>
        private ProgressBar progressBarAktion;
        private Label labelAktion;
        private Button buttonRead;
        /// <summary>
        /// The designer wires its Click to buttonSenden_Click_1, not to buttonSenden_Click.
        /// </summary>
        private Button buttonSenden;
        private GroupBox groupBoxButtons;
        private Button buttonReset;
        /// <summary>
        /// With DialogResult OK it closes a modally shown form, and as the AcceptButton it also
        /// answers Enter; closing runs the FormClosing handler.
        /// </summary>
        private Button buttonEnd;
        /// <summary>
        /// Page order here defines the index mapping used by GetWerksabgleichTabIndex.
        /// </summary>
        private TabControl tabControlWerksAbgleichME17;
        private TabPage tabPageWerkAbglADC;
        /// <summary>
        /// Items are bar, mbar and mmWS, so GrundEinheit indices 0 to 2 stand for these units.
        /// </summary>
        private ComboBox comboBoxGrundEinheit;
        /// <summary>
        /// Items run from 00000 to 0.0000, so the selected index equals the number of decimal
        /// places used by the range properties.
        /// </summary>
        private ComboBox comboBoxKommaPosition;
        private Label label41;
        private Label label42;
        private TextBox textBoxGrundMessbereichsEnde;
        private Label label40;
        private TextBox textBoxGrundMessbereichsanfang;
        private Label label35;
        /// <summary>
        /// Eight entries from 1 to 128; index n shows 2 to the power n.
        /// </summary>
        private ComboBox comboBoxGainT;
        private Label label34;
        private TextBox textBoxTemperaturADC3;
        private Label label36;
        private TextBox textBoxTemperaturADC2;
        private Label label37;
        private TextBox textBoxTemperaturADC1;
        private Label label38;
        private TextBox textBoxTemperaturADC0;
        private Label label39;
        /// <summary>
        /// Same eight entries as the temperature gain; the Gain_P setter clamps to indices 0 to 7.
        /// </summary>
        private ComboBox comboBoxGainP;
        private Label label31;
        private TextBox textBoxADCAbgleich4;
        private Label label30;
        private TextBox textBoxADCAbgleich3;
        private Label label29;
        private TextBox textBoxADCAbgleich2;
        private Label label28;
        private TextBox textBoxADCAbgleich1;
        private Label label27;
        private TextBox textBoxADCAbgleich0;
        private Label label26;
        private TabPage tabPageWerkAbglDAC;
        private TextBox textBoxDACAbgleich4;
        private Label label44;
        private TextBox textBoxDACAbgleich3;
        private Label label45;
        private TextBox textBoxDACAbgleich2;
        private Label label46;
        private TextBox textBoxDACAbgleich1;
        private Label label47;
        private TextBox textBoxDACAbgleich0;
        private Label label48;
        private TabPage tabPageTempAbgleich;
        private TextBox textBoxSpanne_K3;
        private Label label56;
        private TextBox textBoxSpanne_K2;
        private Label label55;
        private TextBox textBoxSpanne_K1;
        private Label label54;
        private TextBox textBoxSpanne_K0;
        private Label label53;
        private TextBox textBoxOffset_K3;
        private Label label52;
        private TextBox textBoxOffset_K2;
        private Label label51;
        private TextBox textBoxOffset_K1;
        private Label label50;
        private TextBox textBoxOffset_K0;
        private Label label49;
        private TabPage tabPageWerkOptionen;
        private TextBox textBoxTemperaturRangeEnde;
        private Label label61;
        private TextBox textBoxTemperaturRangeAnfang;
        private Label label60;
        private TextBox textBoxTemperaturLimit;
        private Label label59;
        private TabPage tabPage1;
        private TextBox textBoxSeriennummer;
        /// <summary>
        /// Read-only, so the device type cannot be edited and is never sent.
        /// </summary>
        private TextBox textBoxTyp;
        private Label label2;
        private Label label1;
        /// <summary>
        /// Bound to the EnableParametrierung property, which sets the checkbox and MyData together.
        /// </summary>
        private CheckBox checkBoxEnableParametrierung;
        private Label label58;
        private Label label5;
        private Label label4;
        private Label label3;

        protected override void Dispose(bool disposing)
        {
            // Releases the designer components only when disposing is true, then lets Form dispose
            // the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the five tab pages in the order the tab-index mapping expects and fills the three
        /// combo lists whose indices the properties use. It wires Load, FormClosing, the Read,
        /// Senden and Reset clicks and the format combo's change event; text boxes start with their
        /// own names as text until SetupDialogDaten overwrites them.
        /// </summary>
        private void InitializeComponent()
        {
            Label label43;
            Label label33;
            Label label32;
            this.progressBarAktion = new ProgressBar();
            this.labelAktion = new Label();
            this.buttonRead = new Button();
            this.buttonSenden = new Button();
            this.groupBoxButtons = new GroupBox();
            this.buttonReset = new Button();
            this.buttonEnd = new Button();
            this.tabControlWerksAbgleichME17 = new TabControl();
            this.tabPage1 = new TabPage();
            this.checkBoxEnableParametrierung = new CheckBox();
            this.label58 = new Label();
            this.textBoxSeriennummer = new TextBox();
            this.textBoxTyp = new TextBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.tabPageWerkAbglADC = new TabPage();
            this.comboBoxGrundEinheit = new ComboBox();
            this.comboBoxKommaPosition = new ComboBox();
            this.label41 = new Label();
            this.label42 = new Label();
            this.textBoxGrundMessbereichsEnde = new TextBox();
            this.label40 = new Label();
            this.textBoxGrundMessbereichsanfang = new TextBox();
            this.label35 = new Label();
            this.comboBoxGainT = new ComboBox();
            this.label34 = new Label();
            this.textBoxTemperaturADC3 = new TextBox();
            this.label36 = new Label();
            this.textBoxTemperaturADC2 = new TextBox();
            this.label37 = new Label();
            this.textBoxTemperaturADC1 = new TextBox();
            this.label38 = new Label();
            this.textBoxTemperaturADC0 = new TextBox();
            this.label39 = new Label();
            this.comboBoxGainP = new ComboBox();
            this.label31 = new Label();
            this.textBoxADCAbgleich4 = new TextBox();
            this.label30 = new Label();
            this.textBoxADCAbgleich3 = new TextBox();
            this.label29 = new Label();
            this.textBoxADCAbgleich2 = new TextBox();
            this.label28 = new Label();
            this.textBoxADCAbgleich1 = new TextBox();
            this.label27 = new Label();
            this.textBoxADCAbgleich0 = new TextBox();
            this.label26 = new Label();
            this.tabPageWerkAbglDAC = new TabPage();
            this.textBoxDACAbgleich4 = new TextBox();
            this.label44 = new Label();
            this.textBoxDACAbgleich3 = new TextBox();
            this.label45 = new Label();
            this.textBoxDACAbgleich2 = new TextBox();
            this.label46 = new Label();
            this.textBoxDACAbgleich1 = new TextBox();
            this.label47 = new Label();
            this.textBoxDACAbgleich0 = new TextBox();
            this.label48 = new Label();
            this.tabPageTempAbgleich = new TabPage();
            this.textBoxSpanne_K3 = new TextBox();
            this.label56 = new Label();
            this.textBoxSpanne_K2 = new TextBox();
            this.label55 = new Label();
            this.textBoxSpanne_K1 = new TextBox();
            this.label54 = new Label();
            this.textBoxSpanne_K0 = new TextBox();
            this.label53 = new Label();
            this.textBoxOffset_K3 = new TextBox();
            this.label52 = new Label();
            this.textBoxOffset_K2 = new TextBox();
            this.label51 = new Label();
            this.textBoxOffset_K1 = new TextBox();
            this.label50 = new Label();
            this.textBoxOffset_K0 = new TextBox();
            this.label49 = new Label();
            this.tabPageWerkOptionen = new TabPage();
            this.label5 = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.textBoxTemperaturRangeEnde = new TextBox();
            this.label61 = new Label();
            this.textBoxTemperaturRangeAnfang = new TextBox();
            this.label60 = new Label();
            this.textBoxTemperaturLimit = new TextBox();
            this.label59 = new Label();
            label43 = new Label();
            label33 = new Label();
            label32 = new Label();
            this.groupBoxButtons.SuspendLayout();
            this.tabControlWerksAbgleichME17.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPageWerkAbglADC.SuspendLayout();
            this.tabPageWerkAbglDAC.SuspendLayout();
            this.tabPageTempAbgleich.SuspendLayout();
            this.tabPageWerkOptionen.SuspendLayout();
            this.SuspendLayout();
            // 
            // label43
            // 
            label43.AutoSize = true;
            label43.Location = new Point(159, 202);
            label43.Name = "label43";
            label43.Size = new Size(124, 13);
            label43.TabIndex = 38;
            label43.Text = "GRUNDMESSBEREICH";
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.Location = new Point(253, 13);
            label33.Name = "label33";
            label33.Size = new Size(136, 13);
            label33.TabIndex = 29;
            label33.Text = "TEMPERATURMESSUNG";
            // 
            // label32
            // 
            label32.AutoSize = true;
            label32.Location = new Point(57, 13);
            label32.Name = "label32";
            label32.Size = new Size(99, 13);
            label32.TabIndex = 16;
            label32.Text = "DRUCKMESSUNG";
            // 
            // progressBarAktion
            // 
            this.progressBarAktion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBarAktion.Location = new Point(105, 340);
            this.progressBarAktion.Name = "progressBarAktion";
            this.progressBarAktion.Size = new Size(439, 19);
            this.progressBarAktion.TabIndex = 8;
            // 
            // labelAktion
            // 
            this.labelAktion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelAktion.AutoSize = true;
            this.labelAktion.BackColor = Color.Transparent;
            this.labelAktion.Location = new Point(14, 343);
            this.labelAktion.Name = "labelAktion";
            this.labelAktion.Size = new Size(35, 13);
            this.labelAktion.TabIndex = 7;
            this.labelAktion.Text = "label8";
            // 
            // buttonRead
            // 
            this.buttonRead.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonRead.Location = new Point(19, 26);
            this.buttonRead.Name = "buttonRead";
            this.buttonRead.Size = new Size(77, 23);
            this.buttonRead.TabIndex = 0;
            this.buttonRead.Text = "Auslesen";
            this.buttonRead.UseVisualStyleBackColor = true;
            this.buttonRead.Click += new EventHandler(this.buttonRead_Click);
            // 
            // buttonSenden
            // 
            this.buttonSenden.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonSenden.Location = new Point(123, 26);
            this.buttonSenden.Name = "buttonSenden";
            this.buttonSenden.Size = new Size(77, 23);
            this.buttonSenden.TabIndex = 1;
            this.buttonSenden.Text = "Senden";
            this.buttonSenden.UseVisualStyleBackColor = true;
            this.buttonSenden.Click += new EventHandler(this.buttonSenden_Click_1);
            // 
            // groupBoxButtons
            // 
            this.groupBoxButtons.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxButtons.Controls.Add(this.buttonRead);
            this.groupBoxButtons.Controls.Add(this.buttonReset);
            this.groupBoxButtons.Controls.Add(this.buttonEnd);
            this.groupBoxButtons.Controls.Add(this.buttonSenden);
            this.groupBoxButtons.Location = new Point(10, 367);
            this.groupBoxButtons.Name = "groupBoxButtons";
            this.groupBoxButtons.Size = new Size(534, 65);
            this.groupBoxButtons.TabIndex = 6;
            this.groupBoxButtons.TabStop = false;
            // 
            // buttonReset
            // 
            this.buttonReset.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonReset.Location = new Point(338, 26);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new Size(88, 23);
            this.buttonReset.TabIndex = 1;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new EventHandler(this.buttonReset_Click);
            // 
            // buttonEnd
            // 
            this.buttonEnd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonEnd.DialogResult = DialogResult.OK;
            this.buttonEnd.Location = new Point(221, 26);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new Size(77, 23);
            this.buttonEnd.TabIndex = 1;
            this.buttonEnd.Text = "Beenden";
            this.buttonEnd.UseVisualStyleBackColor = true;
            // 
            // tabControlWerksAbgleichME17
            // 
            this.tabControlWerksAbgleichME17.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControlWerksAbgleichME17.Controls.Add(this.tabPage1);
            this.tabControlWerksAbgleichME17.Controls.Add(this.tabPageWerkAbglADC);
            this.tabControlWerksAbgleichME17.Controls.Add(this.tabPageWerkAbglDAC);
            this.tabControlWerksAbgleichME17.Controls.Add(this.tabPageTempAbgleich);
            this.tabControlWerksAbgleichME17.Controls.Add(this.tabPageWerkOptionen);
            this.tabControlWerksAbgleichME17.Location = new Point(13, 12);
            this.tabControlWerksAbgleichME17.Name = "tabControlWerksAbgleichME17";
            this.tabControlWerksAbgleichME17.SelectedIndex = 0;
            this.tabControlWerksAbgleichME17.Size = new Size(531, 310);
            this.tabControlWerksAbgleichME17.TabIndex = 9;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.checkBoxEnableParametrierung);
            this.tabPage1.Controls.Add(this.label58);
            this.tabPage1.Controls.Add(this.textBoxSeriennummer);
            this.tabPage1.Controls.Add(this.textBoxTyp);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(523, 284);
            this.tabPage1.TabIndex = 10;
            this.tabPage1.Text = "Transmitter";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnableParametrierung
            // 
            this.checkBoxEnableParametrierung.AutoSize = true;
            this.checkBoxEnableParametrierung.Location = new Point(121, 133);
            this.checkBoxEnableParametrierung.Name = "checkBoxEnableParametrierung";
            this.checkBoxEnableParametrierung.Size = new Size(73, 17);
            this.checkBoxEnableParametrierung.TabIndex = 23;
            this.checkBoxEnableParametrierung.Text = "Freigeben";
            this.checkBoxEnableParametrierung.UseVisualStyleBackColor = true;
            // 
            // label58
            // 
            this.label58.AutoSize = true;
            this.label58.Location = new Point(20, 134);
            this.label58.Name = "label58";
            this.label58.Size = new Size(95, 13);
            this.label58.TabIndex = 22;
            this.label58.Text = "PC-Parametrierung";
            // 
            // textBoxSeriennummer
            // 
            this.textBoxSeriennummer.Location = new Point(116, 67);
            this.textBoxSeriennummer.Name = "textBoxSeriennummer";
            this.textBoxSeriennummer.Size = new Size(134, 20);
            this.textBoxSeriennummer.TabIndex = 7;
            this.textBoxSeriennummer.TabStop = false;
            // 
            // textBoxTyp
            // 
            this.textBoxTyp.Location = new Point(116, 26);
            this.textBoxTyp.Name = "textBoxTyp";
            this.textBoxTyp.ReadOnly = true;
            this.textBoxTyp.Size = new Size(134, 20);
            this.textBoxTyp.TabIndex = 3;
            this.textBoxTyp.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(20, 70);
            this.label2.Name = "label2";
            this.label2.Size = new Size(54, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Serien-Nr.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(20, 29);
            this.label1.Name = "label1";
            this.label1.Size = new Size(25, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Typ";
            // 
            // tabPageWerkAbglADC
            // 
            this.tabPageWerkAbglADC.Controls.Add(label43);
            this.tabPageWerkAbglADC.Controls.Add(this.comboBoxGrundEinheit);
            this.tabPageWerkAbglADC.Controls.Add(this.comboBoxKommaPosition);
            this.tabPageWerkAbglADC.Controls.Add(this.label41);
            this.tabPageWerkAbglADC.Controls.Add(this.label42);
            this.tabPageWerkAbglADC.Controls.Add(this.textBoxGrundMessbereichsEnde);
            this.tabPageWerkAbglADC.Controls.Add(this.label40);
            this.tabPageWerkAbglADC.Controls.Add(this.textBoxGrundMessbereichsanfang);
            this.tabPageWerkAbglADC.Controls.Add(this.label35);
            this.tabPageWerkAbglADC.Controls.Add(label33);
            this.tabPageWerkAbglADC.Controls.Add(this.comboBoxGainT);
            this.tabPageWerkAbglADC.Controls.Add(this.label34);
            this.tabPageWerkAbglADC.Controls.Add(this.textBoxTemperaturADC3);
            this.tabPageWerkAbglADC.Controls.Add(this.label36);
            this.tabPageWerkAbglADC.Controls.Add(this.textBoxTemperaturADC2);
            this.tabPageWerkAbglADC.Controls.Add(this.label37);
            this.tabPageWerkAbglADC.Controls.Add(this.textBoxTemperaturADC1);
            this.tabPageWerkAbglADC.Controls.Add(this.label38);
            this.tabPageWerkAbglADC.Controls.Add(this.textBoxTemperaturADC0);
            this.tabPageWerkAbglADC.Controls.Add(this.label39);
            this.tabPageWerkAbglADC.Controls.Add(label32);
            this.tabPageWerkAbglADC.Controls.Add(this.comboBoxGainP);
            this.tabPageWerkAbglADC.Controls.Add(this.label31);
            this.tabPageWerkAbglADC.Controls.Add(this.textBoxADCAbgleich4);
            this.tabPageWerkAbglADC.Controls.Add(this.label30);
            this.tabPageWerkAbglADC.Controls.Add(this.textBoxADCAbgleich3);
            this.tabPageWerkAbglADC.Controls.Add(this.label29);
            this.tabPageWerkAbglADC.Controls.Add(this.textBoxADCAbgleich2);
            this.tabPageWerkAbglADC.Controls.Add(this.label28);
            this.tabPageWerkAbglADC.Controls.Add(this.textBoxADCAbgleich1);
            this.tabPageWerkAbglADC.Controls.Add(this.label27);
            this.tabPageWerkAbglADC.Controls.Add(this.textBoxADCAbgleich0);
            this.tabPageWerkAbglADC.Controls.Add(this.label26);
            this.tabPageWerkAbglADC.Location = new Point(4, 22);
            this.tabPageWerkAbglADC.Name = "tabPageWerkAbglADC";
            this.tabPageWerkAbglADC.Padding = new Padding(3);
            this.tabPageWerkAbglADC.Size = new Size(523, 284);
            this.tabPageWerkAbglADC.TabIndex = 6;
            this.tabPageWerkAbglADC.Text = "WerkAbgl ADC";
            this.tabPageWerkAbglADC.UseVisualStyleBackColor = true;
            // 
            // comboBoxGrundEinheit
            // 
            this.comboBoxGrundEinheit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxGrundEinheit.FormattingEnabled = true;
            this.comboBoxGrundEinheit.Items.AddRange(new object[] { "bar", "mbar", "mmWS" });
            this.comboBoxGrundEinheit.Location = new Point(103, 249);
            this.comboBoxGrundEinheit.Name = "comboBoxGrundEinheit";
            this.comboBoxGrundEinheit.Size = new Size(79, 21);
            this.comboBoxGrundEinheit.TabIndex = 37;
            // 
            // comboBoxKommaPosition
            // 
            this.comboBoxKommaPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxKommaPosition.FormattingEnabled = true;
            this.comboBoxKommaPosition.Items.AddRange(new object[] { "00000", "0000.0", "000.00", "00.000", "0.0000" });
            this.comboBoxKommaPosition.Location = new Point(103, 220);
            this.comboBoxKommaPosition.Name = "comboBoxKommaPosition";
            this.comboBoxKommaPosition.Size = new Size(79, 21);
            this.comboBoxKommaPosition.TabIndex = 36;
            this.comboBoxKommaPosition.SelectedIndexChanged += new EventHandler(this.comboBoxKommaPosition_SelectedIndexChanged);
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new Point(12, 249);
            this.label41.Name = "label41";
            this.label41.Size = new Size(39, 13);
            this.label41.TabIndex = 35;
            this.label41.Text = "Einheit";
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Location = new Point(12, 223);
            this.label42.Name = "label42";
            this.label42.Size = new Size(39, 13);
            this.label42.TabIndex = 34;
            this.label42.Text = "Format";
            // 
            // textBoxGrundMessbereichsEnde
            // 
            this.textBoxGrundMessbereichsEnde.Location = new Point(332, 246);
            this.textBoxGrundMessbereichsEnde.Name = "textBoxGrundMessbereichsEnde";
            this.textBoxGrundMessbereichsEnde.Size = new Size(77, 20);
            this.textBoxGrundMessbereichsEnde.TabIndex = 33;
            this.textBoxGrundMessbereichsEnde.Text = "textBoxGrundMessbereichsEnde";
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new Point(225, 249);
            this.label40.Name = "label40";
            this.label40.Size = new Size(90, 13);
            this.label40.TabIndex = 32;
            this.label40.Text = "Messbreichsende";
            // 
            // textBoxGrundMessbereichsanfang
            // 
            this.textBoxGrundMessbereichsanfang.Location = new Point(332, 220);
            this.textBoxGrundMessbereichsanfang.Name = "textBoxGrundMessbereichsanfang";
            this.textBoxGrundMessbereichsanfang.Size = new Size(77, 20);
            this.textBoxGrundMessbereichsanfang.TabIndex = 31;
            this.textBoxGrundMessbereichsanfang.Text = "textBoxGrundMessbereichsanfang";
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new Point(225, 223);
            this.label35.Name = "label35";
            this.label35.Size = new Size(99, 13);
            this.label35.TabIndex = 30;
            this.label35.Text = "Messbreichsanfang";
            // 
            // comboBoxGainT
            // 
            this.comboBoxGainT.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxGainT.FormattingEnabled = true;
            this.comboBoxGainT.Items.AddRange(new object[] { "1", "2", "4", "8", "16", "32", "64", "128" });
            this.comboBoxGainT.Location = new Point(316, 43);
            this.comboBoxGainT.Name = "comboBoxGainT";
            this.comboBoxGainT.Size = new Size(93, 21);
            this.comboBoxGainT.TabIndex = 28;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new Point(225, 51);
            this.label34.Name = "label34";
            this.label34.Size = new Size(42, 13);
            this.label34.TabIndex = 27;
            this.label34.Text = "Gain_T";
            // 
            // textBoxTemperaturADC3
            // 
            this.textBoxTemperaturADC3.Location = new Point(316, 150);
            this.textBoxTemperaturADC3.Name = "textBoxTemperaturADC3";
            this.textBoxTemperaturADC3.Size = new Size(93, 20);
            this.textBoxTemperaturADC3.TabIndex = 24;
            this.textBoxTemperaturADC3.Text = "textBoxTemperaturADC3";
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new Point(225, 153);
            this.label36.Name = "label36";
            this.label36.Size = new Size(67, 13);
            this.label36.TabIndex = 23;
            this.label36.Text = "ADC3 [70°C]";
            // 
            // textBoxTemperaturADC2
            // 
            this.textBoxTemperaturADC2.Location = new Point(316, 124);
            this.textBoxTemperaturADC2.Name = "textBoxTemperaturADC2";
            this.textBoxTemperaturADC2.Size = new Size(93, 20);
            this.textBoxTemperaturADC2.TabIndex = 22;
            this.textBoxTemperaturADC2.Text = "textBoxTemperaturADC2";
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new Point(225, 127);
            this.label37.Name = "label37";
            this.label37.Size = new Size(67, 13);
            this.label37.TabIndex = 21;
            this.label37.Text = "ADC2 [50°C]";
            // 
            // textBoxTemperaturADC1
            // 
            this.textBoxTemperaturADC1.Location = new Point(316, 98);
            this.textBoxTemperaturADC1.Name = "textBoxTemperaturADC1";
            this.textBoxTemperaturADC1.Size = new Size(93, 20);
            this.textBoxTemperaturADC1.TabIndex = 20;
            this.textBoxTemperaturADC1.Text = "textBoxTemperaturADC1";
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new Point(225, 101);
            this.label38.Name = "label38";
            this.label38.Size = new Size(67, 13);
            this.label38.TabIndex = 19;
            this.label38.Text = "ADC1 [20°C]";
            // 
            // textBoxTemperaturADC0
            // 
            this.textBoxTemperaturADC0.Location = new Point(316, 72);
            this.textBoxTemperaturADC0.Name = "textBoxTemperaturADC0";
            this.textBoxTemperaturADC0.Size = new Size(93, 20);
            this.textBoxTemperaturADC0.TabIndex = 18;
            this.textBoxTemperaturADC0.Text = "textBoxTemperaturADC0";
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new Point(225, 75);
            this.label39.Name = "label39";
            this.label39.Size = new Size(70, 13);
            this.label39.TabIndex = 17;
            this.label39.Text = "ADC0 [-10°C]";
            // 
            // comboBoxGainP
            // 
            this.comboBoxGainP.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxGainP.FormattingEnabled = true;
            this.comboBoxGainP.Items.AddRange(new object[] { "1", "2", "4", "8", "16", "32", "64", "128" });
            this.comboBoxGainP.Location = new Point(103, 38);
            this.comboBoxGainP.Name = "comboBoxGainP";
            this.comboBoxGainP.Size = new Size(93, 21);
            this.comboBoxGainP.TabIndex = 15;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new Point(12, 46);
            this.label31.Name = "label31";
            this.label31.Size = new Size(42, 13);
            this.label31.TabIndex = 14;
            this.label31.Text = "Gain_P";
            // 
            // textBoxADCAbgleich4
            // 
            this.textBoxADCAbgleich4.Location = new Point(103, 171);
            this.textBoxADCAbgleich4.Name = "textBoxADCAbgleich4";
            this.textBoxADCAbgleich4.Size = new Size(93, 20);
            this.textBoxADCAbgleich4.TabIndex = 13;
            this.textBoxADCAbgleich4.Text = "textBoxADCAbgleich4";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new Point(12, 174);
            this.label30.Name = "label30";
            this.label30.Size = new Size(70, 13);
            this.label30.TabIndex = 12;
            this.label30.Text = "ADC4 [100%]";
            // 
            // textBoxADCAbgleich3
            // 
            this.textBoxADCAbgleich3.Location = new Point(103, 145);
            this.textBoxADCAbgleich3.Name = "textBoxADCAbgleich3";
            this.textBoxADCAbgleich3.Size = new Size(93, 20);
            this.textBoxADCAbgleich3.TabIndex = 11;
            this.textBoxADCAbgleich3.Text = "textBoxADCAbgleich3";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new Point(12, 148);
            this.label29.Name = "label29";
            this.label29.Size = new Size(64, 13);
            this.label29.TabIndex = 10;
            this.label29.Text = "ADC3 [75%]";
            // 
            // textBoxADCAbgleich2
            // 
            this.textBoxADCAbgleich2.Location = new Point(103, 119);
            this.textBoxADCAbgleich2.Name = "textBoxADCAbgleich2";
            this.textBoxADCAbgleich2.Size = new Size(93, 20);
            this.textBoxADCAbgleich2.TabIndex = 9;
            this.textBoxADCAbgleich2.Text = "textBoxADCAbgleich2";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new Point(12, 122);
            this.label28.Name = "label28";
            this.label28.Size = new Size(64, 13);
            this.label28.TabIndex = 8;
            this.label28.Text = "ADC2 [50%]";
            // 
            // textBoxADCAbgleich1
            // 
            this.textBoxADCAbgleich1.Location = new Point(103, 93);
            this.textBoxADCAbgleich1.Name = "textBoxADCAbgleich1";
            this.textBoxADCAbgleich1.Size = new Size(93, 20);
            this.textBoxADCAbgleich1.TabIndex = 7;
            this.textBoxADCAbgleich1.Text = "textBoxADCAbgleich1";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new Point(12, 96);
            this.label27.Name = "label27";
            this.label27.Size = new Size(64, 13);
            this.label27.TabIndex = 6;
            this.label27.Text = "ADC1 [25%]";
            // 
            // textBoxADCAbgleich0
            // 
            this.textBoxADCAbgleich0.Location = new Point(103, 67);
            this.textBoxADCAbgleich0.Name = "textBoxADCAbgleich0";
            this.textBoxADCAbgleich0.Size = new Size(93, 20);
            this.textBoxADCAbgleich0.TabIndex = 5;
            this.textBoxADCAbgleich0.Text = "textBoxADCAbgleich0";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new Point(12, 70);
            this.label26.Name = "label26";
            this.label26.Size = new Size(58, 13);
            this.label26.TabIndex = 4;
            this.label26.Text = "ADC0 [0%]";
            // 
            // tabPageWerkAbglDAC
            // 
            this.tabPageWerkAbglDAC.Controls.Add(this.textBoxDACAbgleich4);
            this.tabPageWerkAbglDAC.Controls.Add(this.label44);
            this.tabPageWerkAbglDAC.Controls.Add(this.textBoxDACAbgleich3);
            this.tabPageWerkAbglDAC.Controls.Add(this.label45);
            this.tabPageWerkAbglDAC.Controls.Add(this.textBoxDACAbgleich2);
            this.tabPageWerkAbglDAC.Controls.Add(this.label46);
            this.tabPageWerkAbglDAC.Controls.Add(this.textBoxDACAbgleich1);
            this.tabPageWerkAbglDAC.Controls.Add(this.label47);
            this.tabPageWerkAbglDAC.Controls.Add(this.textBoxDACAbgleich0);
            this.tabPageWerkAbglDAC.Controls.Add(this.label48);
            this.tabPageWerkAbglDAC.Location = new Point(4, 22);
            this.tabPageWerkAbglDAC.Name = "tabPageWerkAbglDAC";
            this.tabPageWerkAbglDAC.Padding = new Padding(3);
            this.tabPageWerkAbglDAC.Size = new Size(523, 284);
            this.tabPageWerkAbglDAC.TabIndex = 7;
            this.tabPageWerkAbglDAC.Text = "WerkAbgl DAC";
            this.tabPageWerkAbglDAC.UseVisualStyleBackColor = true;
            // 
            // textBoxDACAbgleich4
            // 
            this.textBoxDACAbgleich4.Location = new Point(125, 133);
            this.textBoxDACAbgleich4.Name = "textBoxDACAbgleich4";
            this.textBoxDACAbgleich4.Size = new Size(93, 20);
            this.textBoxDACAbgleich4.TabIndex = 23;
            this.textBoxDACAbgleich4.Text = "textBoxDACAbgleich4";
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Location = new Point(34, 136);
            this.label44.Name = "label44";
            this.label44.Size = new Size(79, 13);
            this.label44.TabIndex = 22;
            this.label44.Text = "DAC4 [reserve]";
            // 
            // textBoxDACAbgleich3
            // 
            this.textBoxDACAbgleich3.Location = new Point(125, 107);
            this.textBoxDACAbgleich3.Name = "textBoxDACAbgleich3";
            this.textBoxDACAbgleich3.Size = new Size(93, 20);
            this.textBoxDACAbgleich3.TabIndex = 21;
            this.textBoxDACAbgleich3.Text = "textBoxDACAbgleich3";
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Location = new Point(34, 110);
            this.label45.Name = "label45";
            this.label45.Size = new Size(79, 13);
            this.label45.TabIndex = 20;
            this.label45.Text = "DAC3 [reserve]";
            // 
            // textBoxDACAbgleich2
            // 
            this.textBoxDACAbgleich2.Location = new Point(125, 81);
            this.textBoxDACAbgleich2.Name = "textBoxDACAbgleich2";
            this.textBoxDACAbgleich2.Size = new Size(93, 20);
            this.textBoxDACAbgleich2.TabIndex = 19;
            this.textBoxDACAbgleich2.Text = "textBoxDACAbgleich2";
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Location = new Point(34, 84);
            this.label46.Name = "label46";
            this.label46.Size = new Size(79, 13);
            this.label46.TabIndex = 18;
            this.label46.Text = "DAC2 [reserve]";
            // 
            // textBoxDACAbgleich1
            // 
            this.textBoxDACAbgleich1.Location = new Point(125, 55);
            this.textBoxDACAbgleich1.Name = "textBoxDACAbgleich1";
            this.textBoxDACAbgleich1.Size = new Size(93, 20);
            this.textBoxDACAbgleich1.TabIndex = 17;
            this.textBoxDACAbgleich1.Text = "textBoxDACAbgleich1";
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.Location = new Point(34, 58);
            this.label47.Name = "label47";
            this.label47.Size = new Size(74, 13);
            this.label47.TabIndex = 16;
            this.label47.Text = "DAC1 [20 mA]";
            // 
            // textBoxDACAbgleich0
            // 
            this.textBoxDACAbgleich0.Location = new Point(125, 29);
            this.textBoxDACAbgleich0.Name = "textBoxDACAbgleich0";
            this.textBoxDACAbgleich0.Size = new Size(93, 20);
            this.textBoxDACAbgleich0.TabIndex = 15;
            this.textBoxDACAbgleich0.Text = "textBoxDACAbgleich0";
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Location = new Point(34, 32);
            this.label48.Name = "label48";
            this.label48.Size = new Size(68, 13);
            this.label48.TabIndex = 14;
            this.label48.Text = "DAC0 [4 mA]";
            // 
            // tabPageTempAbgleich
            // 
            this.tabPageTempAbgleich.Controls.Add(this.textBoxSpanne_K3);
            this.tabPageTempAbgleich.Controls.Add(this.label56);
            this.tabPageTempAbgleich.Controls.Add(this.textBoxSpanne_K2);
            this.tabPageTempAbgleich.Controls.Add(this.label55);
            this.tabPageTempAbgleich.Controls.Add(this.textBoxSpanne_K1);
            this.tabPageTempAbgleich.Controls.Add(this.label54);
            this.tabPageTempAbgleich.Controls.Add(this.textBoxSpanne_K0);
            this.tabPageTempAbgleich.Controls.Add(this.label53);
            this.tabPageTempAbgleich.Controls.Add(this.textBoxOffset_K3);
            this.tabPageTempAbgleich.Controls.Add(this.label52);
            this.tabPageTempAbgleich.Controls.Add(this.textBoxOffset_K2);
            this.tabPageTempAbgleich.Controls.Add(this.label51);
            this.tabPageTempAbgleich.Controls.Add(this.textBoxOffset_K1);
            this.tabPageTempAbgleich.Controls.Add(this.label50);
            this.tabPageTempAbgleich.Controls.Add(this.textBoxOffset_K0);
            this.tabPageTempAbgleich.Controls.Add(this.label49);
            this.tabPageTempAbgleich.Location = new Point(4, 22);
            this.tabPageTempAbgleich.Name = "tabPageTempAbgleich";
            this.tabPageTempAbgleich.Padding = new Padding(3);
            this.tabPageTempAbgleich.Size = new Size(523, 284);
            this.tabPageTempAbgleich.TabIndex = 8;
            this.tabPageTempAbgleich.Text = "WerkTempAbgleich";
            this.tabPageTempAbgleich.UseVisualStyleBackColor = true;
            // 
            // textBoxSpanne_K3
            // 
            this.textBoxSpanne_K3.Location = new Point(119, 224);
            this.textBoxSpanne_K3.Name = "textBoxSpanne_K3";
            this.textBoxSpanne_K3.Size = new Size(150, 20);
            this.textBoxSpanne_K3.TabIndex = 31;
            this.textBoxSpanne_K3.Text = "textBoxSpanne_K3";
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.Location = new Point(28, 227);
            this.label56.Name = "label56";
            this.label56.Size = new Size(63, 13);
            this.label56.TabIndex = 30;
            this.label56.Text = "Spanne_K3";
            // 
            // textBoxSpanne_K2
            // 
            this.textBoxSpanne_K2.Location = new Point(119, 198);
            this.textBoxSpanne_K2.Name = "textBoxSpanne_K2";
            this.textBoxSpanne_K2.Size = new Size(150, 20);
            this.textBoxSpanne_K2.TabIndex = 29;
            this.textBoxSpanne_K2.Text = "textBoxSpanne_K2";
            // 
            // label55
            // 
            this.label55.AutoSize = true;
            this.label55.Location = new Point(28, 201);
            this.label55.Name = "label55";
            this.label55.Size = new Size(63, 13);
            this.label55.TabIndex = 28;
            this.label55.Text = "Spanne_K2";
            // 
            // textBoxSpanne_K1
            // 
            this.textBoxSpanne_K1.Location = new Point(119, 172);
            this.textBoxSpanne_K1.Name = "textBoxSpanne_K1";
            this.textBoxSpanne_K1.Size = new Size(150, 20);
            this.textBoxSpanne_K1.TabIndex = 27;
            this.textBoxSpanne_K1.Text = "textBoxSpanne_K1";
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Location = new Point(28, 175);
            this.label54.Name = "label54";
            this.label54.Size = new Size(63, 13);
            this.label54.TabIndex = 26;
            this.label54.Text = "Spanne_K1";
            // 
            // textBoxSpanne_K0
            // 
            this.textBoxSpanne_K0.Location = new Point(119, 146);
            this.textBoxSpanne_K0.Name = "textBoxSpanne_K0";
            this.textBoxSpanne_K0.Size = new Size(150, 20);
            this.textBoxSpanne_K0.TabIndex = 25;
            this.textBoxSpanne_K0.Text = "textBoxSpanne_K0";
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Location = new Point(28, 149);
            this.label53.Name = "label53";
            this.label53.Size = new Size(63, 13);
            this.label53.TabIndex = 24;
            this.label53.Text = "Spanne_K0";
            // 
            // textBoxOffset_K3
            // 
            this.textBoxOffset_K3.Location = new Point(119, 99);
            this.textBoxOffset_K3.Name = "textBoxOffset_K3";
            this.textBoxOffset_K3.Size = new Size(150, 20);
            this.textBoxOffset_K3.TabIndex = 23;
            this.textBoxOffset_K3.Text = "textBoxOffset_K3";
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Location = new Point(28, 102);
            this.label52.Name = "label52";
            this.label52.Size = new Size(54, 13);
            this.label52.TabIndex = 22;
            this.label52.Text = "Offset_K3";
            // 
            // textBoxOffset_K2
            // 
            this.textBoxOffset_K2.Location = new Point(119, 73);
            this.textBoxOffset_K2.Name = "textBoxOffset_K2";
            this.textBoxOffset_K2.Size = new Size(150, 20);
            this.textBoxOffset_K2.TabIndex = 21;
            this.textBoxOffset_K2.Text = "textBoxOffset_K2";
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Location = new Point(28, 76);
            this.label51.Name = "label51";
            this.label51.Size = new Size(54, 13);
            this.label51.TabIndex = 20;
            this.label51.Text = "Offset_K2";
            // 
            // textBoxOffset_K1
            // 
            this.textBoxOffset_K1.Location = new Point(119, 47);
            this.textBoxOffset_K1.Name = "textBoxOffset_K1";
            this.textBoxOffset_K1.Size = new Size(150, 20);
            this.textBoxOffset_K1.TabIndex = 19;
            this.textBoxOffset_K1.Text = "textBoxOffset_K1";
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Location = new Point(28, 50);
            this.label50.Name = "label50";
            this.label50.Size = new Size(54, 13);
            this.label50.TabIndex = 18;
            this.label50.Text = "Offset_K1";
            // 
            // textBoxOffset_K0
            // 
            this.textBoxOffset_K0.Location = new Point(119, 21);
            this.textBoxOffset_K0.Name = "textBoxOffset_K0";
            this.textBoxOffset_K0.Size = new Size(150, 20);
            this.textBoxOffset_K0.TabIndex = 17;
            this.textBoxOffset_K0.Text = "textBoxOffset_K0";
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Location = new Point(28, 24);
            this.label49.Name = "label49";
            this.label49.Size = new Size(54, 13);
            this.label49.TabIndex = 16;
            this.label49.Text = "Offset_K0";
            // 
            // tabPageWerkOptionen
            // 
            this.tabPageWerkOptionen.Controls.Add(this.label5);
            this.tabPageWerkOptionen.Controls.Add(this.label4);
            this.tabPageWerkOptionen.Controls.Add(this.label3);
            this.tabPageWerkOptionen.Controls.Add(this.textBoxTemperaturRangeEnde);
            this.tabPageWerkOptionen.Controls.Add(this.label61);
            this.tabPageWerkOptionen.Controls.Add(this.textBoxTemperaturRangeAnfang);
            this.tabPageWerkOptionen.Controls.Add(this.label60);
            this.tabPageWerkOptionen.Controls.Add(this.textBoxTemperaturLimit);
            this.tabPageWerkOptionen.Controls.Add(this.label59);
            this.tabPageWerkOptionen.Location = new Point(4, 22);
            this.tabPageWerkOptionen.Name = "tabPageWerkOptionen";
            this.tabPageWerkOptionen.Padding = new Padding(3);
            this.tabPageWerkOptionen.Size = new Size(523, 284);
            this.tabPageWerkOptionen.TabIndex = 9;
            this.tabPageWerkOptionen.Text = "Werk Optionen";
            this.tabPageWerkOptionen.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(299, 109);
            this.label5.Name = "label5";
            this.label5.Size = new Size(18, 13);
            this.label5.TabIndex = 30;
            this.label5.Text = "°C";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(299, 83);
            this.label4.Name = "label4";
            this.label4.Size = new Size(18, 13);
            this.label4.TabIndex = 29;
            this.label4.Text = "°C";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(299, 42);
            this.label3.Name = "label3";
            this.label3.Size = new Size(18, 13);
            this.label3.TabIndex = 28;
            this.label3.Text = "°C";
            // 
            // textBoxTemperaturRangeEnde
            // 
            this.textBoxTemperaturRangeEnde.Location = new Point(174, 106);
            this.textBoxTemperaturRangeEnde.Name = "textBoxTemperaturRangeEnde";
            this.textBoxTemperaturRangeEnde.Size = new Size(119, 20);
            this.textBoxTemperaturRangeEnde.TabIndex = 27;
            this.textBoxTemperaturRangeEnde.Text = "textBoxTemperaturRangeEnde";
            // 
            // label61
            // 
            this.label61.AutoSize = true;
            this.label61.Location = new Point(35, 109);
            this.label61.Name = "label61";
            this.label61.Size = new Size(125, 13);
            this.label61.TabIndex = 26;
            this.label61.Text = "TemperaturBereich Ende";
            // 
            // textBoxTemperaturRangeAnfang
            // 
            this.textBoxTemperaturRangeAnfang.Location = new Point(174, 80);
            this.textBoxTemperaturRangeAnfang.Name = "textBoxTemperaturRangeAnfang";
            this.textBoxTemperaturRangeAnfang.Size = new Size(119, 20);
            this.textBoxTemperaturRangeAnfang.TabIndex = 25;
            this.textBoxTemperaturRangeAnfang.Text = "textBoxTemperaturRangeAnfang";
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.Location = new Point(35, 83);
            this.label60.Name = "label60";
            this.label60.Size = new Size(133, 13);
            this.label60.TabIndex = 24;
            this.label60.Text = "Temperaturbereich Anfang";
            // 
            // textBoxTemperaturLimit
            // 
            this.textBoxTemperaturLimit.Location = new Point(174, 39);
            this.textBoxTemperaturLimit.Name = "textBoxTemperaturLimit";
            this.textBoxTemperaturLimit.Size = new Size(119, 20);
            this.textBoxTemperaturLimit.TabIndex = 23;
            this.textBoxTemperaturLimit.Text = "textBoxTemperaturLimit";
            // 
            // label59
            // 
            this.label59.AutoSize = true;
            this.label59.Location = new Point(35, 42);
            this.label59.Name = "label59";
            this.label59.Size = new Size(82, 13);
            this.label59.TabIndex = 22;
            this.label59.Text = "TemperaturLimit";
            // 
            // FormWerksabgleich_ME17
            // 
            this.AcceptButton = this.buttonEnd;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(556, 442);
            this.Controls.Add(this.tabControlWerksAbgleichME17);
            this.Controls.Add(this.progressBarAktion);
            this.Controls.Add(this.labelAktion);
            this.Controls.Add(this.groupBoxButtons);
            this.Name = "FormWerksabgleich_ME17";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Werksabgleich ME17";
            this.FormClosing += new FormClosingEventHandler(this.FormWerksabgleich_ME17_FormClosing);
            this.Load += new EventHandler(this.FormWerksabgleich_ME17_Load);
            this.groupBoxButtons.ResumeLayout(false);
            this.tabControlWerksAbgleichME17.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPageWerkAbglADC.ResumeLayout(false);
            this.tabPageWerkAbglADC.PerformLayout();
            this.tabPageWerkAbglDAC.ResumeLayout(false);
            this.tabPageWerkAbglDAC.PerformLayout();
            this.tabPageTempAbgleich.ResumeLayout(false);
            this.tabPageTempAbgleich.PerformLayout();
            this.tabPageWerkOptionen.ResumeLayout(false);
            this.tabPageWerkOptionen.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
#endregion

    }
}
