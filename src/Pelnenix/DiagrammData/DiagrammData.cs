/*
 * Keeps a growing list of timestamped measurement samples for plotting, with the setpoints and
 * measuring range that applied to each one. The three Add methods each append one sample from a
 * different device parameter set, and they also widen the shared MB_Anf/MB_Ende range, which later
 * pads the Y axis. The per-index getters read single fields back, and the private GetScaleMin and
 * GetScaleMax scan them to find a curve's extremes. GetScaleMinMax then turns those extremes into
 * axis limits. Save and Load write and read the list as a versioned binary file whose record
 * layout must match field for field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Pelnenix.DiagrammData
{
    public class DiagrammData
    {
        /// <summary>
        /// Selects which curve GetScaleMinMax, GetScaleMin and GetScaleMax work on. SCHALTAUSGANG
        /// and LAST_ENTRY match no case in those switches, so the scan leaves the seeds 99999 and
        /// -99999 in place. These are swapped, and GetScaleMinMax then returns -99999..99999 for
        /// them.
        /// </summary>
        public enum CURVE_LIST
        {
            TRUEBUNG,
            ANALOG_AUSGANG,
            TEMPERATUR,
            SP1,
            SP2,
            SCHALTAUSGANG,
            MESSBEREICH_ANFANG,
            MESSBEREICH_ENDE,
            ME17_Druck,
            ME17_Temperatur,
            ME17_Inhalt,
            ME17_Analogausgang,
            ME17_MessbereichAnfang,
            ME17_MessbereichEnde,
            LAST_ENTRY //dummy
        }
        public enum YAXIS_LIST
        {
            Y1AXIS,
            Y2AXIS
        }
        /// <summary>
        /// One sample. Druck and Inhalt are filled only by Add_ME17, and stay 0 for ET01 and ET02
        /// samples. Add_ME17 in turn leaves sp1, sp2 and both switch points at their defaults
        /// (false and 0).
        /// </summary>
        public struct DataEntry_typ
        {
            public double Truebung;
            public double Temperatur;
            public double Strom;
            public double Druck;
            public double Inhalt;
            public bool sp1;
            public bool sp2;
            public DateTime time;
            public long tickCount;
            public double SchaltpunktAus;
            public double SchaltpunktEin;
            public double MessbereichAnfang;
            public double MessbereichEnde;
        }
        /// <summary>
        /// Union of the measuring ranges seen by the Add methods, used to pad the Y axis. Both
        /// fields start at 0 and are only widened with Min/Max, so the range always contains 0
        /// unless Add_ET01 overwrites it. Clear and Load do not reset them, and Save does not store
        /// them.
        /// </summary>
        private double MB_Anf;
        private double MB_Ende;
        /// <summary>
        /// Display range widened only by Add_ME17, and used only for the ME17_Inhalt axis. Like
        /// MB_Anf and MB_Ende, it starts at 0..0.
        /// </summary>
        private double AnzeigebereichAnfang, AnzeigebereichEnde;
        /// <summary>
        /// Version number written by Save and the highest version that Load accepts.
        /// </summary>
        protected int DiagrammFileVersion;
        protected List<DataEntry_typ> DataList = new List<DataEntry_typ>();

        public DiagrammData()
        {
            DataList.Clear();
            DiagrammFileVersion = 1003;
        }
        /// <summary>
        /// Environment.TickCount of the first sample, or 0 when the list is empty, so callers can
        /// measure elapsed milliseconds from the start of the recording.
        /// </summary>
        public long TickStart
        {
            get { return(Valid ? DataList[0].tickCount : 0); }
        }
        public void Clear()
        {
            DataList.Clear();
        }
        /// <summary>
        /// Values arrive already in display units, so the parameter fields are copied without
        /// conversion.
        /// </summary>
        public void Add_ET01(DateTime dt, double mw1, double mw2, double mw3, bool sp1, bool sp2, ref Pelnenix.ParameterData.ParameterData_ET01 para_data)
        {
            //alle Parameter sind im Klartext
            //für ET01
            DataEntry_typ temp = new DataEntry_typ();
            temp.time = dt;
            // Environment.TickCount is an int of milliseconds since system start, widened here to
            // long.
            temp.tickCount = Environment.TickCount;
            temp.Truebung = mw1;
            temp.Temperatur = mw2;
            temp.Strom = mw3;
            temp.sp1 = sp1;
            temp.sp2 = sp2;
            temp.SchaltpunktAus = para_data.SchaltpunktAus;
            temp.SchaltpunktEin = para_data.SchaltpunktEin;
            temp.MessbereichAnfang = para_data.MessbereichsAnfangNorm;
            temp.MessbereichEnde = para_data.MessbereichsEndeNorm;
            //Wertetabelle erweitern
            DataList.Add(temp);

            //Min/Max-Werte des Messbereichs merken
            //genormt, dh 0 bis 100%
            MB_Anf = 0.0;
            // Unlike Add_ET02 and Add_ME17, this overwrites the range instead of widening it, so
            // after any ET01 sample the padding range is 0..100.
            MB_Ende = 100.0;
        }
        public void Add_ET02(DateTime dt, double mw1, double mw2, double mw3, bool sp1, bool sp2, ref Pelnenix.ParameterData.ParameterData_ET02 para_data)
        {
            //für ET02 müssen die Parameter von Inkrement nach Usereinheit umgerechnet werden
            DataEntry_typ temp = new DataEntry_typ();
            temp.time = dt;
            temp.tickCount = Environment.TickCount;
            temp.Truebung = mw1;
            temp.Temperatur = mw2;
            temp.Strom = mw3;
            temp.sp1 = sp1;
            temp.sp2 = sp2;
            // The (int) cast truncates any fractional part of the normalised value before
            // conversion.
            temp.SchaltpunktAus = para_data.Norm2Messwert((int)para_data.SchaltpunktAus);
            temp.SchaltpunktEin = para_data.Norm2Messwert((int)para_data.SchaltpunktEin);
            temp.MessbereichAnfang = para_data.Norm2Messwert((int)para_data.MessbereichsAnfangNorm);
            temp.MessbereichEnde = para_data.Norm2Messwert((int)para_data.MessbereichsEndeNorm);
            //Wertetabelle erweitern
            DataList.Add(temp);

            //Min/Max-Werte des Messbereichs merken
            double mb1, mb2;
            mb1 = para_data.Norm2Messwert((int)para_data.MessbereichsAnfangNorm);
            mb2 = para_data.Norm2Messwert((int)para_data.MessbereichsEndeNorm);
            // Start and end may be reversed. Ordering them first makes sure the low end can only
            // lower MB_Anf and the high end can only raise MB_Ende. For example, a range of
            // 50..-10 with MB 0..0 gives MB -10..50.
            if (mb2 >= mb1)
            {
                MB_Anf = Math.Min(MB_Anf, mb1);
                MB_Ende = Math.Max(MB_Ende, mb2);
            }
            else
            {
                MB_Anf = Math.Min(MB_Anf, mb2);
                MB_Ende = Math.Max(MB_Ende, mb1);
            }
        }
        public void Add_ME17(DateTime dt, double mw1, double mw2, double mw3, double mw4, ref Pelnenix.ParameterData.ParameterData_ME17 para_data)
        {
            //für ME17 müssen die Parameter von Raw nach Usereinheit umgerechnet werden
            DataEntry_typ temp = new DataEntry_typ();
            temp.time = dt;
            temp.tickCount = Environment.TickCount;
            temp.Druck = mw1;
            temp.Truebung = 0;
            temp.Temperatur = mw2;
            temp.Inhalt = mw3;
            temp.Strom = mw4;
            // The switch has only a default branch, so every user unit takes the same conversion.
            switch (para_data.UserEinheit)
            {
                default:
                    temp.MessbereichAnfang= para_data.NormUserEinheit2Messwert(para_data.MessbereichsAnfangNorm);
                    temp.MessbereichEnde = para_data.NormUserEinheit2Messwert(para_data.MessbereichsEndeNorm);
                    break;
            }
            //Wertetabelle erweitern
            DataList.Add(temp);

            //Min/Max-Werte des Messbereichs merken
            double mb1, mb2;
            mb1 = para_data.NormUserEinheit2Messwert(para_data.MessbereichsAnfangNorm);
            mb2 = para_data.NormUserEinheit2Messwert(para_data.MessbereichsEndeNorm);
            if (mb2 >= mb1)
            {
                MB_Anf = Math.Min(MB_Anf, mb1);
                MB_Ende = Math.Max(MB_Ende, mb2);
            }
            else
            {
                MB_Anf = Math.Min(MB_Anf, mb2);
                MB_Ende = Math.Max(MB_Ende, mb1);
            }

            int err = 0;
            // Converts the normalised extremes NORM_MIN and NORM_MAX to display values, then
            // widens the display range with them in the same ordered way as the measuring range
            // above.
            mb1 = para_data.Norm2Anzeige(Pelnenix.ParameterData.ParameterData_ME17.NORM_MIN, out err);
            mb2 = para_data.Norm2Anzeige(Pelnenix.ParameterData.ParameterData_ME17.NORM_MAX, out err);
            if (mb2 >= mb1)
            {
                AnzeigebereichAnfang = Math.Min(AnzeigebereichAnfang, mb1);
                AnzeigebereichEnde = Math.Max(AnzeigebereichEnde, mb2);
            }
            else
            {
                AnzeigebereichAnfang = Math.Min(AnzeigebereichAnfang, mb2);
                AnzeigebereichEnde = Math.Max(AnzeigebereichEnde, mb1);
            }
        }
        public int Count
        {
            get { return (DataList.Count); }
        }
        public bool Valid
        {
            get { return (DataList.Count > 0); }
        }
        /// <summary>
        /// Like the other getters below, an index past the end yields 0 (or false). A negative
        /// index is not checked, so the list indexer throws for it.
        /// </summary>
        public virtual double GetTruebung(int index)
        {
            if (index < DataList.Count)
                return (DataList[index].Truebung);
            else
                return (0);
        }
        public virtual double GetDruck(int index)
        {
            if (index < DataList.Count)
                return (DataList[index].Druck);
            else
                return (0);
        }
        public virtual double GetInhalt(int index)
        {
            if (index < DataList.Count)
                return (DataList[index].Inhalt);
            else
                return (0);
        }
        public double GetTemperatur(int index)
        {
            if (index < DataList.Count)
                return (DataList[index].Temperatur);
            else
                return (0);
        }
        public double GetStrom(int index)
        {
            if (index < DataList.Count)
                return (DataList[index].Strom);
            else
                return (0);
        }
        public bool GetSchaltStatus1(int index)
        {
            return (index < DataList.Count) ? DataList[index].sp1 : false;
        }
        public bool GetSchaltStatus2(int index)
        {
            return (index < DataList.Count) ? DataList[index].sp2 : false;
        }
        public virtual double GetSchaltpunkt1(int index)
        {
            //ein-Schaltpunkt
            if (index < DataList.Count)
                return (DataList[index].SchaltpunktEin);
            else
                return (0);
        }
        public virtual double GetSchaltpunkt2(int index)
        {
            //aus-Schaltpunkt
            if (index < DataList.Count)
                return (DataList[index].SchaltpunktAus);
            else
                return (0);
        }
        /// <summary>
        /// Returns the smaller of the two stored ends, so a reversed range still gives its lower
        /// bound.
        /// </summary>
        public virtual double GetMessbereichAnfang(int index)
        {
            if (index < DataList.Count)
                return (Math.Min(DataList[index].MessbereichAnfang, DataList[index].MessbereichEnde));
            else
                return (0);
        }
        /// <summary>
        /// Returns the absolute width of the range, not its end value. For example, Anfang 20 and
        /// Ende 80, or Anfang 80 and Ende 20, both give 60.
        /// </summary>
        public virtual double GetMessbereichEnde(int index)
        {
            if (index < DataList.Count)
            {
                double mb_span = DataList[index].MessbereichEnde - DataList[index].MessbereichAnfang;
                if (mb_span < 0)
                    mb_span = -mb_span;
                return (mb_span);
            }
            else
                return (0);
        }
        /// <summary>
        /// Unlike the getters above, this also rejects negative indexes, returning DateTime ticks 0
        /// instead.
        /// </summary>
        public DateTime GetTime(int index)
        {
            if (index < DataList.Count && index >= 0)
                return (DataList[index].time);
            else
                return (new DateTime(0));
        }

        public long GetTickCount(int index)
        {
            if (index < DataList.Count && index >= 0)
                return (DataList[index].tickCount);
            else
                return (0);
        }

        public bool Save(string fname)
        {
            // FileMode.Create truncates an existing file. Any exception is caught and reported as
            // false, leaving whatever was written so far on disk.
            try
            {
                // The record layout here must match Load field for field and in the same order.
                using (BinaryWriter bw = new BinaryWriter(File.Open(fname, FileMode.Create)))
                {
                    //Version
                    bw.Write(DiagrammFileVersion);
                    //Anzahl Records
                    bw.Write(DataList.Count);
                    //Records
                    foreach (DataEntry_typ entry in DataList)
                    {
                        //Truebung
                        bw.Write(entry.Truebung);
                        //Temperatur
                        bw.Write(entry.Temperatur);
                        //Stromfluss
                        bw.Write(entry.Strom);
                        //Schaltpunkt 1
                        bw.Write(entry.sp1);
                        //Schaltpunkt 2
                        bw.Write(entry.sp2);
                        //time
                        bw.Write(entry.time.ToBinary());
                        //tickCount
                        bw.Write(entry.tickCount);
                        //SchaltpunktAus
                        bw.Write(entry.SchaltpunktAus);
                        //SchaltpunktEin
                        bw.Write(entry.SchaltpunktEin);
                        //MessbereichAnfang
                        bw.Write(entry.MessbereichAnfang);
                        //MessbereichEnde
                        bw.Write(entry.MessbereichEnde);
                        //Druck, Inhalt (from version 1003)
                        bw.Write(entry.Druck);
                        // Each record is 3 doubles, 2 one-byte bools, 2 longs and 6 more doubles,
                        // 98 bytes in all.
                        bw.Write(entry.Inhalt);
                    }
                    bw.Close();
                }
                return (true);
            }
            catch
            {
                return (false);
            }
        }

        public bool Load(string fname)
        {
            bool ret = false;

            if (File.Exists(fname))
            {
                try
                {
                    int recnum;
                    long tl;
                    int i;

                    using (BinaryReader br = new BinaryReader(File.OpenRead(fname)))
                    {
                        int version = br.ReadInt32();
                        // Accepts versions 1000 through DiagrammFileVersion. A newer file is
                        // refused because its record layout is not known here.
                        if (version < 1000 || version > DiagrammFileVersion)
                        {
                            br.Close();
                            return (false);
                        }
                        recnum = br.ReadInt32();
                        // A count of zero or less is refused before the list is cleared, so the
                        // current data stays unchanged. A file saved from an empty list therefore
                        // does not load.
                        if (recnum <= 0)
                        {
                            br.Close();
                            return (false);
                        }
                        // From here on the old data is gone. If a read throws partway through, the
                        // list keeps the records read so far and Load returns false.
                        DataList.Clear();
                        for (i = 0; i < recnum; i++)
                        {
                            DataEntry_typ entry = new DataEntry_typ();
                            // Versions 1000 and 1001 stored the three measurement values as 16-bit
                            // integers; later versions store doubles.
                            if (version <= 1001)
                            {
                                entry.Truebung = br.ReadInt16();
                                entry.Temperatur = br.ReadInt16();
                                entry.Strom = br.ReadInt16();
                            }
                            else
                            {
                                entry.Truebung = br.ReadDouble();
                                entry.Temperatur = br.ReadDouble();
                                entry.Strom = br.ReadDouble();
                            }
                            entry.sp1 = br.ReadBoolean();
                            entry.sp2 = br.ReadBoolean();
                            tl = br.ReadInt64();
                            // FromBinary reverses the ToBinary value written by Save, including
                            // the DateTime kind.
                            entry.time = DateTime.FromBinary(tl);
                            entry.tickCount = br.ReadInt64();
                            entry.SchaltpunktAus = br.ReadDouble();
                            entry.SchaltpunktEin = br.ReadDouble();
                            entry.MessbereichAnfang = br.ReadDouble();
                            entry.MessbereichEnde = br.ReadDouble();
                            // Files up to version 1002 hold no Druck and Inhalt; they stay 0.
                            if (version >= 1003)
                            {
                                entry.Druck = br.ReadDouble();
                                entry.Inhalt = br.ReadDouble();
                            }
                            DataList.Add(entry);
                        }
                        br.Close();
                    }
                    ret = true;
                }
                catch
                {
                    ret = false;
                }
            }
            return (ret);
        }
        /// <summary>
        /// Appends a copy of the newest sample stamped with the current time, so a curve can be
        /// extended to the present without a new reading. On an empty list the index is -1, and the
        /// exception from the indexer is swallowed, so nothing is added.
        /// </summary>
        public void CopyLastEntry()
        {
            DataEntry_typ entry = new DataEntry_typ();
            try
            {
                entry = DataList[DataList.Count - 1];
                entry.time = DateTime.Now;
                // The copy gets the current tick count plus 1 rather than the tick count of the
                // sample it copies.
                entry.tickCount = Environment.TickCount + 1;
                DataList.Add(entry);
            }
            catch { }
        }
        /// <summary>
        /// Builds Y-axis limits for one curve from its scanned extremes, padded per curve type. For
        /// curves in the measuring-range group, the padding is a tenth of the MB span plus 1 beyond
        /// both the data and the MB range. For example, data 20..60 with MB 0..100 gives a pad of
        /// 11 and limits -11..111. With no samples, each curve type falls back to its fixed
        /// defaults.
        /// </summary>
        public void GetScaleMinMax(CURVE_LIST curve, out double min, out double max)
        {
            double min1, max1;
            max = GetScaleMax(curve);
            min = GetScaleMin(curve);
            // With no samples, GetScaleMin returns 99999 and GetScaleMax returns -99999, so they
            // arrive reversed and are swapped here.
            if (min > max)
            {
                //vertauscht!
                min1 = max;
                max = min;
                min = min1;
            }
            switch (curve)
            {
                default:
                    return;
                case CURVE_LIST.TRUEBUNG:
                case CURVE_LIST.SP1:
                case CURVE_LIST.SP2:
                case CURVE_LIST.MESSBEREICH_ANFANG:
                case CURVE_LIST.MESSBEREICH_ENDE:
                case CURVE_LIST.ME17_Druck:
                case CURVE_LIST.ME17_MessbereichAnfang:
                case CURVE_LIST.ME17_MessbereichEnde:
                    double mb1, mb2;
                    mb1 = Math.Abs((MB_Ende - MB_Anf) / 10) + 1;
                    mb2 = Math.Abs((MB_Ende - MB_Anf) / 10) + 1;
                    min1 = Math.Min(min - mb1, MB_Anf - mb1);
                    max1 = Math.Max(max + mb2, MB_Ende + mb2);
                    // min1 and max1 already lie beyond min and max, so these lines always select
                    // min1 and max1.
                    min = Math.Min(min, min1);
                    max = Math.Max(max, max1);
                    if (Count < 1)
                    {
                        //kein Messwert vorhanden, Min,Max auf Standard setzen
                        min = 0;
                        max = 100;
                    }
                    break;
                case CURVE_LIST.TEMPERATUR:
                    //Temperatur-Y-Achse geht immer bis Null runter
                    min = 0;
                    // min is set to 0 first, so the padding is a tenth of max itself. For example,
                    // data up to 30 gives 0..34.
                    max = max + (max - min) / 10 + 1;
                    if (Count < 1)
                    {
                        //kein Messwert vorhanden, Min,Max auf Standard setzen
                        min = 0;
                        max = 100;
                    }
                    break;
                case CURVE_LIST.ME17_Temperatur:
                    //dito bei ME17
                    min = -10;
                    // With min at -10, data up to 25 gives 25 + 3.5 + 1 = 29.5.
                    max = max + (max - min) / 10 + 1;
                    if (Count < 1)
                    {
                        //kein Messwert vorhanden, Min,Max auf Standard setzen
                        min = -10;
                        max = 80;
                    }
                    break;
                case CURVE_LIST.ANALOG_AUSGANG:
                case CURVE_LIST.ME17_Analogausgang:
                    //Analogausgang-Y-Achse geht immer bis Null runter
                    min = 0;
                    // GetScaleMax already seeds these curves with 23, so the top limit is at least
                    // 23 even before this line.
                    max = Math.Max(max, 23);
                    if (Count < 1)
                    {
                        //kein Messwert vorhanden, Min,Max auf Standard setzen
                        min = 0;
                        max = 23;
                    }
                    break;
                case CURVE_LIST.ME17_Inhalt:
                    //der muss in den Anzieigbereich passen
                    double mb3 = AnzeigebereichAnfang;
                    double mb4 = AnzeigebereichEnde;
                    mb1 = Math.Abs((mb4 - mb3) / 10) + 1;
                    mb2 = Math.Abs((mb4 - mb3) / 10) + 1;
                    min1 = Math.Min(min - mb1, mb3 - mb1);
                    max1 = Math.Max(max + mb2, mb4 + mb2);
                    min = Math.Min(min, min1);
                    max = Math.Max(max, max1);
                    if (Count < 1)
                    {
                        //kein Messwert vorhanden, Min,Max auf Standard setzen
                        min = 0;
                        max = 100;
                    }
                    break;
            }
        }

        /// <summary>
        /// Scans every sample for the field that matches the curve. The seed 99999 is returned
        /// unchanged when there are no samples or the curve has no case.
        /// </summary>
        private double GetScaleMin(CURVE_LIST curve)
        {
            double temp = 99999;
            for (int i = 0; i < Count; i++)
            {
                switch (curve)
                {
                    case CURVE_LIST.TRUEBUNG:
                        temp = Math.Min(temp, GetTruebung(i));
                        break;
                    case CURVE_LIST.TEMPERATUR:
                    case CURVE_LIST.ME17_Temperatur:
                        temp = Math.Min(temp, GetTemperatur(i));
                        break;
                    case CURVE_LIST.ANALOG_AUSGANG:
                    case CURVE_LIST.ME17_Analogausgang:
                        temp = Math.Min(temp, GetStrom(i));
                        break;
                    case CURVE_LIST.SP1:
                        temp = Math.Min(temp, GetSchaltpunkt1(i));
                        break;
                    case CURVE_LIST.SP2:
                        temp = Math.Min(temp, GetSchaltpunkt2(i));
                        break;
                    case CURVE_LIST.MESSBEREICH_ANFANG:
                    case CURVE_LIST.ME17_MessbereichAnfang:
                        temp = Math.Min(temp, GetMessbereichAnfang(i));
                        break;
                    case CURVE_LIST.MESSBEREICH_ENDE:
                    case CURVE_LIST.ME17_MessbereichEnde:
                        temp = Math.Min(temp, GetMessbereichEnde(i));
                        break;
                    case CURVE_LIST.ME17_Druck:
                        temp = Math.Min(temp, GetDruck(i));
                        break;
                    case CURVE_LIST.ME17_Inhalt:
                        temp = Math.Min(temp, GetInhalt(i));
                        break;
                }
            }
            return (temp);
        }
        private double GetScaleMax(CURVE_LIST curve)
        {
            // Analog-output curves start at 23 so their top is never below that value. Every other
            // curve starts at -99999, which is returned when there are no samples or no matching
            // case.
            double temp = double.MinValue;
            if (curve == CURVE_LIST.ANALOG_AUSGANG || curve == CURVE_LIST.ME17_Analogausgang)
            {
                temp = 23d;
            }
            else
            {
                temp = -99999;
            }
            for (int i = 0; i < Count; i++)
            {
                switch (curve)
                {
                    case CURVE_LIST.TRUEBUNG:
                        temp = Math.Max(temp, GetTruebung(i));
                        break;
                    case CURVE_LIST.TEMPERATUR:
                    case CURVE_LIST.ME17_Temperatur:
                        temp = Math.Max(temp, GetTemperatur(i));
                        break;
                    case CURVE_LIST.ANALOG_AUSGANG:
                    case CURVE_LIST.ME17_Analogausgang:
                        temp = Math.Max(temp, GetStrom(i));
                        break;
                    case CURVE_LIST.SP1:
                        temp = Math.Max(temp, GetSchaltpunkt1(i));
                        break;
                    case CURVE_LIST.SP2:
                        temp = Math.Max(temp, GetSchaltpunkt2(i));
                        break;
                    case CURVE_LIST.MESSBEREICH_ANFANG:
                    case CURVE_LIST.ME17_MessbereichAnfang:
                        temp = Math.Max(temp, GetMessbereichAnfang(i));
                        break;
                    case CURVE_LIST.MESSBEREICH_ENDE:
                    case CURVE_LIST.ME17_MessbereichEnde:
                        temp = Math.Max(temp, GetMessbereichEnde(i));
                        break;
                    case CURVE_LIST.ME17_Druck:
                        temp = Math.Max(temp, GetDruck(i));
                        break;
                    case CURVE_LIST.ME17_Inhalt:
                        temp = Math.Max(temp, GetInhalt(i));
                        break;
                }
            }
            return (temp);
        }
    }
}
