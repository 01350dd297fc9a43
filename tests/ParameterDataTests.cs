/*
 * Builds ME17 factory and user pages word by word as the transmitter sends them and feeds them to
 * ParameterData_ME17. It then checks the decoded settings, the file round trip, the defaults, the
 * unit conversions and the serial number packing, with similar raw-word checks for ET01 and ET02.
 * The page builders are internal so that DiagrammDataTests can reuse the same ME17 set. Multi-word
 * values are placed with Put from the Sio_Utils converters, so the tests do not spell out their
 * word order.
 */
using System.Collections.Generic;
using System.IO;
using common_lib;
using Pelnenix.ParameterData;
using Xunit;
using ME17 = Pelnenix.ParameterData.ParameterData_ME17;

public class ParameterDataTests
{
    // A factory page of the ME17 as the transmitter sends it: 59 words.
    internal static List<short> Me17FactoryPage(string serial)
    {
        // The page starts as a zeroed list of LAST_ENTRY words, and any index not set here stays
        // 0.
        var page = new List<short>(new short[(int)ME17.WERKS_ABGLEICH_LIST_ME17.LAST_ENTRY]);
        Put(page, (int)ME17.WERKS_ABGLEICH_LIST_ME17.ABGL_ADC1, Sio_Utils.Int32_2_Rohdaten(70000));
        page[(int)ME17.WERKS_ABGLEICH_LIST_ME17.DAC_75] = 3800;
        page[(int)ME17.WERKS_ABGLEICH_LIST_ME17.KommaPos] = 1;
        page[(int)ME17.WERKS_ABGLEICH_LIST_ME17.GMB_ENDE] = 1000;
        // The gain sits one bit up in its word: 3 << 1 is 6, which decodes as Gain_P 3.
        page[(int)ME17.WERKS_ABGLEICH_LIST_ME17.GAIN_ADC_P] = 3 << 1;
        page[(int)ME17.WERKS_ABGLEICH_LIST_ME17.EINHEIT] = (short)ME17.UNIT_LIST.UNIT_MBAR;
        Put(page, (int)ME17.WERKS_ABGLEICH_LIST_ME17.OFFSET_K1, Sio_Utils.Float_2_Rohdaten(1.5f));
        // 20 characters, two words of four characters each, high byte first, the later word first.
        for (int i = 0; i < 20; i += 4)
        {
            // i steps over four characters, which fill two words, so i / 2 is the word offset from
            // SN1; for example, i = 4 fills SN1 + 2 and SN1 + 3.
            int w = (int)ME17.WERKS_ABGLEICH_LIST_ME17.SN1 + i / 2;
            // For i = 0 with the serial "SN-0…", SN1 + 1 gets 'S' and 'N', and SN1 gets '-' and
            // '0'.
            page[w + 1] = (short)((serial[i] << 8) | serial[i + 1]);
            page[w] = (short)((serial[i + 2] << 8) | serial[i + 3]);
        }
        page[(int)ME17.WERKS_ABGLEICH_LIST_ME17.ABGL_TEMP_RANGE_MIN] = -100;
        return page;
    }

    // A user page: 35 parameter words and the 30 pairs of the table, 95 words.
    internal static List<short> Me17UserPage()
    {
        var page = new List<short>(new short[95]);
        Put(page, (int)ME17.ANWENDER_PARAMETER_LIST_ME17.MB_USER_MAX, Sio_Utils.Int32_2_Rohdaten(50000));
        page[(int)ME17.ANWENDER_PARAMETER_LIST_ME17.DAMPING] = 25;
        page[(int)ME17.ANWENDER_PARAMETER_LIST_ME17.USER_EINHEIT] = (short)ME17.UNIT_LIST.UNIT_MBAR;
        page[(int)ME17.ANWENDER_PARAMETER_LIST_ME17.TABELLE_KOMMA_POS] = 1;
        page[(int)ME17.ANWENDER_PARAMETER_LIST_ME17.TABELLE_ANZEIGE_ENDE] = 1000;
        page[(int)ME17.ANWENDER_PARAMETER_LIST_ME17.TAB_COUNT] = 2;
        // Each table entry takes two words after LAST_ENTRY, ist then soll, so entry 1 starts at
        // LAST_ENTRY + 2. The value 40000 is above short.MaxValue and needs unchecked, yet it
        // reads back as ist 40000.
        page[(int)ME17.ANWENDER_PARAMETER_LIST_ME17.LAST_ENTRY + 2] = unchecked((short)40000);   // entry 1, ist (unsigned)
        page[(int)ME17.ANWENDER_PARAMETER_LIST_ME17.LAST_ENTRY + 3] = 25000;   // entry 1, soll
        return page;
    }

