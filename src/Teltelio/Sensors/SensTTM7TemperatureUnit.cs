/*
 * Enum of temperature units Celsius, Fahrenheit and Kelvin, numbered 0 to 2.
 */
namespace Teltelio.Sensors
{
    using System.Xml.Serialization;

    public enum SensTTM7TemperatureUnit
    {
        Celsius,
        Fahrenheit,
        Kelvin
    }
}
