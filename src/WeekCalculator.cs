/*
 * Computes a year and week for a date either from the current culture's calendar rules or from
 * day-count arithmetic; both then move the year forward for week 1 in December, or back for week
 * 52 or later in January.
 */
using System;
using System.Globalization;

public sealed class WeekCalculator
{
    public static YearWeek GetCultureWeek(DateTime date)
    {
        CultureInfo cultureInfo = CultureInfo.CurrentCulture;
        Calendar calendar = cultureInfo.Calendar;

        // Depends on the thread's current culture, so the same date can yield different weeks on
        // different machines.
        int weeknumint = calendar.GetWeekOfYear(date, cultureInfo.DateTimeFormat.CalendarWeekRule, cultureInfo.DateTimeFormat.FirstDayOfWeek);

        // For weeks above 52, if the date seven days later is in week 2, this date counts as week
        // 1. The date stays shifted, so the year checks below read the later date.
        bool dec31 = weeknumint > 52;
        if (dec31)
        {
            date = date.AddDays(7);
            int wm = calendar.GetWeekOfYear(date, cultureInfo.DateTimeFormat.CalendarWeekRule, cultureInfo.DateTimeFormat.FirstDayOfWeek);
            if (wm == 2)
            {
                weeknumint = 1;
            }
        }
        
        int yearint = date.Year;
        bool jan1 = weeknumint == 1 && date.Month == 12;
        if (jan1)
        {
            yearint++;
        }

        bool dec = weeknumint >= 52 && date.Month == 1;
        if (dec)
        {
            yearint--;
        }

        return new YearWeek(yearint, weeknumint);
    }

    /// <summary>
    /// Calculates the ISO week number and its year for the date.
    /// </summary>
    /// <param name="date">The date.</param>
    /// <returns></returns>
    public static YearWeek GetJulianWeek(DateTime date)
    {
        int yearint;
        // j is 1 for January and February and 0 otherwise, e.g. month 1 gives floor(13/12)=1, so
        // the day count treats the year as starting in March.
        double j = Math.Floor((14 - date.Month) / 12d);
        double year_double = date.Year + 4800 - j;

        double month_double = date.Month + (12 * j) - 3; // returns Double	

        double daycount = date.Day + Math.Floor(((153 * month_double) + 2) / 5) + (365 * year_double) + Math.Floor(year_double / 4) - Math.Floor(year_double / 100) + Math.Floor(year_double / 400) - 32045;  // returns Double

        double jg = daycount + 31741 - (daycount % 7);
        double l = jg % 146097 % 36524 % 1461;
        double n = Math.Floor(l / 1460d);
        double d = ((l - n) % 365) + n;

        // Adds one to the whole weeks in d, so d from 0 to 6 gives week 1.
        int weeknumint = (int)Math.Floor(d / 7) + 1;
       
        yearint = date.Year;

        // A December day in week 1 reports the next year, and a January day in week 52 or later
        // reports the previous one.
        bool jan1 = weeknumint == 1 && date.Month == 12;
        if (jan1)
        {
            yearint++;
        }

        bool dec = weeknumint >= 52 && date.Month == 1;
        if (dec)
        {
            yearint--;
        }

        return new YearWeek(yearint, weeknumint);
    }

    public sealed class YearWeek
    {
        public int Year;
        public int Week;

        public YearWeek(int year, int week)
        {
            this.Year = year;
            this.Week = week;
        }
    }
}
