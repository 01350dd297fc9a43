/*
 * Static tables that say where each sensor value sits: either at a bit offset and width inside a
 * data block, or at an Index and SubIndex with a bit width and a SingleFrame flag. Where an entry
 * has a Property lambda, the lambda casts a SensorData to one concrete subtype and widens the
 * chosen member to long, so that entry works only with objects of that subtype. Several lists
 * reuse the same Index and SubIndex with different target types. A few standalone entries describe
 * commands and requests and set no Property. All members are static, so every caller shares the
 * same list and entry instances.
 */
using System;
using System.Collections.Generic;
using Sasa.Binary;
using Teltelio.Communication.IOLink;
using Teltelio.Sensors;


public sealed class SensorFieldCatalog
{
    /// <summary>
    /// Positions come from DataBitOffset rather than an Index, in the descending order 64, 16, 0.
    /// With widths 32, 32 and 1 the spans are bits 64–95, 16–47 and 0, so they do not overlap.
    /// Every lambda casts to SensCDLRTData, so passing another SensorData subtype throws
    /// InvalidCastException.
    /// </summary>
    public static List<ConditionItem<SensorData>> RtDataFilters = new List<ConditionItem<SensorData>>
    {
        {new ConditionItem<SensorData>() {DataBitOffset = 64, DataBitLength = AccessFlags.Bit32, Property = o => (long)((SensCDLRTData)o).Conductivity} },
        {new ConditionItem<SensorData>() {DataBitOffset = 16, DataBitLength = AccessFlags.Bit32, Property = o => (long)((SensCDLRTData)o).Temperature} },
        {new ConditionItem<SensorData>() {DataBitOffset = 0, DataBitLength = AccessFlags.Bit1, Property = o => (long)((SensCDLRTData)o).CalibrationStatus} }
     };
     
    /// <summary>
    /// Both entries repeat Index 1606 and 505 from CustomLimitFields with the same widths and
    /// SingleFrame values but cast to SensCDLDapTk. The list chosen therefore decides which object
    /// type the value is read from.
    /// </summary>
    public static List<DataEntry<SensorData>> DapTkFields = new List<DataEntry<SensorData>>
    {
        {new DataEntry<SensorData>() {Index = 1606, SubIndex = 0, DataBitLength = AccessFlags.Bit16,SingleFrame = true, Property = o => (long)((SensCDLDapTk)o).TKValue} },
        {new DataEntry<SensorData>() {Index = 505, SubIndex = 0, DataBitLength = AccessFlags.Bit16,SingleFrame = false, Property = o => (long)((SensCDLDapTk)o).Damping} }
    };

    /// <summary>
    /// The single entry matches the last CustomLimitFields entry in Index, SubIndex, width and
    /// SingleFrame, and both read TemperatureOffset from SensCDLConfigDataCust.
    /// </summary>
    public static List<DataEntry<SensorData>> CustomOffsetFields = new List<DataEntry<SensorData>>
    {
        {new DataEntry<SensorData>() {Index = 905, SubIndex = 0x04, DataBitLength = AccessFlags.Bit16,SingleFrame = true, Property = o => (long)((SensCDLConfigDataCust)o).TemperatureOffset} }
    };

    /// <summary>
    /// Index 905 appears twice, with SubIndex 0x03 at 32 bits and SubIndex 0x04 at 16 bits, so
    /// entries must be matched on Index and SubIndex together. Damping at 505 is the only entry
    /// here with SingleFrame false.
    /// </summary>
    public static List<DataEntry<SensorData>> CustomLimitFields = new List<DataEntry<SensorData>>
    {
        {new DataEntry<SensorData>() {Index = 630, SubIndex = 0, DataBitLength = AccessFlags.Bit32,SingleFrame = true, Property = o => (long)((SensCDLConfigDataCust)o).ConductivityMinVal} },
        {new DataEntry<SensorData>() {Index = 631, SubIndex = 0, DataBitLength = AccessFlags.Bit32,SingleFrame = true, Property =o => (long)((SensCDLConfigDataCust)o).ConductivityMaxVal} },
        {new DataEntry<SensorData>() {Index = 632, SubIndex = 0, DataBitLength = AccessFlags.Bit16,SingleFrame = true, Property = o => (long)((SensCDLConfigDataCust)o).TemperatureMinVal} },
        {new DataEntry<SensorData>() {Index = 633, SubIndex = 0, DataBitLength = AccessFlags.Bit16,SingleFrame = true, Property = o => (long)((SensCDLConfigDataCust)o).TemperatureMaxVal} },
        {new DataEntry<SensorData>() {Index = 1606, SubIndex = 0, DataBitLength = AccessFlags.Bit16,SingleFrame = true, Property = o => (long)((SensCDLConfigDataCust)o).TKValue} },
        {new DataEntry<SensorData>() {Index = 3001, SubIndex = 0, DataBitLength = AccessFlags.Bit16, SingleFrame = true,Property = o => (long)((SensCDLConfigDataCust)o).ReferenceTemperature} },
        {new DataEntry<SensorData>() {Index = 505, SubIndex = 0, DataBitLength = AccessFlags.Bit16,SingleFrame = false, Property = o => (long)((SensCDLConfigDataCust)o).Damping} },
        {new DataEntry<SensorData>() {Index = 905, SubIndex = 0x03, DataBitLength = AccessFlags.Bit32,SingleFrame = true, Property = o => (long)((SensCDLConfigDataCust)o).TemperatureCalOffset} },
        {new DataEntry<SensorData>() {Index = 905, SubIndex = 0x04, DataBitLength = AccessFlags.Bit16,SingleFrame = true, Property =o => (long)((SensCDLConfigDataCust)o).TemperatureOffset} }

   };

