/*
 * Static tables link fields of sensor data objects to IO-Link index, subindex and bit width, and
 * two small SensorData classes each hold a single 16-bit or 8-bit value. Each Mapping lambda casts
 * its SensorData argument to one concrete class. A table must therefore only be evaluated against
 * instances of that class, because any other type throws InvalidCastException at the cast.
 */
using System;
using Teltelio.Communication.IOLink;
using Teltelio.Sensors;
using System.Collections.Generic;

public sealed class SensorDefinitions {

	/// <summary>
	/// Conditions on the real-time data: the measure percentage as 8 bits, and the CQ and DO output
	/// status as single bits, with IndexSubindex 2, 0 and 1 respectively.
	/// </summary>
	public static List<ConditionItem<SensorData>> ConditionRules = new List<ConditionItem<SensorData>> {
		 new ConditionItem<SensorData>() { Mapping = data=>((SensCAS7RTData)data).MeasureValuePercent, LengthOctets = AccessFlags.Bits8, IndexSubindex = 2 }
		,new ConditionItem<SensorData>() { Mapping = data=>((SensCAS7RTData)data).OutputCQ.Status, LengthOctets = AccessFlags.Bits1, IndexSubindex = 0 }
		,new ConditionItem<SensorData>() { Mapping = data=>((SensCAS7RTData)data).OutputDO.Status, LengthOctets = AccessFlags.Bits1, IndexSubindex = 1 }
	};

	/// <summary>
	/// Configuration parameters at index 100, 201 to 206 for CQ and 221 to 226 for DO. Both output
	/// blocks list their fields in the same order, so each DO index is its CQ index plus 20; for
	/// example, OnDelay is 204 for CQ and 224 for DO. The threshold entries leave LengthOctets at
	/// its default.
	/// </summary>
	public static List<DataEntry<SensorData>> ConfigEntries = new List<DataEntry<SensorData>> {
		 new DataEntry<SensorData>() { Index = 100, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).LedMode, LengthOctets = AccessFlags.Bits2 }
		,new DataEntry<SensorData>() { Index = 201, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).OutputCQ.Mode,                 LengthOctets = AccessFlags.Bits8 }
		,new DataEntry<SensorData>() { Index = 202, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).OutputCQ.Logic,                LengthOctets = AccessFlags.Bits1 }
		,new DataEntry<SensorData>() { Index = 203, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).OutputCQ.SwitchingOnThreshold }
		,new DataEntry<SensorData>() { Index = 204, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).OutputCQ.OnDelay,              LengthOctets = AccessFlags.Bits16 }
		,new DataEntry<SensorData>() { Index = 205, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).OutputCQ.SwitchingOffThreshold }
		,new DataEntry<SensorData>() { Index = 206, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).OutputCQ.OffDelay,             LengthOctets = AccessFlags.Bits16 }
		,new DataEntry<SensorData>() { Index = 221, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).OutputDO.Mode,                 LengthOctets = AccessFlags.Bits8 }
		,new DataEntry<SensorData>() { Index = 222, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).OutputDO.Logic,                LengthOctets = AccessFlags.Bits1 }
		,new DataEntry<SensorData>() { Index = 223, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).OutputDO.SwitchingOnThreshold }
		,new DataEntry<SensorData>() { Index = 224, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).OutputDO.OnDelay,              LengthOctets = AccessFlags.Bits16 }
		,new DataEntry<SensorData>() { Index = 225, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).OutputDO.SwitchingOffThreshold }
		,new DataEntry<SensorData>() { Index = 226, Subindex = 0, Mapping = data=>((SensCAS7ConfigDataCust)data).OutputDO.OffDelay,             LengthOctets = AccessFlags.Bits16 }
	};

	/// <summary>
	/// The entries at 2000 and 2001 set only address and width, 64 and 48 bits, and have no
	/// Mapping.
	/// </summary>
	public static DataEntry<SensorData> SpecialEntryOne = new DataEntry<SensorData> { Index = 2000, Subindex = 0, LengthOctets = AccessFlags.Bits64 };
	public static DataEntry<SensorData> SpecialEntryTwo = new DataEntry<SensorData> { Index = 2001, Subindex = 0, LengthOctets = AccessFlags.Bits48 };

	/// <summary>
	/// Calibration values for air and medium, each 16 bits, at consecutive indices 2003 and 2004.
	/// </summary>
	public static List<DataEntry<SensorData>> CalibrationEntries = new List<DataEntry<SensorData>> {
		 new DataEntry<SensorData>() { Index = 2003, Subindex = 0, Mapping = data=>((SensCAS7Calibration)data).Air, LengthOctets = AccessFlags.Bits16 }
		,new DataEntry<SensorData>() { Index = 2004, Subindex = 0, Mapping = data=>((SensCAS7Calibration)data).Medium, LengthOctets = AccessFlags.Bits16 }
	};

	/// <summary>
	/// Single 8-bit entry at index 2 whose value is taken from the Type of a SensCAS7Command.
	/// </summary>
	public static DataEntry<SensorData> CommandTypeEntry = new DataEntry<SensorData> { Index = 2, Subindex = 0, Mapping = data=>((SensCAS7Command)data).Type, LengthOctets = AccessFlags.Bits8 };

	/// <summary>
	/// System temperature at index 152, with Subindex and LengthOctets left at their defaults.
	/// </summary>
	public static List<DataEntry<SensorData>> SystemEntries = new List<DataEntry<SensorData>> {
		new DataEntry<SensorData>() { Mapping = data=>((SensCAS7SystemTempData)data).SystemTemperature, Index = 152 }
	};
}

public sealed class SensorDataUInt16 : SensorData {

	public SensorDataUInt16()		{
	}
	
	#region [process data]

	/// <summary>
	/// Unsigned 16-bit process value, range 0 to 65535.
	/// </summary>
	public ushort UInt16Value;
	#endregion
}

public sealed class SensorDataByte : SensorData {

	public SensorDataByte() {
	}
			
	#region [process data]
	/// <summary>
	/// Single-byte process value, range 0 to 255.
	/// </summary>
	public byte ByteValue;
	#endregion
}
