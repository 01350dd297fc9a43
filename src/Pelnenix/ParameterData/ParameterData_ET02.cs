/*
 * Converts an ET02 device's raw 16-bit parameter words into typed fields, and maps measured values
 * between a normalized 0–10000 scale, calibrated measurement values and integer display values
 * with decimal places. Raw factory and user word lists arrive through SetRohdaten, which stores
 * the list and then unpacks it with WerksAbgleichRohdaten2Parameter or
 * AnwenderparameterRohdaten2Parameter. The two index enums give each word's position in those
 * lists. The conversion chain norm → measured value → display (and back) reads the unpacked tables
 * AbglAu and EBC with AdcCount and EBCCount, plus the user range fields, so the factory data must
 * be unpacked or defaulted before any conversion. Most conversions branch on
 * is_EBC_BEZUGSWERT_Enable(), on bit 0x80 of the unit code, and on whether UserMeasuringRangeDP is
 * 4.
 */
using WelnoVik;
using System;
using System.Collections.Generic;

namespace Pelnenix.ParameterData
{
    /// <summary>
    /// Holds factory-calibration and user-parameter state for one device. The raw word lists and
    /// the shared fields used here without declaration (Dac, Temperatur_adc, Einheit, range, output
    /// and switch-point fields) are inherited from ParameterData.
    /// </summary>
    public class ParameterData_ET02 : ParameterData
    {
        /// <summary>
        /// TempGain, AdcCount, TempMaxLED and EBCCount are read straight from their factory words.
        /// AdcCount and EBCCount give how many entries of AbglAu and EBC are in use. The entry at
        /// count − 1 is the upper end of each scale, so both counts must be 1–6 before any
        /// conversion runs.
        /// </summary>
        public int TempGain;
        public int AdcCount;
        public int TempMaxLED;
        public int EBCCount;

        /// <summary>
        /// Raw NULLUNG user word, kept exactly as read with no scaling.
        /// </summary>
        public int Nullung;

        /// <summary>
        /// Derived rather than stored: AnwenderparameterRohdaten2Parameter picks Truebung when the
        /// unit code has bit 0x80 set, and Absorption otherwise.
        /// </summary>
        public enum Messprinzip_List
        {
            Absorption = 0,
            Truebung,
        }

        public Messprinzip_List Messprinzip;

        /// <summary>
        /// Word indexes into AnwenderRohDaten. BEZEICHNUNG (10) starts a 10-word text block
        /// covering indexes 10–19, and index 20 has no name. NULLPUNKT = 21 fixes the rest of the
        /// layout: SP1_A is 22, UNIT is 32 and CAL_COUNT is 35.
        /// </summary>
        public enum ANWENDER_PARAMETER_LIST_ET02
        {
            MB_USER_MIN = 0,
            MB_USER_MAX,
            DISPLAY,
            DAMPING_TRUEBUNG,
            DAMPING_TEMPERATUR,
            USER_OFFSET,
            I_GRENZ_MIN,
            I_GRENZ_MAX,
            I_ERROR,
            KEYLOCK,
            BEZEICHNUNG,
            NULLPUNKT = 21,
            SP1_A,
            SP2_A,
            SP1_E,
            SP2_E,
            SP1_FKT,
            SP2_FKT,
            SP1_DELAY,
            SP2_DELAY,
            USER_DARK_POINT,
            NULLUNG,
            UNIT,
            USER_DP,
            USER_MB_MAX,
            CAL_COUNT,
            CAL_SOLL,
            /// <summary>
            /// CAL_SOLL (36) and CAL_IST (42) each reserve six consecutive words, one per
            /// calibration point, which makes LAST_ENTRY 48.
            /// </summary>
            CAL_IST = CAL_SOLL + 6, // CAL_COUNT
            LAST_ENTRY = CAL_IST + 6
        };

        /// <summary>
        /// Word indexes into WerksAbgleichRohDaten. WerksAbgleichRohdaten2Parameter reads up to
        /// AU_EBC5 (62), so the list must hold at least 63 words (LAST_ENTRY).
        /// </summary>
        public enum WERKS_ABGLEICH_LIST_ET02
        {
            DAC_0 = 0,
            DAC_50,     //  linear
            DAC_100,    //  linear
            DAC_MIN,
            DAC_MAX,
            TEMPERATUR_ADC_MIN,
            TEMPERATUR_ADC_MAX,
            EINHEIT,
            ENABLE_PARAMETRIERUNG,
            SN1,
            SN2,
            SN3,
            SN4,
            SN5,
            SN6,
            SN7,
            SN8,
            DAC_LED,
            TEMP_GAIN,
            /// <summary>
            /// Ten L/H word pairs occupy indexes 19–38. Each pair is joined into one 32-bit AbglAdc
            /// value, with the H word as the upper half.
            /// </summary>
            ABGL_ADC0L,//  linear
            ABGL_ADC0H,//  calibration
            ABGL_ADC1L,//  linear
            ABGL_ADC1H,
            ABGL_ADC2L,
            ABGL_ADC2H,
            ABGL_ADC3L,
            ABGL_ADC3H,
            ABGL_ADC4L,
            ABGL_ADC4H,
            ABGL_ADC5L,
            ABGL_ADC5H,
            ABGL_ADC6L,
            ABGL_ADC6H,
            ABGL_ADC7L,
            ABGL_ADC7H,
            ABGL_ADC8L,
            ABGL_ADC8H,
            ABGL_ADC9L,
            ABGL_ADC9H,
            /// <summary>
            /// Six words at indexes 39–44 fill AbglAu; only the first AdcCount of them are used.
            /// </summary>
            ABGL_AU0,   //ADC_COUNT
            ABGL_AU1,
            ABGL_AU2,
            ABGL_AU3,
            ABGL_AU4,
            ABGL_AU5,
            /// <summary>
            /// Three words, each packing two 8-bit gains with the low byte going to the even Gain
            /// slot.
            /// </summary>
            GAIN0,      //  3 addresses
            GAIN1,
            GAIN2,
            ADC_COUNT,
            /// <summary>
            /// Six words at indexes 49–54 fill EBC; only the first EBCCount of them are used.
            /// </summary>
            EBC0,       //  EBC_COUNT  
            EBC1,
            EBC2,
            EBC3,
            EBC4,
            EBC5,
            TEMP_MAX_LED,
            EBC_COUNT,
            /// <summary>
            /// Six words at indexes 57–62 fill AU_EBC.
            /// </summary>
            AU_EBC0,    //  ADC_COUNT
            AU_EBC1,
            AU_EBC2,
            AU_EBC3,
            AU_EBC4,
            AU_EBC5,
            LAST_ENTRY
        };

