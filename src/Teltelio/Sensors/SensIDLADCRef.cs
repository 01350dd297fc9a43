/*
 * Sensor data holding one ushort ADC reference, given through its constructor.
 */
namespace Teltelio.Sensors
{
    public class SensIDLADCRef : SensorData
    {
        public ushort ADCRefValue;

        public SensIDLADCRef(ushort abcRef)
        {
            this.ADCRefValue = abcRef;
        }
    }
}
