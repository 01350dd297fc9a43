/*
 * Holds ten raw unsigned 16-bit channel readings and a nested record of calibration parameters,
 * all as public fields with no conversion logic here.
 */
using System.Runtime.CompilerServices;
using Teltelio.Sensors;

public sealed class CalibratedSensorData : SensorData
{
	public sealed class CalibrationData
	{
		public double Scale;

		public double Offset;

		public ushort Precision;

		public ushort Resolution;

		public double Gain;
	}

	public ushort Channel1;

	public ushort Channel2;

	public ushort Channel3;

	public ushort Channel4;

	public ushort Channel5;

	public ushort Channel6;

	public ushort Channel7;

	public ushort Channel8;

	public ushort Channel9;

	public ushort Channel10;

	/// <summary>
	/// Created with each instance, so Calibration is non-null unless a caller replaces it.
	/// </summary>
	public CalibratedSensorData.CalibrationData Calibration = new CalibratedSensorData.CalibrationData();
}
