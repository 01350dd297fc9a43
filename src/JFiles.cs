/*
 * Two sealed classes, each holding a byte Level that starts at 128.
 */
using System.Windows.Forms;

public sealed class MidRangeSetting : gh
{
    /// <summary>
    /// Level can range from 0 to 255, so 128 sits at the midpoint.
    /// </summary>
    public byte Level = 128;
}

public sealed class MidRangeOption : dw
{
    public byte Level = 128;
}
