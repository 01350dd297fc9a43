/*
 * Maps the shared diagram base class onto a ParameterData_ME17 object. The measuring range is
 * converted through user-unit normalization, and the display range is derived by dividing raw
 * range values by a divisor chosen from the display comma position. Delay and function are
 * repurposed for damping and table count, the content unit comes from the table, and output
 * formats take their decimal places either from a MesswertItem built on the parameters or from the
 * display comma position.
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
    public class Diagramm_ME17 : Diagramm_Basis
    {
        protected ParameterData_ME17 MyParameter = new ParameterData_ME17("");
        public Diagramm_ME17(Form parent, ZedGraphControl myDiagramm) : base(parent, myDiagramm)
        {
            MyDevice = DEVICE_LIST.ME17;
        }
        public override double MessbereichsAnfang
        {
            // Unlike the other diagram types, there is no int cast here, so the stored norm value
            // is converted with its fraction intact.
            get { return MyParameter.NormUserEinheit2Messwert(MyParameter.MessbereichsAnfangNorm); }
            set { MyParameter.MessbereichsAnfangNorm = MyParameter.Messwert2NormUserEinheit(value); }
        }
        public override double MessbereichsEnde
        {
            get { return MyParameter.NormUserEinheit2Messwert(MyParameter.MessbereichsEndeNorm); }
            set { MyParameter.MessbereichsEndeNorm = MyParameter.Messwert2NormUserEinheit(value); }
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
        public override string InhaltUnit
        {
            get
            {
                // The content unit is taken from the table unit on every read; the setter's value
                // is overwritten by the next get.
                LocalInhaltUnit = MyParameter.TableUnit;
                return LocalInhaltUnit; 
            }
            set 
            {
                LocalInhaltUnit = value;
            }
        }
        public override double Delay
        {
            // The delay slot of the base class holds the damping value for this device.
            get { return MyParameter.DampingTruebung; }
            set { MyParameter.DampingTruebung = value; }
        }
        public override int Funktion
        {
            // The function slot of the base class holds the table count instead of a switch
            // function.
            get { return MyParameter.TabelleCount; }
            set { MyParameter.TabelleCount = value; }
        }

        public override double AnzeigeBereichAnfang
        {
            get 
            {
                // The divisor depends on Anzeige_KommaPos; if it returns 100, a raw start of 1250
                // becomes 12.5.
                double div = ParameterData.MesswertItem.GetTeiler(MyParameter.Anzeige_KommaPos);
                double rc = MyParameter.Anzeige_Range_Anfang / div;
                // The computed value is cached in the base field, so anything reading
                // LocalAnzeigeBereichAnfang sees the last value returned by this getter.
                LocalAnzeigeBereichAnfang = rc;
                return rc;
            }
            set
            {
                // Only the cache is updated; the parameters stay unchanged, and the next get
                // recomputes and replaces this value.
                LocalAnzeigeBereichAnfang = value;
            }
        }
        public override double AnzeigeBereichEnde
        {
            get
            {
                double div = ParameterData.MesswertItem.GetTeiler(MyParameter.Anzeige_KommaPos);
                double rc = MyParameter.Anzeige_Range_Ende / div;
                LocalAnzeigeBereichEnde = rc;
                return rc;
            }
            set
            {
                LocalAnzeigeBereichEnde = value;
            }
        }

        public override void SetRohdaten(ParameterData.PARAMETER_TYP typ, ref List<short> para_list)
        {
            MyParameter.SetRohdaten(typ, ref para_list);
        }

        #region Datenaustausch

        public override void UpdateParameter(ParameterData_ME17 p)
        {
            MyParameter = p;
        }
        public override void GetParameter(ref ParameterData_ME17 p)
        {
            p = MyParameter;
        }

        public override double GetDruck(int index)
        {
            return MyDiagrammData.GetDruck(index);
        }
        #endregion
        public override string AusgabeFormat(double value, int dp)
        {
            return String.Format(String.Format("{{0:F{0}}}", dp), value);
        }
        public override string AusgabeFormat(double value)
        {
            // A new MesswertItem is built on each call to get the decimal places from the current
            // parameters.
            ParameterData.MesswertItem mi = new ParameterData.MesswertItem(MyParameter);
            return AusgabeFormat(value, mi.Nachkomma);
        }
        public override string Anzeigebereich_AusgabeFormat(double value)
        {
            // The display comma position doubles as the number of decimal places, so the display
            // range is shown with the same precision used to scale it.
            return AusgabeFormat(value, MyParameter.Anzeige_KommaPos);
        }

        public override bool IsTeachEnable
        {
            // Teach mode is enabled by any nonzero value of EnableParametrierung, not by one
            // particular bit.
            get { return (MyParameter.EnableParametrierung != 0); }
        }
    }
}
