/*
 * Sensor data holding a fixed-size array of unsigned 16-bit samples.
 */
using Teltelio.Sensors;

public sealed class RawSampleBuffer : SensorData
{
    public ushort[] Samples;

    public RawSampleBuffer()
    {
        // Holds 101 zeroed slots, so valid indexes run from 0 to 100.
        Samples = new ushort[101];
    }
}
