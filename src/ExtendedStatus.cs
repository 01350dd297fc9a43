/// <summary>
/// Message type whose public Code field starts at 132 for every new instance.
/// </summary>
public sealed class ExtendedStatus : MessageBase
{
    public byte Code = 132;
}
