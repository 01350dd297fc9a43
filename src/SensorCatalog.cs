/*
 * Holds fixed tables that map numbered parameter addresses, an Id plus a SubId, to single
 * properties of typed sensor data objects. Each entry also carries an access-flag value and
 * sometimes an EvalResult flag. Lists group the entries that are read from one data type, while
 * single fields describe commands and standalone parameters. Every DataExpression casts its
 * SensorData argument to one concrete type, so callers must pass an object of the type that entry
 * names, or the cast throws. Several addresses recur across groups, each time read from a
 * different type.
 */
using System.Collections.Generic;
using Teltelio.Communication.IOLink;
using Teltelio.Sensors;

/// <summary>
/// Has only static fields, so the tables are reached without an instance and are built by static
/// initializers in textual order.
/// </summary>
public sealed class SensorCatalog
{
    /// <summary>
    /// Status entries set Length instead of Id and SubId, so they carry no address here. All three
    /// read from one SensIDLRTData object.
    /// </summary>
    public static List<ConditionItem<SensorData>> StatusItems = new List<ConditionItem<SensorData>>
    {
        new ConditionItem<SensorData>{DataExpression = x => ((SensIDLRTData)x).Conductivity, Length = (AccessFlags)32, Attributes = 64},
        new ConditionItem<SensorData>{DataExpression = x => ((SensIDLRTData)x).Temperature, Length = (AccessFlags)32, Attributes = 16},
        new ConditionItem<SensorData>{DataExpression = x => ((SensIDLRTData)x).CalibrationStatus, Length = (AccessFlags)1, Attributes = 0}
    };

    /// <summary>
    /// Both addresses, 1606/0 and 505/0, reappear in CustomConfigItems, where the same properties
    /// are read from SensIDLConfigDataCust instead. Which list applies depends on the object type
    /// the caller holds.
    /// </summary>
    public static List<DataEntry<SensorData>> DapTkItems = new List<DataEntry<SensorData>>
    {
        new DataEntry<SensorData>{Id = 1606, SubId = 0, DataExpression = x => ((SensIDLDapTk)x).TKValue, Attributes = (AccessFlags)16,EvalResult = true},
        new DataEntry<SensorData>{Id = 505, SubId = 0, DataExpression = x => ((SensIDLDapTk)x).Damping, Attributes = (AccessFlags)16},
    };

    /// <summary>
    /// Holds one entry, and the same 905/4 TemperatureOffset entry is repeated as the last element
    /// of CustomConfigItems.
    /// </summary>
    public static List<DataEntry<SensorData>> CustTemperatureOffsetItems = new List<DataEntry<SensorData>>
    {
        new DataEntry<SensorData>{Id = 905, SubId = 4, DataExpression = x => ((SensIDLConfigDataCust)x).TemperatureOffset,Attributes = (AccessFlags)16, EvalResult = true},
    };

    /// <summary>
    /// Holds the four limit entries at Ids 630 to 633, then the TK, reference temperature, damping
    /// and two Id 905 sub-addresses. Damping is the only entry here that leaves EvalResult unset.
    /// </summary>
    public static List<DataEntry<SensorData>> CustomConfigItems = new List<DataEntry<SensorData>>
    {
        new DataEntry<SensorData>{Id = 630, SubId = 0, DataExpression = x => ((SensIDLConfigDataCust)x).ConductivityMinVal, Attributes = (AccessFlags)32, EvalResult = true},
        new DataEntry<SensorData>{Id = 631, SubId = 0, DataExpression = x => ((SensIDLConfigDataCust)x).ConductivityMaxVal, Attributes = (AccessFlags)32, EvalResult = true},
        new DataEntry<SensorData>{Id = 632, SubId = 0, DataExpression = x => ((SensIDLConfigDataCust)x).TemperatureMinVal, Attributes = (AccessFlags)32, EvalResult = true},
        new DataEntry<SensorData>{Id = 633, SubId = 0, DataExpression = x => ((SensIDLConfigDataCust)x).TemperatureMaxVal, Attributes = (AccessFlags)32, EvalResult = true},

        new DataEntry<SensorData>{Id = 1606, SubId = 0, DataExpression = x => ((SensIDLConfigDataCust)x).TKValue,EvalResult = true, Attributes = (AccessFlags)16}, 
        new DataEntry<SensorData>{Id = 3001, SubId = 0, DataExpression = x => ((SensIDLConfigDataCust)x).ReferenceTemperature,Attributes = (AccessFlags)16, EvalResult = true},
        new DataEntry<SensorData>{Id = 505, SubId = 0, DataExpression = x => ((SensIDLConfigDataCust)x).Damping,Attributes = (AccessFlags)16},  
        new DataEntry<SensorData>{Id = 905, SubId = 3, DataExpression = x => ((SensIDLConfigDataCust)x).TemperatureCalOffset,Attributes = (AccessFlags)32, EvalResult = true}, 
        new DataEntry<SensorData>{Id = 905, SubId = 4, DataExpression = x => ((SensIDLConfigDataCust)x).TemperatureOffset,Attributes = (AccessFlags)16, EvalResult = true} 
    };

