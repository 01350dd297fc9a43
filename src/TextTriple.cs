/// <summary>
/// Holder for three strings fixed in the constructor; each getter returns its string unchanged, and
/// a null argument is stored and returned as null.
/// </summary>
public sealed class TextTriple
{
    private readonly string first;
    private readonly string second;
    private readonly string third;

    public TextTriple(string first, string second, string third)
    {
        this.first = first;
        this.second = second;
        this.third = third;
    }

    public string GetFirst()
    {
        return first;
    }

    public string GetSecond()
    {
        return second;
    }

    public string GetThird()
    {
        return third;
    }
}
