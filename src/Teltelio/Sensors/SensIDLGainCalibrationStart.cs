/*
 * Sensor data carrying one GainNumber byte, set by its only constructor.
 */
namespace Teltelio.Sensors
{
    using validate;

    public class SensIDLGainCalibrationStart : SensorData
    {
        public byte GainNumber;

        public SensIDLGainCalibrationStart(byte gainNumber)
        {
            GainNumber = gainNumber;
        }
    }
}
