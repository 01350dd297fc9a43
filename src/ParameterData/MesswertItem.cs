/*
 * Converts between a device's norm range 0 to 50000 and measured values in a chosen unit, using
 * raw range limits, a decimal position and a unit read from a ParameterData_ME17 object in the
 * constructor. The raw integer limits are divided by 10^KommaPos to give the scaled range
 * ScaleAnf..ScaleEnd. Norm2Messwert and Messwert2Norm map linearly between the norm range and that
 * scaled range, converting units through Unit_Factor. The turndown methods map onto the narrower
 * range given by the user norm limits, which they get by calling Norm2Messwert. Each forward
 * conversion stores its result in Value and recomputes Nachkomma for the requested unit.
 */
using System;

namespace ParameterData
{
    public class MesswertItem
    {
        public enum MESSWERT_TYPE_LIST { DRUCK = 0, TEMPERATUR, INHALT, ANALOGAUSGANG, ZEIT }

        private double _Value;
        private int _Nachkomma;
        private int _ScaleIntAnf, _ScaleIntEnd;
        private double _ScaleAnf, _ScaleEnd;
        private int _ScaleNachkomma;
        private Pelnenix.ParameterData.ParameterData_ME17.UNIT_LIST _ScaleUnit;
        /// <summary>
        /// Starts at 1.0 (10^0) so the raw limits divide correctly when KommaPos is 0, since the
        /// ScaleNachkomma setter then never changes it, and so the nonzero guard in its setter lets
        /// later assignments through.
        /// </summary>
        private double _ScaleNachkommaTeiler = 1.0;
        /// <summary>
        /// Indexed by the integer value of a UNIT_LIST member; only six entries exist, so a unit
        /// whose value is 6 or more throws IndexOutOfRangeException in UnitConvert.
        /// </summary>
        public double[] Unit_Factor = new double[6] { 1.0, 1000.0, 10197.162109375, 1.0, 1.0, 1.0 };


        private double _UserMBAnf;
        /// <summary>
        /// Default covers the whole norm range; the constructor overwrites it.
        /// </summary>
        private double _UserMBEnd = 50000.0;

        //Konstruktor
        public MesswertItem(Pelnenix.ParameterData.ParameterData_ME17 p_data)
        {

            // Must run before the raw limits are assigned, because their setters divide by the
            // divisor this sets.
            this.ScaleNachkomma = p_data.KommaPos;
            this.ScaleIntAnf = p_data.GrundMessbereichsAnfang_RohDaten;
            this.ScaleIntEnd = p_data.GrundMessbereichsEnde_RohDaten;
            // Must be set before CalcNachkomma below, which compares it with the requested unit.
            this.ScaleUnit = (Pelnenix.ParameterData.ParameterData_ME17.UNIT_LIST)p_data.Einheit;
            this.Value = 0.0;
            this.Nachkomma = this.CalcNachkomma((Pelnenix.ParameterData.ParameterData_ME17.UNIT_LIST)p_data.UserEinheit);
            this.UserMBAnf = p_data.MessbereichsAnfangNorm;
            this.UserMBEnd = p_data.MessbereichsEndeNorm;
        }


        /// <summary>
        /// Properties
        /// </summary>
        public double Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public int Nachkomma
        {
            get { return _Nachkomma; }
            set
            {
                // Values outside 0..4 are ignored silently and the previous count is kept.
                if (value >= 0 && value < 5) _Nachkomma = value;
            }
        }

        public MESSWERT_TYPE_LIST MesswertType
        {
            get;
            set;
        }

        private int ScaleIntAnf
        {
            get { return _ScaleIntAnf; }
            set
            {
                _ScaleIntAnf = value;
                // Example: raw 1000 with KommaPos 1 gives a divisor of 10 and ScaleAnf 100.0.
                this.ScaleAnf = this.ScaleIntAnf / this.ScaleNachkommaTeiler;
            }
        }

        private int ScaleIntEnd
        {
            get { return _ScaleIntEnd; }
            set
            {
                _ScaleIntEnd = value;
                this.ScaleEnd = this.ScaleIntEnd / this.ScaleNachkommaTeiler;
            }
        }

