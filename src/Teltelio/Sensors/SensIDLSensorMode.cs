/*
 * Sensor data carrying one SensorMode byte, set by its only constructor.
 */
namespace Teltelio.Sensors
{
    using validate;

    public class SensIDLSensorMode : SensorData
    {
        public byte SensorMode;

        public SensIDLSensorMode(byte sensorMode)
        {
            SensorMode = sensorMode;
        }
    }
}
