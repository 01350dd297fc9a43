/// <summary>
/// Empty sealed class with no members and no base class other than object.
/// </summary>
public sealed class SensorPlaceholder
{
}
