using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Pelnenix.Sio;

namespace Pelnenix.Sio
{
    /// <summary>
    /// Klasse S.I.O ET 01 SIO 00A Serie
    /// </summary>
    public class Sio_ET01
    {
        /// <summary>
        /// Anwender Parameter
        /// </summary>
        public enum ANWENDER_PARAMETER_LIST
        {
            /// <summary>
            /// Index für den Anwender Minimumwert
            /// </summary>
            MB_USER_MIN,
            /// <summary>
            /// Index für den Anwender Maximumwert
            /// </summary>
            MB_USER_MAX,
            /// <summary>
            /// Index für die Displayanzeige (Direkt, Analog, Digital, Prozent, Fehler)
            /// </summary>
            DISPLAY,
            /// <summary>
            /// Index für das Filter P
            /// </summary>
            DAMPING_P,
            /// <summary>
            /// Index für das Filter T
            /// </summary>
            DAMPING_T,
            /// <summary>
            /// Index für den Anwender Offset
            /// </summary>
            USER_OFFSET,
            /// <summary>
            /// Index für den Stromgrenzwert Minimain (3,8 mA)
            /// </summary>
            I_GRENZ_MIN,
            /// <summary>
            /// Index für den Stromgrenzwert Maximain (20,5 mA)
            /// </summary>
            I_GRENZ_MAX,
            /// <summary>
            /// Index für den den Fehlerausgang (<3,5 oder >22 mA)
            /// </summary>
            I_ERROR,
            /// <summary>
            /// Index für das Keylock (0=Normal,1=Laser aus)
            /// </summary>
            KEYLOCK,
            /// <summary>
            /// Index für die Bezeichnung 10 Bytes
            /// </summary>
            BEZEICHNUNG,
            /// <summary>
            /// Index für den Nullpunkt (Anwender)
            /// </summary>
            NULLPUNKT=21,
            /// <summary>
            /// Index für den Schaltpunkt Wert 1 (Ausgang)
            /// </summary>
            SP1_A,
            /// <summary>
            /// Index für den Schaltpunkt Wert 2 (Ausgang)
            /// </summary>
            SP2_A,
            /// <summary>
            /// Index für den Schaltpunkt Wert 1 (EIngang)
            /// </summary>
            SP1_E,
            /// <summary>
            /// Index für den Schaltpunkt Wert 2 (Eingang)
            /// </summary>
            SP2_E,
            /// <summary>
            /// Index für die Funktion des Schaltpunkte SP1
            /// </summary>
            SP1_FKT,
            /// <summary>
            /// Index für die Funktion des Schaltpunkte SP2
            /// </summary>
            SP2_FKT,
            /// <summary>
            /// Index für den Schaltpunkt SP1 Delayzeit
            /// </summary>
            SP1_DELAY,
            /// <summary>
            /// Index für den Schaltpunkt SP2 Delayzeit
            /// </summary>
            SP2_DELAY,
            /// <summary>
            /// Index für den Dunkelpunkt (Benutzer)
            /// </summary>
            USER_DARK_POINT,
            /// <summary>
            /// Index für den Nullungspunkt
            /// </summary>
            NULLUNG
        };
        /// <summary>
        /// Kommandos
        /// </summary>
        private enum CMD_LIST {
            /// <summary>
            /// Kommando: Hole Device Info
            /// </summary>
            CMD_GET_DEVICE_INFO = 0x31,
            /// <summary>
            /// Kommando: Hole Messwerte
            /// </summary>
            CMD_GET_MW = 0x32,
            /// <summary>
            /// Kommando: Setze Freigabe Byte
            /// </summary>
            CMD_SET_ENABLE = 0x40,
            /// <summary>
            /// Kommando: Schreibe Flash
            /// </summary>
            CMD_SET_FLASH_VALUE = 0x65,
            /// <summary>
            /// Kommando: Setze Nullung
            /// </summary>
            CMD_SET_NULLUNG = 0x66,
            /// <summary>
            /// Kommando: Hole Flash Page
            /// </summary>
            CMD_GET_FLASH_PAGE = 0x67,
            /// <summary>
            /// Kommando: Sende Messwert
            /// </summary>
            CMD_MW_TRANSMIT = 0x90,
            /// <summary>
            /// Kommando: Bootsoftware anschalten
            /// </summary>
            CMD_ENABLE_BSL = 0xA0,
        };
        /// <summary>
        /// Tabelle LIN
        /// </summary>
        private enum LIN_TAB_LIST { LIN_TAB_COUNT, LIN_TAB_ENTRY };
        /// <summary>
        /// Tabelle Werksabgleich
        /// </summary>
        public enum WERKS_ABGLEICH_LIST {
            /// <summary>
            /// The order of this list follows the order of the values in the factory calibration
            /// simulation page.
            /// </summary>
            ADC_0,
            ADC_25,
            ADC_50,
            ADC_75,
            ADC_100,
            DAC_0,
            DAC_50,
            DAC_100,
            DAC_MIN,
            DAC_MAX,
            TEMPERATUR_ADC_MIN,
            TEMPERATUR_ADC_MAX,
            KOMMA_POS,
            MB_MIN,
            MN_MAX,
            DUMMY,
            GAIN,
            EINHEIT,
            ENALBLE_PARAMETRIERUNG,
            SN1,
            SN2,
            SN3,
            SN4,
            SN5,
            SN6,
            SN7,
            SN8,
            DAC_LED
        };
        #region Public
        /// <summary>
        /// Hole Userdaten und gibt diese weiter
        /// </summary>
        /// <param name="selectedTab">SIO_TAB_NAME</param>
        /// <param name="userData">Liste userData</param>
        /// <param name="uData">Liste uData</param>
        /// <param name="progressBar">The Progressbar to show the Status</param>
        /// <returns>TRUE: Daten erfolgreich übertrage <br />FALSE: Fehler, Operation abbrechen</returns>
        public bool GetUserData(Sio_Basis.SIO_TAB_LIST selectedTab, ref List<short> userData, List<short> uData, ProgressBar progressBar)
        {
            // Each block below copies only the parameters shown on one settings tab. ALL_TABS
            // passes every test, so all blocks run. Any other tab value copies nothing, and the
            // method still returns true.
            if ((selectedTab == Sio_Basis.SIO_TAB_LIST.ALL_TABS) || (selectedTab == Sio_Basis.SIO_TAB_LIST.UEBERSICHT))
            {
                //Parameter Index = 10 bis 20 Bezeichnung 
                for (int i = 0; i < 11; i++)
                {
                    // The name occupies eleven consecutive indices, from BEZEICHNUNG (10) up to
                    // 20, just below NULLPUNKT = 21. Both lists must therefore hold at least 21
                    // entries, or the List indexer throws ArgumentOutOfRangeException.
                    userData[(int)ANWENDER_PARAMETER_LIST.BEZEICHNUNG + i] = uData[(int)ANWENDER_PARAMETER_LIST.BEZEICHNUNG + i];
                }
            }
            // The measurement tab includes NULLPUNKT (21) together with the low indices 0, 1, 3, 4
            // and 5, so it reaches past the name block.
            if ((selectedTab == Sio_Basis.SIO_TAB_LIST.ALL_TABS) || (selectedTab == Sio_Basis.SIO_TAB_LIST.MESSUNG))
            {
                // Values are copied by index into existing slots. Nothing is added, so userData
                // keeps its length and must already be long enough.
                userData[(int)ANWENDER_PARAMETER_LIST.MB_USER_MIN] = uData[(int)ANWENDER_PARAMETER_LIST.MB_USER_MIN];    //- UserPage -------
                userData[(int)ANWENDER_PARAMETER_LIST.MB_USER_MAX] = uData[(int)ANWENDER_PARAMETER_LIST.MB_USER_MAX];    //- UserPage -------
                userData[(int)ANWENDER_PARAMETER_LIST.USER_OFFSET] = uData[(int)ANWENDER_PARAMETER_LIST.USER_OFFSET];    //- UserPage -------
                userData[(int)ANWENDER_PARAMETER_LIST.DAMPING_P] = uData[(int)ANWENDER_PARAMETER_LIST.DAMPING_P];        //- UserPage -------
                userData[(int)ANWENDER_PARAMETER_LIST.NULLPUNKT] = uData[(int)ANWENDER_PARAMETER_LIST.NULLPUNKT];                    //- UserPage -------
                userData[(int)ANWENDER_PARAMETER_LIST.DAMPING_T] = uData[(int)ANWENDER_PARAMETER_LIST.DAMPING_T];        //- UserPage -------
            }
            // The highest index read here is SP1_DELAY (28). Both lists need at least 29 entries
            // when this tab or ALL_TABS is selected.
            if ((selectedTab == Sio_Basis.SIO_TAB_LIST.ALL_TABS) || (selectedTab == Sio_Basis.SIO_TAB_LIST.SCHALTPUNKTE))
            {
                // Only the SP1 values are copied on this tab.
                userData[(int)ANWENDER_PARAMETER_LIST.SP1_A] = uData[(int)ANWENDER_PARAMETER_LIST.SP1_A];                                               //- UserPage -------
                userData[(int)ANWENDER_PARAMETER_LIST.SP1_FKT] = uData[(int)ANWENDER_PARAMETER_LIST.SP1_FKT];                                   //- UserPage -------
                userData[(int)ANWENDER_PARAMETER_LIST.SP1_DELAY] = uData[(int)ANWENDER_PARAMETER_LIST.SP1_DELAY];                               //- UserPage -------                
                userData[(int)ANWENDER_PARAMETER_LIST.SP1_E] = uData[(int)ANWENDER_PARAMETER_LIST.SP1_E];                                               //- UserPage -------
            }
            // The three current limits are copied together, so the error level and the min/max
            // limits always come from the same source set.
            if ((selectedTab == Sio_Basis.SIO_TAB_LIST.ALL_TABS) || (selectedTab == Sio_Basis.SIO_TAB_LIST.ANALOGAUSGANG))
            {

                userData[(int)ANWENDER_PARAMETER_LIST.I_ERROR] = uData[(int)ANWENDER_PARAMETER_LIST.I_ERROR];           //- UserPage -------
                userData[(int)ANWENDER_PARAMETER_LIST.I_GRENZ_MIN] = uData[(int)ANWENDER_PARAMETER_LIST.I_GRENZ_MIN];   //- UserPage -------
                userData[(int)ANWENDER_PARAMETER_LIST.I_GRENZ_MAX] = uData[(int)ANWENDER_PARAMETER_LIST.I_GRENZ_MAX];                                 //- UserPage -------
            }


            // Every path reaches this line, so the result is always true. An index that is out of
            // range surfaces as an exception instead of a false result.
            return (true);
        }
        /// <summary>
        /// FlashPages aus "Flash_Pages.txt" die für die Simulation benötigt werden
        /// </summary>
        /// <param name="page">die benötigte flash_Page</param>
        /// <param name="pageData">Liste pageData[] mit Daten für die Simulation</param>
        /// <returns>Ergebnis in pageData[]</returns>
        public bool GetSimulationFlashPage(Sio_Basis.FLASH_PAGES page, out List<short> pageData)
        {
            // A new list is created on every call. A page value not handled below returns an empty
            // list together with true.
            pageData = new List<short>();
            // Entries are added in ANWENDER_PARAMETER_LIST order, so the position of each value
            // equals its enum index. Moving or removing an Add shifts every later parameter.
            if (page == Sio_Basis.FLASH_PAGES.ANWENDER_PARAMETER)
            {
                // M_MB_USER_MIN
                pageData.Clear();
                // This block produces 32 values at indices 0 to 31. Indices 0 to 9 come first,
                // then the 11 name values at 10 to 20, then NULLPUNKT at 21 through NULLUNG at 31.
                pageData.Add(0);
                // M_MB_USER_MAX
                pageData.Add(1000);
                // M_DISPLAY
                pageData.Add(0x00);
                // M_DAMPING_P
                pageData.Add(0x00);
                // M_DAMPING_T
                pageData.Add(0x64);
                // M_USER_OFFSET
                pageData.Add(0x00);
                // M_I_GRENZ_MIN
                pageData.Add(380); //3,8 mA;
                // M_I_GRENZ_MAX
                pageData.Add(2240);
                // M_I_ERROR
                pageData.Add(2250); //22.5; 
                // KEYLOCK
                pageData.Add(0x03);
                // Bezeichnung, sind 11 Werte
                for (int i = 0; i < 11; i++)
                {
                    // The name is filled with the consecutive values 48 to 58. That makes it
                    // exactly 11 entries, so NULLPUNKT lands at index 21.
                    pageData.Add((short)(48 + i));
                }
                // Nullpunkt
                pageData.Add(0x00);
                // SP1_A
                pageData.Add(100);
                // SP2_A
                pageData.Add(0200);
                // SP1_E
                pageData.Add(0300);
                // SP2_E
                pageData.Add(0400);
                // SP1_FKT
                pageData.Add(0x00);
                // SP2_FKT
                pageData.Add(0x00);
                // SP1_DELAY
                pageData.Add(0x00);
                // SP2_DELAY
                pageData.Add(0x01);
                // M_USER_DARK_POINT
                pageData.Add(1000);
                // M_NULLUNG_DONE
                pageData.Add(0x00);
            }
            // This block produces 28 values in the order listed by the comments inside it. In C# a
            // literal with a leading zero, such as 0200, is still decimal.
            if (page == Sio_Basis.FLASH_PAGES.WERKS_ABGLEICH)
            {
                // ADC0 
                pageData.Add(10000);
                // ADC25
                pageData.Add(15000);
                // ADC50
                pageData.Add(20000);
                // ADC75
                pageData.Add(25000);
                // ADC100
                pageData.Add(30000);
                // DAC0
                pageData.Add(200);
                // DAC50
                pageData.Add(2000);
                // DAC100
                pageData.Add(3800);
                // DAC_MIN
                pageData.Add(400);
                // DAC_MAX
                pageData.Add(2000);
                // TEMP_ADC_MIN
                pageData.Add(20000);
                // TEMP_ADC_MAX
                pageData.Add(30000);
                // N_Komma
                pageData.Add(1);
                // MB_MIN
                pageData.Add(0x0);
                // MB_MAX
                pageData.Add(1000);//0x03e8;
                // ANZAHL_MITTELUNGEN Wert muss kleiner 2000 sein
                pageData.Add(0);
                // GAIN Wert muss kleiner 2000 sein
                pageData.Add(3);
                // METER 1: Meter 0: mm
                pageData.Add(1);
                // PARAMETRIERUNG aktiv
                pageData.Add(0);
                // SN1
                pageData.Add(12594);
                // SN2
                pageData.Add(13108);
                // SN3
                pageData.Add(13622);
                // SN4
                pageData.Add(12336);
                // SN5
                pageData.Add(12592);
                // SN6
                pageData.Add(12336);
                // SN7
                pageData.Add(12599);
                // SN8
                pageData.Add(14393);
                // DAC_LED
                pageData.Add(30000);
            }
            // This block produces one count entry followed by 30 pairs, 61 values in all. The
            // count of 0 means none of the pairs are in use.
            if (page == Sio_Basis.FLASH_PAGES.LIN_TABELLE)
            {
                // LIN_TAB_ANZAHL
                pageData.Add(0);
                // LIN_TAB_ARRAY
                for (int i = 0; i < 30; i++)
                {
                    // The two Adds form one table entry, so an entry takes two consecutive slots.
                    // Entry n sits at index 1 + 2n. For example, entry 0 uses indices 1 and 2, and
                    // entry 29 uses indices 59 and 60.
                    pageData.Add(0);
                    pageData.Add(0);
                }
            }

            // The page is always reported as available. Callers can only tell an unhandled page
            // from a handled one by the empty list.
            return (true);
        }
        #endregion Public

    }
}
