/*
 * Pairs a 32-bit identifier with an owner record whose Tag starts null until assigned.
 */
using System.Runtime.CompilerServices;
using Teltelio.Sensors;

public sealed class IdentifiedSensorData : SensorData
{
	public sealed class OwnerInfo
	{
		public string Tag;
	}

	public uint Identifier;

	public IdentifiedSensorData.OwnerInfo Owner = new IdentifiedSensorData.OwnerInfo();
}
