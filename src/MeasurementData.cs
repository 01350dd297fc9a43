public sealed partial class MeasurementData : Teltelio.Sensors.SensorData
{
    public ushort Flags;
    public short Delta;
    public uint Timestamp;
    public ushort Status;
    public ushort Count;
    /// <summary>
    /// Nested objects are created with each instance, so callers can set Registers and
    /// CurrentSample fields without a null check.
    /// </summary>
    public RegisterBlock Registers = new RegisterBlock();
    public SampleData CurrentSample = new SampleData();

    public sealed class SampleData
    {
        public double Low;
        public double High;
        public ThresholdData Limits = new ThresholdData();
    }
    public sealed class ThresholdData
    {
        public bool IsActive = false;
        /// <summary>
        /// Mode and Source start null, unlike the other nested members, so readers must check them
        /// before use.
        /// </summary>
        public FurunoPosition Mode = null;
        public FurunoGPS Source = null;

        public double Minimum;
        public double Maximum;
    }

    /// <summary>
    /// Seven raw 16-bit words; no interpretation is applied to them here.
    /// </summary>
    public sealed class RegisterBlock
    {
        public ushort Word1;
        public ushort Word2;
        public ushort Word3;
        public ushort Word4;
        public ushort Word5;
        public ushort Word6;
        public ushort Word7;
    }
}
