/*
 * Static tables describe how a sensor's IO-Link data is laid out: process-data fields by bit
 * offset, and parameters by address and subindex. Each selector casts its SensorData argument to
 * SensTTM7RtData or SensTTM7ConfData, so passing any other subtype throws InvalidCastException.
 */
using System.Collections.Generic;
using Teltelio.Communication.IOLink;
using Teltelio.Sensors;

public sealed class ExtendedSensorData : SensorData
{
    public ushort StatusCode;
}

public sealed class IoLinkSensorDefinitions
{
    /// <summary>
    /// The offsets are packed back to back: two 32-bit values at bits 0 and 32, then a 16-bit value
    /// at 64, 80 bits in all.
    /// </summary>
    public static List<ConditionItem<SensorData>> SensorReadFields = new List<ConditionItem<SensorData>>
    {
        new ConditionItem<SensorData> {Selector = ds => ((SensTTM7RtData)ds).TemperaturePt, BitLength = AccessFlags.Bit32, BitOffset = 0},
        new ConditionItem<SensorData> {Selector = ds => ((SensTTM7RtData)ds).TemperatureNtc, BitLength = AccessFlags.Bit32, BitOffset = 32},
        new ConditionItem<SensorData> {Selector = ds => ((SensTTM7RtData)ds).OutputCurrent, BitLength = AccessFlags.Bit16, BitOffset = 64},
    };

    /// <summary>
    /// Width and sign are set per parameter: Unit takes only 2 bits, and the offset and 4 mA/20 mA
    /// values are the signed ones.
    /// </summary>
    public static List<DataEntry<SensorData>> SensorConfigFields = new List<DataEntry<SensorData>>
    {
        new DataEntry<SensorData> {Address = 120, SubIndex = 0, Selector = dss => ((SensTTM7ConfData)dss).FaultCurrent, BitLength = AccessFlags.Bit16, Signed = false},
        new DataEntry<SensorData> {Address = 301, SubIndex = 0, Selector = dss => ((SensTTM7ConfData)dss).Unit, BitLength = AccessFlags.Bit2, Signed = false},
        new DataEntry<SensorData> {Address = 302, SubIndex = 0, Selector = dss => ((SensTTM7ConfData)dss).Offset, BitLength = AccessFlags.Bit16, Signed = true},
        new DataEntry<SensorData> {Address = 303, SubIndex = 0, Selector = dss => ((SensTTM7ConfData)dss).Temp4mA, BitLength = AccessFlags.Bit16, Signed = true},
        new DataEntry<SensorData> {Address = 304, SubIndex = 0, Selector = dss => ((SensTTM7ConfData)dss).Temp20mA, BitLength = AccessFlags.Bit16, Signed = true},
    };

    public static DataEntry<SensorData> BlankField = new DataEntry<SensorData>();
    /// <summary>
    /// Mode and status entries set no selector, only a 56-bit width.
    /// </summary>
    public static DataEntry<SensorData> ModeField = new DataEntry<SensorData> { Address = 105, SubIndex = 0, BitLength = AccessFlags.Bit56 };
    public static DataEntry<SensorData> StatusField = new DataEntry<SensorData> { Address = 21, SubIndex = 0, BitLength = AccessFlags.Bit56 };

    /// <summary>
    /// Empty list, so it adds no entries.
    /// </summary>
    public static List<DataEntry<SensorData>> ExtraFields = new List<DataEntry<SensorData>>
    {
    };
}
