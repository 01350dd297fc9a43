/*
 * Decodes and encodes the ET01 parameter layout, with each enum value giving a word offset into
 * one of the two raw lists. SetRohdaten stores the given list instance and decodes it at once;
 * GetRohdaten hands back that same instance. Factory decoding fills the ADC, DAC and temperature
 * points, the decimal position, the base range and the serial number. User decoding scales values
 * by GetTeiler, a power of ten read from the factory list, or by fixed divisors. It therefore
 * needs the factory list loaded with at least 13 words first; otherwise the index throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelnenix.ParameterData
{
    public class ParameterData_ET01 : ParameterData
    {
        /// <summary>
        /// Word offsets in the user block. BEZEICHNUNG begins a ten-word name that GetBezeichnung
        /// reads from offsets 10 to 19; the next named entry starts at 21.
        /// </summary>
        public enum ANWENDER_PARAMETER_LIST_ET01
        {
            MB_USER_MIN = 0,
            MB_USER_MAX = 1,
            DISPLAY = 2,
            DAMPING_TRUEBUNG = 3,
            DAMPING_TEMPERATUR = 4,
            USER_OFFSET = 5,
            I_GRENZ_MIN = 6,
            I_GRENZ_MAX = 7,
            I_ERROR = 8,
            KEYLOCK = 9,
            BEZEICHNUNG = 10,
            NULLPUNKT = 21,
            SP1_A = 22,
            SP2_A = 23,
            SP1_E = 24,
            SP2_E = 25,
            SP1_FKT = 26,
            SP2_FKT = 27,
            SP1_DELAY = 28,
            SP2_DELAY = 29,
            USER_DARK_POINT = 30,
            NULLUNG = 31,
            LAST_ENTRY = 32
        }
        private enum LIN_TAB_LIST
        {
            LIN_TAB_COUNT = 0,
            LIN_TAB_ENTRY = 1,
        }

        /// <summary>
        /// Word offsets in the factory block. SN1 to SN8 are eight words that each carry two
        /// serial-number characters, giving 16 characters in all.
        /// </summary>
        public enum WERKS_ABGLEICH_LIST_ET01
        {
            ADC_0 = 0,
            ADC_25 = 1,
            ADC_50 = 2,
            ADC_75 = 3,
            ADC_100 = 4,
            DAC_0 = 5,
            DAC_50 = 6,
            DAC_100 = 7,
            DAC_MIN = 8,
            DAC_MAX = 9,
            TEMPERATUR_ADC_MIN = 10,
            TEMPERATUR_ADC_MAX = 11,
            KOMMA_POS = 12,
            MB_MIN = 13,
            MB_MAX = 14,
            DUMMY = 15,
            GAIN = 16,
            EINHEIT = 17,
            ENALBLE_PARAMETRIERUNG = 18,
            SN1 = 19,
            SN2 = 20,
            SN3 = 21,
            SN4 = 22,
            SN5 = 23,
            SN6 = 24,
            SN7 = 25,
            SN8 = 26,
            DAC_LED = 27,
            LAST_ENTRY = 28
        }
        /// <summary>
        /// Raw ADC calibration points taken from factory offsets 0 to 4, ADC_0 to ADC_100.
        /// </summary>
        public UInt32[] Adc = new UInt32[5] {0,0,0,0,0};

        #region WerksabgleichPara
        /// <summary>
        /// Hier bekommt die Parameterklasse die Rohdaten vom Geraet, kann diese aufbereiten.
        /// Diese auch umgekehrt aufbereiten, Rohdaten2Parameter
        /// </summary>
        public override void WerksAbgleichRohdaten2Parameter()
        {
            // Every read below indexes the list directly, so the factory list must hold at least
            // 28 words (up to DAC_LED at 27) or an ArgumentOutOfRangeException is thrown partway
            // through.
            short tmp;
            for (int i = 0; i < 5; i++)
            {
                tmp = WerksAbgleichRohDaten[i];
                // The unchecked cast sign-extends negative words, so a raw -1 (0xFFFF) becomes
                // 4294967295 rather than 65535.
                Adc[i] = (UInt32)tmp;
            }

            // Copies DAC_0, DAC_50 and DAC_100 into Dac[0..2]; DAC_MIN and DAC_MAX follow into
            // Dac[3] and Dac[4].
            for (int i = 0; i < 3; i++)
            {
                tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.DAC_0 + i];
                Dac[i] = (UInt32)tmp;
            }

            tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.DAC_MIN];
            Dac[3] = (UInt32)tmp;

            tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.DAC_MAX];
            Dac[4] = (UInt32)tmp;

            tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.TEMPERATUR_ADC_MIN];
            Temperatur_adc[0] = (UInt32)tmp;

            tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.TEMPERATUR_ADC_MAX];
            Temperatur_adc[1] = (UInt32)tmp;

            tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.KOMMA_POS];
            KommaPos = tmp;

            tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.MB_MIN];
            GrundMessbereichsAnfang_RohDaten = tmp;

            tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.MB_MAX];
            GrundMessbereichsEnde_RohDaten = tmp;

            tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.GAIN];
            Gain = tmp;

            tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.EINHEIT];
            Einheit = tmp;

            tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.ENALBLE_PARAMETRIERUNG];
            EnableParametrierung = tmp;

            tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.DAC_LED];
            DacLED = (UInt32)tmp;

            // Rebuilt from the SN1 to SN8 words through the property getter, so it reflects the
            // raw list as it is now.
            Seriennummer = SeriennummerRohdaten;
        }

        /// <summary>
        /// Die Seriennummer im Werksabgleich ist immer 16 Zeichen lang (incl. nullen am Ende)
        /// </summary>
        public string SeriennummerRohdaten
        {
            // Takes the high byte first, then the low byte, so word 0x4142 gives "AB". The result
            // is always 16 characters; zero bytes stay in the string as '\0', and nothing is
            // trimmed.
            get
            {
                //Seriennummer ermitteln
                string str = "";
                for (int i = 0; i < 8; i++)
                {
                    short tmp = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.SN1 + i];
                    try
                    {
                        str += Convert.ToChar((tmp >> 8) & 0xFF);
                        str += Convert.ToChar((tmp) & 0xFF);
                    }
                    catch
                    {
                        str += "  ";
                    }
                }
                return str;
            }
            // Packs two characters per word, high byte first, and pads with spaces, so "AB1" gives
            // 0x4142, 0x3120 and then 0x2020 for the remaining six words. Characters past the
            // sixteenth are ignored.
            set
            {
                try
                {

                    for (int i = 0; i < 8; i++)
                    {
                        short tmp;
                        if ((i * 2) < value.Length)
                        {
                            tmp = (short)(value[i * 2] << 8);
                        }
                        else
                        {
                            tmp = (short)(' ' << 8);
                        }
                        if ((i * 2 + 1) < value.Length)
                        {
                            tmp += (short)value[(i * 2) + 1];
                        }
                        else
                        {
                            tmp += (short)' ';
                        }
                        WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.SN1 + i] = tmp;
                    }
                }
                catch
                {
                    // Reached when the value is null (value.Length throws); all eight serial words
                    // are then set to two spaces each.
                    for (int i = 0; i < 8; i++)
                    {
                        WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.SN1 + i] = (short)0x2020;
                    }
                }
            }
        }

        /// <summary>
        /// Reads KOMMA_POS straight from the raw list rather than the KommaPos field, so it works
        /// before factory decoding. A raw value of 3 gives 1000, and zero or a negative value gives
        /// 1.
        /// </summary>
        public Double GetTeiler()
        {
            Double ret = 1;
            for (int i = 0; i < WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.KOMMA_POS]; i++)
            {
                ret = ret * 10;
            }
            return ret;
        }

        #endregion

        #region AnwenderPara
        /// <summary>
        /// Hier bekommt die Parameterklasse die Rohdaten vom Geraet, kann diese aufbereiten.
        /// Diese auch umgekehrt aufbereiten, Rohdaten2Parameter
        /// </summary>
        public override void AnwenderparameterRohdaten2Parameter()
        {
            // Computed once from the factory list, which must already contain the KOMMA_POS word.
            Double teiler = this.GetTeiler();
            // With raw 1500 and KOMMA_POS 2 this gives 15.0; the switch points below use the same
            // scaling.
            MessbereichsAnfangNorm = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.MB_USER_MIN) / teiler; // (:teiler
            MessbereichsEndeNorm = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.MB_USER_MAX) / teiler; // (:teiler
            Display = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.DISPLAY);
            // Damping values are stored in tenths, so raw 25 decodes as 2.5.
            DampingTemperatur = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.DAMPING_TEMPERATUR) / 10.0;  // (:10.0
            DampingTruebung = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.DAMPING_TRUEBUNG) / 10.0;  // (:10.0
            UserOffset = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.USER_OFFSET);
            // Output limits are stored in hundredths, so raw 2000 decodes as 20.0.
            AusgangMin = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.I_GRENZ_MIN) / 100.0;
            AusgangMax = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.I_GRENZ_MAX) / 100.0;
            AusgangError = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.I_ERROR) / 100.0;
            Keylock = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.KEYLOCK);

            Bezeichnung = GetBezeichnung();
            Nullpunktsfenster = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.NULLPUNKT);
            SchaltpunktAus = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.SP1_A) / teiler;
            SchaltpunktEin = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.SP1_E) / teiler;
            SchaltpunktDelay = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.SP1_DELAY) / 10.0; // (:10.0
            SchaltpunktFunktion = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.SP1_FKT);
            Schaltpunkt2Aus = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.SP2_A) / teiler;
            Schaltpunkt2Ein = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.SP2_E) / teiler;
            Schaltpunkt2Delay = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.SP2_DELAY) / 10.0; // (:10.0
            Schaltpunkt2Funktion = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.SP2_FKT);
            UserDarkPoint = GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01.USER_DARK_POINT);
        }
        #endregion
        /// <summary>
        /// Re-decodes whichever stored list is selected without replacing it; any other enum value
        /// does nothing.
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
        /// Unterfunktionen
        /// </summary>
        public virtual short GetAnwenderDaten(ANWENDER_PARAMETER_LIST_ET01 index)
        {
            // Indexes past the end of the list return 0, so a short user list decodes missing
            // entries as zero instead of throwing.
            if ((int)index < AnwenderRohDaten.Count())
            {
                return (AnwenderRohDaten[(int)index]);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Has the same bounds check, but the factory conversion above indexes the list directly
        /// and does not go through this method.
        /// </summary>
        public virtual short GetWerksParameterDaten(WERKS_ABGLEICH_LIST_ET01 index)
        {
            if ((int)index < WerksAbgleichRohDaten.Count())
            {
                return (WerksAbgleichRohDaten[(int)index]);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds 20 characters from ten words, high byte first, and trims only trailing spaces;
        /// trailing '\0' characters remain. If fewer than 20 name words are present, the index
        /// throws and an empty name is returned.
        /// </summary>
        public string GetBezeichnung()
        {
            string str = "";
            try
            {
                for (int i = 0; i < 10; i++)
                {
                    short tmp;
                    tmp = AnwenderRohDaten[(int)(ANWENDER_PARAMETER_LIST_ET01.BEZEICHNUNG) + i];
                    str += (Convert.ToChar((tmp >> 8) & 0xff)).ToString();
                    str += (Convert.ToChar((tmp) & 0xff)).ToString();
                }
                str = str.TrimEnd(new Char[] {' '});
            }
            catch
            {
                str ="";
            }
            return str;
        }

        /// <summary>
        /// Der Grundmessbereich ENDE
        /// </summary>
        public Double GetGrundMessbereichMax()
        {
            // Uses the raw MB_MAX word rather than the decoded field, so raw 1000 with KOMMA_POS 1
            // returns 100.0.
            Double grundMessbereichMax = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.MB_MAX];
            Double teiler = this.GetTeiler();
            return grundMessbereichMax / teiler;
        }

        /// <summary>
        /// Der Grundmessbereich anfang
        /// </summary>
        public Double GetGrundMessbereichMin()
        {
            Double grundMessbereichMin = WerksAbgleichRohDaten[(int)WERKS_ABGLEICH_LIST_ET01.MB_MIN];
            Double teiler = this.GetTeiler();
            return grundMessbereichMin / teiler;
        }

        /// <summary>
        /// Keeps the caller's list instance rather than a copy, so later serial-number writes
        /// change the caller's list. If decoding throws on a short list, the new list still stays
        /// stored.
        /// </summary>
        public void SetRohdaten(PARAMETER_TYP typ, ref List<short> para_list)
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
        /// Returns the stored instance itself; for an unknown type, para_list keeps whatever the
        /// caller passed in.
        /// </summary>
        public void GetRohdaten(PARAMETER_TYP typ, ref List<short> para_list)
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
        /// Empties the stored lists in place, which also empties any list handed in through
        /// SetRohdaten. Decoded fields keep their last values, and later direct-index reads throw
        /// until new data is set.
        /// </summary>
        public void Clear()
        {
            WerksAbgleichRohDaten.Clear();
            AnwenderRohDaten.Clear();
        }

        /// <summary>
        /// Returns the same unit as the base class.
        /// </summary>
        public override string GetMeasuringUnit()
        {
            return "%";
        }
    }
}
