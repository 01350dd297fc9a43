/*
 * Checks WeekCalculator's week numbering at the turn of the year, both under the ISO rule and
 * under the current culture's rule. It also checks the rounded rectangles of RegionFactory by
 * testing single points against them.
 */
using System;
using System.Drawing;
using Xunit;

public class SensorsTests
{
    [Theory]
    [InlineData(2020, 12, 31, 2020, 53)]
    [InlineData(2021, 1, 3, 2020, 53)]
    [InlineData(2021, 1, 4, 2021, 1)]
    [InlineData(2024, 12, 30, 2025, 1)]
    [InlineData(2026, 12, 13, 2026, 50)]
    public void JulianWeekIsTheIsoWeekAroundTheYearsEnd(int y, int m, int d, int isoYear, int isoWeek)
    {
        // Days at the edge of a year can belong to a week of the neighbouring year, so Year is the
        // week's year, not the date's year.
        var w = WeekCalculator.GetJulianWeek(new DateTime(y, m, d));
        Assert.Equal(isoYear, w.Year);
        Assert.Equal(isoWeek, w.Week);
    }

    [Fact]
    public void CultureWeekFollowsTheCulturesRule()
    {
        // The culture is thread state shared with other tests, so it is restored in finally even
        // when an assert fails.
        var saved = System.Threading.Thread.CurrentThread.CurrentCulture;
        try
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            var w = WeekCalculator.GetCultureWeek(new DateTime(2026, 12, 13));
            Assert.Equal(2026, w.Year);
            Assert.Equal(50, w.Week);
            // 1 January 2027 is a Friday: under FirstFourDayWeek it is the previous year's week 53.
            w = WeekCalculator.GetCultureWeek(new DateTime(2027, 1, 1));
            Assert.Equal(2026, w.Year);
            Assert.Equal(53, w.Week);
        }
        finally
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = saved;
        }
    }

    [Fact]
    public void RoundedRegionCutsTheCornersAndALargeRadiusGivesACapsule()
    {
        var factory = new RegionFactory();
        using (var g = Graphics.FromImage(new Bitmap(1, 1)))
        {
            var rounded = factory.CreateRoundedRegion(new RectangleF(0, 0, 100, 40), 10);
            Assert.True(rounded.IsVisible(50, 20, g));
            Assert.True(rounded.IsVisible(10, 2, g));
            // A point half a pixel in from the corner lies outside the radius-10 arc.
            Assert.False(rounded.IsVisible(0.5f, 0.5f, g));

            var plain = factory.CreateRoundedRegion(new RectangleF(0, 0, 100, 40), 0);
            Assert.True(plain.IsVisible(0.5f, 0.5f, g));

            // A radius of 30, above half the height of 40, still gives rounded ends: the corner
            // points are cut off, while the middle of the top edge stays inside.
            var capsule = factory.CreateRoundedRegion(new RectangleF(0, 0, 100, 40), 30);
            Assert.False(capsule.IsVisible(3, 3, g));
            Assert.True(capsule.IsVisible(50, 1, g));
            Assert.False(capsule.IsVisible(97, 37, g));
        }
    }
}
