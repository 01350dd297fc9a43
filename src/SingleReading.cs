/*
 * Sensor data holding one unsigned 16-bit reading, which is zero until set.
 */
using Teltelio.Sensors;

public sealed class SingleReading : SensorData
{
    public ushort Reading;
}
