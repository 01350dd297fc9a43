/*
 * Sensor data pairing a list of 16-bit values with a byte-sized count.
 */
using System.Collections.Generic;
using Teltelio.Sensors;

public sealed class DailyReadings : SensorData
{
    /// <summary>
    /// Has no initializer, so it stays null until a list is assigned.
    /// </summary>
    public List<ushort> Values;
    public byte daysToCheck;
}
