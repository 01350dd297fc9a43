/*
 * Adds one public text label to a sealed SensorData subtype.
 */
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

public sealed class LabeledSensorData : SensorData
{
    /// <summary>
    /// Set from the ExpressionNames.bmx call, which runs again for each new instance.
    /// </summary>
    public string Label = ExpressionNames.bmx(-1219398849);
}
