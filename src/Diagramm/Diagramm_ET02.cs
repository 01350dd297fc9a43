/*
 * Adapts the shared diagram base class to a ParameterData_ET02 object, converting switch points
 * and measuring-range limits between stored normalized values and measured values on every access.
 * Delay and function pass through unchanged. Values are shown with the parameter object's decimal
 * places, and teach mode depends on a flag bit in the parameters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZedGraph;

using Pelnenix.ParameterData;
using Pelnenix.ProzessDaten;
using Pelnenix.Resources;

namespace Diagramm
{
    public class Diagramm_ET02 :Diagramm_Basis
    {
        protected ParameterData_ET02 MyParameter = new ParameterData_ET02("");
        public Diagramm_ET02(Form parent, ZedGraphControl myDiagramm) : base(parent, myDiagramm)
        {
            MyDevice = DEVICE_LIST.ET02;
        }
        public override double SchaltpunktAus
        {
            get
            {
                // The stored norm value is cast to int before conversion, so any fractional part
                // is truncated toward zero; a stored 12.9 is converted as 12.
                return MyParameter.Norm2Messwert((int)MyParameter.SchaltpunktAus);
            }
            set
            {
                // Stores the normalized form, so reading back yields the round-tripped value
                // rather than exactly what was assigned.
                MyParameter.SchaltpunktAus = MyParameter.Messwert2Norm(value);
            }
        }
        public override double SchaltpunktEin
        {
            get
            {
                return MyParameter.Norm2Messwert((int)MyParameter.SchaltpunktEin);
            }
            set
            {
                MyParameter.SchaltpunktEin = MyParameter.Messwert2Norm(value);
            }
        }
        public override double Delay
        {
            get {return MyParameter.SchaltpunktDelay;}
            set {MyParameter.SchaltpunktDelay = value;}
        }
        public override int Funktion
        {
            get{ return MyParameter.SchaltpunktFunktion;}
            set { MyParameter.SchaltpunktFunktion = value;}
        }
        public override double MessbereichsAnfang
        {
            // Same norm-to-measured conversion and int truncation as the switch points, so the
            // axis range and the switch points share one scale.
            get { return MyParameter.Norm2Messwert((int)MyParameter.MessbereichsAnfangNorm); }
            set { MyParameter.MessbereichsAnfangNorm = MyParameter.Messwert2Norm(value); }
        }
        public override double MessbereichsEnde
        {
            get { return MyParameter.Norm2Messwert((int)MyParameter.MessbereichsEndeNorm); }
            set { MyParameter.MessbereichsEndeNorm = MyParameter.Messwert2Norm(value); }
        }
        public override string MeasuringUnit
        {
            get 
            {
                LocalUnit = MyParameter.GetMeasuringUnit();
                return LocalUnit;
            }
            set
            {
                LocalUnit = value;
            }
        }
        public override void SetRohdaten(ParameterData.PARAMETER_TYP typ, ref List<short> para_list)
        {
            MyParameter.SetRohdaten(typ, ref para_list);
        }
        #region Datenaustausch
        public override void UpdateParameter(ParameterData_ET02 p)
        {
            MyParameter = p;
        }
        public override void GetParameter(ref ParameterData_ET02 p)
        {
            p = MyParameter;
        }
        /// <summary>
        /// Delegates to the diagram data held by the base class and uses no parameter conversion.
        /// </summary>
        public override double GetTruebung(int index)
        {
            return MyDiagrammData.GetTruebung(index);
        }
        #endregion
        public override string AusgabeFormat(double value, int dp)
        {
            // The inner Format builds a fixed-point pattern from dp: with dp = 2 it yields
            // "{0:F2}", and formatting 3.14159 gives "3.14".
            return String.Format(String.Format("{{0:F{0}}}", dp), value);
        }

        public override string AusgabeFormat(double value)
        {
            // The number of decimal places comes from the parameter object, so output precision
            // follows the current parameters.
            return AusgabeFormat(value, MyParameter.GetNachkomma());
        }

        public override bool IsTeachEnable
        {
            // Only bit 0 of EnableParametrierung is tested: a value of 3 enables teach mode, a
            // value of 2 does not.
            get { return (MyParameter.EnableParametrierung & 1) != 0; }
        }
    }
}
