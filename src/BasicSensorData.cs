/// <summary>
/// Empty sealed subclass of SensorDataBase that adds no members of its own.
/// </summary>
public sealed class BasicSensorData : SensorDataBase
{
}
