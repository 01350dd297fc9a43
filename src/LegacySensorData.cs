/*
 * Declares no members, so it adds nothing to SensorDataBase.
 */
using System.Runtime.CompilerServices;

public sealed class LegacySensorData : SensorDataBase
{
}
