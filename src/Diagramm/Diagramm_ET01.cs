/*
 * Ties one device type to the shared diagram base class by overriding its switch-point, delay,
 * function and measuring-range properties so they read and write a ParameterData_ET01 object
 * directly, with no unit conversion. Raw data, whole parameter objects and the unit string all
 * flow through that one object.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ZedGraph;

using Pelnenix.ParameterData;
using Pelnenix.ProzessDaten;
using Pelnenix.Resources;

namespace Diagramm
{
    public class Diagramm_ET01 : Diagramm_Basis
    {
        /// <summary>
        /// Starts with a default instance so the properties work before UpdateParameter is first
        /// called.
        /// </summary>
        protected ParameterData_ET01 MyParameter = new ParameterData_ET01();
        public Diagramm_ET01(Form parent, ZedGraphControl myDiagramm) : base(parent, myDiagramm)
        {
            MyDevice = DEVICE_LIST.ET01;
        }
        
        public override double SchaltpunktAus
        {
            get  { return MyParameter.SchaltpunktAus; }
            set  { MyParameter.SchaltpunktAus = value; }
        }
        public override double SchaltpunktEin
        {
            get  { return MyParameter.SchaltpunktEin; }
            set { MyParameter.SchaltpunktEin = value; }
        }
        public override double Delay
        {
            set { MyParameter.SchaltpunktDelay = value; }
            get { return MyParameter.SchaltpunktDelay; }
        }
        public override int Funktion
        {
            get { return MyParameter.SchaltpunktFunktion; }
            set { MyParameter.SchaltpunktFunktion = value; }
        }
        public override double MessbereichsAnfang
        {
            get { return MyParameter.MessbereichsAnfangNorm; }
            set { MyParameter.MessbereichsAnfangNorm = value; }
        }
        public override double MessbereichsEnde
        {
            get { return MyParameter.MessbereichsEndeNorm; }
            set { MyParameter.MessbereichsEndeNorm = value; }
        }
        public override string MeasuringUnit
        {
            get 
            {
                // The getter refreshes the cached unit from the parameter object on every read, so
                // a value set through the setter lasts only until the next get.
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
        /// <summary>
        /// Replaces the parameter object outright; nothing from the previous object is carried
        /// over.
        /// </summary>
        public override void UpdateParameter(ParameterData_ET01 p)
        {
            MyParameter = p;
        }
        public override void GetParameter(ref ParameterData_ET01 p)
        {
            p = MyParameter;
        }
        #endregion

        /// <summary>
        /// Teach mode is reported as available for this device regardless of any parameter value.
        /// </summary>
        public override bool IsTeachEnable
        {
            get { return true; }
        }
    }
}
