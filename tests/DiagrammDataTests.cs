/*
 * Exercises DiagrammData as an in-memory series of readings from the three device kinds. Samples
 * are added together with a parameter set passed by ref, read back by index, saved to a file and
 * loaded again. The tests pin down which file headers Load accepts, that a refused load keeps the
 * series already held, how the older Int16 and double layouts are read, and how the axis scales
 * grow from fixed defaults once samples exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pelnenix.DiagrammData;
using Pelnenix.ParameterData;
using Xunit;

public class DiagrammDataTests
{
    [Fact]
    public void RecordsSamplesOfEachDeviceAndSaveThenLoadGivesThemBack()
    {
        var data = new DiagrammData();
        // The range runs from 80 down to 20, while the switch point 60 comes back unchanged as
        // Schaltpunkt1.
        var et01 = new ParameterData_ET01() { SchaltpunktEin = 60, MessbereichsAnfangNorm = 80, MessbereichsEndeNorm = 20 };
        var et02 = new ParameterData_ET02("ET02");
        et02.DefaultData(Pelnenix.ParameterData.ParameterData.PARAMETER_TYP.WERKSABGLEICH);
        et02.DefaultData(Pelnenix.ParameterData.ParameterData.PARAMETER_TYP.ANWENDERPARAMETER);
        // The ME17 set is built from the test pages of ParameterDataTests, and the 20 spaces fill
        // its serial number field.
        var me17 = ParameterDataTests.Me17Parameter("ME17", "                    ");
        var t = new DateTime(2026, 12, 13, 10, 0, 0);

        data.Add_ET01(t, 12.5, 21.0, 8.0, true, false, ref et01);
        data.Add_ET02(t.AddSeconds(1), 13.5, 22.0, 9.0, false, true, ref et02);
        data.Add_ME17(t.AddSeconds(2), 1.25, 23.0, 40.0, 12.0, ref me17);
        Assert.Equal(3, data.Count);
        Assert.Equal(60, data.GetSchaltpunkt1(0));
        // A reversed range gives the lower bound and the span.
        Assert.Equal(20, data.GetMessbereichAnfang(0));
        Assert.Equal(60, data.GetMessbereichEnde(0));
        Assert.Equal(1.25, data.GetDruck(2));
        Assert.Equal(40.0, data.GetInhalt(2));
        // An index past the end reads as 0 and does not throw.
        Assert.Equal(0, data.GetTruebung(99));

        string file = Path.GetTempFileName();
        Assert.True(data.Save(file));
        var back = new DiagrammData();
        Assert.True(back.Load(file));
        Assert.Equal(3, back.Count);
        Assert.Equal(13.5, back.GetTruebung(1));
        Assert.Equal(23.0, back.GetTemperatur(2));
        Assert.Equal(12.0, back.GetStrom(2));
        Assert.Equal(1.25, back.GetDruck(2));
        Assert.Equal(40.0, back.GetInhalt(2));
        Assert.True(back.GetSchaltStatus2(1));
        Assert.Equal(t.AddSeconds(1), back.GetTime(1));
        Assert.Equal(data.GetTickCount(2), back.GetTickCount(2));

        // A newer version, an older one below 1000, an empty file and a missing one are refused,
        // and the loaded series stays.
        foreach (var header in new[] { new[] { 1004, 1 }, new[] { 999, 1 }, new[] { 1002, 0 } })
        {
            // FileMode.Create truncates the temp file, so Load sees only the eight header bytes: a
            // version Int32 followed by a count Int32.
            using (var w = new BinaryWriter(File.Open(file, FileMode.Create)))
            {
                w.Write(header[0]);
                w.Write(header[1]);
            }
            Assert.False(back.Load(file));
            Assert.Equal(3, back.Count);
        }
        File.Delete(file);
        // After File.Delete the path no longer exists, which covers the missing-file case.
        Assert.False(back.Load(file));
    }

    [Fact]
    public void LoadsFilesOfVersions1001And1002()
    {
        string file = Path.GetTempFileName();
        foreach (int version in new[] { 1001, 1002 })
        {
            // One sample is written by hand in the old layout: version, count, three readings, two
            // switch states, the time as DateTime.ToBinary, the tick start, then four doubles.
            using (var w = new BinaryWriter(File.Open(file, FileMode.Create)))
            {
                w.Write(version); w.Write(1);
                // The readings are Int16 up to 1001 and doubles from 1002; neither holds Druck and Inhalt.
                if (version == 1001) { w.Write((short)7); w.Write((short)-5); w.Write((short)16); }
                else { w.Write(7.0); w.Write(-5.0); w.Write(16.0); }
                w.Write(true); w.Write(false);
                w.Write(new DateTime(2020, 1, 1).ToBinary()); w.Write(42L);
                // TickStart comes back as the 42 written just before these doubles, and the last
                // double, 100.0, comes back as GetMessbereichEnde(0).
                w.Write(1.0); w.Write(2.0); w.Write(0.0); w.Write(100.0);
            }
            var data = new DiagrammData();
            Assert.True(data.Load(file));
            // The second of the three readings is the temperature in both layouts.
            Assert.Equal(-5, data.GetTemperatur(0));
            Assert.Equal(100, data.GetMessbereichEnde(0));
            // Neither layout holds Druck, so it reads as 0.
            Assert.Equal(0, data.GetDruck(0));
            Assert.Equal(42, data.TickStart);
        }
        File.Delete(file);
    }

    [Fact]
    public void ScaleAndCopyOfTheLastEntry()
    {
        var data = new DiagrammData();
        double min, max;
        // With no samples the scales are fixed per curve: 0..100 for Truebung and -10..80 for the
        // ME17 temperature.
        data.GetScaleMinMax(DiagrammData.CURVE_LIST.TRUEBUNG, out min, out max);
        Assert.Equal(0, min); Assert.Equal(100, max);
        data.GetScaleMinMax(DiagrammData.CURVE_LIST.ME17_Temperatur, out min, out max);
        Assert.Equal(-10, min); Assert.Equal(80, max);
        // On an empty series CopyLastEntry adds nothing.
        data.CopyLastEntry();
        Assert.Equal(0, data.Count);

        var et01 = new ParameterData_ET01();
        data.Add_ET01(DateTime.Now, 50, 40, 30, false, false, ref et01);
        // The copy is appended as a second sample with the same readings.
        data.CopyLastEntry();
        Assert.Equal(2, data.Count);
        Assert.Equal(50, data.GetTruebung(1));

        // Range 0..100 pads by 11 each side; the temperature axis runs from 0 to max + max/10 + 1.
        data.GetScaleMinMax(DiagrammData.CURVE_LIST.TRUEBUNG, out min, out max);
        Assert.Equal(-11, min); Assert.Equal(111, max);
        data.GetScaleMinMax(DiagrammData.CURVE_LIST.TEMPERATUR, out min, out max);
        // The sample temperature 40 gives 40 + 40/10 + 1 = 45.
        Assert.Equal(0, min); Assert.Equal(45, max);
        data.GetScaleMinMax(DiagrammData.CURVE_LIST.ANALOG_AUSGANG, out min, out max);
        // The analog output axis tops out at 30, the third reading of the sample, with no padding.
        Assert.Equal(0, min); Assert.Equal(30, max);
    }
}
