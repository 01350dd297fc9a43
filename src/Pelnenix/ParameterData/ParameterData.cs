/*
 * Holds one device's parameters in two forms: raw 16-bit words for the factory calibration block
 * and the user parameter block, and public decoded fields. Device-specific subclasses fill the
 * decoded fields by overriding the two empty conversion methods. The device info setter rewrites
 * three known four-character prefixes before storing the string. The EBC check then reads a
 * three-digit number from the end of that stored string.
 */
using System;
using System.Collections.Generic;

namespace Pelnenix.ParameterData
{
    public class ParameterData
    {
        /// <summary>
        /// Chooses which raw block a call works on; subclasses switch on it to pick a list and its
        /// conversion.
        /// </summary>
        public enum PARAMETER_TYP
        {
            WERKSABGLEICH = 0,
            ANWENDERPARAMETER = 1,
        }

        /// <summary>
        /// Home-Controller-Rohdaten
        /// WERKSABGLEICH = 0,
        /// ANWENDERPARAMETER = 1
        /// </summary>
        protected List<short> WerksAbgleichRohDaten = new List<short>();

        /// <summary>
        /// Home-Controller-Rohdaten
        /// WERKSABGLEICH = 0,
        /// ANWENDERPARAMETER = 1
        /// </summary>
        protected List<short> AnwenderRohDaten = new List<short>();

        /// <summary>
        /// Filled by a subclass's factory conversion; in the ET01 layout indices 0 to 2 are the
        /// three DAC calibration points, 3 is the minimum and 4 the maximum.
        /// </summary>
        public UInt32[] Dac = new UInt32[5] { 0, 0, 0, 0, 0 };
        public UInt32[] Temperatur_adc = new UInt32[2] { 0, 0 };  // MIN,MAX ADC

        /// <summary>
        /// Decimal position from the factory block; a value of 2 means raw range and switch-point
        /// words are divided by 100.
        /// </summary>
        public int KommaPos;
        /// <summary>
        /// inklusiv Kommaanpassung
        /// </summary>
        public int GrundMessbereichsAnfang_RohDaten;

        /// <summary>
        /// inklusiv Kommaanpassung
        /// </summary>
        public int GrundMessbereichsEnde_RohDaten;
        public int Gain;
        public int Einheit;
        public int EnableParametrierung;

        public string Seriennummer;

        public UInt32 DacLED;

        //global Parameters
        public string Bezeichnung;
        public Double MessbereichsAnfangNorm;
        public Double MessbereichsEndeNorm;
        public Double DampingTemperatur;
        public Double DampingTruebung;
        public int Nullpunktsfenster;
        public double SchaltpunktAus;
        public double SchaltpunktEin;
        public double SchaltpunktDelay;
        public int SchaltpunktFunktion;
        public double AusgangMin;
        public double AusgangMax;
        public double AusgangError;
        public int Display;
        public int UserOffset;
        public int UserDarkPoint;
        public double Schaltpunkt2Aus;
        public double Schaltpunkt2Ein;
        public double Schaltpunkt2Delay;
        public int Schaltpunkt2Funktion;
        public int Keylock;

        public bool SioEnable = true;
        public bool TeachEnable = true;

        /// <summary>
        /// Starts empty rather than null, so the getter and the EBC check can run before any device
        /// string is set.
        /// </summary>
        private string LocalDeviceString = "";

        public string DeviceInfoString
        {
            get
            {
                return LocalDeviceString;
            }
            // A null value throws at the first StartsWith before anything is stored. No
            // replacement text starts with a later prefix, so at most one rewrite applies.
            set
            {
                //ET01 bekommt ein RALRANOR01
                if (value.StartsWith("ET01"))
                {
                    // Only the first four characters are replaced, so "ET01-X" becomes "RALRANOR01-X"
                    // and the string grows by one.
                    value = "RALRANOR01" + value.Substring(4);
                }
                //ET02 bekommt ein RALRANOR03
                if (value.StartsWith("ET02"))
                {
                    value = "RALRANOR03" + value.Substring(4);
                }
                //ME17 bekommt ein GARRALIA03
                if (value.StartsWith("ME17"))
                {
                    value = "GARRALIA03" + value.Substring(4);
                }

                LocalDeviceString = value;
            }
        }


        /// <summary>
        /// Empty in the base class, so calling it on a plain instance leaves every decoded field
        /// unchanged.
        /// </summary>
        public virtual void WerksAbgleichRohdaten2Parameter()
        {

        }

        public virtual void AnwenderparameterRohdaten2Parameter()
        {

        }

        public virtual string GetMeasuringUnit()
        {
            return "%";
        }

        /// <summary>
        /// A string such as "...-230" yields 230 and so true, while "...-226" gives false. A string
        /// shorter than three characters, or one with a non-numeric tail, throws, and the catch
        /// turns that into false.
        /// </summary>
        public bool is_EBC_BEZUGSWERT_Enable()
        {
            try
            {
                int dev_ver = Convert.ToInt32(DeviceInfoString.Substring(DeviceInfoString.Length - 3));
                return (dev_ver >= 227);
            }
            catch
            {
                return false;
            }

        }
    }
}
