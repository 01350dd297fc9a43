/*
 * Sensor data carrying one CommandType byte, set by its only constructor.
 */
namespace Teltelio.Sensors
{
    using System.Xml.Serialization;

    public class SensIDLCommand : SensorData
    {
        public byte CommandType;

        public SensIDLCommand(byte commandType)
        {
            CommandType = commandType;
        }
    }
}
