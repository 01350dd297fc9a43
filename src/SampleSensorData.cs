/*
 * Holds a two-slot sample array, a byte count and a note defaulting to empty.
 */
using System.Runtime.CompilerServices;
using Teltelio.Sensors;

public sealed class SampleSensorData : SensorData
{
	public sealed class SampleMetadata
	{
		public string Note = string.Empty;
	}

	public uint[] Samples = new uint[2];

	/// <summary>
	/// Nothing here ties this to Samples.Length: it starts at 0 while Samples already holds two
	/// zeroed slots.
	/// </summary>
	public byte SampleCount = 0;

	public SampleSensorData.SampleMetadata Metadata = new SampleSensorData.SampleMetadata();
}