    // An ME17 parameter set read from those two pages.
    internal static ME17 Me17Parameter(string devInfo, string serial)
    {
        var p = new ME17(devInfo);
        var factory = Me17FactoryPage(serial);
        var user = Me17UserPage();
        p.SetRohdaten(Pelnenix.ParameterData.ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref factory);
        p.SetRohdaten(Pelnenix.ParameterData.ParameterData.PARAMETER_TYP.ANWENDERPARAMETER, ref user);
        return p;
    }

    /// <summary>
    /// Put copies a multi-word value into the page starting at index, so the page must already be
    /// long enough.
    /// </summary>
    static void Put(List<short> page, int index, List<short> words)
    {
        for (int i = 0; i < words.Count; i++) page[index + i] = words[i];
    }

    [Fact]
    public void Me17PagesBecomeSettingsAndSaveThenLoadGivesThemBack()
    {
        var p = Me17Parameter("ME17 V1.00", "SN-0123456789ABCDEFG");

        // The ME17 in the device info is shown as GARRALIA03, with the version kept.
        Assert.Equal("GARRALIA03 V1.00", p.DeviceInfoString);
        Assert.Equal(70000, p.AbglAdc[1]);
        Assert.Equal(3800u, p.Dac[3]);
        Assert.Equal(3, p.Gain_P);
        Assert.Equal(1.5f, p.Offset_K1);
        Assert.Equal("SN-0123456789ABCDEFG", p.Seriennummer);
        Assert.Equal(-100, p.TempRangeMin);
        Assert.Equal(50000.0, p.MessbereichsEndeNorm);
        // DAMPING 25 is held in tenths, which gives 2.5.
        Assert.Equal(2.5, p.DampingTruebung);
        Assert.Equal(40000, p.TabelleItems[1].ist);
        Assert.Equal(25000, p.TabelleItems[1].soll);
        Assert.Equal("100,0", p.GetGrundMessbereich_Formatiert(ME17.RANGE_INDEX.END));

        string file = Path.GetTempFileName();
        // This field is changed after the read, so the round trip is checked on a value that did
        // not come from the pages.
        p.AbglTemperaturAdc[2] = 25000;
        p.Save(file);
        var q = new ME17("");
        Assert.True(q.Load(file));
        Assert.Equal(p.AbglAdc, q.AbglAdc);
        Assert.Equal(p.Dac, q.Dac);
        Assert.Equal(1, q.KommaPos);
        Assert.Equal(p.AbglTemperaturAdc, q.AbglTemperaturAdc);
        Assert.Equal(p.Seriennummer, q.Seriennummer);
        Assert.Equal(p.Offset_K1, q.Offset_K1);
        Assert.Equal(p.TempRangeMin, q.TempRangeMin);
        Assert.Equal(p.DampingTruebung, q.DampingTruebung);
        Assert.Equal(p.TabelleItems[1].ist, q.TabelleItems[1].ist);

        // A file of another version and a missing file are refused.
        File.WriteAllBytes(file, new byte[] { 0xE8, 0x03, 0, 0 });
        Assert.False(q.Load(file));
        File.Delete(file);
        Assert.False(q.Load(file));
    }

    [Fact]
    public void Me17FactoryDefaultsFillTheFourTemperaturePoints()
    {
        var p = new ME17("ME17");
        p.DefaultData(Pelnenix.ParameterData.ParameterData.PARAMETER_TYP.WERKSABGLEICH);

        Assert.Equal(new[] { 10000, 20000, 25000, 32000 }, p.AbglTemperaturAdc);
        Assert.Equal(new uint[] { 200, 2000, 3800, 400, 2000 }, p.Dac);
        Assert.Equal(1, p.KommaPos);
    }

    [Fact]
    public void Me17ConvertsBetweenNormAndTheUnitsOfTheBaseRange()
    {
        var p = Me17Parameter("", "                    ");
        int dp;

        // The base range 0..100.0 mbar; 0.1 bar is 100 mbar.
        Assert.Equal(50.0, p.GrundNorm2Messwert(25000, out dp), 6);
        Assert.Equal(0.05, p.Norm2Messwert(25000, ME17.UNIT_LIST.UNIT_BAR, out dp), 6);
        Assert.Equal(25000, p.Messwert2Norm(0.05, ME17.UNIT_LIST.UNIT_BAR));
        // The display range 0..1000 with one decimal.
        Assert.Equal("50,0", p.Norm2Anzeige_Formatiert(25000));
        Assert.Equal(25000, p.Anzeige2Norm("50.0"));
    }

