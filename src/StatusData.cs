/*
 * Sensor status record of public fields. Its flags default to false, Label to an empty string, and
 * CalibrationData to a fresh instance holding one offset.
 */
using System;

public sealed class StatusData : Teltelio.Sensors.SensorData
{
    public ushort radar_antenna_RPM;
    public ushort MaxValue;
    public ushort radar_antenna_heading;
    public bool IsCalibrated = false;
    public bool IsEnabled = false;
    public byte SampleRate;
    public byte Precision;
    public string Label = String.Empty;
    public bool IsReady = false;
    public CalibrationInfo CalibrationData = new CalibrationInfo();

    public sealed class CalibrationInfo
    {
        public double Offset;
    }
}