        /// <summary>
        /// Pairs a soll value with an ist value. ActiveUserCalibrationData holds six of these, the
        /// same count as the CAL_SOLL/CAL_IST word slots.
        /// </summary>
        public struct LinTabEntry
        {
            public long soll;
            public long ist;
        }

        /// <summary>
        /// Bit 0x80 marks the EBC family: UNIT_FAU, UNIT_TEF, UNIT_MGL and UNIT_CDU2 follow
        /// UNIT_EBC as 0x81–0x84. Conversions test (unit &amp; UNIT_EBC) to choose the EBC table.
        /// They use the low bits, unit &amp; ~0x80, as the index into Unit_Factor.
        /// </summary>
        public enum UNIT_LIST
        {
            UNIT_AU = 0x00,
            UNIT_CDU1 = 0x01,
            UNIT_EBC = 0x80,
            UNIT_FAU,
            UNIT_TEF,
            UNIT_MGL,
            UNIT_CDU2
        };
        /// <summary>
        /// Backing field for Unit. The whole UNIT word is cast in, so a code outside this enum is
        /// kept as it is. Such a code falls to the default branches: an empty unit label and 0
        /// decimals.
        /// </summary>
        private UNIT_LIST u_test;

        /// <summary>
        /// Display factor per low-bit index. UNIT_EBC (index 0) uses 1, UNIT_FAU (1) and UNIT_TEF
        /// (2) use 4, UNIT_MGL (3) uses the fractional factor, and UNIT_CDU2 (4) uses 1. UNIT_AU
        /// also indexes entry 0. Display = value × factor, and entry = display ÷ factor.
        /// </summary>
        public double[] Unit_Factor = new double[] { 1, 4, 4, 0.4878000020980835, 1 };

        /// <summary>
        /// Backing field for UserMeasuringRange, the count that the CDU scales span.
        /// </summary>
        private int ur;

        /// <summary>
        /// Holds the ten joined 32-bit values, 0 to 4294967295, so it is long to fit the full
        /// unsigned range.
        /// </summary>
        public long[] AbglAdc = new long[10];
        public int[] AbglAu = new int[6];
        /// <summary>
        /// Six gains unpacked from three packed GAIN words.
        /// </summary>
        public int[] Gain = new int[6];
        public int[] EBC = new int[6];
        public int[] AU_EBC = new int[6];

        public UNIT_LIST Unit
        {
            get { return u_test; }
            set { u_test = value; }
        }
        public int UserMeasuringRange
        {
            get { return ur; }
            set { ur = value; }
        }

        /// <summary>
        /// Decimal places for CDU display. The value 4 switches the is_EBC_BEZUGSWERT_Enable()
        /// branches from the CDU scale back to per-unit handling.
        /// </summary>
        public int UserMeasuringRangeDP;
        public int UserCalibrationCount;

        public int TempMax;
        public int TempMaxCount;

        public LinTabEntry[] ActiveUserCalibrationData = new LinTabEntry[6];

        public short ActiveUserCalibrationCount;

        /// <summary>
        /// Filled from all six CAL_SOLL and CAL_IST words regardless of UserCalibrationCount. Slots
        /// beyond the count still hold whatever the list contained, or 0 when the list is too
        /// short.
        /// </summary>
        public int[] CalSoll = new int[6];
        public int[] CalIst = new int[6];


        public enum LIN_TAB_LIST
        {
            LIN_TAB_COUNT,
            LIN_TAB_ENTRY
        };


        /// <summary>
        /// Full scale of the normalized value: norm 0 maps to the lower end of the active scale and
        /// 10000 to the upper end, in both CalcNorm2MW and CalcMW2Norm.
        /// </summary>
        public const int NORM_MAX = 10000;
        public const int EINGABE_NORM_MAX = 30000;
        /// <summary>
        /// Fixed upper end of the EBC scale, with lower end 0. It replaces the EBC table when
        /// is_EBC_BEZUGSWERT_Enable() is true.
        /// </summary>
        public const int EBC_BEZUGSWERT = 3250;

        /// <summary>
        /// Only stores the device info string. The fields declared here keep their zero or array
        /// defaults until SetRohdaten or DefaultData fills them.
        /// </summary>
        public ParameterData_ET02(String devInfo)
        {
            DeviceInfoString = devInfo;
        }

        /// <summary>
        /// Unpacks the factory word list into fields. It indexes WerksAbgleichRohDaten directly, so
        /// the list must hold at least 63 words. Unlike GetWerksParameterDaten, there is no
        /// fallback to 0 for a short list.
        /// </summary>
        public override void WerksAbgleichRohdaten2Parameter()
        {
            Int16 v;

            // DAC
            for (int i = 0; i < 3; i++)
            {
                v = WerksAbgleichRohDaten[i];
                // Casting an Int16 straight to uint sign-extends, so a word of -1 becomes
                // 4294967295. The masked casts below turn the same word into 65535.
                Dac[i] = (uint)v;
            }

            v = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.DAC_MIN];
            Dac[3] = (uint)v;

            v = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.DAC_MAX];
            Dac[4] = (uint)v;