    /// <summary>
    /// Uses the same address, 901/8, as CellConstItem, but reads from SensIDLConfigDataProd rather
    /// than SensIDLCellConst.
    /// </summary>
    public static List<DataEntry<SensorData>> ProductCellItems = new List<DataEntry<SensorData>>
    {
        new DataEntry<SensorData>{Id = 901, SubId = 8, DataExpression = x => ((SensIDLConfigDataProd)x).CellConst, Attributes = (AccessFlags)16,EvalResult = true},
    };

    /// <summary>
    /// Covers sub-addresses 2 to 5 of Id 902; sub-address 1 of that Id is GainCalibrationStartItem
    /// below. None of these entries sets EvalResult.
    /// </summary>
    public static List<DataEntry<SensorData>> GainConfigItems = new List<DataEntry<SensorData>>
    {
        new DataEntry<SensorData>{Id = 902, SubId = 2, DataExpression = x => ((SensIDLGainConfig)x).CalibrationTolerance, Attributes = (AccessFlags)8},
        new DataEntry<SensorData>{Id = 902, SubId = 3, DataExpression = x => ((SensIDLGainConfig)x).SampleCount, Attributes = (AccessFlags)8},
        new DataEntry<SensorData>{Id = 902, SubId = 4, DataExpression = x => ((SensIDLGainConfig)x).UpperPoint, Attributes = (AccessFlags)32},
        new DataEntry<SensorData>{Id = 902, SubId = 5, DataExpression = x => ((SensIDLGainConfig)x).LowerPoint, Attributes = (AccessFlags)32},
    };

    /// <summary>
    /// Covers sub-addresses 1 to 3 of Id 903, read from SensIDLGainResult. Sub-address 4 sits in
    /// InternalResistanceItems because it is read from a different type, and Inductivity alone
    /// leaves EvalResult unset.
    /// </summary>
    public static List<DataEntry<SensorData>> GainResultItems = new List<DataEntry<SensorData>>
    {
        new DataEntry<SensorData>{Id = 903, SubId = 1, DataExpression = x => ((SensIDLGainResult)x).Conductivity, Attributes = (AccessFlags)32, EvalResult = true},
        new DataEntry<SensorData>{Id = 903, SubId = 2, DataExpression = x => ((SensIDLGainResult)x).Voltage, Attributes = (AccessFlags)32, EvalResult = true},
        new DataEntry<SensorData>{Id = 903, SubId = 3, DataExpression = x => ((SensIDLGainResult)x).Inductivity, Attributes = (AccessFlags)16}
    };

    public static List<DataEntry<SensorData>> InternalResistanceItems = new List<DataEntry<SensorData>>
    {
        new DataEntry<SensorData>{Id = 903, SubId = 4, DataExpression = x => ((SensIDLInternalResistance)x).InternalResistance, Attributes = (AccessFlags)32, EvalResult = true}
    };