    /// <summary>
    /// Same Index 901, SubIndex 0x08 and width as CellConstField below, but with SingleFrame true
    /// and a cast to SensCDLConfigDataProd instead of SensCDLCellConst.
    /// </summary>
    public static List<DataEntry<SensorData>> ProdCellConstFields = new List<DataEntry<SensorData>>
    {
        {new DataEntry<SensorData>() {Index = 901, SubIndex = 0x08, DataBitLength = AccessFlags.Bit16, SingleFrame = true, Property = o => (long)((SensCDLConfigDataProd)o).CellConst} }
    };

    /// <summary>
    /// Covers SubIndexes 0x02 to 0x05 of Index 902, all with SingleFrame false: two 8-bit values
    /// followed by two 32-bit values.
    /// </summary>
    public static List<DataEntry<SensorData>> GainConfigFields = new List<DataEntry<SensorData>>
    {
        {new DataEntry<SensorData>() {Index = 902, SubIndex = 0x02, DataBitLength = AccessFlags.Bit8,SingleFrame = false, Property = o => (long)((SensCDLGainConfig)o).CalibrationTolerance} },
        {new DataEntry<SensorData>() {Index = 902, SubIndex = 0x03, DataBitLength = AccessFlags.Bit8,SingleFrame = false, Property = o => (long)((SensCDLGainConfig)o).SampleCount} },
         {new DataEntry<SensorData>() {Index = 902, SubIndex = 0x04, DataBitLength = AccessFlags.Bit32, SingleFrame = false,Property =o => (long)((SensCDLGainConfig)o).UpperPoint} },
        {new DataEntry<SensorData>() {Index = 902, SubIndex = 0x05, DataBitLength = AccessFlags.Bit32, SingleFrame = false,Property = o => (long)((SensCDLGainConfig)o).LowerPoint} }
   };

    /// <summary>
    /// Covers SubIndexes 0x01 to 0x03 of Index 903, while SubIndex 0x04 of the same Index sits in
    /// InternalResistanceFields with another target type. Only Inductivity, the 16-bit entry, has
    /// SingleFrame false.
    /// </summary>
    public static List<DataEntry<SensorData>> GainResultFields = new List<DataEntry<SensorData>>
    {
        {new DataEntry<SensorData>() {Index = 903, SubIndex = 0x01, DataBitLength = AccessFlags.Bit32, SingleFrame = true,Property= o => (long)((SensCDLGainResult)o).Conductivity} },
        {new DataEntry<SensorData>() {Index = 903, SubIndex = 0x02, DataBitLength = AccessFlags.Bit32, SingleFrame = true, Property= o => (long)((SensCDLGainResult)o).Voltage} },
        {new DataEntry<SensorData>() {Index = 903, SubIndex = 0x03, DataBitLength = AccessFlags.Bit16, SingleFrame = false,Property= o => (long)((SensCDLGainResult)o).Inductivity} }
    };

    public static List<DataEntry<SensorData>> InternalResistanceFields = new List<DataEntry<SensorData>>
    {
        {new DataEntry<SensorData>() {Index = 903, SubIndex = 0x04, DataBitLength = AccessFlags.Bit32, SingleFrame = true,Property =o => (long)((SensCDLInternalResistance)o).InternalResistance} }
    };
         
