/*
 * Adds two unsigned 16-bit values, First and Second, to SensorData.
 */
using Teltelio.Sensors;

public sealed class PairSensorData : SensorData
{
	public ushort First;

	public ushort Second;
}
