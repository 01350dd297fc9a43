/*
 * Records status, error and warning codes, activity and readiness flags, mode and level bytes, a
 * label and a measurement.
 */
using System.Runtime.CompilerServices;
using Teltelio.Sensors;

public sealed class StatusSensorData : SensorData
{
	public sealed class MeasurementData
	{
		public double Value;
	}

	public ushort StatusCode;

	public ushort ErrorCode;

	public ushort WarningCode;

	public bool IsActive;

	public bool IsReady;

	public byte Mode;

	public byte Level;

	public string Label = string.Empty;

	public bool IsEnabled = false;

	/// <summary>
	/// Created with each instance, so Measurement.Value reads 0 until something sets it.
	/// </summary>
	public StatusSensorData.MeasurementData Measurement = new StatusSensorData.MeasurementData();
}
