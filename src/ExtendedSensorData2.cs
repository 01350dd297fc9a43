/*
 * Holds one sensor record as public fields on a sealed SensorData subtype, with no behaviour of
 * its own. Calibration settings sit in a nested object that each instance creates when it is
 * constructed.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using Teltelio.Utility;
using Teltelio.DataSource;
using Teltelio.DataSource.PacketHeaders;
using Teltelio.Visualisation;
using Teltelio.Sensors;
using System.Security.Cryptography;
using Teltelio.DataSource.Storage;
using Teltelio.DataSource.Storage.StoredDataLoading;
using Teltelio.DataSource.PacketHeaders.LowLevel;
using Sasa;

public sealed class ExtendedSensorData2 : SensorData
{
    /// <summary>
    /// Each new T() initializer yields that type's zero, so a fresh instance starts with every
    /// numeric field at 0.
    /// </summary>
    public uint Timestamp = new uint();
    public short Status = new short();
    public uint Sequence = new uint();
    public short Offset = new short();
    public short Gain = new short();
    public ushort Width = new ushort();
    public ushort Height = new ushort();
    public ushort Left = new ushort();
    public ushort Top = new ushort();
    public ushort Channel = new ushort();
    public ushort Bank = new ushort();
    public ushort Slot = new ushort();
    public ushort Depth = new ushort();
    public ushort Mode = new ushort();
    /// <summary>
    /// Allocated per instance, so records share calibration only if a caller assigns one object to
    /// several.
    /// </summary>
    public CalibrationData Calibration = new CalibrationData();

    public sealed class CalibrationData
    {
        /// <summary>
        /// Uninitialized doubles and bools default to 0 and false, so a new CalibrationData has
        /// Scale 0 and IsEnabled false.
        /// </summary>
        public double Scale;
        public double Bias;
        public double MinValue;
        public double MaxValue;
        public double OffsetX;
        public double OffsetY;
        public double OffsetZ;
        public double Threshold;
        public bool IsEnabled;
        public bool IsInverted;

        public ushort SampleRate;
        public ushort BufferSize;
        public ushort Port;
        public ushort Index;
        public double Resolution;
    }
}