    /// <summary>
    /// Command entries at Id 900 have no DataExpression, so only the address and flags describe
    /// them. Sub-address 2 of this Id is SensorModeItem.
    /// </summary>
    public static DataEntry<SensorData> ResetCommand = new DataEntry<SensorData> { Id = 900, SubId = 1, Attributes = (AccessFlags)64 };

    public static DataEntry<SensorData> ClearCalibrationCommand = new DataEntry<SensorData> { Id = 900, SubId = 3, Attributes = (AccessFlags)96 };

    public static DataEntry<SensorData> ReadBackCommand = new DataEntry<SensorData> { Id = 900, SubId = 3, Attributes = (AccessFlags)96 };

    /// <summary>
    /// EvalResult is set false explicitly, as in SensorModeItem and GainCalibrationStartItem.
    /// </summary>
    public static DataEntry<SensorData> CommandTypeItem = new DataEntry<SensorData> { Id = 2, SubId = 0, DataExpression = x => ((SensIDLCommand)x).CommandType, Attributes = (AccessFlags)8, EvalResult = false };

    public static DataEntry<SensorData> CellConstItem = new DataEntry<SensorData> { Id = 901, SubId = 8, DataExpression = x => ((SensIDLCellConst)x).CellConst, EvalResult = true, Attributes = (AccessFlags)16 };

    public static DataEntry<SensorData> SensorModeItem = new DataEntry<SensorData> { Id = 900, SubId = 2, DataExpression = x => ((SensIDLSensorMode)x).SensorMode, Attributes = (AccessFlags)8, EvalResult = false };

    public static DataEntry<SensorData> GainCalibrationStartItem = new DataEntry<SensorData> { Id = 902, SubId = 1, DataExpression = x => ((SensIDLGainCalibrationStart)x).GainNumber, Attributes = (AccessFlags)8, EvalResult = false };

    /// <summary>
    /// Four entries read Bit16 or Bit32 from a SensIDLCalibrationParameter object, at Ids 901, 903,
    /// 904 and 905. None of them sets SubId, so each keeps that member's default value.
    /// </summary>
    public static DataEntry<SensorData> CalibrationBit16Item = new DataEntry<SensorData> { Id = 901, DataExpression = x => ((SensIDLCalibrationParameter)x).Bit16, EvalResult = false, Attributes = (AccessFlags)16 };

    public static DataEntry<SensorData> CalibrationBit32Item = new DataEntry<SensorData> { Id = 903, DataExpression = x => ((SensIDLCalibrationParameter)x).Bit32, EvalResult = false, Attributes = (AccessFlags)32 };

    public static DataEntry<SensorData> CalibrationBit32AltItem = new DataEntry<SensorData> { Id = 904, DataExpression = x => ((SensIDLCalibrationParameter)x).Bit32, EvalResult = false, Attributes = (AccessFlags)32 };

    /// <summary>
    /// Sub-address 8 of Id 905, the same Id as the 905/3 and 905/4 entries in CustomConfigItems.
    /// </summary>
    public static DataEntry<SensorData> AdcReferenceItem = new DataEntry<SensorData> { Id = 905, SubId = 8, DataExpression = x => ((SensIDLADCRef)x).ADCRefValue, Attributes = (AccessFlags)8, EvalResult = true };

    public static DataEntry<SensorData> CalibrationBit16AltItem = new DataEntry<SensorData> { Id = 905, DataExpression = x => ((SensIDLCalibrationParameter)x).Bit16, Attributes = (AccessFlags)16, EvalResult = false };

    /// <summary>
    /// Like the command entries, these two addressed items have neither a DataExpression nor an
    /// EvalResult.
    /// </summary>
    public static DataEntry<SensorData> ExtraItemOne = new DataEntry<SensorData> { Id = 22, SubId = 0, Attributes = (AccessFlags)17 };

    public static DataEntry<SensorData> ExtraItemTwo = new DataEntry<SensorData> { Id = 23, SubId = 0, Attributes = (AccessFlags)40 };
}
