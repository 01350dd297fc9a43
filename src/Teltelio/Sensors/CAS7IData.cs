/*
 * Two enums name an output's logic sense and driver mode, with members numbered from 0.
 */
namespace Teltelio.Sensors
{
    using System.Xml.Serialization;

    public enum CAS7OutputLogic
    {
        NORMAL,
        INVERTED
    }

    public enum CAS7OutputMode
    {
        PNP,
        NPN,
        PushPull
    }
}
