/*
 * Holds static tables that tie each IOLAdress index to one field of a sensor data object, together
 * with its subindex and bit width. ConfigMappings covers the LED mode and the two outputs CQ and
 * DO, which follow the same layout from bases 80 and 90: Mode, Logic, on threshold, off threshold,
 * on delay and off delay at offsets 0 to 5. For example, OutputDO.OnDelay sits at 90 + 4 = 94.
 * TemperatureMappings holds one system temperature entry. Both lists are public static fields
 * built once, when the class is first used, and every reader shares the same list instances.
 */
using System;
using System.Collections.Generic;
using Teltelio.Communication.IOLink;
using Teltelio.Sensors;

/// <summary>
/// Derives from SensorMappings and adds only static tables and a nested holder, with no instance
/// members.
/// </summary>
public sealed class SensorConfigCatalog : SensorMappings
{
    /// <summary>
    /// List order is not address order: in each output the on delay (84, 94) comes before the off
    /// threshold (83, 93), so an entry's position does not give its address. The four threshold
    /// entries set no BitSize and keep the DataEntry default.
    /// </summary>
    public static List<DataEntry<SensorData>> ConfigMappings = new List<DataEntry<SensorData>>()
    {
        new DataEntry<SensorData>()
        {
            // Each selector casts its SensorData argument to SensECSConfigDataCust, so invoking it
            // on another SensorData type throws InvalidCastException.
            IOLAdress = 86,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).LedMode,
            BitSize = AccessFlags.Bits2
        },
        new DataEntry<SensorData>()
        {
            IOLAdress = 80,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).OutputCQ.Mode,
            BitSize = AccessFlags.Bits8
        },
        new DataEntry<SensorData>()
        {
            IOLAdress = 81,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).OutputCQ.Logic,
            BitSize = AccessFlags.Bits1
        },
        new DataEntry<SensorData>()
        {
            IOLAdress = 82,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).OutputCQ.SwitchingOnThreshold
        },
        new DataEntry<SensorData>()
        {
            IOLAdress = 84,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).OutputCQ.OnDelay,
            BitSize = AccessFlags.Bits16
        },
        new DataEntry<SensorData>()
        {
            IOLAdress = 83,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).OutputCQ.SwitchingOffThreshold
        },
        new DataEntry<SensorData>()
        {
            IOLAdress = 85,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).OutputCQ.OffDelay,
            BitSize = AccessFlags.Bits16
        },
        new DataEntry<SensorData>()
        {
            IOLAdress = 90,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).OutputDO.Mode,
            BitSize = AccessFlags.Bits8
        },
        new DataEntry<SensorData>()
        {
            IOLAdress = 91,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).OutputDO.Logic,
            BitSize = AccessFlags.Bits1
        },
        new DataEntry<SensorData>()
        {
            IOLAdress = 92,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).OutputDO.SwitchingOnThreshold
        },
        new DataEntry<SensorData>()
        {
            IOLAdress = 94,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).OutputDO.OnDelay,
            BitSize = AccessFlags.Bits16
        },
        new DataEntry<SensorData>()
        {
            IOLAdress = 93,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).OutputDO.SwitchingOffThreshold
        },
        new DataEntry<SensorData>()
        {
            IOLAdress = 95,
            Subindex = 0,
            expression = x => ((SensECSConfigDataCust)x).OutputDO.OffDelay,
            BitSize = AccessFlags.Bits16
        }
    };

    /// <summary>
    /// Kept apart from ConfigMappings because its selector casts to SensECSSystemTempData, a
    /// different SensorData type.
    /// </summary>
    public static List<DataEntry<SensorData>> TemperatureMappings = new List<DataEntry<SensorData>>()
    {
        new DataEntry<SensorData>()
        {
            // This is the only entry that sets onlyvisualized; every ConfigMappings entry leaves
            // it at its default.
            IOLAdress = 70,
            Subindex = 0,
            expression = x => ((SensECSSystemTempData)x).SystemTemperature,
            BitSize = AccessFlags.Bits8,
            onlyvisualized = true
        }
    };

    [Serializable]
    private sealed class SingletonHolder
    {
        /// <summary>
        /// As a static readonly field, the runtime creates exactly one instance, once and
        /// thread-safely, when the holder type is initialized.
        /// </summary>
        public static readonly SingletonHolder Instance = new SingletonHolder();
    }
}