            // Temperatur_adc
            v = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.TEMPERATUR_ADC_MIN];
            // Masking with 0xffff keeps only the 16 raw bits, so a word stored as -1 reads as
            // 65535.
            Temperatur_adc[0] = (uint)((v & 0xffff));

            v = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.TEMPERATUR_ADC_MAX];
            Temperatur_adc[1] = (uint)((v & 0xffff));

            v = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.EINHEIT];
            Einheit = v;

            v = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.ENABLE_PARAMETRIERUNG];
            EnableParametrierung = v;

            v = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.DAC_LED];
            DacLED = (uint)(v & 0xffff);

            // Decodes the eight SN words into a 16-character string, two characters per word.
            Seriennummer = SeriennummerRohdaten;

            v = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.TEMP_GAIN];
            TempGain = v;

            for (int i = 0; i < 10; i++)
            {
                // Joins each L/H word pair as (H & 0xFFFF) × 65536 + (L & 0xFFFF). The default
                // AbglAdc[0] of 121575 corresponds to H = 1 and L = 56039. L comes out of the list
                // as -9497, and the mask restores 56039.
                AbglAdc[i] = (uint)(WerksAbgleichRohDaten[((int)WERKS_ABGLEICH_LIST_ET02.ABGL_ADC0L) + i*2] & 0xFFFF);
                AbglAdc[i] += (uint)((WerksAbgleichRohDaten[((int)WERKS_ABGLEICH_LIST_ET02.ABGL_ADC0L) + i * 2 + 1] & 0xFFFF) * 65536);
            }

            for (int i = 0; i < 6; i++)
            {
                // The three 6-word blocks are each contiguous, so every block is read by offset
                // from its first index.
                AbglAu[i] = WerksAbgleichRohDaten[((int)WERKS_ABGLEICH_LIST_ET02.ABGL_AU0) + i];
                EBC[i] = WerksAbgleichRohDaten[((int)WERKS_ABGLEICH_LIST_ET02.EBC0) + i];
                AU_EBC[i] = WerksAbgleichRohDaten[((int)WERKS_ABGLEICH_LIST_ET02.AU_EBC0) + i];
            }

            for (int i = 0; i < 3; i++)
            {
                // Each GAIN word packs two gains: the low byte goes to the even slot and the high
                // byte to the odd slot. For example, 0x0302 at GAIN1 gives Gain[2] = 2 and Gain[3]
                // = 3. The & 0xFF after the shift drops the sign bits of negative words.
                Gain[i * 2 + 1] = (WerksAbgleichRohDaten[((int)WERKS_ABGLEICH_LIST_ET02.GAIN0) + i] >> 8) & 0xFF;
                Gain[i * 2] = (WerksAbgleichRohDaten[((int)WERKS_ABGLEICH_LIST_ET02.GAIN0) + i]) & 0xFF;
            }

            // The counts are stored as read. Conversions later index AbglAu[AdcCount - 1] and
            // EBC[EBCCount - 1], which throw unless each count is 1–6.
            AdcCount = WerksAbgleichRohDaten[((int)WERKS_ABGLEICH_LIST_ET02.ADC_COUNT)];

            TempMaxLED = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.TEMP_MAX_LED];

            EBCCount = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.EBC_COUNT];
        }

        /// <summary>
        /// Unpacks the user word list through GetAnwenderDaten, so missing words read as 0 instead
        /// of throwing. The name is the exception: GetBezeichnung handles it with its own
        /// try/catch.
        /// </summary>
        public override void AnwenderparameterRohdaten2Parameter()
        {
            // Only bit 0x80 of the UNIT word counts here: 0x81 (UNIT_FAU) gives Truebung, while
            // 0x01 (UNIT_CDU1) gives Absorption.
            Messprinzip = (GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.UNIT) & (int)UNIT_LIST.UNIT_EBC) == 0 ? Messprinzip_List.Absorption : Messprinzip_List.Truebung;

            Unit = (UNIT_LIST)GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.UNIT);

            UserMeasuringRangeDP = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.USER_DP);
            UserMeasuringRange = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.USER_MB_MAX);

            // Range start and end stay on the 0–10000 norm scale. CalcAU2CDU and the EBC helpers
            // use them as the user's window onto that scale.
            MessbereichsAnfangNorm = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.MB_USER_MIN);
            MessbereichsEndeNorm = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.MB_USER_MAX);
            Display = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.DISPLAY);
            // Damping and switch-point delay words are stored in tenths (raw 25 → 2.5). Output
            // current words are stored in hundredths (raw 380 → 3.8).
            DampingTemperatur = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.DAMPING_TEMPERATUR) / 10.0;
            DampingTruebung = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.DAMPING_TRUEBUNG) / 10.0;
            UserOffset = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.USER_OFFSET);
            AusgangMin = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.I_GRENZ_MIN) / 100.0;
            AusgangMax = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.I_GRENZ_MAX) / 100.0;
            AusgangError = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.I_ERROR) / 100.0;
            Keylock = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.KEYLOCK);
            Bezeichnung = GetBezeichnung();
            Nullpunktsfenster = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.NULLPUNKT);

            SchaltpunktAus = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.SP1_A);
            SchaltpunktEin = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.SP1_E);
            SchaltpunktDelay = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.SP1_DELAY) / 10.0;
            SchaltpunktFunktion = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.SP1_FKT);

            Schaltpunkt2Aus = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.SP2_A);
            Schaltpunkt2Ein = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.SP2_E);
            Schaltpunkt2Delay = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.SP2_DELAY) / 10.0;
            Schaltpunkt2Funktion = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.SP2_FKT);

            UserDarkPoint = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.USER_DARK_POINT);
            Nullung = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.NULLUNG);

            UserCalibrationCount = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.CAL_COUNT);

            // Reads all six slots of each block; CAL_SOLL + i and CAL_IST + i step through words
            // 36–41 and 42–47.
            for (int i = 0; i < 6; i++)
            {
                CalSoll[i] = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.CAL_SOLL + i);
                CalIst[i] = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02.CAL_IST + i);
            }
        }

        /// <summary>
        /// Returns the user word at index, or 0 when the list is shorter, including when it is
        /// empty.
        /// </summary>
        public short GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET02 index)
        {
            if ((int)index < AnwenderRohDaten.Count)
                return AnwenderRohDaten[((int)index)];
            else
                return 0;
        }

        /// <summary>
        /// Returns the factory word at index, or 0 when the list is shorter, including when it is
        /// empty.
        /// </summary>
        public short GetWerksParameterDaten(WERKS_ABGLEICH_LIST_ET02 index)
        {
            if ((int)index < WerksAbgleichRohDaten.Count)
                return WerksAbgleichRohDaten[((int)index)];
            else
                return 0;
        }

        /// <summary>
        /// Picks the localized unit label. Without the EBC reference, the label follows Unit
        /// directly. With it and UserMeasuringRangeDP not 4, only bit 0x80 matters: non-EBC codes
        /// get the UNIT_CDU1 label and EBC codes the UNIT_CDU2 label. With DP 4, the per-unit
        /// labels return, but the two CDU codes have no case there and yield an empty string, as
        /// does any unknown code.
        /// </summary>
        public override string GetMeasuringUnit()
        {
            string uStr = "";

            if(!is_EBC_BEZUGSWERT_Enable())
            {
                switch (Unit)
                {
                    case UNIT_LIST.UNIT_AU:
                        uStr = Localisation.GetString("UNIT_AU");
                        break;
                    case UNIT_LIST.UNIT_EBC:
                        uStr = Localisation.GetString("UNIT_EBC");
                        break;
                    case UNIT_LIST.UNIT_FAU:
                        uStr = Localisation.GetString("UNIT_FAU");
                        break;
                    case UNIT_LIST.UNIT_MGL:
                        uStr = Localisation.GetString("UNIT_MGL");
                        break;
                    case UNIT_LIST.UNIT_TEF:
                        uStr = Localisation.GetString("UNIT_TEF");
                        break;
                    case UNIT_LIST.UNIT_CDU1:
                        uStr = Localisation.GetString("UNIT_CDU1");
                        break;
                    case UNIT_LIST.UNIT_CDU2:
                        uStr = Localisation.GetString("UNIT_CDU2");
                        break;
                }
            }
            else
            {
                if (UserMeasuringRangeDP != 4)
                {
                    if ((Unit & UNIT_LIST.UNIT_EBC) == 0)
                        uStr = Localisation.GetString("UNIT_CDU1");
                    else
                        uStr = Localisation.GetString("UNIT_CDU2");
                }
                else
                {
                    switch (Unit)
                    {
                        case UNIT_LIST.UNIT_AU:
                            uStr = Localisation.GetString("UNIT_AU");
                            break;
                        case UNIT_LIST.UNIT_EBC:
                            uStr = Localisation.GetString("UNIT_EBC");
                            break;
                        case UNIT_LIST.UNIT_FAU:
                            uStr = Localisation.GetString("UNIT_FAU");
                            break;
                        

                        case UNIT_LIST.UNIT_MGL:
                            uStr = Localisation.GetString("UNIT_MGL");
                            break;

                        case UNIT_LIST.UNIT_TEF:
                            uStr = Localisation.GetString("UNIT_TEF");
                            break;
                    }
                }
            }

            return uStr;
        }

        /// <summary>
        /// Serial number stored as 16 characters in the eight SN words, high byte first. Reading
        /// does not trim the space padding.
        /// </summary>
        public string SeriennummerRohdaten
        {
            get
            {
                string bez = "";

                for (int i = 0; i < 8; i++)
                {
                    short word = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.SN1 + i];

                    try
                    {
                        // (word >> 8) & 0xFF and word & 0xFF are always 0–255, so each byte maps
                        // to a single char in that range.
                        bez += Convert.ToChar((word >> 8) & 0xFF);
                        bez += Convert.ToChar(word & 0xFF).ToString();
                    }
                    catch
                    {
                        bez += "  ";
                    }
                }

                return bez;
            }
            // Writes up to 16 characters, two per word, with the first character in the high byte.
            // Shorter input is padded with spaces, and characters past 16 are dropped. For
            // example, "AB" gives word 0x4142 followed by seven 0x2020 words.
            set
            {
                try
                {
                    for (int i = 0; i < 8; i++)
                    {
                        short word;
                        if ((i * 2) < value.Length)
                            word = (short)(value[i * 2] << 8);
                        else
                            word = (short)(' ' << 8);

                        if ((i * 2) + 1 < value.Length)
                            word += (short)(value[i * 2 + 1]);
                        else
                            word += (short)' ';

                        WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.SN1 + i] = word;
                    }
                }
                catch
                {
                    // A null value fails at value.Length and lands here, which resets all eight
                    // words to two spaces (0x2020).
                    for (int i = 0; i < 8; i++)
                    {
                        WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET02.SN1 + i] = (short)' ' << 8 | (short)' ';
                    }
                }
            }
        }

        /// <summary>
        /// Reads the 20-character device name from user words 10–19, high byte first, and trims
        /// trailing spaces. Any exception, such as a list shorter than 20 words, yields an empty
        /// string instead.
        /// </summary>
        public string GetBezeichnung()
        {
            string bez = "";

            try
            {
                short word;
                for (int i = 0; i < 10; i++)//ET02 10 16 Bit Wörter
                {
                    word = AnwenderRohDaten[(int)ANWENDER_PARAMETER_LIST_ET02.BEZEICHNUNG + i];
                    bez += (Convert.ToChar((word >> 8) & 0xFF)).ToString();
                    bez += (Convert.ToChar(word & 0xFF)).ToString();
                }

                bez = bez.TrimEnd(' ');
            }
            catch
            {
                bez = "";
            }

            return bez;
        }

        /// <summary>
        /// Always 0, whatever the divisor.
        /// </summary>
        public double GetGrundMessbereichMin()
        {
            return (0 / GetTeiler());
        }

        /// <summary>
        /// Top of the base range is the 19999 display count scaled by the current decimals: 3
        /// decimals give 19.999 and 0 decimals give 19999.
        /// </summary>
        public double GetGrundMessbereichMax()
        {
            return (19999 / GetTeiler());
        }

        /// <summary>
        /// Decimal places for the current Unit. Without the EBC reference, AU gets 3, the two CDU
        /// codes take UserMeasuringRangeDP, and all others get 0. With the reference on, any DP
        /// other than 4 is returned for every unit; DP 4 gives 3 for AU and 0 otherwise.
        /// </summary>
        public int GetNachkomma()
        {
            if (!is_EBC_BEZUGSWERT_Enable())
            {
                switch (Unit)
                {
                    case UNIT_LIST.UNIT_AU:
                        return 3;
                    case UNIT_LIST.UNIT_CDU1:
                        return UserMeasuringRangeDP;
                    case UNIT_LIST.UNIT_CDU2:
                        return UserMeasuringRangeDP;
                }
            }
            else
            {
                if (UserMeasuringRangeDP != 4)
                    return UserMeasuringRangeDP;

                if (Unit == UNIT_LIST.UNIT_AU)
                    return 3;
            }


            return 0;
        }

        /// <summary>
        /// Same rules as GetNachkomma() but for the given unit instead of Unit.
        /// GetTeiler(UNIT_LIST) relies on it.
        /// </summary>
        public int GetNachkomma(UNIT_LIST unit)
        {
            if (!is_EBC_BEZUGSWERT_Enable())
            {
                switch (unit)
                {
                    case UNIT_LIST.UNIT_AU:
                        return 3;
                    case UNIT_LIST.UNIT_CDU1:
                        return UserMeasuringRangeDP;
                    case UNIT_LIST.UNIT_CDU2:
                        return UserMeasuringRangeDP;
                }
            }
            else
            {
                if (UserMeasuringRangeDP != 4)
                    return UserMeasuringRangeDP;

                if (unit == UNIT_LIST.UNIT_AU)
                    return 3;
            }

            return 0;
        }


        /// <summary>
        /// Divisor that matches the current Unit's decimal places.
        /// </summary>
        public double GetTeiler()
        {
            int nk = GetNachkomma();

            return GetTeiler(nk);
        }

        /// <summary>
        /// Returns 10^nk by repeated multiplication: nk = 3 gives 1000, and zero or negative nk
        /// gives 1.
        /// </summary>
        public double GetTeiler(int nk)
        {
            double teiler = 1;

            for (int i = 0; i < nk; i++)
                teiler *= 10;

            return teiler;
        }

        /// <summary>
        /// Re-runs the unpacking for the chosen list without replacing it; any other type is
        /// ignored.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores the caller's list object itself, not a copy, then unpacks it at once. Later edits
        /// to that list change the raw data but not the fields until Rohdaten2Parameter runs again.
        /// For WERKSABGLEICH the list needs at least 63 words, or the unpacking throws.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Hands out the stored list itself, so edits made by the caller change this object's raw
        /// data. For any other type, para_list is left unchanged.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Empties both raw lists in place. If they were shared through SetRohdaten, the caller's
        /// lists are emptied too. The unpacked fields keep their values.
        /// </summary>
        public void Clear()
        {
            WerksAbgleichRohDaten.Clear();
            AnwenderRohDaten.Clear();
        }


        /// <summary>
        /// Maps a 0–10000 norm linearly onto a measured-value scale: mw = norm / 10000 × (end −
        /// start) + start. Non-EBC units use AbglAu[0] to AbglAu[AdcCount−1]. EBC units use 0 to
        /// EBC_BEZUGSWERT when the reference is on, otherwise EBC[0] to EBC[EBCCount−1]. With the
        /// DefaultData tables, norm 5000 gives 1200 for UNIT_AU, 500 for UNIT_EBC, or 1625 with the
        /// reference.
        /// </summary>
        public double CalcNorm2MW(double norm, UNIT_LIST unit)
        {
            double mw;
            mw = AbglAu[0];
            // Read before the unit test, so AdcCount must be 1–6 even when converting EBC units.
            double endVal = AbglAu[this.AdcCount - 1];

            if (is_EBC_BEZUGSWERT_Enable())
            {
                if ((unit & UNIT_LIST.UNIT_EBC) != 0)
                {
                    mw = 0;
                    endVal = EBC_BEZUGSWERT;
                }
            }
            else
            {
                if ((unit & UNIT_LIST.UNIT_EBC) != 0)
                {
                    mw = EBC[0];
                    endVal = EBC[EBCCount - 1];
                }
            }

            mw = norm / ((double)ParameterData_ET02.NORM_MAX) * (endVal - mw) + mw;
            return mw;
        }

        /// <summary>
        /// Turns a measured value into an integer display count plus decimal places.
        /// Convert.ToInt32 rounds half to even and throws on NaN or infinity. Without the EBC
        /// reference, AU shows mw with 3 decimals. CDU1 and CDU2 rescale into range counts with
        /// UserMeasuringRangeDP decimals. EBC-family units multiply by Unit_Factor with 0 decimals
        /// (UNIT_FAU: 300 → 1200).
        /// </summary>
        public void CalcMW2Anzeige(double mw, UNIT_LIST unit, int user_range, out int anz_value, out int dp)
        {
            if(!is_EBC_BEZUGSWERT_Enable())
            { 
                switch (unit)
                {
                    case UNIT_LIST.UNIT_AU:
                        anz_value = Convert.ToInt32(mw);
                        dp = 3;
                        break;
                    case UNIT_LIST.UNIT_CDU1:
                        anz_value = Convert.ToInt32(CalcAU2CDU(mw));
                        dp = UserMeasuringRangeDP;
                        break;
                    case UNIT_LIST.UNIT_CDU2:
                        anz_value = Convert.ToInt32(CalcEBC2CDU(mw, user_range));
                        dp = UserMeasuringRangeDP;
                        break;
                    case UNIT_LIST.UNIT_EBC:
                    case UNIT_LIST.UNIT_FAU:
                    case UNIT_LIST.UNIT_MGL:
                    case UNIT_LIST.UNIT_TEF:
                        mw *= Unit_Factor[(int)unit & ~(int)ParameterData_ET02.UNIT_LIST.UNIT_EBC];
                        anz_value = Convert.ToInt32(mw);
                        dp = 0;
                        break;
                    default:
                        anz_value = Convert.ToInt32(mw);
                        dp = 0;
                        break;
                }
            }
            else
            {
                // With the reference on and DP other than 4, every unit is shown on the CDU scale,
                // and bit 0x80 selects the EBC curve or the AU curve.
                if (UserMeasuringRangeDP != 4)
                {
                    if ((unit & UNIT_LIST.UNIT_EBC) == 0)
                    {
                        anz_value = Convert.ToInt32(CalcAU2CDU(mw));
                        dp = UserMeasuringRangeDP;
                    }
                    else
                    {
                        anz_value = Convert.ToInt32(CalcEBC2CDU(mw, user_range));
                        dp = UserMeasuringRangeDP;
                    }
                }
                else
                {
                    // DP 4 returns to per-unit display. The CDU codes have no case here, so they
                    // fall to the default and are shown unscaled with 0 decimals.
                    switch (unit)
                    {
                        case UNIT_LIST.UNIT_AU:
                            anz_value = Convert.ToInt32(mw);
                            dp = 3;
                            break;
                        case UNIT_LIST.UNIT_EBC:
                        case UNIT_LIST.UNIT_FAU:
                        case UNIT_LIST.UNIT_MGL:
                        case UNIT_LIST.UNIT_TEF:
                            mw *= Unit_Factor[(int)unit & ~(int)ParameterData_ET02.UNIT_LIST.UNIT_EBC];
                            anz_value = Convert.ToInt32(mw);
                            dp = 0;
                            break;
                        default:
                            anz_value = Convert.ToInt32(mw);
                            dp = 0;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Scales an AU value into UserMeasuringRange counts. Without the reference: (mw −
        /// AbglAu[0]) × range / (AbglAu[last] − AbglAu[0]), so the defaults 0–2400 with range 1000
        /// turn 1200 into 500. With it, mw first goes onto the norm scale (1200 → 5000) and then
        /// into the user window: window 0–10000 gives 500, and window 0–5000 gives 1000. Equal
        /// endpoints divide by zero, producing infinity or NaN.
        /// </summary>
        private double CalcAU2CDU(double fret)
        {
            if (!is_EBC_BEZUGSWERT_Enable())
            {
                fret = (fret - AbglAu[0]) * UserMeasuringRange;
                fret = fret / (AbglAu[this.AdcCount - 1] - AbglAu[0]);
            }
            else
            {
                fret = (fret - AbglAu[0]) * ParameterData_ET02.NORM_MAX;
                fret = fret / (AbglAu[this.AdcCount - 1] - AbglAu[0]);
                fret = (fret - MessbereichsAnfangNorm) * UserMeasuringRange;
                fret = fret / (MessbereichsEndeNorm - MessbereichsAnfangNorm);
            }
            return (fret);
        }

        /// <summary>
        /// Inverse of CalcAU2CDU, but the range comes from user_range rather than
        /// UserMeasuringRange. With the defaults, 500 out of 1000 gives back 1200. A user_range of
        /// 0 divides by zero.
        /// </summary>
        private double CalcCDU2AU(double fret, int user_range)
        {
            if (!is_EBC_BEZUGSWERT_Enable())
            {
                fret = fret / user_range;
                fret = fret * (AbglAu[this.AdcCount - 1] - AbglAu[0]);
                fret += AbglAu[0];
            }
            else
            {
                fret = fret * (MessbereichsEndeNorm - MessbereichsAnfangNorm);
                fret = fret / user_range;
                fret += MessbereichsAnfangNorm;
                fret = fret * (AbglAu[this.AdcCount - 1] - AbglAu[0]);
                fret = fret / ParameterData_ET02.NORM_MAX;
                fret += AbglAu[0];
            }

            return (fret);
        }

        /// <summary>
        /// Scales an EBC value into user_range counts between min and max. These are the ends of
        /// the EBC table, or, with the reference on, the user window's ends converted by
        /// CalcNorm2MW. For example, window 0–10000 becomes 0–3250, so 1625 with range 1000 gives
        /// 500.
        /// </summary>
        private double CalcEBC2CDU(double fret, int user_range)
        {
            double min = EBC[0];
            double max = EBC[this.EBCCount - 1];

            if (is_EBC_BEZUGSWERT_Enable())
            {
                max = CalcNorm2MW(MessbereichsEndeNorm, ParameterData_ET02.UNIT_LIST.UNIT_EBC);
                min = CalcNorm2MW(MessbereichsAnfangNorm, ParameterData_ET02.UNIT_LIST.UNIT_EBC);
            }

            fret = (fret - min) * user_range;
            fret = fret / (max - min);
            return (fret);
        }

        /// <summary>
        /// Inverse of CalcEBC2CDU with the same min and max: display / user_range × (max − min) +
        /// min.
        /// </summary>
        private double CalcCDU2EBC(double fret, int user_range)
        {
            double min = EBC[0];
            double max = EBC[this.EBCCount - 1];

            if(is_EBC_BEZUGSWERT_Enable())
            {
                max = CalcNorm2MW(MessbereichsEndeNorm, ParameterData_ET02.UNIT_LIST.UNIT_EBC);
                min = CalcNorm2MW(MessbereichsAnfangNorm, ParameterData_ET02.UNIT_LIST.UNIT_EBC);
            }

            fret = fret / user_range;
            fret = fret * (max - min);
            fret += min;
            return (fret);
        }

        /// <summary>
        /// Display conversion for entering range limits. AU and CDU1 values are shown as the raw
        /// measured value with 3 decimals instead of being rescaled. CDU2 values are treated as
        /// EBC, using factor Unit_Factor[0] (1) and 0 decimals. The remaining branches match
        /// CalcMW2Anzeige.
        /// </summary>
        public void CalcMW2Anzeige_MBEingabe(double mw, UNIT_LIST unit, out int anz_value, out int dp)
        {
            if (!is_EBC_BEZUGSWERT_Enable())
            {
                switch (unit)
                {
                    case UNIT_LIST.UNIT_AU:
                    case UNIT_LIST.UNIT_CDU1:
                        anz_value = Convert.ToInt32(mw);
                        dp = 3;
                        break;
                    case UNIT_LIST.UNIT_EBC:
                    case UNIT_LIST.UNIT_FAU:
                    case UNIT_LIST.UNIT_MGL:
                    case UNIT_LIST.UNIT_TEF:
                        mw *= Unit_Factor[(int)unit & ~(int)ParameterData_ET02.UNIT_LIST.UNIT_EBC];
                        anz_value = Convert.ToInt32(mw);
                        dp = 0;
                        break;
                    case UNIT_LIST.UNIT_CDU2:
                        mw *= Unit_Factor[(int)UNIT_LIST.UNIT_AU];
                        anz_value = Convert.ToInt32(mw);
                        dp = 0;
                        break;
                    default:
                        anz_value = Convert.ToInt32(mw);
                        dp = 0;
                        break;
                }
            }
            else
            {
                if (UserMeasuringRangeDP != 4)
                {
                    if ((unit & UNIT_LIST.UNIT_EBC) == 0)
                    {
                        anz_value = Convert.ToInt32(mw);
                        dp = 3;
                    }
                    else
                    {
                        mw *= Unit_Factor[(int)UNIT_LIST.UNIT_AU];
                        anz_value = Convert.ToInt32(mw);
                        dp = 0;
                    }
                }
                else
                {
                    switch (unit)
                    {
                        case UNIT_LIST.UNIT_AU:
                            anz_value = Convert.ToInt32(mw);
                            dp = 3;
                            break;
                        case UNIT_LIST.UNIT_EBC:
                        case UNIT_LIST.UNIT_FAU:
                        case UNIT_LIST.UNIT_MGL:
                        case UNIT_LIST.UNIT_TEF:
                            mw *= Unit_Factor[(int)unit & ~(int)ParameterData_ET02.UNIT_LIST.UNIT_EBC];
                            anz_value = Convert.ToInt32(mw);
                            dp = 0;
                            break;
                        default:
                            anz_value = Convert.ToInt32(mw);
                            dp = 0;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Inverse of CalcMW2Anzeige, with the branch chosen by the same reference and DP-4 rules.
        /// AU displays are taken as the value itself. EBC-family displays are divided by
        /// Unit_Factor (FAU 1200 → 300). CDU displays go through CalcCDU2AU or CalcCDU2EBC with
        /// user_range.
        /// </summary>
        public double CalcAnzeige2MW(int anzeige, UNIT_LIST unit, int user_range)
        {
            if (!is_EBC_BEZUGSWERT_Enable())
            {
                switch (unit)
                {
                    case UNIT_LIST.UNIT_AU:
                        return (anzeige);
                    case UNIT_LIST.UNIT_EBC:
                    case UNIT_LIST.UNIT_FAU:
                    case UNIT_LIST.UNIT_MGL:
                    case UNIT_LIST.UNIT_TEF:
                        return (anzeige / Unit_Factor[(int)unit & ~(int)ParameterData_ET02.UNIT_LIST.UNIT_EBC]);
                    case UNIT_LIST.UNIT_CDU1:
                        return (CalcCDU2AU(anzeige, user_range));
                    case UNIT_LIST.UNIT_CDU2:
                        return (CalcCDU2EBC(anzeige, user_range));
                    default:
                        return (anzeige);
                }
            }
            else
            {
                if (UserMeasuringRangeDP != 4)
                {
                    if ((unit & UNIT_LIST.UNIT_EBC) == 0)
                        return (CalcCDU2AU(anzeige, user_range));
                    else
                        return (CalcCDU2EBC(anzeige, user_range));
                }
                else
                {
                    switch (unit)
                    {
                        case UNIT_LIST.UNIT_AU:
                            return (anzeige);
                        case UNIT_LIST.UNIT_EBC:
                        case UNIT_LIST.UNIT_FAU:
                        case UNIT_LIST.UNIT_MGL:
                        case UNIT_LIST.UNIT_TEF:
                            return (anzeige / Unit_Factor[(int)unit & ~(int)ParameterData_ET02.UNIT_LIST.UNIT_EBC]);
                        default:
                            return (anzeige);
                    }
                }
            }
        }

        /// <summary>
        /// Norm → measured value → display, with both steps keyed on the same unit.
        /// </summary>
        public void CalcNorm2Anzeige(int norm, UNIT_LIST unit, int user_range, out int anzeige, out int dp)
        {
            double mw = CalcNorm2MW(norm, unit);

            CalcMW2Anzeige(mw, unit, user_range, out anzeige, out dp);
        }

        public void CalcNorm2Anzeige_MBEingabe(int norm, UNIT_LIST unit, out int anzeige, out int dp)
        {
            double mw = CalcNorm2MW(norm, unit);

            CalcMW2Anzeige_MBEingabe(mw, unit, out anzeige, out dp);
        }

        /// <summary>
        /// Display → measured value → norm. With the defaults and the reference off, 500 on a CDU1
        /// range of 1000 becomes 1200 and then norm 5000.
        /// </summary>
        public int CalcAnzeige2Norm(int anzeige, UNIT_LIST unit, int user_range)
        {
            double mw = CalcAnzeige2MW(anzeige, unit, user_range);

            return CalcMW2Norm(mw, unit);
        }

        public int CalcAnzeige2Norm_MBEingabe(int anzeige, UNIT_LIST unit)
        {
            double mw = CalcAnzeige2MW_MBEingabe(anzeige, unit);

            return CalcMW2Norm(mw, unit);
        }

        /// <summary>
        /// Inverse of CalcNorm2MW using the same scale choice, rounded to an int: (mw − min) / (max
        /// − min) × 10000. Values outside the scale give norms below 0 or above 10000, with no
        /// clamping.
        /// </summary>
        public int CalcMW2Norm(double mw, UNIT_LIST unit)
        {
            double min = AbglAu[0];
            double max = AbglAu[this.AdcCount - 1];
            if ((unit & UNIT_LIST.UNIT_EBC) != 0)
            {
                if (is_EBC_BEZUGSWERT_Enable())
                {
                    min = 0;
                    max = EBC_BEZUGSWERT;
                }
                else
                {
                    min = EBC[0];
                    max = EBC[this.EBCCount - 1];
                }
            }

            return Convert.ToInt32((mw - min) / (max - min) * ParameterData_ET02.NORM_MAX);
        }


        /// <summary>
        /// Inverse of CalcMW2Anzeige_MBEingabe. AU and CDU1 entries are the measured value itself,
        /// EBC-family entries are divided by their factor, and CDU2 entries are divided by
        /// Unit_Factor[0].
        /// </summary>
        private double CalcAnzeige2MW_MBEingabe(int anzeige, UNIT_LIST unit)
        {
            if(!is_EBC_BEZUGSWERT_Enable())
            { 
                switch (unit)
                {
                    case UNIT_LIST.UNIT_AU:
                    case UNIT_LIST.UNIT_CDU1:
                        return (anzeige);
                    case UNIT_LIST.UNIT_EBC:
                    case UNIT_LIST.UNIT_FAU:
                    case UNIT_LIST.UNIT_MGL:
                    case UNIT_LIST.UNIT_TEF:
                        return (anzeige / Unit_Factor[(int)unit & ~(int)ParameterData_ET02.UNIT_LIST.UNIT_EBC]);
                    case UNIT_LIST.UNIT_CDU2:
                        return (anzeige / Unit_Factor[(int)UNIT_LIST.UNIT_AU]);
                    default:
                        return (anzeige);
                }
            }
            else
            {
                if (UserMeasuringRangeDP != 4)
                {
                    if ((unit & UNIT_LIST.UNIT_EBC) == 0)
                        return (anzeige);
                    else
                        return (anzeige / Unit_Factor[(int)UNIT_LIST.UNIT_AU]);
                }
                else
                {
                    switch (unit)
                    {
                        case UNIT_LIST.UNIT_AU:
                            return (anzeige);
                        case UNIT_LIST.UNIT_EBC:
                        case UNIT_LIST.UNIT_FAU:
                        case UNIT_LIST.UNIT_MGL:
                        case UNIT_LIST.UNIT_TEF:
                            return (anzeige / Unit_Factor[(int)unit & ~(int)ParameterData_ET02.UNIT_LIST.UNIT_EBC]);
                        default:
                            return (anzeige);
                    }
                }
            }
        }


        /// <summary>
        /// Divisor that matches the given unit's decimal places.
        /// </summary>
        public double GetTeiler(UNIT_LIST unit)
        {
            return GetTeiler(GetNachkomma(unit));
        }

        public int Messwert2Norm(string mw)
        {
            return Messwert2Norm(Convert.ToDouble(mw));
        }

        /// <summary>
        /// Turns a measured value in display units into a norm. It scales by 10^decimals for Unit,
        /// rounds to a display count, then runs CalcAnzeige2Norm with UserMeasuringRange. With the
        /// defaults, Unit AU and the reference off, 1.2 → 1200 → norm 5000.
        /// </summary>
        public int Messwert2Norm(double mw)
        {
            mw *= GetTeiler(Unit);

            int norm = (int)CalcAnzeige2Norm(Convert.ToInt32(mw), Unit, UserMeasuringRange);

            return norm;
        }

        /// <summary>
        /// Formats a norm as a measured value. The display count is divided by 10^decimals for Unit
        /// and printed with the dp from CalcMW2Anzeige, using a built format such as "{0:F3}". With
        /// the defaults, Unit AU and the reference off, norm 5000 gives 1200 / 1000 → "1.200", with
        /// the separator set by the current culture.
        /// </summary>
        public string Norm2Messwert_Formatiert(int norm)
        {
            int mw, dp;

            CalcNorm2Anzeige(norm, Unit, UserMeasuringRange, out mw, out dp);

            return (String.Format(String.Format("{{0:F{0}}}", dp), mw / GetTeiler(Unit)));
        }

        /// <summary>
        /// Same as Norm2Messwert_Formatiert without the formatting. The display count is an int, so
        /// the result carries only that count's precision.
        /// </summary>
        public double Norm2Messwert(int norm)
        {
            int mw, dp;

            CalcNorm2Anzeige(norm, Unit, UserMeasuringRange, out mw, out dp);

            return (mw / GetTeiler(Unit));
        }

        /// <summary>
        /// Copies only the unpacked factory values into an existing object. Arrays are copied
        /// element by element, so p_copy keeps its own arrays. User parameters and the raw word
        /// lists are not copied. p_copy must already exist, with arrays at least as long as this
        /// one's.
        /// </summary>
        public void Clone(ref ParameterData_ET02 p_copy)
        {
            for (int i = 0; i < Dac.Length; i++)
                p_copy.Dac[i] = this.Dac[i];

            p_copy.Temperatur_adc[0] = Temperatur_adc[0];
            p_copy.Temperatur_adc[1] = Temperatur_adc[1];

            p_copy.Einheit = Einheit;
            p_copy.EnableParametrierung = EnableParametrierung;
            p_copy.Seriennummer = Seriennummer;
            p_copy.DacLED = DacLED;
            p_copy.TempGain = TempGain;

            for (int i = 0; i < 10; i++)
                p_copy.AbglAdc[i] = AbglAdc[i];

            for (int i = 0; i < 6; i++)
            {
                p_copy.AbglAu[i] = AbglAu[i];
                p_copy.Gain[i] = Gain[i];
                p_copy.EBC[i] = EBC[i];
                p_copy.AU_EBC[i] = AU_EBC[i];
            }

            p_copy.AdcCount = AdcCount;
            p_copy.TempMaxLED = TempMaxLED;
            p_copy.EBCCount = EBCCount;
        }

        /// <summary>
        /// Sets the unpacked fields to built-in defaults for one group; the raw word lists are
        /// untouched, and any other type is ignored. The factory defaults give a six-point AU table
        /// spanning 0–2400 and a six-point EBC table spanning 0–1000, the tables behind the worked
        /// examples in the conversion methods.
        /// </summary>
        public void DefaultData(PARAMETER_TYP range)
        {
            switch (range)
            {
                case PARAMETER_TYP.WERKSABGLEICH:
                    Dac[0] = 710;
                    Dac[1] = 1910;
                    Dac[2] = 3110;

                    Dac[3] = 400;
                    Dac[4] = 2000;

                    Temperatur_adc[0] = 35560;                    
                    Temperatur_adc[1] = 35560;

                    Einheit = 0;
                    EnableParametrierung = 1 | 0x80;
                    Seriennummer = "";


                    DacLED = 3100;
                    TempGain = 0x00;


                    AbglAdc[0] = 121575;
                    AbglAdc[1] = 14430;     
                    AbglAdc[2] = 14430;
                    AbglAdc[3] = 0;
                    AbglAdc[4] = 0;
                    AbglAdc[5] = 0;
                    AbglAdc[6] = 0;
                    AbglAdc[7] = 0;
                    AbglAdc[8] = 0;
                    AbglAdc[9] = 0;

                    AbglAu[0] = 0;
                    AbglAu[1] = 500;
                    AbglAu[2] = 980;
                    AbglAu[3] = 1460;
                    AbglAu[4] = 1940;
                    AbglAu[5] = 2400;

                    // Only the first three gains are reset; Gain[3] to Gain[5] keep their current
                    // values.
                    Gain[0] = 0;
                    Gain[1] = 0;
                    Gain[2] = 0;

                    AdcCount = 6;

                    EBC[0] = 0;
                    EBC[1] = 25;
                    EBC[2] = 50;
                    EBC[3] = 200;
                    EBC[4] = 250;
                    EBC[5] = 1000;

                    TempMax = 100;

                    EBCCount = 6;

                    AU_EBC[0] = 0;
                    AU_EBC[1] = 40;
                    AU_EBC[2] = 68;
                    AU_EBC[3] = 270;
                    AU_EBC[4] = 307;
                    AU_EBC[5] = 928;
                    break;
                case PARAMETER_TYP.ANWENDERPARAMETER:
                    MessbereichsAnfangNorm = 0;
                    MessbereichsEndeNorm = 10000;
                    Display = 0;
                    DampingTruebung = 0.0;
                    DampingTemperatur = 0.0;
                    UserOffset = 0;
                    AusgangMin = 380;
                    AusgangMax = 2250;
                    AusgangError = 350;
                    Keylock = 0;
                    Bezeichnung = "           ";
                    Nullung = 0;


                    SchaltpunktAus = 1000;
                    Schaltpunkt2Aus = 3000;
                    SchaltpunktEin = 2000;
                    Schaltpunkt2Ein = 4000;
                    SchaltpunktFunktion = 0;
                    Schaltpunkt2Funktion = 0;
                    SchaltpunktDelay = 0;
                    Schaltpunkt2Delay = 0;
                    UserDarkPoint = 0;
                    Unit = UNIT_LIST.UNIT_AU;
                    UserMeasuringRangeDP = 0;
                    UserMeasuringRange = 1000;
                    UserCalibrationCount = 6;

                    // CalIst and CalSoll receive identical tables at 0, 2000, …, NORM_MAX, so each
                    // ist point equals its soll point across the norm scale.
                    CalIst[0] = 0;
                    CalIst[1] = 2000;
                    CalIst[2] = 4000;
                    CalIst[3] = 6000;
                    CalIst[4] = 8000;
                    CalIst[5] = ParameterData_ET02.NORM_MAX;

                    CalSoll[0] = 0;
                    CalSoll[1] = 2000;
                    CalSoll[2] = 4000;
                    CalSoll[3] = 6000;
                    CalSoll[4] = 8000;
                    CalSoll[5] = ParameterData_ET02.NORM_MAX;
                    break;
                default:
                    break;
            }
        }
    }
}
