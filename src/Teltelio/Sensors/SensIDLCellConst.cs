/*
 * Sensor data holding a single ushort cell constant, supplied through its constructor.
 */
namespace Teltelio.Sensors
{
    using validate;

    public class SensIDLCellConst : SensorData
    {
        public ushort CellConst;

        public SensIDLCellConst(ushort cellConstant)
        {
            this.CellConst = cellConstant;
        }
    }
}
