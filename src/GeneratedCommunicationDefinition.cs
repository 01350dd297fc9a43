/*
 * Defines two SensorData subclasses and a set of static mapping tables that tie fields of specific
 * sensor data types to numeric Index/SubIndex addresses and bit widths. Each table entry holds a
 * MappingNew lambda that casts the incoming SensorData to one concrete type and widens the chosen
 * field to long. Passing an object of any other type makes that cast throw InvalidCastException.
 * All tables are static fields, so every caller shares the same list instances.
 */
using System;
using Teltelio.Sensors;
using System.Collections.Generic;
using Teltelio.Communication.IOLink;

#region Data Objects
/// <summary>
/// Adds a single byte field to the SensorData base.
/// </summary>
public sealed class CompactSensorData : SensorData
{
    public byte StatusFlags;
}
#endregion

#region Sensor Data Definitions

/// <summary>
/// The field payload is eight 32-bit values plus one 16-bit code, 8 × 4 + 2 = 34 bytes.
/// </summary>
public sealed class WideSensorData : SensorData
{
    public UInt32 ProcessValueP;
    public UInt32 Reading2;
    public UInt32 Reading3;
    public UInt32 Reading4;
    public UInt32 Reading5;
    public UInt32 Reading6;
    public UInt32 Reading7;
    public UInt32 Reading8;
    public UInt16 ErrorCode;
}
#endregion

#region Process Data Definitions

/// <summary>
/// Holds only static fields. The lists are mutable, so adding or removing an entry changes them for
/// every user.
/// </summary>
public sealed class ProcessDataDefinitions
{
    /// <summary>
    /// All three entries read SensECSRTData. The entries are listed in descending DataOrder (2, 1,
    /// 0), and their widths add up to 8 + 1 + 1 = 10 bits.
    /// </summary>
    public static List<ConditionItem<SensorData>> StatusRules = new List<ConditionItem<SensorData>>()
    {
	new ConditionItem<SensorData>(){MappingNew = (SensorData dataObject) => (long)((SensECSRTData)dataObject).MeasureValuePercent, DataPosition = AccessFlags.Bits8, DataOrder = 2},
	new ConditionItem<SensorData>(){MappingNew = (SensorData dataObject) => (long)((SensECSRTData)dataObject).OutputCQ.Status, DataPosition = AccessFlags.Bits1, DataOrder = 1},
	new ConditionItem<SensorData>(){MappingNew = (SensorData dataObject) => (long)((SensECSRTData)dataObject).OutputDO.Status, DataPosition = AccessFlags.Bits1, DataOrder = 0},
    };

    /// <summary>
    /// The CQ output uses Index 201–206 and the DO output uses 221–226 in the same field order,
    /// offset by 20. The threshold entries set no DataPosition, so they keep whatever default
    /// DataEntry gives.
    /// </summary>
    public static List<DataEntry<SensorData>> ConfigRules = new List<DataEntry<SensorData>>()
    {
	new DataEntry<SensorData>(){Index = 201, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS7ConfigDataCust)dataObject).OutputCQ.Mode, DataPosition = AccessFlags.Bits8},
	new DataEntry<SensorData>(){Index = 202, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS7ConfigDataCust)dataObject).OutputCQ.Logic, DataPosition = AccessFlags.Bits1},
	new DataEntry<SensorData>(){Index = 203, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS7ConfigDataCust)dataObject).OutputCQ.SwitchingOnThreshold},
	new DataEntry<SensorData>(){Index = 204, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS7ConfigDataCust)dataObject).OutputCQ.OnDelay, DataPosition = AccessFlags.Bits16},
	new DataEntry<SensorData>(){Index = 205, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS7ConfigDataCust)dataObject).OutputCQ.SwitchingOffThreshold},
	new DataEntry<SensorData>(){Index = 206, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS7ConfigDataCust)dataObject).OutputCQ.OffDelay, DataPosition = AccessFlags.Bits16},
	new DataEntry<SensorData>(){Index = 221, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS7ConfigDataCust)dataObject).OutputDO.Mode, DataPosition = AccessFlags.Bits8},
	new DataEntry<SensorData>(){Index = 222, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS7ConfigDataCust)dataObject).OutputDO.Logic, DataPosition = AccessFlags.Bits1},
	new DataEntry<SensorData>(){Index = 223, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS7ConfigDataCust)dataObject).OutputDO.SwitchingOnThreshold},
	new DataEntry<SensorData>(){Index = 224, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS7ConfigDataCust)dataObject).OutputDO.OnDelay, DataPosition = AccessFlags.Bits16},
	new DataEntry<SensorData>(){Index = 225, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS7ConfigDataCust)dataObject).OutputDO.SwitchingOffThreshold},
	new DataEntry<SensorData>(){Index = 226, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS7ConfigDataCust)dataObject).OutputDO.OffDelay, DataPosition = AccessFlags.Bits16},
    };

    /// <summary>
    /// A single 16-bit entry at Index 103 that reads SensCAS8CalData.Data.
    /// </summary>
    public static DataEntry<SensorData> CalibrationDataRule = new DataEntry<SensorData>()
    {
	Index = 103, SubIndex = 0,
	MappingNew = (SensorData dataObject) => (long)((SensCAS8CalData)dataObject).Data,
	DataPosition = AccessFlags.Bits16
    };

    /// <summary>
    /// Sets no MappingNew, only an address and a 56-bit width, so it carries no field of a data
    /// object.
    /// </summary>
    public static DataEntry<SensorData> DeviceResetEntry = new DataEntry<SensorData>()
    {
	Index = 105, SubIndex = 0, DataPosition = AccessFlags.Bits56
    };

    /// <summary>
    /// Has the same shape as DeviceResetEntry but sits at Index 21.
    /// </summary>
    public static DataEntry<SensorData> ParameterResetEntry = new DataEntry<SensorData>()
    {
	Index = 21, SubIndex = 0, DataPosition = AccessFlags.Bits56
    };

    /// <summary>
    /// The three calibration values occupy consecutive Index values 100–102, directly below
    /// CalibrationDataRule at 103.
    /// </summary>
    public static List<DataEntry<SensorData>> CalibrationValueEntries = new List<DataEntry<SensorData>>()
    {
	new DataEntry<SensorData>(){Index = 100, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS8CalData)dataObject).CalibrationValue1, DataPosition = AccessFlags.Bits16},
	new DataEntry<SensorData>(){Index = 101, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS8CalData)dataObject).CalibrationValue2, DataPosition = AccessFlags.Bits16},
	new DataEntry<SensorData>(){Index = 102, SubIndex = 0, MappingNew = (SensorData dataObject) => (long)((SensCAS8CalData)dataObject).CalibrationValue3, DataPosition = AccessFlags.Bits16},
    };

    /// <summary>
    /// Only Index is set here. SubIndex and DataPosition are left at their defaults, unlike the
    /// other entries, and the lambda reads SensCAS7SystemTempData.
    /// </summary>
    public static List<DataEntry<SensorData>> PersistentRemoteOutputConfigurationMapping = new List<DataEntry<SensorData>>()
    {
	new DataEntry<SensorData>(){MappingNew = (SensorData dataObject) => (long)((SensCAS7SystemTempData)dataObject).SystemTemperature, Index = 104},
    };

}

#endregion Process Data Definitions
