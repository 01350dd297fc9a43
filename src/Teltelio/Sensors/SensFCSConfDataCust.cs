/*
 * Sensor data serialized to XML under a Sensor root, holding Cond and Temp limits plus Formfactor
 * and TempComp values.
 */
namespace Teltelio.Sensors
{
    using System.Xml.Serialization;

    [XmlRoot("Sensor")]
    public class SensFCSConfDataCust : SensorData
    {
        public ushort CondMin;

        public ushort CondMax;

        public short TempMin;

        public short TempMax;

        public ushort Formfactor;

        public ushort TempComp;

        /// <summary>
        /// Kept out of XML, so it starts false after deserialization.
        /// </summary>
        [XmlIgnore]
        public bool isSet = false;
    }
}