        private double ScaleAnf
        {
            get { return _ScaleAnf; }
            set { _ScaleAnf = value; }
        }

        private double ScaleEnd
        {
            get { return _ScaleEnd; }
            set { _ScaleEnd = value; }
        }

        private int ScaleNachkomma
        {
            get { return _ScaleNachkomma; }
            set
            {
                // Repeating the current value skips the divisor update, which is harmless because
                // the divisor already matches.
                if (value >= 0 && value < 5 && _ScaleNachkomma != value)
                {
                    _ScaleNachkomma = value;
                    this.ScaleNachkommaTeiler = MesswertItem.GetTeiler(_ScaleNachkomma);
                }
            }
        }

        private double ScaleNachkommaTeiler
        {
            get { return _ScaleNachkommaTeiler; }
            set
            {
                if (_ScaleNachkommaTeiler != 0) _ScaleNachkommaTeiler = value;
            }
        }

        private Pelnenix.ParameterData.ParameterData_ME17.UNIT_LIST ScaleUnit
        {
            get { return _ScaleUnit; }
            set { _ScaleUnit = value; }
        }

        private double UserMBAnf
        {
            get { return _UserMBAnf; }
            set { _UserMBAnf = value; }
        }

        private double UserMBEnd
        {
            get { return _UserMBEnd; }
            set { _UserMBEnd = value; }
        }

        /// <summary>
        /// Returns 10^nk by repeated multiplication; for example nk 3 gives 1000, and zero or
        /// negative nk gives 1.
        /// </summary>
        public static double GetTeiler(int nk)
        {
            double val = 1.0;
            for (int i = 0; i < nk; ++i) val *= 10.0;
            return val;
        }

        /// <summary>
        /// Berechnet anhand der Normdaten (0-50000) die jeweiligen Messwerte im Benutzerformat
        /// </summary>
        /// <param name="norm"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public double Norm2Messwert(double norm, Pelnenix.ParameterData.ParameterData_ME17.UNIT_LIST unit)
        {
            // Example: scaled range 0..100 and norm 25000 give 0.5 * 100 + 0 = 50 in the raw unit,
            // before unit conversion.
            double sval = (norm - 0) / (50000.0 - 0) * (this.ScaleEnd - this.ScaleAnf) + this.ScaleAnf;

            //neue Nachkommerberechnung falls sich angefordert Anzeigeeinheit von Rohdateneinheit unerscheidet
            this.Nachkomma = this.CalcNachkomma(unit);            
            // Overwrites Value and Nachkomma, so callers that read them see only the latest
            // conversion.
            this.Value = this.UnitConvert(sval, this.ScaleUnit, unit);            
            return this.Value;
        }

        /// <summary>
        /// Berechnet die Normdaten anhand des übergebenen Messwertes
        /// </summary>
        /// <param name="mw"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public double Messwert2Norm(double mw, Pelnenix.ParameterData.ParameterData_ME17.UNIT_LIST unit)
        {
            double val = mw;

            val = this.UnitConvert(val, unit, this.ScaleUnit);
            // Inverse of the Norm2Messwert mapping; with range 0..100, a value of 50 gives 25000.
            // If ScaleEnd equals ScaleAnf, the double division yields Infinity or NaN.
            val = (val - this.ScaleAnf) * (50000.0 - 0) / (this.ScaleEnd - this.ScaleAnf) + 0;
            // Math.Round without a mode rounds a .5 value to the even integer.
            return Math.Round(val, 0);
        }
       

        /// <summary>
        /// Berechnet anhand der Normdaten (0-50000) die jeweiligen Messwerte im Benutzerformat
        /// für den Fall benutzerspezipelnenix Turndown
        /// </summary>
        /// <param name="norm"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public double TurnDownNorm2Messwert(double norm, Pelnenix.ParameterData.ParameterData_ME17.UNIT_LIST unit)
        {
            // Converts the user norm limits into the requested unit; both calls also overwrite
            // Value and Nachkomma as a side effect.
            double mbanf = Norm2Messwert(this.UserMBAnf, unit);
            double mbend = Norm2Messwert(this.UserMBEnd, unit);

            //neue Nachkommerberechnung falls sich angefordert Anzeigeeinheit von Rohdateneinheit unerscheidet
            this.Nachkomma = this.CalcNachkomma(unit);

            // Example: raw range 0..100, user norms 0 and 25000 give mbanf 0 and mbend 50; norm
            // 50000 then maps to 50.
            this.Value = (norm - 0) / (50000.0 - 0) * (mbend - mbanf) + mbanf;
            return this.Value;
        }
        
