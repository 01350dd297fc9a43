/*
 * Tests connect Werksabgleich_Data_ME17 through Sio_Basis to a StandIn transmitter and check
 * parameter files, calibration activation, rereading the user page, unit conversions and the
 * linearisation table's round trip through grids. The ET01 tests use Sio_Basis directly against a
 * StandIn reporting an ET01, and Sio_ET01's simulation pages with no transmitter at all. Each
 * StandIn sits in a using block, so socat is stopped and its links removed before the next test
 * starts.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Pelnenix.Abgleich;
using Pelnenix.ParameterData;
using Pelnenix.Sio;
using Xunit;
using Error = Pelnenix.Abgleich.Werksabgleich_Data_ME17.ME17_ERROR_LIST;
using A = Pelnenix.ParameterData.ParameterData_ME17.ANWENDER_PARAMETER_LIST_ME17;

/// <summary>
/// Werksabgleich_Data_ME17 over Sio_Basis against the stand-in, and Sio_ET01.
/// </summary>
public class WerksabgleichDataTests
{
    /// <summary>
    /// Finds the transmitter, builds the data object over that Sio_Basis and calls Init with a null
    /// parameter, which hands back the parameter it read through the out argument; the asserts make
    /// any test fail early if the connection is not fully set up.
    /// </summary>
    static Werksabgleich_Data_ME17 Connected(out ParameterData_ME17 parameter)
    {
        Sio_Basis sio = new Sio_Basis();
        string port = "";
        Assert.True(sio.FindTransmitter(false, ref port));
        var data = new Werksabgleich_Data_ME17(ref sio);
        parameter = null;
        Assert.Equal(Error.NO_ERROR, data.Init(false, ref parameter));
        Assert.True(data.DataValid);
        return data;
    }

    [Fact]
    public void SaveParameterThenLoadParameterGivesTheSettingsBack()
    {
        using (new StandIn())
        {
            ParameterData_ME17 read;
            var data = Connected(out read);
            string file = Path.GetTempFileName();
            Assert.True(data.SaveParameter(file));
            // A second save of the same data writes the same file.
            string again = Path.GetTempFileName();
            Assert.True(data.SaveParameter(again));
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(again));
            File.Delete(again);

            // SioNone is a Sio_Basis that never looked for a transmitter, so what LoadParameter
            // reports comes from the file alone.
            var loaded = new Werksabgleich_Data_ME17(ref SioNone);
            ParameterData_ME17 back = null;
            Assert.True(loaded.LoadParameter(file, ref back));
            Assert.Equal("12345600100017891717", back.Seriennummer);
            Assert.Equal(read.Offset_K0, back.Offset_K0);
            Assert.Equal("ME17 Werksabgleich  ", back.Bezeichnung);
            Assert.Equal(2, back.TabelleCount);
            Assert.Equal(50000, back.TabelleItems[1].ist);
            Assert.Equal("bar   ", loaded.TableUnit);

            // A file of another version, a short file and a missing one are refused.
            File.WriteAllBytes(file, new byte[] { 0xE9, 0x03, 0, 0 });
            Assert.False(loaded.LoadParameter(file, ref back));
            File.WriteAllBytes(file, new byte[] { 0xE8, 0x03, 0, 0, 1, 0 });
            Assert.False(loaded.LoadParameter(file, ref back));
            File.Delete(file);
            Assert.False(loaded.LoadParameter(file, ref back));
        }
    }

    /// <summary>
    /// Static, so every test that loads files offline uses one unconnected Sio_Basis; it is a field
    /// because the constructor takes it by ref.
    /// </summary>
    static Sio_Basis SioNone = new Sio_Basis();

    [Fact]
    public void ActivateUserCalibrationReachesTheTransmitterOnlyFromTheFactoryTab()
    {
        using (var standIn = new StandIn())
        {
            ParameterData_ME17 read;
            var data = Connected(out read);
            var bar = new ProgressBar();
            Assert.Equal(Error.NO_ERROR, data.ActivateUserCalibration(Sio_Basis.SIO_TAB_LIST.WERK, bar));
            // The progress bar ends at 2 after a successful activation.
            Assert.Equal(2, bar.Value);
            // From the measuring tab the call is refused even with a null progress bar, and the
            // activation count staying at 1 shows nothing reached the transmitter.
            Assert.Equal(Error.WRITE_ERROR, data.ActivateUserCalibration(Sio_Basis.SIO_TAB_LIST.MESSUNG, null));
            Assert.Equal(1, standIn.Transmitter.UserCalibrationActivations);
        }
    }

    [Fact]
    public void GetUserDataRereadsTheUserPage()
    {
        using (var standIn = new StandIn())
        {
            ParameterData_ME17 read;
            var data = Connected(out read);
            standIn.User[(int)A.DAMPING] = 35;
            standIn.User[(int)A.KEYLOCK] = 1;
            Assert.Equal(Error.NO_ERROR, data.GetUserData(Sio_Basis.SIO_TAB_LIST.ALL_TABS));
            // A raw DAMPING of 35 comes back as 3.5, while GetAnwenderDaten returns the raw 35.
            Assert.Equal(3.5, data.Damping);
            Assert.Equal(1, data.Keylock);
            Assert.Equal(35, data.GetAnwenderDaten(A.DAMPING));

            // A user page that cannot be read leaves the caller's parameter as it was.
            standIn.Transmitter.Pages.Remove(Me17Transmitter.ANWENDER_PARAMETER);
            ParameterData_ME17 kept = read;
            Assert.Equal(Error.COMMUNICATION_ERROR, data.Init(false, ref kept));
            Assert.Same(read, kept);
            Assert.False(data.DataValid);
        }
        ParameterData_ME17 none = null;
        // After the using block socat has stopped, so a fresh Sio_Basis has no transmitter: Init
        // reports INTERFACE_ERROR and GetUserData READ_ERROR.
        Sio_Basis gone = new Sio_Basis();
        var unconnected = new Werksabgleich_Data_ME17(ref gone);
        Assert.Equal(Error.INTERFACE_ERROR, unconnected.Init(false, ref none));
        Assert.Equal(Error.READ_ERROR, unconnected.GetUserData(Sio_Basis.SIO_TAB_LIST.ALL_TABS));
    }

    [Fact]
    public void ConversionsAndTheLinearisationTable()
    {
        using (new StandIn())
        {
            ParameterData_ME17 read;
            var data = Connected(out read);
            // Base range 0..100,0 bar on the norm 0..50000.
            data.SetOffset("10,0");
            // 10,0 bar of the 100,0 bar base range is a tenth of the norm 50000, i.e. 5000.
            Assert.Equal(5000, data.UserOffset);
            data.SetMessbereichsEnde("50");
            // 50 bar is half of the base range, so 25000 on the norm.
            Assert.Equal(25000.0, data.MessbereichsEnde);
            Assert.Equal(50.0, data.Norm2Messwert(Werksabgleich_Data_ME17.BEZUG.GRUND_MESSBEREICH, 25000), 6);
            Assert.Equal(25000.0, data.Messwert2Norm(Werksabgleich_Data_ME17.BEZUG.USER_MESSBEREICH, 25));
            data.SetAnzeigeRangeEnde("250,5");
            // The display end is kept in tenths: 250,5 becomes 2505.
            Assert.Equal(2505, data.AnzeigeRangeEnde);

            data.InitTable(3);
            data.TabelleCount = 3;
            var grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add("n", "n"); grid.Columns.Add("user", "user"); grid.Columns.Add("anz", "anz");
            data.Table2DataGrid(grid);
            Assert.Equal(3, grid.Rows.Count);
            // With three points over the 50 bar user range, row 1 is the midpoint 25,0, and its
            // display value 125,3 is half of 250,5 to one decimal.
            Assert.Equal("25,0", grid.Rows[1].Cells[1].Value);
            Assert.Equal("125,3", grid.Rows[1].Cells[2].Value);

            List<ParameterData_ME17.LinTabEntry> saved;
            grid.Rows[2].Cells[1].Value = "40,0";
            data.SaveTable(grid, out saved);
            // The edited row 2 value of 40,0 is saved as 40000, on the same scale as 25,0 giving
            // 25000.
            Assert.Equal(new long[] { 0, 25000, 40000 }, saved.ConvertAll(e => e.ist).ToArray());
            // Editing the user column leaves the last point's soll at 50000.
            Assert.Equal(50000, saved[2].soll);
            var grid2 = new DataGridView { AllowUserToAddRows = false };
            grid2.Columns.Add("n", "n"); grid2.Columns.Add("user", "user"); grid2.Columns.Add("anz", "anz");
            data.RestoreTable(grid2, saved);
            Assert.Equal("40,0", grid2.Rows[2].Cells[1].Value);
            // Column 0 holds the 1-based point number, so row index 2 shows 3.
            Assert.Equal(3, grid2.Rows[2].Cells[0].Value);
        }
    }

    [Fact]
    public void Et01GetUserDataCopiesOnlyTheSelectedTabsSlots()
    {
        using (var standIn = new StandIn("ET01 V1.100"))
        {
            Sio_Basis sio = new Sio_Basis();
            string port = "";
            Assert.True(sio.FindTransmitter(false, ref port));
            // The device info "ET01 V1.100" makes Sio_Basis treat the transmitter as an ET01.
            Assert.Equal(Sio_Basis.DEVICE_LIST.ET01, sio.ConnectedDevice);
            Assert.True(sio.Init(false));
            Assert.True(sio.Open());
            // Forty zeroed slots, so any slot GetUserData does not copy stays 0.
            var user = new List<short>(new short[40]);
            Assert.True(sio.GetUserData(Sio_Basis.SIO_TAB_LIST.MESSUNG, ref user, null));
            var page = standIn.User;
            foreach (int i in new[] { 0, 1, 3, 4, 5, 21 })
                Assert.Equal(page[i], user[i]);
            // Slots 2 and 10 stay 0 for the measuring tab although the transmitter's slot 10 is
            // not 0.
            Assert.Equal(0, user[2]);
            Assert.Equal(0, user[10]);
            Assert.NotEqual(0, page[10]);
            // The same list is reused, so the overview tab adds slots 10 and 20 on top of those
            // copied before.
            Assert.True(sio.GetUserData(Sio_Basis.SIO_TAB_LIST.UEBERSICHT, ref user, null));
            Assert.Equal(page[10], user[10]);
            Assert.Equal(page[20], user[20]);
        }
    }

    [Fact]
    public void Et01SimulationPagesGiveEachPagesWords()
    {
        // Simulation pages need no transmitter, so no StandIn is started.
        var et01 = new Sio_ET01();
        List<short> user, werk, table, config;
        Assert.True(et01.GetSimulationFlashPage(Sio_Basis.FLASH_PAGES.ANWENDER_PARAMETER, out user));
        Assert.True(et01.GetSimulationFlashPage(Sio_Basis.FLASH_PAGES.WERKS_ABGLEICH, out werk));
        Assert.True(et01.GetSimulationFlashPage(Sio_Basis.FLASH_PAGES.LIN_TABELLE, out table));
        Assert.True(et01.GetSimulationFlashPage(Sio_Basis.FLASH_PAGES.DEVICE_CONFIG, out config));
        Assert.Equal(32, user.Count);
        Assert.Equal(28, werk.Count);
        Assert.Equal(61, table.Count);
        Assert.Empty(config);

        // The pages are an ET01's: its parameter class reads them.
        var p = new ParameterData_ET01();
        // The factory page is set before the user page.
        p.SetRohdaten(Pelnenix.ParameterData.ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref werk);
        p.SetRohdaten(Pelnenix.ParameterData.ParameterData.PARAMETER_TYP.ANWENDERPARAMETER, ref user);
        Assert.Equal(100.0, p.MessbereichsEndeNorm);
        Assert.Equal(3, werk[(int)Sio_ET01.WERKS_ABGLEICH_LIST.GAIN]);
        Assert.Equal(3, p.Gain);
        Assert.Equal(1, p.Einheit);
        Assert.Equal(new uint[] { 200, 2000, 3800, 400, 2000 }, p.Dac);
        Assert.Equal(new uint[] { 20000, 30000 }, p.Temperatur_adc);
        Assert.Equal(22.5, p.AusgangError);
        // A factory page read again keeps the user's output limits.
        double ausgangMin = p.AusgangMin;
        p.SetRohdaten(Pelnenix.ParameterData.ParameterData.PARAMETER_TYP.WERKSABGLEICH, ref werk);
        Assert.Equal(ausgangMin, p.AusgangMin);
    }
}
