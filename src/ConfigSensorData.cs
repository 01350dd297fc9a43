/*
 * Carries three numeric settings, an option byte, a threshold, a configured flag and a nested
 * detail record.
 */
using System.Runtime.CompilerServices;
using Teltelio.Sensors;

public sealed class ConfigSensorData : SensorData
{
	public sealed class DetailInfo
	{
		public bool IsVerified;

		/// <summary>
		/// Starts null, like Description; only the Details object itself is created eagerly.
		/// </summary>
		public string Name;

		public string Description;
	}

	public ushort Setting1;

	public ushort Setting2;

	public ushort Setting3;

	public byte Option;

	public ushort Threshold;

	public bool IsConfigured = false;

	public ConfigSensorData.DetailInfo Details = new ConfigSensorData.DetailInfo();
}