        /// <summary>
        /// Berechnet die Normdaten für den TurnDown-Fall anhand des übergebenen Messwertes
        /// </summary>
        /// <param name="mw"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public double Messwert2TurnDownNorm(double mw, Pelnenix.ParameterData.ParameterData_ME17.UNIT_LIST unit)
        {
            // Unlike Messwert2Norm, this changes Value and Nachkomma through the two Norm2Messwert
            // calls.
            double mbanf = Norm2Messwert(this.UserMBAnf, unit);
            double mbend = Norm2Messwert(this.UserMBEnd, unit);
            // If the user limits map to equal values, the division yields Infinity or NaN.
            double val = (mw - mbanf) * (50000.0 - 0) / (mbend - mbanf) + 0;
            return Math.Round(val, 0);
        }

        /// <summary>
        /// Berechnet die Normwerte
        /// </summary>
        /// <param name="fval"></param>
        /// <param name="src_unit"></param>
        /// <param name="dest_unit"></param>
        /// <returns></returns>
        private double UnitConvert(double fval, Pelnenix.ParameterData.ParameterData_ME17.UNIT_LIST src_unit, Pelnenix.ParameterData.ParameterData_ME17.UNIT_LIST dest_unit)
        {
            double unit_fac_src = Unit_Factor[(int)src_unit];
            double unit_fac_dest = Unit_Factor[(int)dest_unit];            

            // Divides by the source factor and multiplies by the destination factor; for example,
            // factors 1 and 1000 turn 2.5 into 2500.
            return (fval / unit_fac_src) * unit_fac_dest;
        }


        /// <summary>
        /// Berechnung des Nachkommawertes
        /// </summary>
        /// <param name="clp">die anzuzeigende Einheit angefordert durch User</param>
        /// <returns></returns>
        private int CalcNachkomma(Pelnenix.ParameterData.ParameterData_ME17.UNIT_LIST clp)
        {
            // Starts from the raw decimal count; when the requested unit equals the raw unit this
            // count is returned unchanged.
            int nk = this.ScaleNachkomma;
            Pelnenix.ParameterData.ParameterData_ME17.UNIT_LIST unit = this.ScaleUnit;

            //Rohdaten- und Messwert-Einheit unterscheiden sich
            //-> Nachkommerstellen neu setzen!
            if ((int)unit != (int)clp)
            {                
                //Umrechnung Bereichsanfang/Messbereichsende der Rohdaten auf angeforderte Einheit 
                double x_u_a = this.UnitConvert(this.ScaleIntAnf, unit, clp);                
                double x_u_e = this.UnitConvert(this.ScaleIntEnd, unit, clp);                                
               
                //größer Wert zum Vergleich
                double tempMB = (Math.Abs(x_u_a) > Math.Abs(x_u_e)) ? Math.Abs(x_u_a) : Math.Abs(x_u_e);

                //Werte größer als normMax => weniger Nachkommastellen -> tempMB verkleinern
                if (tempMB > 30000)
                {                    
                    // Example: start 2, converted maximum 500000; nk 1 gives 50000, nk 0 gives
                    // 5000 (at most 30000), so 0 is returned. Never goes below 0.
                    while (nk > 0)
                    {
                        --nk; tempMB /= 10.0;
                        
                        if (tempMB <= 30000) break;
                    }                    
                }
                else
                {
                    // Adds decimals only up to 3; for example, a maximum of 25 with start 0 rises
                    // through 250 and 2500 to 25000 and returns 3. A start of 4 is kept, so the
                    // result always stays within 0..4, which the Nachkomma setter accepts.
                    while (nk < 3 && tempMB < 3000)
                    {
                        ++nk; tempMB *= 10.0;
                    }
                }
            }

            return nk;
        }
    }
}
