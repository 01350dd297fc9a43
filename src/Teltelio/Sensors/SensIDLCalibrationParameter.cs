/*
 * Sensor data carrying one calibration parameter as 8-, 16- and 32-bit fields.
 */
namespace Teltelio.Sensors
{
    using System.Xml.Serialization;
    using validate;

    public class SensIDLCalibrationParameter : SensorData
    {
        public byte Bit8;

        public ushort Bit16;

        public int Bit32;

        /// <summary>
        /// Arguments left out stay 0, so a value of one width can be built by naming just that
        /// argument.
        /// </summary>
        public SensIDLCalibrationParameter(byte bit8 = 0, ushort bit16 = 0, int bit32 = 0)
        {
            Bit8 = bit8;
            Bit16 = bit16;
            Bit32 = bit32;
        }
    }
}
