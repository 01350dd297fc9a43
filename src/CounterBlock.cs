/// <summary>
/// Groups six unsigned 32-bit counters as plain public fields, with no behaviour.
/// </summary>
public sealed class CounterBlock
{
	public uint FirstCount;

	public uint SecondCount;

	public uint ThirdCount;

	public uint FourthCount;

	public uint FifthCount;

	public uint SixthCount;
}
