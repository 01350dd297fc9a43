using System;
using System.Linq;
using System.Windows.Forms;
using Pelnenix.Abgleich;
using Pelnenix.Sio;
using WelnoVik;
using Xunit;
using W = Pelnenix.ParameterData.ParameterData_ME17.WERKS_ABGLEICH_LIST_ME17;

/// <summary>
/// The dialog as a user works it, started as Program.Main starts it, against the stand-in.
/// </summary>
public class DialogTests
{
    /// <summary>
    /// The German language is set first because the asserted message texts are the German ones; the
    /// same Sio_Basis is then handed to both the constructor and Init.
    /// </summary>
    static FormWerksabgleich_ME17 NewDialog()
    {
        Localisation.UpdateLanguage("de-DE", "de");
        Sio_Basis sio = new Sio_Basis();
        var form = new FormWerksabgleich_ME17(sio, false);
        form.Init(ref sio, false);
        return form;
    }

    /// <summary>
    /// The search includes nested controls, and Single makes a missing or duplicated name fail the
    /// test.
    /// </summary>
    static T Find<T>(Form form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).Single();
    }

    static string Text(Form form, string name)
    {
        return Find<Control>(form, name).Text;
    }

    static void Click(Form form, string name)
    {
        Find<Button>(form, name).PerformClick();
    }

    /// <summary>
    /// Show runs the opening sequence, and the empty list asserts that it raised no message box.
    /// </summary>
    static FormWerksabgleich_ME17 OpenDialog()
    {
        var form = NewDialog();
        Assert.Empty(MessageBoxes.Closed(form.Show));
        return form;
    }

    [Fact]
    public void OpenShowsTheTransmittersPagesOnAllTabs()
    {
        using (new StandIn())
        using (var form = OpenDialog())
        {
            Assert.Equal(Sio_Basis.DEVICE_LIST.ME17, form.ConnectedDevice);
            Assert.Equal("GARRALIA03 V1.230", Text(form, "textBoxTyp"));
            Assert.Equal("12345600100017891717", Text(form, "textBoxSeriennummer"));
            Assert.False(Find<CheckBox>(form, "checkBoxEnableParametrierung").Checked);
            Assert.Equal("15000", Text(form, "textBoxADCAbgleich1"));
            Assert.Equal("32000", Text(form, "textBoxTemperaturADC3"));
            // The gain combo boxes show the gain field of the page, which stores it shifted left
            // by one bit, as the 5 << 1 written below shows.
            Assert.Equal(3, Find<ComboBox>(form, "comboBoxGainP").SelectedIndex);
            Assert.Equal(4, Find<ComboBox>(form, "comboBoxGainT").SelectedIndex);
            // GMB_ENDE 1000 with one decimal place reads 100,0; the decimal-position test below
            // shows the same 1000 as 10,00.
            Assert.Equal("100,0", Text(form, "textBoxGrundMessbereichsEnde"));
            Assert.Equal("bar", Find<ComboBox>(form, "comboBoxGrundEinheit").Text);
            Assert.Equal("3800", Text(form, "textBoxDACAbgleich2"));
            Assert.Equal("0,5", Text(form, "textBoxOffset_K0"));
            Assert.Equal("1", Text(form, "textBoxSpanne_K1"));
            Assert.Equal("-10,0", Text(form, "textBoxTemperaturRangeAnfang"));
            Assert.Equal("70,0", Text(form, "textBoxTemperaturLimit"));
        }
    }

    [Fact]
    public void OpenWithNoTransmitterShowsTheErrorAndCloses()
    {
        // No StandIn is running here, so the dialog finds no ME17 before it is shown.
        var form = NewDialog();
        Assert.Equal(Sio_Basis.DEVICE_LIST.NO_DEVICE, form.ConnectedDevice);
        var boxes = MessageBoxes.Closed(form.Show);
        Assert.Equal(new[] { Localisation.GetString("KannUSBInterfaceNichtInitialisieren") }, boxes);
        // After the interface error the dialog hides itself and keeps INTERFACE_ERROR for the
        // caller.
        Assert.False(form.Visible);
        Assert.Equal(Werksabgleich_Data_ME17.ME17_ERROR_LIST.INTERFACE_ERROR, form.ErrorCode);
    }

    [Fact]
    public void AuslesenShowsWhatTheFactoryPageHoldsNow()
    {
        using (var standIn = new StandIn())
        using (var form = OpenDialog())
        {
            standIn.Werk[(int)W.DAC_50] = 2100;
            // 5 << 1 is 10 in the word and comes back as combo index 5.
            standIn.Werk[(int)W.GAIN_ADC_P] = 5 << 1;
            Assert.Empty(MessageBoxes.Closed(() => Click(form, "buttonRead")));
            Assert.Equal("2100", Text(form, "textBoxDACAbgleich2"));
            Assert.Equal(5, Find<ComboBox>(form, "comboBoxGainP").SelectedIndex);
        }
    }

    [Fact]
    public void SendenWritesEveryTabIntoTheTransmitter()
    {
        using (var standIn = new StandIn())
        using (var form = OpenDialog())
        {
            Find<TextBox>(form, "textBoxSeriennummer").Text = "ABCDEFGHIJ0123456789";
            Find<CheckBox>(form, "checkBoxEnableParametrierung").Checked = true;
            Find<TextBox>(form, "textBoxADCAbgleich0").Text = "123456";
            Find<ComboBox>(form, "comboBoxGainT").SelectedIndex = 6;
            Find<TextBox>(form, "textBoxTemperaturADC2").Text = "-2";
            Find<TextBox>(form, "textBoxGrundMessbereichsEnde").Text = "250,5";
            Find<ComboBox>(form, "comboBoxGrundEinheit").SelectedIndex = 1;
            Find<TextBox>(form, "textBoxDACAbgleich4").Text = "2222";
            Find<TextBox>(form, "textBoxOffset_K2").Text = "1,25";
            Find<TextBox>(form, "textBoxSpanne_K3").Text = "-0,5";
            Find<TextBox>(form, "textBoxTemperaturLimit").Text = "80";
            Find<TextBox>(form, "textBoxTemperaturRangeEnde").Text = "65,5";
            Assert.Empty(MessageBoxes.Closed(() => Click(form, "buttonSenden")));

            var sent = new Pelnenix.ParameterData.ParameterData_ME17("");
            var werk = standIn.Werk.ToList();
            sent.SetRohdaten(Pelnenix.ParameterData.ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref werk);
            Assert.Equal("ABCDEFGHIJ0123456789", sent.Seriennummer);
            Assert.Equal(1, sent.EnableParametrierung);
            Assert.Equal(123456, sent.AbglAdc[0]);
            Assert.Equal(6, sent.Gain_T);
            // Gain 6 is stored as 6 << 1 = 12.
            Assert.Equal(12, standIn.Werk[(int)W.GAIN_ADC_T]);
            Assert.Equal(-2, sent.AbglTemperaturAdc[2]);
            // 250,5 with one decimal becomes the raw word 2505.
            Assert.Equal(2505, standIn.Werk[(int)W.GMB_ENDE]);
            Assert.Equal(1, sent.Einheit);
            Assert.Equal(2222, standIn.Werk[(int)W.DAC_100]);
            Assert.Equal(1.25f, sent.Offset_K2);
            Assert.Equal(-0.5f, sent.Spanne_K3);
            // The limit 80 is stored as 800 and the range end 65,5 as 655.
            Assert.Equal(800, sent.TempLimit);
            Assert.Equal(655, sent.TempRangeMax);
            // The range start was not edited and keeps the -10,0 shown on open, stored as -100.
            Assert.Equal(-100, sent.TempRangeMin);
        }
    }

    [Fact]
    public void SendenToATransmitterThatIsGoneShowsTheError()
    {
        var standIn = new StandIn();
        using (var form = OpenDialog())
        {
            standIn.Dispose();
            var boxes = MessageBoxes.Closed(() => Click(form, "buttonSenden"));
            // A failed send shows two boxes in this order: the transmitter cannot be reached, then
            // no data can be written.
            Assert.Equal(new[] { Localisation.GetString("KannTransmitterNichtAnsprechen"), Localisation.GetString("KannKeineDatenSchreiben") }, boxes);
        }
    }

    [Fact]
    public void ResetGivesTheShownTabItsDefaults()
    {
        using (new StandIn())
        using (var form = OpenDialog())
        {
            var tabs = Find<TabControl>(form, "tabControlWerksAbgleichME17");
            // Tab index 2 holds the DAC fields.
            tabs.SelectedIndex = 2;
            Click(form, "buttonReset");
            Assert.Equal(new[] { "0", "1000", "2000", "400", "2000" },
                Enumerable.Range(0, 5).Select(i => Text(form, "textBoxDACAbgleich" + i)));
            // Only the shown tab changes.
            Assert.Equal("15000", Text(form, "textBoxADCAbgleich1"));

            tabs.SelectedIndex = 1;
            Find<ComboBox>(form, "comboBoxKommaPosition").SelectedIndex = 3;
            Click(form, "buttonReset");
            Assert.Equal("1000", Text(form, "textBoxADCAbgleich1"));
            Assert.Equal(3, Find<ComboBox>(form, "comboBoxGainP").SelectedIndex);
            // Reset sets the decimal position back to 1 after it was set to 3, and the unit to
            // mbar where the page held bar.
            Assert.Equal(1, Find<ComboBox>(form, "comboBoxKommaPosition").SelectedIndex);
            Assert.Equal("100,0", Text(form, "textBoxGrundMessbereichsEnde"));
            Assert.Equal("mbar", Find<ComboBox>(form, "comboBoxGrundEinheit").Text);

            tabs.SelectedIndex = 3;
            Click(form, "buttonReset");
            Assert.Equal("0", Text(form, "textBoxOffset_K0"));

            // The temperatures are held in tenths of a degree.
            tabs.SelectedIndex = 4;
            Click(form, "buttonReset");
            // Shown with one decimal, the defaults read 20,0, 70,0 and 110,0.
            Assert.Equal("20,0", Text(form, "textBoxTemperaturRangeAnfang"));
            Assert.Equal("70,0", Text(form, "textBoxTemperaturRangeEnde"));
            Assert.Equal("110,0", Text(form, "textBoxTemperaturLimit"));
        }
    }

    [Fact]
    public void TheDecimalPositionReformatsTheBaseRangeAndKeepsTheRawValues()
    {
        using (var standIn = new StandIn())
        using (var form = OpenDialog())
        {
            Find<ComboBox>(form, "comboBoxKommaPosition").SelectedIndex = 2;
            // Position 2 shows the unchanged word 1000 as 10,00, so only the text changes.
            Assert.Equal("10,00", Text(form, "textBoxGrundMessbereichsEnde"));
            Assert.Equal("0,00", Text(form, "textBoxGrundMessbereichsanfang"));
            Assert.Empty(MessageBoxes.Closed(() => Click(form, "buttonSenden")));
            // Sending keeps GMB_ENDE at 1000 and stores only the new KommaPos of 2.
            Assert.Equal(1000, standIn.Werk[(int)W.GMB_ENDE]);
            Assert.Equal(2, standIn.Werk[(int)W.KommaPos]);
        }
    }

    [Fact]
    public void BeendenWritesTheEnableByteBack()
    {
        using (var standIn = new StandIn())
        {
            var form = NewDialog();
            // Shown fires once the modal loop is running, and BeginInvoke queues the click so that
            // ShowDialog can return after it.
            form.Shown += (s, e) => form.BeginInvoke((Action)(() => Click(form, "buttonEnd")));
            Assert.Equal(0, standIn.Transmitter.EnableByte);
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            // Ending the dialog leaves the transmitter's enable byte at 3, where it had been 0.
            Assert.Equal(3, standIn.Transmitter.EnableByte);
        }
    }
}
