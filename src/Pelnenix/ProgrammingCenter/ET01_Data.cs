/*
 * Holds the ET01 device's parameters in one ParameterData_ET01 instance and moves them between
 * that instance, the device behind a shared Sio_Basis link, and binary parameter files. On a live
 * device Init either stops the running measurement or initialises and opens the interface, then
 * reads the device info string, the factory calibration page and the user page into raw data, and
 * restarts measuring if listen mode was on. The properties read and write fields of the store
 * directly. GetUserData refreshes the user block from the device, and SendUserData writes chosen
 * groups back tab by tab. LoadParameter and SaveParameter keep the factory block followed by the
 * user block as 16-bit words behind a version number, and the conversion helpers scale raw words
 * with the divisor and decimal places held in the parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Pelnenix.ParameterData;
using Pelnenix.Sio;

namespace Pelnenix.ProgrammingCenter
{
	/// <summary>
	/// Fachklasse für die Programmierdaten vom ET01
	/// </summary>
	public class ET01_Data
	{
        #region Private Member

        /// <summary>
        /// Device link given to the constructor; every device call goes through it, and its
        /// ListenMode decides whether Init and SendUserData stop and restart measuring.
        /// </summary>
        Sio_Basis MySio;
		/// <summary>
		/// Single store for factory and user raw data and their converted values; all properties,
		/// file loads and device reads act on this one instance.
		/// </summary>
		ParameterData_ET01 MyParameter = new ParameterData_ET01();
		/// <summary>
		/// Set by Init; when true, Init skips stopping the measurement and the interface init and
		/// open, but still asks the link for the device info and both flash pages.
		/// </summary>
		bool Simulation;
		/// <summary>
		/// Written as the first Int32 of each parameter file; LoadParameter rejects a file whose
		/// first Int32 differs before touching any data.
		/// </summary>
		int FileVersion = 1000;

        #endregion

		public string WriteFilename = "";
		public string ReadFilename = "";

		/// <summary>
		/// Only keeps the caller's link; no connection is made until Init runs.
		/// </summary>
		public ET01_Data(ref Sio_Basis mySio)
		{
			MySio = mySio;
		}

        /// <summary>
        /// Analogeingang lesen
        /// </summary>
        /// <param name="index">0->Temperatur; 1->Truebung</param>
        /// <returns>Bit</returns>
        public uint GetAdc(int index)
		{
			// An index outside the Adc array lands in the catch and reads as 0, so a returned 0
			// cannot be told apart from an invalid index.
			try
			{
				return MyParameter.Adc[index];
			}
			catch
			{
				return 0;
			}

		}

        /// <summary>
        /// Analogeingang schreiben
        /// </summary>
        /// <param name="index">0->Temperatur; 1->Truebung</param>
        /// <param name="value">Bit</param>
        public bool SetAdc(int index, uint value)
		{
			// Returns false instead of throwing when the index is out of range; the value is only
			// stored locally, and nothing goes to the device here.
			try
			{
				MyParameter.Adc[index] = value;
			}
			catch
			{
				return false;
			}
			return true;
		}

        /// <summary>
        /// Analogausgang lesen
        /// </summary>
        /// <param name="index">0->Innen; 1->Aussen</param>
        public uint GetDac(int index)
		{
			// Same fallback as GetAdc: an invalid index returns 0.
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
        /// Analogausgang schreiben
        /// </summary>
        /// <param name="index">0->Innen; 1->Aussen</param>
        /// <param name="value">Bit</param>
        public bool SetDac(int index, uint value)
		{
			try
			{
				// Like SetAdc, this changes only the local store and reports an invalid index as
				// false.
				MyParameter.Dac[index] = value;
			}
			catch
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Property für den unteren DAC Wert
		/// </summary>
		public int AnalogausgangBereichMin
		{
			get { return MyParameter.DacMin; }
			set { MyParameter.DacMin = value; }
		}

		/// <summary>
		/// Property für den oberen DAC Wert
		/// </summary>
		public int AnalogausgangBereichMax
		{
			get { return MyParameter.DacMax; }
			set { MyParameter.DacMax = value; }
		}

		/// <summary>
		/// Property für die Temperatur ADC
		/// </summary>
		public int TemperaturADC
		{
			// Only element 0 of Temperatur_adc is exposed; the setter casts to uint, so in an
			// unchecked context -1 is stored as 4294967295 and the getter's cast turns it back
			// into -1.
			get { return (int)MyParameter.Temperatur_adc[0]; }
			set { MyParameter.Temperatur_adc[0] = (uint)value; }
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
		
		public int ADCGain
		{
			get { return MyParameter.Gain; }
			set { MyParameter.Gain = value; }
		}

		public int Einheit
		{
			get { return MyParameter.Einheit; }
			set { MyParameter.Einheit = value; }
		}

		public int EnableParametrierung
		{
			get { return MyParameter.EnableParametrierung; }
			set { MyParameter.EnableParametrierung = value; }
		}

		public int DacLED
		{
			// Stored as uint like TemperaturADC, so negative values round-trip through the
			// unsigned field by wrapping.
			get { return (int)( MyParameter.DacLED); }
			set { MyParameter.DacLED = (uint)value; }
		}

		public string Seriennummer
		{
			get { return MyParameter.Seriennummer;}
			set { MyParameter.Seriennummer = value;}
		}

		/// <summary>
		/// Gibt den Anfang des Grundmessbereichs zurück
		/// </summary>
		public double GrundMessbereichAnfang
		{
			get
			{
				// The raw start value is divided by the parameter divisor and rounded to KommaPos
				// decimals; a raw 1234 with divisor 100 and KommaPos 2 gives 12.34. It is
				// read-only, so change GrundMessbereichsAnfang_RohDaten to move it.
				double mw = GrundMessbereichsAnfang_RohDaten;
				double teiler = MyParameter.GetTeiler();
				return (Math.Round(( mw / teiler), MyParameter.KommaPos));
			}
		}

		/// <summary>
		/// Gibt das Ende des Grundmessbereichs zurück
		/// </summary>
		public double GrundMessbereichEnde
		{
			get 
			{
				// Same scaling as GrundMessbereichAnfang, applied to the raw end value.
				double mw = GrundMessbereichsEnde_RohDaten;
				double teiler = MyParameter.GetTeiler();
				return (Math.Round((mw / teiler), MyParameter.KommaPos));
			}
		}

		/// <summary>
		/// Gibt die aktuelle Bezeichnung als ASCII-Zeichenkette zurück, oder schreibt eine neue
		/// </summary>
		public string Bezeichnung
		{
			get { return MyParameter.Bezeichnung; }
			set { MyParameter.Bezeichnung = value; }
		}

		/// <summary>
		/// Der Anfang des Messbereichs in Normierung
		/// </summary>
		public double MessbereichsAnfang
		{
			get { return MyParameter.MessbereichsAnfangNorm; }
			set { MyParameter.MessbereichsAnfangNorm = value; }
		}

		/// <summary>
		/// Das Ende des Messbereichs in Normierung
		/// </summary>
		public double MessbereichsEnde
		{
			get { return MyParameter.MessbereichsEndeNorm; }
			set { MyParameter.MessbereichsEndeNorm = value; }
		}

		/// <summary>
		/// Die Grenze für den Temperaturverlauf
		/// </summary>
		public double DampingTemperatur
		{
			get { return MyParameter.DampingTemperatur; }
			set { MyParameter.DampingTemperatur = value; }
		}

		/// <summary>
		///  Die Grenze für den Trübungsverlauf
		/// </summary>
		public double DampingTruebung
		{
			get { return MyParameter.DampingTruebung; }
			set { MyParameter.DampingTruebung = value; }
		}

		/// <summary>
		/// Der Tastfehler-Wert
		/// </summary>
		public int Nullpunktsfenster
		{
			get { return MyParameter.Nullpunktsfenster; }
			set { MyParameter.Nullpunktsfenster = value; }
		}

		/// <summary>
		/// Der Zero-Wert
		/// </summary>
		public int UserOffset
		{
			get { return MyParameter.UserOffset; }
			set { MyParameter.UserOffset = value; }
		}

		/// <summary>
		/// Das Display
		/// </summary>
		public int Display
		{
			get { return MyParameter.Display; }
			set { MyParameter.Display = value; }
		}

		/// <summary>
		/// Die KEYLOCK-Einstellungen
		/// </summary>
		public int Keylock
		{
			get { return MyParameter.Keylock; }
			set { MyParameter.Keylock = value; }
		}

		/// <summary>
		/// Der Userdarkpoint
		/// </summary>
		public int UserDarkPoint
		{
			get { return MyParameter.UserDarkPoint; }
			set { MyParameter.UserDarkPoint = value; }
		}

		/// <summary>
		/// Der Wert des Schaltpunkt 1 AUS
		/// </summary>
		public double SchaltpunktAus
		{
			get { return MyParameter.SchaltpunktAus; }
			set { MyParameter.SchaltpunktAus = value; }
		}

		/// <summary>
		/// Der Wert des Schaltpunkt 1 EIN
		/// </summary>
		public double SchaltpunktEin
		{
			get { return MyParameter.SchaltpunktEin; }
			set { MyParameter.SchaltpunktEin = value; }
		}

		/// <summary>
		/// Der Wert des Schaltpunkt 1 Delay
		/// </summary>
		public double SchaltpunktDelay
		{
			get { return MyParameter.SchaltpunktDelay; }
			set { MyParameter.SchaltpunktDelay = value; }
		}

		/// <summary>
		/// Die Funktion des Schaltpunkt 1: 1->Grenzwert; 2->Fenster; 3->Zeitsteuer-Impuls
		/// </summary>
		public int SchaltpunktFunktion
		{
			get { return MyParameter.SchaltpunktFunktion; }
			set { MyParameter.SchaltpunktFunktion = value; }
		}

		/// <summary>
		/// Der Wert des Schaltpunkt 2 AUS
		/// </summary>
		public double Schaltpunkt2Aus
		{
			get { return MyParameter.Schaltpunkt2Aus; }
			set { MyParameter.Schaltpunkt2Aus = value; }
		}

		/// <summary>
		/// Der Wert des Schaltpunkt 2 EIN
		/// </summary>
		public double Schaltpunkt2Ein
		{
			get { return MyParameter.Schaltpunkt2Ein; }
			set { MyParameter.Schaltpunkt2Ein = value; }
		}

		/// <summary>
		/// Der Wert des Schaltpunkt 2 Delay
		/// </summary>
		public double Schaltpunkt2Delay
		{
			get { return MyParameter.Schaltpunkt2Delay; }
			set { MyParameter.Schaltpunkt2Delay = value; }
		}

		/// <summary>
		/// Die Funktion des Schaltpunkt 2: 1->Grenzwert; 2->Fenster; 3->Zeitsteuer-Impuls
		/// </summary>
		public int Schaltpunkt2Funktion
		{
			get { return MyParameter.Schaltpunkt2Funktion; }
			set { MyParameter.Schaltpunkt2Funktion = value; }
		}

		/// <summary>
		/// Der Wert für den Ausgang MIN
		/// </summary>
		public double AusgangMin
		{
			get { return MyParameter.AusgangMin; }
			set { MyParameter.AusgangMin = value; }
		}

		/// <summary>
		/// Der Wert für den Ausgang MAX
		/// </summary>
		public double AusgangMax
		{
			get { return MyParameter.AusgangMax; }
			set { MyParameter.AusgangMax = value; }
		}

		/// <summary>
		/// Der Wert für den Ausgang ERROR
		/// </summary>
		public double AusgangError
		{
			get { return MyParameter.AusgangError; }
			set { MyParameter.AusgangError = value; }
		}

        /// <summary>
        /// Init reports the first step that failed, in the order INTERFACE, OPEN, CONNECT,
        /// COMMUNICATION; GetUserData yields READ_ERROR and SendUserData yields WRITE_ERROR.
        /// </summary>
        public enum ET01_ERROR_LIST { NO_ERROR, INTERFACE_ERROR, OPEN_ERROR, CONNECT_ERROR, COMMUNICATION_ERROR, READ_ERROR, WRITE_ERROR };

		/// <summary>
		/// Initialisiert das SIO-Interface und liest nach erfolgtem Connect die Abgleichdaten des Geräts aus
		/// </summary>
		/// <param name="simFlag">true, wenn an Dummies gesendet werden soll</param>
		/// <returns>NO_ERROR->wenn das Ziel offen und kein Fehler aufgetreten ist</returns>
		public ET01_ERROR_LIST Init(bool simFlag)
		{
			ET01_ERROR_LIST retVal = ET01_ERROR_LIST.NO_ERROR;
            // ListenMode is read once here, so the same value decides both the stop at the start
            // and the MessungStart at the end.
            bool listen = MySio.ListenMode;

			// Reused for both flash pages; each successful read hands it to SetRohdaten for the
			// matching parameter type.
			List<short> buffer = new List<short>();
			bool send = true;

			Simulation = simFlag;

			
			if (!Simulation)
			{
				// In listen mode only the running measurement is stopped; the interface init and
				// open are skipped.
				if (listen)
				{
					send = MySio.MessungStop();
				}
				else
				{
					
                    // An open is attempted only after a successful interface init.
                    if (!MySio.Init(Simulation))
                    {
                        retVal = ET01_ERROR_LIST.INTERFACE_ERROR;
                    }

					if (retVal == ET01_ERROR_LIST.NO_ERROR)
					{
						if (!MySio.Open())
						{
							retVal =  ET01_ERROR_LIST.OPEN_ERROR;
						}
					}
				}
			}


			if (!send) send = true;

			string devInfo = null;
			if (retVal == ET01_ERROR_LIST.NO_ERROR)
			{
				if (!MySio.GetDeviceInfo(ref devInfo))
				{
					retVal = ET01_ERROR_LIST.CONNECT_ERROR;
				}
				// The device info string is stored even when GetDeviceInfo fails, so DeviceInfo
				// then holds whatever devInfo was left as, possibly null.
				MyParameter.DeviceInfoString = devInfo;
			}

			if (retVal == ET01_ERROR_LIST.NO_ERROR)
			{
				// The factory calibration page is read first, then the user page; a failed factory
				// read leaves retVal set, so the user page is not requested.
				if (!MySio.GetAbglFlashPage(ref buffer))
				{
					retVal = ET01_ERROR_LIST.COMMUNICATION_ERROR;

				}
				else MyParameter.SetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.TYP_WERKSABGLEICH, ref buffer);
				
			}

			if (retVal == ET01_ERROR_LIST.NO_ERROR)
			{
				if (!MySio.GetAnwenderFlashPage(ref buffer))
				{
					retVal = ET01_ERROR_LIST.COMMUNICATION_ERROR;
				}
				else MyParameter.SetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.TYP_ANWENDER, ref buffer);
			}

            // Restarts measuring whenever listen mode was on at entry, also after a failed read.
            if (listen) MySio.MessungStart();

			return retVal;
		}

		/// <summary>
		/// Die Devicebeschreibung wird als ASCII-String zurückgegeben
		/// </summary>
		public string DeviceInfo
		{
			get { return MyParameter.DeviceInfoString; }
			set { MyParameter.DeviceInfoString = value; }
		}

        /// <summary>
        /// Fordert die Benutzerdaten vom Gerät aktiv an.
        /// </summary>
        /// <returns>ET01_ERROR_LIST</returns>
		public ET01_ERROR_LIST GetUserData(Sio_Basis.SIO_TAB_LIST tab)
		{
			// Overload without a progress display.
			return GetUserData(tab, null);
		}

        /// <summary>
        /// Fordert die Benutzerdaten vom Gerät aktiv an.
        /// </summary>
		public ET01_ERROR_LIST GetUserData(Sio_Basis.SIO_TAB_LIST tab, ProgressBar progressBar)
		{
			// The buffer starts filled with the current user raw data and goes to
			// MySio.GetUserData by ref together with the tab; only on success is the returned
			// content stored back as the user block, otherwise SetRohdaten is not called.
			List<short> buffer = new List<short>();
			MyParameter.GetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.TYP_ANWENDER, ref buffer);
			
			if (!MySio.GetUserData(tab, ref buffer, progressBar))
			{
				return ET01_ERROR_LIST.READ_ERROR;
			}
			MyParameter.SetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.TYP_ANWENDER, ref buffer);
			return ET01_ERROR_LIST.NO_ERROR;
		}


		public double FormatDoubleAnwenderDaten(ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01 index)
		{
			try
			{
				// The general divisor applies unless one of the three lists below overrides it;
				// each index appears in at most one list, so the order of the checks does not
				// matter.
				double teiler = MyParameter.GetTeiler();

                // Fixed one-decimal parameters: a raw 253 is returned as 25.3.
                if (index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_NP_TON
                    || index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_KP_TON
                    || index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_I_STROEMUNG) teiler = 10.0;

                // Fixed two-decimal parameters: a raw 250 is returned as 2.5.
                if (index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_TOFFSET1
                    || index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_P_OFFSET1
                    || index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_DAMP_P1) teiler = 100.0;

                // Divisor 1 returns the raw value unchanged as a double.
                if (index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_VKP1
                    || index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_DELAY1
                    || index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_VKP2
                    || index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_DELAY2
                    || index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_IMIN
                    || index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_IMAX
                    || index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_IERR
                    || index == ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.ANWENDER_D_TON) teiler = 1.0;

				// A short divided by a double gives a double, so nothing is truncated; any
				// exception from the lookup returns 0.0.
				return (MyParameter.GetAnwenderDaten(index) / teiler);
			}
			catch
			{
				return 0.0;
			}

		}

		/// <summary>
		/// Raw user word without the divisor logic of FormatDoubleAnwenderDaten.
		/// </summary>
		public short GetAnwenderDaten(ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01 index)
		{
			return MyParameter.GetAnwenderDaten(index);
		}

		public string GetSn()
		{
			// Builds the serial number from eight consecutive factory words starting at
			// WERKS_SERIENNUMMER_WAT1, two characters per word with the high byte first, giving 16
			// characters in total.
			string retVal = "";
			try
			{
				short dat;
				for (int i = 0; i < 8; i++)
				{
					dat = MyParameter.GetWerksParameterDaten(ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.WERKS_SERIENNUMMER_WAT1 + i);
					// The mask after the shift keeps a negative short from carrying its sign bits
					// into the character.
					retVal += Convert.ToChar((dat >> 8) & 0xFF).ToString();
					retVal += Convert.ToChar(dat & 0xFF).ToString();
				}
	
			}
			catch 
			{
				// Any failure discards the characters collected so far and returns an empty
				// string.
				retVal = "";
			}
			return retVal;
		}

        /// <summary>
        /// Sendet die aktuellen Benutzerdaten aktiv an das Gerät
        /// </summary>
        /// <returns>ET01_ERROR_LIST</returns>
		public ET01_ERROR_LIST SendUserData(Sio_Basis.SIO_TAB_LIST selectedTab)
		{
			// Overload without a progress display.
			return SendUserData(selectedTab, null);
		}

        /// <summary>
        /// Sendet die aktuellen Benutzerdaten aktiv an das Gerät
        /// </summary>
		public ET01_ERROR_LIST SendUserData(Sio_Basis.SIO_TAB_LIST selectedTab, ProgressBar progressBar)
		{
			bool retVal = true;
            // Captured before stopping, so the measurement is restarted at the end only if listen
            // mode was on at entry.
            bool listen = MySio.ListenMode;

			// Der eingebaute Sender stört hier :(
            if (MySio.ListenMode)
            {
                MySio.MessungStop();
            }

			// The progress maximum counts one step per send: 1 for the designation, 6 for the
			// measuring range, 5 for the switch points and 3 for the analog output, so TAB_ALL
			// gives 15.
			int progressMax = 0;
			if (selectedTab==Sio_Basis.SIO_TAB_LIST.TAB_DEVICEINFO || selectedTab==Sio_Basis.SIO_TAB_LIST.TAB_ALL) progressMax += 1;
			if (selectedTab==Sio_Basis.SIO_TAB_LIST.TAB_GRUNDMESSBEREICH || selectedTab==Sio_Basis.SIO_TAB_LIST.TAB_ALL) progressMax += 6;
			if (selectedTab==Sio_Basis.SIO_TAB_LIST.TAB_SCHALTPUNKTE || selectedTab==Sio_Basis.SIO_TAB_LIST.TAB_ALL) progressMax += 5;
			if (selectedTab==Sio_Basis.SIO_TAB_LIST.TAB_ANALOGAUSGANG || selectedTab==Sio_Basis.SIO_TAB_LIST.TAB_ALL) progressMax += 3;

			if (progressBar != null)
			{
				progressBar.Minimum = 0;
				progressBar.Maximum = progressMax;
				progressBar.Value = 0;
				progressBar.Update();
			}

			// The designation is sent first and its result seeds retVal, so when it fails none of
			// the later sends run; if this tab is not selected, retVal stays true.
			if (selectedTab==Sio_Basis.SIO_TAB_LIST.TAB_DEVICEINFO || selectedTab==Sio_Basis.SIO_TAB_LIST.TAB_ALL)
			{
				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}
				retVal = MySio.SendBezeichnung(MyParameter.Bezeichnung);
				
			}

			// Hier werden die Parametrierungs-Typen abgefragt, also Temp, Trueb
			int Typ = MyParameter.GetWerksParameterDaten(ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.WERKS_ENABLE_FLAGS);
            // Typ is the enable-flags word from the local factory block, so the range and
            // switch-point values are sent with whatever that block last held from Init or
            // LoadParameter.
            if (selectedTab == Sio_Basis.SIO_TAB_LIST.TAB_GRUNDMESSBEREICH || selectedTab == Sio_Basis.SIO_TAB_LIST.TAB_ALL)
			{
				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}
				// Each send runs only while every earlier send succeeded; after a failure the
				// remaining steps still advance the progress bar but send nothing.
				if (retVal == true)
				{
					retVal = MySio.SendMessbereichsAnfang(MyParameter.MessbereichsAnfangNorm, Typ);
				}

				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}

				if (retVal == true)
				{
					retVal =  MySio.SendMessbereichsEnde(MyParameter.MessbereichsEndeNorm, Typ);
				}

				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}

				if (retVal == true)
				{
					// Both damping values are sent with the fixed argument 1 rather than Typ.
					retVal =  MySio.SendDampingTruebung(MyParameter.DampingTruebung, 1);
				}

				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}

				if (retVal == true)
				{
					retVal =  MySio.SendDampingTemperatur(MyParameter.DampingTemperatur, 1);
				}
				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}
				if (retVal == true)
				{
					retVal = MySio.SendNullpunktsfenster(MyParameter.Nullpunktsfenster);
				}
				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}
				if (retVal == true)
				{
					retVal = MySio.SendUserOffset(MyParameter.UserOffset);
				}
			}


            // Unlike the range block, here the bar advances after each send; the five steps match
            // the five sends.
            if (selectedTab == Sio_Basis.SIO_TAB_LIST.TAB_SCHALTPUNKTE || selectedTab == Sio_Basis.SIO_TAB_LIST.TAB_ALL)
			{
				if (retVal == true)
				{
					retVal = MySio.SendSchaltpunktAUS(MyParameter.SchaltpunktAus, Typ);
				}
				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}
				if (retVal == true)
				{
					retVal = MySio.SendSchaltpunktEIN(MyParameter.SchaltpunktEin, Typ);
				}
				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}

				if (retVal == true)
				{
					retVal = MySio.SendSchaltpunktDelay(MyParameter.SchaltpunktDelay, Typ);
				}
				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}

				if (retVal == true)
				{
					retVal = MySio.SendSchaltpunktDelay(MyParameter.SchaltpunktDelay, Typ);
				}
				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}
				if (retVal == true)
				{
					retVal = MySio.SendSchaltpunktFunktion(MyParameter.SchaltpunktFunktion);
				}
				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}
			}


			
			if (selectedTab==Sio_Basis.SIO_TAB_LIST.TAB_ANALOGAUSGANG || selectedTab==Sio_Basis.SIO_TAB_LIST.TAB_ALL)
			{
				if (retVal == true)
				{
					// The three output values are sent with the fixed argument 2 rather than Typ.
					retVal = MySio.SendIGrenzMin(MyParameter.AusgangMin, 2);
				}
				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}

				if (retVal == true)
				{
					retVal = MySio.SendIGrenzMax(MyParameter.AusgangMax, 2);
				}
				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}

				if (retVal == true)
				{
					retVal = MySio.SendIError(MyParameter.AusgangError, 2);
				}
				if (progressBar != null)
				{
					progressBar.Value++;
					progressBar.Update();
				}
			}


			// ggf. das listenen wieder anschalten
            if (listen) MySio.MessungStart();

            // Any failed send becomes WRITE_ERROR; which step failed is not reported.
            if (retVal == true) return ET01_ERROR_LIST.NO_ERROR;
			return ET01_ERROR_LIST.WRITE_ERROR;
		}

        /// <summary>
        /// Fordert die Benutzerdaten lokal aus dem Puffer an.
        /// </summary>
        /// <returns>Bezeichnung</returns>
        public string GetBezeichnung()
        {
            // Reads the local parameter store without contacting the device.
            return MyParameter.GetBezeichnung();
        }

        /// <summary>
        /// Fordert die Benutzerdaten lokal aus dem Puffer an.
        /// </summary>
        /// <returns>MAX Grundmessbereich</returns>
        public double GetGrundMessbereichMax()
        {
            // Local value from the parameter store; no device access.
            return MyParameter.GetGrundMessbereichMax();
        }

        /// <summary>
        /// Fordert die Benutzerdaten lokal aus dem Puffer an.
        /// </summary>
        /// <returns>MIN Grundmessbereich</returns>
        public double GetGrundMessbereichMin()
        {
            // Local value from the parameter store; no device access.
            return MyParameter.GetGrundMessbereichMin();
        }

        public bool LoadParameter(string fname)
        {
            // Returns false for a missing file, a version mismatch or any read error instead of
            // throwing.
            if (!File.Exists(fname)) return false;
            BinaryReader br;
            try
            {
                using (br = new BinaryReader(File.OpenRead(fname)))
                {
                    // The version check comes before Clear, so a rejected file leaves the current
                    // parameters intact.
                    if (br.ReadInt32() != FileVersion)
                    {
                        br.Close();
                        return false;
                    }
                    // From here on, a file that ends early throws during the word loops and
                    // returns false with the store already cleared, possibly with only the factory
                    // block set.
                    MyParameter.Clear();

                    short rohdat;
                    List<short> buffer = new List<short>();

                    buffer.Clear();
                    // After the version comes the file layout: MAX_WERKS_ABGLEICH_ET01 factory
                    // words, then MAX_ANWENDER_PARAMETER_ET01 user words, each a little-endian
                    // Int16 as written by SaveParameter.
                    for (int i = 0; i < (int)ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.MAX_WERKS_ABGLEICH_ET01; i++)
                    {
                        rohdat = br.ReadInt16();
                        buffer.Add(rohdat);
                    }
                    MyParameter.SetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.TYP_WERKSABGLEICH, ref buffer);

                    buffer = new List<short>();
                    buffer.Clear();
                    for (int i = 0; i < (int)ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.MAX_ANWENDER_PARAMETER_ET01; i++)
                    {
                        rohdat = br.ReadInt16();
                        buffer.Add(rohdat);
                    }
                    MyParameter.SetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.TYP_ANWENDER, ref buffer);

                    // Both raw blocks are converted into parameter values only after both are
                    // loaded, factory block first.
                    MyParameter.Rohdaten2Parameter(ParameterData.ParameterData.PARAMETER_TYP.TYP_WERKSABGLEICH);
                    MyParameter.Rohdaten2Parameter(ParameterData.ParameterData.PARAMETER_TYP.TYP_ANWENDER);
                    br.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

		public bool SaveParameter(string fname)
		{



			BinaryWriter bw;
			// FileMode.Create overwrites an existing file, and the method writes the same layout
			// LoadParameter reads; unlike loading, I/O errors propagate to the caller, and true is
			// returned only when no exception occurred.
			using (bw = new BinaryWriter(File.Open(fname, FileMode.Create)))
			{
				bw.Write(FileVersion);
				List<short> buffer = new List<short>();

				buffer.Clear(); 
				MyParameter.GetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.TYP_WERKSABGLEICH, ref buffer);
				for (int i = 0; i < (int)ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.MAX_WERKS_ABGLEICH_ET01; i++)
				{
					// Exactly MAX_WERKS_ABGLEICH_ET01 entries are written; a buffer shorter than
					// that throws ArgumentOutOfRangeException with the file only partly written.
					bw.Write(buffer[i]);
				}

                buffer.Clear();
				MyParameter.GetRohdaten(ParameterData.ParameterData.PARAMETER_TYP.TYP_ANWENDER, ref buffer);
				for (int i = 0; i < (int)ParameterData_ET01.ANWENDER_PARAMETER_LIST_ET01.MAX_ANWENDER_PARAMETER_ET01; i++)
				{
					bw.Write(buffer[i]);
				}
				bw.Close();
			}
			return true;
		}


		/// <summary>
		/// Die Offsets unterscheiden sich partiell um den Offset, vor allem 0% und 100%
		/// Der eine ist null den anderen hoch (2,0°), null heißt nicht 0°, gleich dem DARK-Wert!!!!
		/// </summary>
		public double Adc2Offset(int adc)
		{
			// PTAT limits are read as unsigned 16-bit values, while the range limits below stay
			// signed.
			double wat1 = (ushort)MyParameter.GetWerksParameterDaten(ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.WERKS_PTAT_MIN);
			double wat3 = (ushort)MyParameter.GetWerksParameterDaten(ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.WERKS_PTAT_MAX);

			double Start = MyParameter.GetWerksParameterDaten(ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.GRUNDMESSBEREICH_MIN);
			double Ende = MyParameter.GetWerksParameterDaten(ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.GRUNDMESSBEREICH_MAX);

			// Offset = adc / (PTAT max − PTAT min) × (range end − range start) / divisor, rounded
			// to KommaPos decimals. For example, with PTAT 1000..3000, range 0..10000, divisor 100
			// and KommaPos 1, adc 200 gives 200/2000×10000/100 = 10.0. Equal PTAT limits make the
			// double division yield infinity or NaN rather than throw.
			return (Math.Round(((adc/(wat3-wat1))*(Ende-Start)/MyParameter.GetTeiler()), MyParameter.KommaPos));
		}

		public int Offset2Adc(double mw)
		{
			double wat1 = (ushort)MyParameter.GetWerksParameterDaten(ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.WERKS_PTAT_MIN);
			double wat3 = (ushort)MyParameter.GetWerksParameterDaten(ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.WERKS_PTAT_MAX);

			double Start = MyParameter.GetWerksParameterDaten(ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.GRUNDMESSBEREICH_MIN);
			double Ende = MyParameter.GetWerksParameterDaten(ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.GRUNDMESSBEREICH_MAX);

			// Inverse of Adc2Offset: the value is first rounded to KommaPos decimals and then
			// scaled back; with the same numbers, 10.0 × 100 = 1000 and 1000/10000 × 2000 = 200.
			mw = Math.Round(mw, MyParameter.KommaPos);
			mw = mw * MyParameter.GetTeiler();
			// Math.Round with 0 digits rounds midpoints to even by default, so 2.5 becomes 2
			// before the int cast.
			return ((int)(Math.Round(((mw/(Ende-Start))*(wat3-wat1)), 0)));
		}

		public void WerksAbgleichRohdaten2Parameter()
		{
			// Converts only the factory raw block, whereas LoadParameter converts both blocks.
			MyParameter.WerksAbgleichRohdaten2Parameter();
		}

  
    }
}
