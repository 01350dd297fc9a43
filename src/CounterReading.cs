/*
 * Sensor data carrying one unsigned 32-bit running total, zero until assigned.
 */
using Teltelio.Sensors;

public sealed class CounterReading : SensorData
{
    public uint Total;
}
