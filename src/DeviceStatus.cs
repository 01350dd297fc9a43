/*
 * Sensor data grouping three 16-bit values, a mode byte, a threshold, an enabled flag and a nested
 * diagnostics record.
 */
using Teltelio.Sensors;

public sealed class DeviceStatus : SensorData
{
    public sealed class Diagnostics2
    {
        public bool IsActive;
        public string Label;
        public string Description;
    }

    public ushort FirstValue;
    public ushort SecondValue;
    public ushort ThirdValue;
    public byte Mode;
    public ushort Threshold;
    public bool IsEnabled = false;
    /// <summary>
    /// Built with each instance, so Details starts non-null, but its Label and Description start
    /// null.
    /// </summary>
    public Diagnostics2 Details = new Diagnostics2();
}
