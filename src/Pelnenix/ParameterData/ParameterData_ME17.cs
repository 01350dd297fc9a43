/*
 * Holds one ME17 device's parameter set in two forms: lists of raw 16-bit words (factory
 * calibration in WerksAbgleichRohDaten, user settings in AnwenderRohDaten) and the typed fields
 * decoded from them. SetRohdaten stores a word list and decodes it at once, using the word offsets
 * from the two offset enums; GetRohdaten hands the same lists back. In this class only the
 * serial-number setter writes fields back into the words. Save and Load copy the typed fields to
 * and from a versioned binary file and must keep the same field order. The remaining methods
 * convert between normalised, measured and display values, mostly through MesswertItem, and
 * DefaultData presets either section.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WelnoVik;
using System.IO;
using common_lib;
using ParameterData;

namespace Pelnenix.ParameterData
{
	/// <summary>
	/// Base-class fields such as Dac, KommaPos, Einheit, Seriennummer and the raw lists are filled
	/// by the same decoding and file routines as the fields declared here, so a layout change has
	/// to cover both sets together.
	/// </summary>
	public class ParameterData_ME17 : ParameterData
	{
		#region enums, consts
		/// <summary>
		/// Word offsets into AnwenderRohDaten. Entries read as Int32 span two words, so MB_USER_MIN
		/// uses words 0–1 and MB_USER_MAX uses words 2–3. BEZEICHNUNG is decoded as a 20-character
		/// string starting at word 10. Changing a value moves where
		/// AnwenderparameterRohdaten2Parameter reads that field.
		/// </summary>
		public enum ANWENDER_PARAMETER_LIST_ME17
		{//struct_parameter_change
			MB_USER_MIN = 0, //0
			MB_USER_MAX = 2, //2
			DISPLAY = 4, //4
			DAMPING = 5, //5
			USER_OFFSET = 6, //6
			I_GRENZ_MIN = 7, //7
			I_GRENZ_MAX = 8, //8
			I_ERROR = 9, //9
			BEZEICHNUNG = 10, //10 ... 19
			NULLPUNKT = 21,
			USER_EINHEIT = 22,
			TABELLE_KOMMA_POS = 23,
			TABELLE_ANZEIGE_ANFANG = 24,
			TABELLE_ANZEIGE_ENDE = 25,
			SPRACHE = 26,
			KEYLOCK = 27,
			TEMP_MAX = 28,
			_PAD2 = 29,
			TEMP_COUNT = 30,
			TAB_COUNT = 31,

			//länge eines eintrags ist 2. TABELLE_COUNT ist abhängig
			//von der STüCK- Zahl in der Tabelle
			TAB_EINHEIT0 =32,
			TAB_EINHEIT1 =33,
			TAB_EINHEIT2 =34,
            /// <summary>
            /// The linearisation table starts at this offset. Entry i is read from word 35 + 2i
            /// (ist) and word 36 + 2i (soll), so the 30 entries reach word 94.
            /// </summary>
            LAST_ENTRY = 35,// Wird nicht durch die Anzahl Stützstellen beschränkt (Anzahl Stützstellen = 0)
    	};
		/// <summary>
		/// Word offsets into WerksAbgleichRohDaten. A two-word entry (ADC point or float
		/// coefficient) takes its offset and the next word. SN1 starts the ten serial-number words
		/// 46–55, and TEMP_LIMIT follows at 56.
		/// </summary>
		public enum WERKS_ABGLEICH_LIST_ME17
        {//struct_abglg_para_change
            ABGL_ADC0 = 0, //0  ,1    
			ABGL_ADC1 = 2, //2  ,3    
			ABGL_ADC2 = 4, //4  ,5    
			ABGL_ADC3 = 6, //6  ,7    
			ABGL_ADC4 = 8, //8  ,9    
			DAC_0 = 10, //10  
			DAC_25 = 11, //11
			DAC_50 = 12, //12
			DAC_75 = 13, //13
			DAC_100 = 14, //14
			KommaPos =15, //15
			ABGL_TEMP_ADC0 = 16, //16, 17
			ABGL_TEMP_ADC1 = 18, //18, 19
			ABGL_TEMP_ADC2 = 20, //20, 21
			ABGL_TEMP_ADC3 = 22, //22, 23
			GMB_ANFANG = 24, //24
			GMB_ENDE = 25, //25
			GAIN_ADC_P = 26, //26
			GAIN_ADC_T = 27, //27
			EINHEIT = 28, //28
			ENABLE_PARAMETRIERUNG = 29, //29
			OFFSET_K0 = 30, //30,31
			OFFSET_K1 = 32, //32,33
			OFFSET_K2 = 34, //34,35
			OFFSET_K3 = 36, //36,37
			SPANNE_K0 = 38, //38,39
			SPANNE_K1 = 40, //40,41
			SPANNE_K2 = 42, //42,43
			SPANNE_K3 = 44, //44,45  
			SN1 = 46, //46, 47
			TEMP_LIMIT = 56, //56
			ABGL_TEMP_RANGE_MIN = 57, //57
			ABGL_TEMP_RANGE_MAX = 58, //58
			LAST_ENTRY = 59,
		};
		/// <summary>
		/// Normalised scale used by Norm2Anzeige and Anzeige2Norm: norm 0 maps to
		/// Anzeige_Range_Anfang and norm 50000 maps to Anzeige_Range_Ende.
		/// </summary>
		public const int NORM_MAX = 50000;
        public const int NORM_MIN = 0;
		//   ----- DISPLAY-SKALIERUNG
		public const int EINGABE_NORM_MAX = 150000;
		/// <summary>
		/// These set the sizes of AbglAdc and AbglTemperaturAdc. Decoding, Load and Save loop over
		/// those array lengths, so changing a count changes both the words read and the file
		/// layout.
		/// </summary>
		public const int MAX_ADC_CAL_POINTS = 5;
		public const int MAX_ADC_TEMP_POINTS = 4;
		public const int DISPLAY_MAX_VALUE = 30000;
		public const int DISPLAY_MIN_VALUE = -30000;
		/// <summary>
		/// Number of TabelleItems entries. All of them are decoded, saved, loaded and defaulted,
		/// whatever TabelleCount holds.
		/// </summary>
		public const int MAX_TABLE_COUNT = 30;
		/// <summary>
		/// Save always writes this value first, so every file it produces carries the full layout,
		/// including the trailing calibration block.
		/// </summary>
		public const int FileVersion = 1002;

		


		/// <summary>
		/// Cast from UserEinheit, and used for Einheit in DefaultData. The numeric order is what
		/// the device words and saved files hold, so reordering the members changes which unit a
		/// stored value means.
		/// </summary>
		public enum UNIT_LIST
		{
			UNIT_BAR = 0,
			UNIT_MBAR,
			UNIT_MMWS,
			UNIT_CELSIUS,
			UNIT_FAHRENHEIT,
			UNIT_PROZENT,
		};
		public enum Messprinzip_List
		{
			Absorption = 0,
			Truebung = 1
		};
		/// <summary>
		/// Selects which raw range end GetGrundMessbereich_Formatiert formats.
		/// </summary>
		public enum RANGE_INDEX
		{
			BEGIN,
			END,
		}//RANGE_INDEX;
		/// <summary>
		/// LAST_ENTRY equals MAX_TABLE_COUNT * 2, since each table point takes two words.
		/// </summary>
		public enum TABELLE_LIST_ME17
		{
            TAB_ENTRY = 0,
			TABELLE_LEFT0 = TAB_ENTRY, //0
			LAST_ENTRY = 60,			//Benutzte Stuetzstellen * 2			        
		}
		#endregion

		#region zusätzliche Attributes
		/// <summary>
		/// Holds the halved raw gain word, because the decoder shifts it right by one: raw 7 gives
		/// 3. Save and Load keep this halved value as it is.
		/// </summary>
		public int Gain_P;
		public int Gain_T;
        //lineare Abgleichpunkte
        public int[] AbglAdc = new int[MAX_ADC_CAL_POINTS];
		//TemperaturAbgleich
		//adc values
		public int[] AbglTemperaturAdc = new int[MAX_ADC_TEMP_POINTS];
        public float Offset_K0;
        public float Offset_K1;
        public float Offset_K2;
        public float Offset_K3;
        public float Spanne_K0;
        public float Spanne_K1;
        public float Spanne_K2;
        public float Spanne_K3;
        public int TempLimit;
		/// <summary>
		/// These defaults last only until a decode, Load or DefaultData overwrites them.
		/// </summary>
		public int TempRangeMin = -10;
		public int TempRangeMax = 70;

		//Anwender Parameter:
		public int Nullung;
        public int UserEinheit;  
		public int Anzeige_Range_Anfang;
		public int Anzeige_Range_Ende;
		public int Anzeige_KommaPos;
		public int Sprache;
		public int TempMax;
		public int TempMaxCount;
		public int TabelleCount;
		/// <summary>
		/// Fixed array of 30 entries. TabelleCount is stored separately and does not limit how many
		/// entries are processed.
		/// </summary>
		public LinTabEntry[] TabelleItems = new LinTabEntry[MAX_TABLE_COUNT];

		public string TableUnit = "";
		#endregion

		/// <summary>
		/// One table point, decoded from two unsigned 16-bit words. The Int64 fields make each
		/// entry take 16 bytes in the saved file.
		/// </summary>
		public struct LinTabEntry
		{
			public Int64 soll;
			public Int64 ist;
		}
       
        /// <summary>
        /// Only stores the device info string. The arrays come from the field initialisers, and the
        /// raw words arrive later through SetRohdaten.
        /// </summary>
        public ParameterData_ME17(String devInfo)
        {
            DeviceInfoString = devInfo;
        }
		
		/// <summary>
		/// Decodes the factory-calibration words into fields at the offsets from
		/// WERKS_ABGLEICH_LIST_ME17. Int32 and float values span two words, so the ADC loop steps
		/// by two (offsets 0, 2, …, 8), while the DAC loop reads one word per entry starting at
		/// DAC_0. Only fields are written; the raw list is left as it was.
		/// </summary>
		public override void WerksAbgleichRohdaten2Parameter()
		{
			for (int i = 0; i < AbglAdc.Length; i++)
			{
				AbglAdc[i] = Sio_Utils.Rohdaten2Int32(ref WerksAbgleichRohDaten, i * 2);
			}
			for (int i = 0; i < Dac.Length; i++)
			{
				Dac[i] = (ushort)Sio_Utils.Rohdaten2UInt16(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.DAC_0 + i );
			}
			KommaPos = Sio_Utils.Rohdaten2UInt16(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.KommaPos);
			for (int i = 0; i < AbglTemperaturAdc.Length; i++)
			{
				AbglTemperaturAdc[i] = Sio_Utils.Rohdaten2Int32(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.ABGL_TEMP_ADC0 + i * 2);
			}
			GrundMessbereichsAnfang_RohDaten = (int)Sio_Utils.Rohdaten2Int16(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.GMB_ANFANG);
			GrundMessbereichsEnde_RohDaten = (int)Sio_Utils.Rohdaten2Int16(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.GMB_ENDE);
			// The right shift halves the stored gain word and drops its lowest bit: raw 9 becomes
			// 4.
			Gain_P = Sio_Utils.Rohdaten2UInt16(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.GAIN_ADC_P) >> 1;
			Gain_T = Sio_Utils.Rohdaten2UInt16(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.GAIN_ADC_T) >> 1;
			Einheit = Sio_Utils.Rohdaten2UInt16(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.EINHEIT);
			EnableParametrierung = Sio_Utils.Rohdaten2UInt16(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.ENABLE_PARAMETRIERUNG);
			Offset_K0 = Sio_Utils.Rohdaten2Float(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.OFFSET_K0);
			Offset_K1 = Sio_Utils.Rohdaten2Float(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.OFFSET_K1);
			Offset_K2 = Sio_Utils.Rohdaten2Float(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.OFFSET_K2);
			Offset_K3 = Sio_Utils.Rohdaten2Float(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.OFFSET_K3);
			Spanne_K0 = Sio_Utils.Rohdaten2Float(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.SPANNE_K0);
			Spanne_K1 = Sio_Utils.Rohdaten2Float(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.SPANNE_K1);
			Spanne_K2 = Sio_Utils.Rohdaten2Float(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.SPANNE_K2);
			Spanne_K3 = Sio_Utils.Rohdaten2Float(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.SPANNE_K3);
			// The serial is read as 20 characters starting at SN1 with the HSB_FIRST reader,
			// whereas Bezeichnung uses the LSB_FIRST reader.
			Seriennummer = Sio_Utils.Rohdaten2String_HSB_FIRST(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.SN1, 20);
			TempLimit = (int)Sio_Utils.Rohdaten2Int16(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.TEMP_LIMIT);
			TempRangeMin = Sio_Utils.Rohdaten2Int16(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.ABGL_TEMP_RANGE_MIN); ;
			TempRangeMax = Sio_Utils.Rohdaten2Int16(ref WerksAbgleichRohDaten, (int)WERKS_ABGLEICH_LIST_ME17.ABGL_TEMP_RANGE_MAX);
		}

		/// <summary>
		/// Decodes the user-parameter words into fields at the offsets from
		/// ANWENDER_PARAMETER_LIST_ME17. Several words are fixed-point with one decimal and are
		/// divided by 10 here, so a stored 40 becomes 4.0.
		/// </summary>
		public override void AnwenderparameterRohdaten2Parameter()
		{
			MessbereichsAnfangNorm = Sio_Utils.Rohdaten2Int32(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.MB_USER_MIN);
			MessbereichsEndeNorm = Sio_Utils.Rohdaten2Int32(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.MB_USER_MAX);
			Display = (int)Sio_Utils.Rohdaten2UInt16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.DISPLAY);
 			//dampingTruebung muss durch 10 geteilt werden...		
			DampingTruebung = (double)Sio_Utils.Rohdaten2UInt16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.DAMPING) / 10;
            UserOffset = Sio_Utils.Rohdaten2Int16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.USER_OFFSET);
			//AusgangMin muss durch zehn geteilt werden
			AusgangMin = (double)Sio_Utils.Rohdaten2UInt16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.I_GRENZ_MIN) / 10;
			//AusgangMax muss durch zehn geteilt werden
			AusgangMax = (double)Sio_Utils.Rohdaten2UInt16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.I_GRENZ_MAX) / 10;
			// Uses the same one-decimal scaling as AusgangMin and AusgangMax: raw 36 gives 3.6.
			AusgangError = (double)Sio_Utils.Rohdaten2UInt16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.I_ERROR) / 10;
			Bezeichnung = Sio_Utils.Rohdaten2String_LSB_FIRST(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.BEZEICHNUNG, 20);
            Nullpunktsfenster = Sio_Utils.Rohdaten2Int16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.NULLPUNKT);
			UserEinheit = Sio_Utils.Rohdaten2UInt16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.USER_EINHEIT);
			Anzeige_KommaPos = Sio_Utils.Rohdaten2Int16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.TABELLE_KOMMA_POS);
			Anzeige_Range_Anfang = Sio_Utils.Rohdaten2Int16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.TABELLE_ANZEIGE_ANFANG);
			Anzeige_Range_Ende = Sio_Utils.Rohdaten2Int16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.TABELLE_ANZEIGE_ENDE);
			Sprache = Sio_Utils.Rohdaten2UInt16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.SPRACHE);
			Keylock = Sio_Utils.Rohdaten2Int16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.KEYLOCK);
			TempMax = Sio_Utils.Rohdaten2Int16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.TEMP_MAX);
			TempMaxCount = Sio_Utils.Rohdaten2UInt16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.TEMP_COUNT);
			TabelleCount = Sio_Utils.Rohdaten2UInt16(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.TAB_COUNT);
			// Reads the table unit text with length 6, starting at TAB_EINHEIT0.
			TableUnit = Sio_Utils.Rohdaten2String_LSB_FIRST(ref AnwenderRohDaten, (int)ANWENDER_PARAMETER_LIST_ME17.TAB_EINHEIT0, 6);
			// All 30 entries are read regardless of TabelleCount. Within each word pair, ist comes
			// before soll, so entry 2 reads words 39 and 40.
			for (int i = 0; i < MAX_TABLE_COUNT; i++)
			{
				int index = (int)ANWENDER_PARAMETER_LIST_ME17.LAST_ENTRY + i * 2;
				UInt16 ist = Sio_Utils.Rohdaten2UInt16(ref AnwenderRohDaten, index);
				UInt16 soll = Sio_Utils.Rohdaten2UInt16(ref AnwenderRohDaten, index + 1);
				
				TabelleItems[i] = new LinTabEntry()
				{
					ist = ist,
					soll = soll
				};
			}
		}//Anwender_Rohdaten2Parameter	

        /// <summary>
        /// Restores the typed fields, not the raw word lists, from a file written by Save, reading
        /// in exactly Save's order; a change to one method must be mirrored in the other. Returns
        /// false when the file is missing, the version is not accepted or any read throws, for
        /// example on a truncated file. In that last case, the fields read before the failure keep
        /// their new values.
        /// </summary>
        public Boolean Load(String fname)
		{
			bool ret = false;
			ret = File.Exists(fname);
            if (ret)
            {
                try
                {
                    using (BinaryReader reader = new BinaryReader(File.OpenRead(fname)))
                    {
                        // The first Int32 must equal FileVersion (1002) or the older 1001; on a
                        // mismatch nothing more is read, the fields keep their previous values
                        // and the method returns false.
                        int version = reader.ReadInt32();
                        ret = version == FileVersion || version == 1001;

                        if (ret)
                        {
                            GrundMessbereichsAnfang_RohDaten = reader.ReadInt32();
                            GrundMessbereichsEnde_RohDaten = reader.ReadInt32();
                            Gain_P = reader.ReadInt32();
                            Gain_T = reader.ReadInt32();
                            Einheit = reader.ReadInt32();
                            EnableParametrierung = reader.ReadInt32();

                            Offset_K0 = reader.ReadSingle();
                            Offset_K1 = reader.ReadSingle();
                            Offset_K2 = reader.ReadSingle();
                            Offset_K3 = reader.ReadSingle();
                            Spanne_K0 = reader.ReadSingle();
                            Spanne_K1 = reader.ReadSingle();
                            Spanne_K2 = reader.ReadSingle();
                            Spanne_K3 = reader.ReadSingle();
                            Seriennummer = reader.ReadString();
                            TempLimit = reader.ReadInt32();
							TempRangeMin = reader.ReadInt32();
							TempRangeMax = reader.ReadInt32();

                            MessbereichsAnfangNorm = reader.ReadDouble();
                            MessbereichsEndeNorm = reader.ReadDouble();
                            Display = reader.ReadInt32();
                            DampingTruebung = reader.ReadDouble();
                            UserOffset =  reader.ReadInt32();
                            AusgangMin = reader.ReadDouble();
                            AusgangMax = reader.ReadDouble();
                            AusgangError = reader.ReadDouble();
                            Bezeichnung = reader.ReadString();
                            Nullpunktsfenster = reader.ReadInt32();
                            UserEinheit = reader.ReadInt32();
                            Anzeige_KommaPos = reader.ReadInt32();
                            Anzeige_Range_Anfang = reader.ReadInt32();
                            Anzeige_Range_Ende =reader.ReadInt32();
                            Sprache = reader.ReadInt32();
                            Keylock = reader.ReadInt32();
                            TempMax = reader.ReadInt32();
                            TempMaxCount =reader.ReadInt32();
                            TabelleCount = reader.ReadInt32();
                            TableUnit = reader.ReadString();

                            for (int i = 0; i < MAX_TABLE_COUNT; i++)
                            {
                                // Each entry is read as two Int64 values, matching the 16 bytes
                                // Save writes per entry.
                                TabelleItems[i].ist = reader.ReadInt64();
                                TabelleItems[i].soll = reader.ReadInt64();
                            }

                            // From version 1002 on the ADC, DAC, decimal position and temperature
                            // ADC points follow; a 1001 file leaves them as they were.
                            if (version >= 1002)
                            {
                                for (int i = 0; i < AbglAdc.Length; i++)
                                {
                                    AbglAdc[i] = reader.ReadInt32();
                                }
                                for (int i = 0; i < Dac.Length; i++)
                                {
                                    Dac[i] = reader.ReadUInt32();
                                }
                                KommaPos = reader.ReadInt32();
                                for (int i = 0; i < AbglTemperaturAdc.Length; i++)
                                {
                                    AbglTemperaturAdc[i] = reader.ReadInt32();
                                }
                            }
                        }
                        reader.Close();
                    }
                }
				catch (Exception)
				{
					// Any exception is swallowed here; the caller sees only false.
					ret = false;
				}
            }
            return ret;
        }
		
		/// <summary>
		/// Writes the typed fields in the order Load reads them, starting with FileVersion.
		/// FileMode.Create replaces any existing file. Unlike Load, this method lets exceptions
		/// such as an unwritable path reach the caller. The raw word lists are not saved.
		/// </summary>
		public void Save(String fname)
		{
			using (BinaryWriter writer = new BinaryWriter(File.Open(fname, FileMode.Create)))
			{
				writer.Write(FileVersion);
				writer.Write(GrundMessbereichsAnfang_RohDaten);
				writer.Write(GrundMessbereichsEnde_RohDaten);
				writer.Write(Gain_P);
				writer.Write(Gain_T);
				writer.Write(Einheit);
				writer.Write(EnableParametrierung);

				writer.Write(Offset_K0);
				writer.Write(Offset_K1);
				writer.Write(Offset_K2);
				writer.Write(Offset_K3);
				writer.Write(Spanne_K0);
				writer.Write(Spanne_K1);
				writer.Write(Spanne_K2);
				writer.Write(Spanne_K3);
				writer.Write(Seriennummer);
                writer.Write(TempLimit);
				writer.Write(TempRangeMin);
				writer.Write(TempRangeMax);

				writer.Write(MessbereichsAnfangNorm);
				writer.Write(MessbereichsEndeNorm);
				writer.Write(Display);
				writer.Write(DampingTruebung);
                writer.Write(UserOffset);
				writer.Write(AusgangMin);
				writer.Write(AusgangMax);
				writer.Write(AusgangError);
				writer.Write(Bezeichnung);
				writer.Write(Nullpunktsfenster);
				writer.Write(UserEinheit);
				writer.Write(Anzeige_KommaPos);
				writer.Write(Anzeige_Range_Anfang);
				writer.Write(Anzeige_Range_Ende);
				writer.Write(Sprache);
				writer.Write(Keylock);
				writer.Write(TempMax);
				writer.Write(TempMaxCount);
				writer.Write(TabelleCount);
				writer.Write(TableUnit);
				
				// All MAX_TABLE_COUNT entries are written even when TabelleCount is smaller, so
				// this block always has the same size.
				for (int i = 0; i < MAX_TABLE_COUNT; i++)
				{
					writer.Write(TabelleItems[i].ist);
					writer.Write(TabelleItems[i].soll);
				}

				// From version 1002 on: ADC, DAC, decimal position and temperature ADC points.
				for (int i = 0; i < AbglAdc.Length; i++)
				{
					writer.Write(AbglAdc[i]);
				}
				for (int i = 0; i < Dac.Length; i++)
				{
					writer.Write(Dac[i]);
				}
				writer.Write(KommaPos);
				for (int i = 0; i < AbglTemperaturAdc.Length; i++)
				{
					writer.Write(AbglTemperaturAdc[i]);
				}
				writer.Close();
			}
		}

		/// <summary>
		/// Returns the raw user word at the enum's offset, or 0 when the list is too short to
		/// contain that offset. An empty list therefore yields 0 for every index.
		/// </summary>
		public Int16 GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ME17 index)
		{
			if ((int)index < AnwenderRohDaten.Count)
			{
				return AnwenderRohDaten[(int)index];
			}
			else return 0;
		}

		/// <summary>
		/// Same bounds rule as GetAnwenderDaten, applied to the factory-calibration words.
		/// </summary>
		public Int16 GetWerksParameterDaten(WERKS_ABGLEICH_LIST_ME17 index)
		{
			if ((int)index < WerksAbgleichRohDaten.Count)
			{
				return WerksAbgleichRohDaten[(int)index];
			}
			else return 0;
		}

		/// <summary>
		/// Maps UserEinheit, not the factory Einheit, to a localised unit name. A value outside
		/// UNIT_LIST returns an empty string.
		/// </summary>
		public override string GetMeasuringUnit()
		{
			string ret = "";
			switch ((UNIT_LIST)UserEinheit)
			{
				case UNIT_LIST.UNIT_BAR:
					ret = Localisation.GetString("Einheit_bar");
					break;
				case UNIT_LIST.UNIT_CELSIUS:
					ret = Localisation.GetString("Einheit_Celsius");
					break;
				case UNIT_LIST.UNIT_FAHRENHEIT:
					ret = Localisation.GetString("Einheit_Fahrenheit");
					break;
				case UNIT_LIST.UNIT_MBAR:
					ret = Localisation.GetString("Einheit_mbar");
					break;
				case UNIT_LIST.UNIT_MMWS:
					ret = Localisation.GetString("Einheit_mmWS");
					break;
				case UNIT_LIST.UNIT_PROZENT:
					ret = Localisation.GetString("Einheit_Prozent");
					break;
			}
			return ret;
		}

		#region Seriennummer
		/// <summary>
		/// Reads and writes the serial number directly in WerksAbgleichRohDaten, bypassing the
		/// Seriennummer field. That field is refreshed only when WerksAbgleichRohdaten2Parameter
		/// runs again.
		/// </summary>
		public string SeriennummerRohdaten
		{
			get
			{
				String ret = "";
				// Reads the 5 word pairs at SN1 + 0, 2, …, 8, the later word of each pair first,
				// as Rohdaten2String_HSB_FIRST does; a missing pair is replaced by two spaces
				// instead of throwing.
				for(int i =0; i<5; i++)
				{
					// The higher index of each pair is read first. If the list ends inside the
					// serial area, the whole pair is dropped and only two spaces are added, so the
					// result is shorter than 20 characters.
					try
					{
						//later word
						Int16 tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ME17.SN1 + i * 2 + 1];
						ret += (Convert.ToChar((tmp >> 8) & 0xFF));
						ret += (Convert.ToChar(tmp & 0xFF));

						//earlier word, each HSB First
						tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ME17.SN1 + (i * 2)];
						ret += (Convert.ToChar((tmp >> 8) & 0xFF));
						ret += (Convert.ToChar(tmp & 0xFF));
					}
					catch
					{
						ret += "  ";
					}
				}
				return ret;
			}
			set
			{
				try
				{
					// On any exception in the conversion, the catch block fills the ten serial words
					// with 0x2020, a pair of space characters. Word i holds characters 2i and 2i+1,
					// high byte first; within each pair the later word comes first.
					Byte[] b = Converter.StringToByteArray(value);
					int tmp = 0;
					// Only the first 20 bytes of the converted string are used, and shorter input
					// is padded with spaces. The value 8192 is 0x2000, a space in the high byte,
					// and 32 is a space in the low byte.
					for (int i = 0; i < 10; i++)
					{
						if (i * 2 < b.Length)
						{
							tmp = (b[(i * 2)] & 0xFF) << 8;
						}
						else
						{
							tmp = 8192;
						}
						if (i *2 +1 < b.Length)
						{
							tmp += (b[(i * 2 + 1)] & 0xFF);
						}
						else
						{
							tmp += 32;
						}
						// Odd word i goes to SN1 + i - 1 and even word i goes to SN1 + i + 1,
						// which swaps the two words of each pair. For "ABCD", "AB" lands at SN1 +
						// 1 and "CD" at SN1, and the getter reads them back in the original order.
						if ((i & 1) != 0)
						{
							WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ME17.SN1 + i - 1] = (Int16)(tmp);
						}
						else
						{
							WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ME17.SN1 + i + 1] = (Int16)(tmp);
						}
					}
				}
				catch
				{
					for (int i = 0; i < 5; i++)
					{
						WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ME17.SN1 + (i * 2)] = (Int16)(0x2020);
						WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ME17.SN1 + (i * 2) + 1] = (Int16)(0x2020);
					}
				}
			}
		}
		#endregion

		public string GetBezeichnung()
		{
			return Bezeichnung;
		}

		#region Conversions

		/// <summary>
		/// Re-decodes the current raw list of the chosen section. Other PARAMETER_TYP values do
		/// nothing.
		/// </summary>
		public void Rohdaten2Parameter(PARAMETER_TYP typ)
		{
			switch (typ)
			{
				case PARAMETER_TYP.WERKSABGLEICH:
					WerksAbgleichRohdaten2Parameter();
					break;
				case PARAMETER_TYP.ANWENDERPARAMETER:
					AnwenderparameterRohdaten2Parameter();
					break;
			}
		}

		/// <summary>
		/// Stores the caller's list object itself, not a copy, and then decodes it. Later changes
		/// through either reference affect the same words, and Clear empties the caller's list too.
		/// </summary>
		public void SetRohdaten(PARAMETER_TYP typ, ref List<Int16> para_list)
		{
			switch (typ)
			{
				case PARAMETER_TYP.WERKSABGLEICH:
					WerksAbgleichRohDaten = para_list;
					WerksAbgleichRohdaten2Parameter();
					break;
				case PARAMETER_TYP.ANWENDERPARAMETER:
					AnwenderRohDaten = para_list;
					AnwenderparameterRohdaten2Parameter();
					break;
			}
		}

		/// <summary>
		/// Returns the internal list reference, so the caller's edits change this object's raw
		/// words. For other types, para_list is left unchanged.
		/// </summary>
		public void GetRohdaten(PARAMETER_TYP typ, ref List<Int16> para_list)
		{
			switch (typ)
			{
				case PARAMETER_TYP.WERKSABGLEICH:
					para_list = WerksAbgleichRohDaten;
					break;
				case PARAMETER_TYP.ANWENDERPARAMETER:
					para_list = AnwenderRohDaten;
					break;
			}
		}

		/// <summary>
		/// Empties both raw lists but keeps the decoded fields. Afterwards, the raw getters return
		/// 0 for every index.
		/// </summary>
		public void Clear()
		{
			WerksAbgleichRohDaten.Clear();
			AnwenderRohDaten.Clear();
		}
		#endregion

		#region Umrechnungsroutinen neu nach Simulation
		/// <summary>
		/// Builds a MesswertItem from this object's current fields and converts the normalised
		/// value to a measured value in the user-selected unit. The number of decimal places comes
		/// back through dp.
		/// </summary>
		public double GrundNorm2Messwert(double norm, out int dp)
		{
			//ist die vom Anwender eingestellte Einheit!!
			UNIT_LIST sel_unit = (UNIT_LIST)UserEinheit;
			MesswertItem item = new MesswertItem(this);
			double ret = item.Norm2Messwert(norm, sel_unit);
			dp = item.Nachkomma;
			return ret;
		}
		//Für Messbereichsanfang, wo immer der Offset berechnet werden muss.
		public double GrundNorm2Messwert_Offset(double norm, out int dp)
		{
			//ist die vom Anwender eingestellte Einheit!!
			UNIT_LIST sel_unit = (UNIT_LIST)UserEinheit;
			// Subtracting the measured value at norm 0 turns an absolute value into a difference
			// from zero. If norm 0 maps to 2.0 and norm 1000 to 5.0, the result for 1000 is 3.0.
			MesswertItem item = new MesswertItem(this);
			double ret = item.Norm2Messwert(norm, sel_unit) - item.Norm2Messwert(0, sel_unit);
			dp = item.Nachkomma;
			return ret;
		}

		/// <summary>
		/// Uses the turn-down conversion with an explicit unit, whereas GrundNorm2Messwert takes
		/// the user's unit.
		/// </summary>
		public double Norm2Messwert(double norm, UNIT_LIST unit, out int dp)
		{
			MesswertItem item = new MesswertItem(this);
			double ret = item.TurnDownNorm2Messwert(norm, unit);
			dp = item.Nachkomma;
			return ret;
		}

		/// <summary>
		/// Formats one raw basic-range end: divides it by MesswertItem.GetTeiler(KommaPos) and
		/// prints it with KommaPos decimals. The inner String.Format builds the pattern, such as
		/// "{0:F1}" for KommaPos 1, and the decimal separator follows the current culture. An
		/// unknown range value formats 0.
		/// </summary>
		public string GetGrundMessbereich_Formatiert(RANGE_INDEX range)
		{
			double res = 0;
			switch (range)
			{
				case RANGE_INDEX.BEGIN:
					res = GrundMessbereichsAnfang_RohDaten;
					break;
				case RANGE_INDEX.END:
					res = GrundMessbereichsEnde_RohDaten;
					break;
			}
			int dp = KommaPos;
			double div = MesswertItem.GetTeiler(dp);
			//Rohdaten sind immer Grundmessbereich...kalkulatorische Einheit
			res = res / div;
			return String.Format(String.Format("{{0:F{0}}}", dp), res);
		}


		/// <summary>
		/// Inverse of GrundNorm2Messwert for a given unit. Returns an absolute normalised value.
		/// </summary>
		public double Messwert2GrundNorm(double mw, UNIT_LIST unit)
		{
			//DP von der eingestellten Einheit. In jedem Fall ist der zurückgegebene Wert absolut
			MesswertItem item = new MesswertItem(this);
			double res = item.Messwert2Norm(mw, unit);
			return res;
		}

		public double Messwert2GrundNorm_Offset(double mw, UNIT_LIST unit)
		{
			//DP von der eingestellten Einheit. In jedem Fall ist der zurückgegebene Wert absolut
			MesswertItem item = new MesswertItem(this);
			// Subtracting the norm of measured value 0 makes the result a span rather than an
			// absolute level.
			double res = item.Messwert2Norm(mw, unit) - item.Messwert2Norm(0, unit);
			return res;
		}

		/// <summary>
		/// Same as Messwert2GrundNorm, with the user's unit from UserEinheit.
		/// </summary>
		public double Messwert2NormUserEinheit(double mw)
		{
			UNIT_LIST sel_unit = (UNIT_LIST)UserEinheit;
			return Messwert2GrundNorm(mw, sel_unit);
		}

		public double NormUserEinheit2Messwert(double norm)
		{
			int dp;
			//unit ist vom Anwender eingestellt. Norm ist absoluter Wert.
			UNIT_LIST unit = (UNIT_LIST)UserEinheit;
			// Delegates to GrundNorm2Messwert, which itself reads UserEinheit, and discards the
			// decimal places.
			return GrundNorm2Messwert(norm, out dp);
		}

		/// <summary>
		/// Parses the text with Converter.StringToDouble, then converts as the double overload
		/// does.
		/// </summary>
		public double Messwert2Norm(String mw_string, UNIT_LIST unit)
		{
			double mw = Converter.StringToDouble(mw_string, -1);
			MesswertItem item = new MesswertItem(this);
			return item.Messwert2TurnDownNorm(mw, unit);
		}

		public double Messwert2Norm(double mw, UNIT_LIST unit)
		{
			MesswertItem item = new MesswertItem(this);
			return item.Messwert2TurnDownNorm(mw, unit);
		}

		#endregion

		#region Anzeigeskalierung:
		/// <summary>
		/// Maps the norm range 0–50000 linearly onto Anzeige_Range_Anfang..Anzeige_Range_Ende, then
		/// divides by the divider for Anzeige_KommaPos. With a range of 0..1000, norm 25000 gives
		/// 500 before the division. Values outside 0–50000 are extrapolated, not clamped.
		/// </summary>
		public double Norm2Anzeige(double norm, out int dp)
		{
			double rmax = Anzeige_Range_Ende;
			double rmin = Anzeige_Range_Anfang;
			dp = Anzeige_KommaPos;
			double res = ((norm - NORM_MIN) / (NORM_MAX - NORM_MIN) * (rmax - rmin) + rmin) / MesswertItem.GetTeiler(dp);
			return res;

		}

		/// <summary>
		/// Formats with Anzeige_KommaPos decimals, using the same nested-format pattern as
		/// GetGrundMessbereich_Formatiert.
		/// </summary>
		public string Norm2Anzeige_Formatiert(double norm)
		{
			int dp;
			double res = Norm2Anzeige(norm, out dp);
			return String.Format(String.Format("{{0:F{0}}}", dp), res);
		}

		public int Anzeige2Norm(string anz_mw_str)
		{
			double mw = Converter.StringToDouble(anz_mw_str, -1);
			return Anzeige2Norm(mw);
		}

		/// <summary>
		/// Inverse of Norm2Anzeige: multiplies back by the divider, removes rmin, scales to 0–50000
		/// and truncates toward zero through the int cast. With a range of 0..1000, a value of 500
		/// after multiplying gives 25000. Anzeige_Range_Ende must differ from Anzeige_Range_Anfang,
		/// because their difference is the divisor.
		/// </summary>
		public int Anzeige2Norm(double mw)
		{
			double rmax = Anzeige_Range_Ende;
			double rmin = Anzeige_Range_Anfang;
			int ret = (int)(((mw * MesswertItem.GetTeiler(Anzeige_KommaPos)) - rmin) * (NORM_MAX - NORM_MIN) / (rmax - rmin) + NORM_MIN);
			return ret;
		}
		#endregion

		/// <summary>
		/// MemberwiseClone makes a shallow copy. Arrays such as AbglAdc and TabelleItems, and the
		/// raw word lists, are shared with the original, so changing their elements on one object
		/// changes the other.
		/// </summary>
		public void Clone(ref ParameterData_ME17 p_copy)
		{
			p_copy = (ParameterData_ME17)this.MemberwiseClone();
		}

		/// <summary>
		/// Presets the typed fields of one section only. The raw word lists are not touched, so
		/// GetRohdaten still returns the old words. Other PARAMETER_TYP values change nothing.
		/// </summary>
		public void DefaultData(PARAMETER_TYP range)
		{
			switch (range)
			{
				case PARAMETER_TYP.WERKSABGLEICH:
				AbglAdc[0] = 10000;
				AbglAdc[1] = 15000;
				AbglAdc[2] = 20000;
				AbglAdc[3] = 25000;
                AbglAdc[4] = DISPLAY_MAX_VALUE;
				// Indexes 0–4 of Dac are written, so Dac needs at least five elements.
				Dac[0] = 200;
				Dac[1] = 2000;
				Dac[2] = 3800;
				Dac[3] = 200*2;
				Dac[4] = 2000;
				KommaPos = 1;
				AbglTemperaturAdc[0] = 10000;
				AbglTemperaturAdc[1] = 20000;
				AbglTemperaturAdc[2] = 25000;
				AbglTemperaturAdc[3] = 32000;
				GrundMessbereichsAnfang_RohDaten = 0;
				GrundMessbereichsEnde_RohDaten = 1000;
				Gain_P = 3;		//P
				Gain_T = 4;		//T
				Einheit = (int)UNIT_LIST.UNIT_BAR;
				EnableParametrierung = 0;
				Offset_K0 = 0f;
				Offset_K1 = 0f;
				Offset_K2 = 0f;
				Offset_K3 = 0f;
				Spanne_K0 = 0f;
				Spanne_K1 = 0f;
				Spanne_K2 = 0f;
				Spanne_K3 = 0f;
				Seriennummer = "12345600100017891717";
				TempLimit = 700;
				TempRangeMin = 200;
				TempRangeMax = 700;
				break;
				case PARAMETER_TYP.ANWENDERPARAMETER:
				MessbereichsAnfangNorm = 0;
				MessbereichsEndeNorm = 50000;
				Display = 0;
				DampingTruebung = 0;
				UserOffset = 0;
				AusgangMin = 380;
				AusgangMax = 2250;
				AusgangError = 380;
				Keylock = 3;
				Bezeichnung = "01234567890";
				Nullpunktsfenster = 0;
				UserEinheit = 0;
				Anzeige_KommaPos = 1;
				Anzeige_Range_Anfang = 0;
				Anzeige_Range_Ende = 1000;
				TableUnit = "TAB1";
				
				Sprache = 0;
				// TempLimit is decoded from the factory words, but this user branch resets it as
				// well.
				TempLimit = 700;
				TempMax = 0;
				TempMaxCount = 0;
				TabelleCount = 0;
				//Diverse slTab - Eintraege!
				for (int i = 0; i < TabelleItems.Length; i++)
				{
					LinTabEntry item = new LinTabEntry { soll = 0, ist = 0 };
					TabelleItems[i] = item;
				}
				break;
			}

		}
	}
}
