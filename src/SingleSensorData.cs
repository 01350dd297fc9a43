/*
 * Extends SensorData with a single byte-sized Code field.
 */
using Teltelio.Sensors;

public sealed class SingleSensorData : SensorData
{
	public byte Code;
}