    /// <summary>
    /// Command entries set no Property, so they carry only an address and a width and read nothing
    /// from a SensorData. Index 900 is shared: Reset uses SubIndex 0x01, SensorModeField uses 0x02
    /// and the calibration commands use 0x03.
    /// </summary>
    public static DataEntry<SensorData> ResetCommand = new DataEntry<SensorData> {Index = 900, SubIndex = 0x01, DataBitLength = AccessFlags.Bit64};
    /// <summary>
    /// DataBitLength here is the bitwise OR of two AccessFlags members, not a single width. Start
    /// and Stop hold identical Index, SubIndex and width, so nothing in these entries tells them
    /// apart.
    /// </summary>
    public static DataEntry<SensorData> StartCalibrationCommand = new DataEntry<SensorData> {Index = 900, SubIndex = 0x03, DataBitLength = AccessFlags.Bit64 | AccessFlags.Bit32};
    public static DataEntry<SensorData> StopCalibrationCommand = new DataEntry<SensorData> {Index = 900, SubIndex = 0x03, DataBitLength = AccessFlags.Bit64 | AccessFlags.Bit32};
    public static DataEntry<SensorData> CommandTypeField = new DataEntry<SensorData>() { Index = 0x02, SubIndex = 0x00, DataBitLength = AccessFlags.Bit8, Property = o => (long)((SensCDLCommand)o).CommandType, SingleFrame = false };
    /// <summary>
    /// Shares Index 901 and SubIndex 0x08 with ProdCellConstFields but has SingleFrame false.
    /// </summary>
    public static DataEntry<SensorData> CellConstField = new DataEntry<SensorData>() { Index = 901, SubIndex = 0x08, DataBitLength = AccessFlags.Bit16, Property = o => (long)((SensCDLCellConst)o).CellConst, SingleFrame = false };
    public static DataEntry<SensorData> SensorModeField = new DataEntry<SensorData>() { Index = 900, SubIndex = 0x02, DataBitLength = AccessFlags.Bit8, Property = o => (long)((SensCDLSensorMode)o).SensorMode, SingleFrame = false };
    /// <summary>
    /// Index 0x0386 is decimal 902 (3×256 + 8×16 + 6), the same Index as GainConfigFields, here at
    /// SubIndex 0x01, which that list does not use.
    /// </summary>
    public static DataEntry<SensorData> GainNumberField = new DataEntry<SensorData>() { Index = 0x0386, SubIndex = 0x01, DataBitLength = AccessFlags.Bit8, Property = o => (long)((SensCDLGainCalibrationStart)o).GainNumber, SingleFrame = false };
    /// <summary>
    /// The hex Indexes 0x0385 to 0x0389 equal 901 to 905. These four entries set no SubIndex, so it
    /// keeps whatever default DataEntry gives it.
    /// </summary>
    public static DataEntry<SensorData> CalibrationBit16Field = new DataEntry<SensorData>() { Index = 0x0385, DataBitLength = AccessFlags.Bit16, Property = o => (long)((SensCDLCalibrationParameter)o).Bit16, SingleFrame = false };
    public static DataEntry<SensorData> CalibrationBit32Field = new DataEntry<SensorData>() { Index = 0x0387, DataBitLength = AccessFlags.Bit32, Property = o => (long)((SensCDLCalibrationParameter)o).Bit32, SingleFrame = false };
    /// <summary>
    /// The Alt entries read the same Bit32 and Bit16 members as the two entries before them and
    /// differ only in Index: 904 instead of 903, and 905 instead of 901.
    /// </summary>
    public static DataEntry<SensorData> CalibrationBit32AltField = new DataEntry<SensorData>() { Index = 0x0388, DataBitLength = AccessFlags.Bit32, Property = o => (long)((SensCDLCalibrationParameter)o).Bit32, SingleFrame = false };
    public static DataEntry<SensorData> CalibrationBit16AltField = new DataEntry<SensorData>() { Index = 0x0389, DataBitLength = AccessFlags.Bit16, Property= o => (long)((SensCDLCalibrationParameter)o).Bit16, SingleFrame = false };
    
    /// <summary>
    /// Like the calibration commands, both requests set no Property and OR two AccessFlags members
    /// into DataBitLength. They differ only in Index, 22 versus 23, and in that flag combination.
    /// </summary>
    public static DataEntry<SensorData> ReadConfigRequest = new DataEntry<SensorData> { Index = 22, SubIndex = 0x00, DataBitLength = AccessFlags.Bit16 | AccessFlags.Bit1 };
    public static DataEntry<SensorData> ReadStatusRequest = new DataEntry<SensorData> { Index = 23, SubIndex = 0x00, DataBitLength = AccessFlags.Bit32 | AccessFlags.Bit8 };
}