    [Fact]
    public void UnitTextsComeFromTheLocalisation()
    {
        WelnoVik.Localisation.UpdateLanguage("de-DE", "de");
        var me17 = new ME17("") { UserEinheit = (int)ME17.UNIT_LIST.UNIT_MBAR };
        Assert.Equal("mbar", me17.GetMeasuringUnit());
        me17.UserEinheit = 99;
        Assert.Equal("", me17.GetMeasuringUnit());

        var et02 = new ParameterData_ET02("ET02 V1.100") { Unit = ParameterData_ET02.UNIT_LIST.UNIT_FAU };
        Assert.Equal(WelnoVik.Localisation.GetString("UNIT_FAU"), et02.GetMeasuringUnit());
        Assert.DoesNotContain("!", et02.GetMeasuringUnit());
        // From version 227 on, only CDU is shown unless four decimals are set.
        et02.DeviceInfoString = "ET02 V1.227";
        Assert.Equal("CDU", et02.GetMeasuringUnit());

        Assert.Equal("%", new ParameterData_ET01().GetMeasuringUnit());
    }

    [Fact]
    public void Me17SerialNumberGoesIntoItsTenRawWordsAndBack()
    {
        var p = Me17Parameter("", "12345600100017891717");
        // Only 19 characters are given, and the getter pads them with a space to the 20 characters
        // of ten words.
        p.SeriennummerRohdaten = "ABCDEFGHIJ012345678";
        Assert.Equal("ABCDEFGHIJ012345678 ", p.SeriennummerRohdaten);
        p.WerksAbgleichRohdaten2Parameter();
        Assert.Equal("ABCDEFGHIJ012345678 ", p.Seriennummer);
        // The words after the serial number keep their values.
        Assert.Equal(-100, p.TempRangeMin);
    }

    [Fact]
    public void Et01SerialNumberGoesIntoRawWordsAndBack()
    {
        var p = new ParameterData_ET01();
        // 28 zero words form the ET01 factory page.
        var factory = new List<short>(new short[28]);
        p.SetRohdaten(Pelnenix.ParameterData.ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref factory);
        p.SeriennummerRohdaten = "AB12";
        // Each word holds two characters, high byte first, so 'A' and 'B' make 0x4142.
        Assert.Equal(0x4142, p.GetWerksParameterDaten(ParameterData_ET01.WERKS_ABGLEICH_LIST_ET01.SN1));
        // ET01 pads its serial number with spaces to 16 characters.
        Assert.Equal("AB12" + new string(' ', 12), p.SeriennummerRohdaten);
        p.WerksAbgleichRohdaten2Parameter();
        Assert.Equal(p.SeriennummerRohdaten, p.Seriennummer);
        p.SeriennummerRohdaten = null;
        // Null reads back as 16 spaces.
        Assert.Equal(new string(' ', 16), p.SeriennummerRohdaten);
    }

    [Fact]
    public void Et02FactoryWordsUnpackGainsAndLongAdcValues()
    {
        var p = new ParameterData_ET02("");
        var factory = new List<short>(new short[200]);
        factory[(int)ParameterData_ET02.WERKS_ABGLEICH_LIST_ET02.ABGL_ADC0L + 2] = 0x2F7;
        // ADC values take two words each, low word first, so entry 1 at ABGL_ADC0L + 2 is 0x2F7 +
        // (1 << 16) = 759 + 65536 = 66295.
        factory[(int)ParameterData_ET02.WERKS_ABGLEICH_LIST_ET02.ABGL_ADC0L + 3] = 1;
        // Each word holds two gains, low byte first, so 0x0504 gives Gain[2] 4 and Gain[3] 5.
        factory[(int)ParameterData_ET02.WERKS_ABGLEICH_LIST_ET02.GAIN0 + 1] = 0x0504;
        factory[(int)ParameterData_ET02.WERKS_ABGLEICH_LIST_ET02.DAC_MIN] = 400;
        factory[(int)ParameterData_ET02.WERKS_ABGLEICH_LIST_ET02.DAC_MAX] = 2000;
        // AusgangMin is set before SetRohdaten and still holds 3.8 afterwards, while DAC_MIN and
        // DAC_MAX land in Dac[3] and Dac[4].
        p.AusgangMin = 3.8;
        p.SetRohdaten(Pelnenix.ParameterData.ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref factory);
        Assert.Equal(400u, p.Dac[3]);
        Assert.Equal(2000u, p.Dac[4]);
        Assert.Equal(3.8, p.AusgangMin);
        Assert.Equal(66295, p.AbglAdc[1]);
        Assert.Equal(4, p.Gain[2]);
        Assert.Equal(5, p.Gain[3]);
    }
}
