/// <summary>
/// Holds three byte axis values, with label and note strings starting empty.
/// </summary>
public sealed class SensorReading : Teltelio.Sensors.SensorData
{
    public byte AxisX;
    public byte AxisY;
    public byte AxisZ;
    public string Label = string.Empty;
    public string Note = string.Empty;
}
