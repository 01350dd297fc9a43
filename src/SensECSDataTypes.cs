/*
 * Builds a set of tables that tie sensor data fields to numbered entries, once, when
 * SensorMappings is first touched. The tables are three ConditionItem rules over real-time data,
 * thirteen configuration entries, one data-value entry, two entries without a getter, three
 * calibration entries and one temperature entry. Each entry that reads a field gets a hand-built
 * expression tree that takes a SensorData, casts it down to one concrete data class and widens one
 * public field to long. Callers must therefore pass an object of the class the entry was built
 * for. The file also declares two small SensorData holders with short and ushort fields.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using Teltelio.Sensors;
using Teltelio.Communication.IOLink;

public class SensorMappings
{
    /// <summary>
    /// Three rules in insertion order: MeasureValuePercent with Bits8 and 0, OutputDO.Status with
    /// Bits1 and 9, and OutputCQ.Status with Bits1 and 8. All are public, mutable and shared by
    /// every caller.
    /// </summary>
    public static List<ConditionItem<SensorData>> StatusRules;
    /// <summary>
    /// Thirteen entries numbered 64 to 76 in list order, all reading SensECSConfigDataCust: LedMode
    /// first, then six OutputCQ fields, then the same six OutputDO fields.
    /// </summary>
    public static List<DataEntry<SensorData>> ConfigItems;
    /// <summary>
    /// Entry 103 reads SensECSCalData.Data with Bits16. It is kept outside CalibrationItems even
    /// though it reads the same class.
    /// </summary>
    public static DataEntry<SensorData> DataValueItem;
    /// <summary>
    /// FixedItemA (105) and FixedItemB (21) get a number, a his(0) call and Bits56, but never a
    /// getter expression.
    /// </summary>
    public static DataEntry<SensorData> FixedItemA;
    public static DataEntry<SensorData> FixedItemB;
    /// <summary>
    /// Entries 100, 101 and 102, reading CalibrationValue1, CalibrationValue2 and CalibrationValue3
    /// in that order.
    /// </summary>
    public static List<DataEntry<SensorData>> CalibrationItems;
    /// <summary>
    /// Holds a single entry, 104, reading SensECSSystemTempData.SystemTemperature.
    /// </summary>
    public static List<DataEntry<SensorData>> TemperatureItems;

    /// <summary>
    /// Field names are looked up by string. If one is renamed or made non-public, GetField returns
    /// null, Expression.Field throws, and the class fails with TypeInitializationException, so
    /// every later access to any of its statics throws as well.
    /// </summary>
    static SensorMappings()
    {
        List<ConditionItem<SensorData>> list1 = new List<ConditionItem<SensorData>>();
        // list2, list3 and list4 are aliases of list1, not copies, so every Add lands in the one
        // list that becomes StatusRules.
        List<ConditionItem<SensorData>> list2 = list1;
        ConditionItem<SensorData> item = new ConditionItem<SensorData>();

        // The tree built on the next line is equivalent to il =>
        // (long)((SensECSRTData)il).MeasureValuePercent.
        ParameterExpression parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        // Expression.Convert to SensECSRTData is a checked downcast, so evaluating this getter
        // against any other SensorData subtype throws InvalidCastException.
        item.hiz(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSRTData)), typeof(SensECSRTData).GetField("MeasureValuePercent")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item.hiy(AccessFlags.Bits8);
        item.hiy(0);
        list2.Add(item);
        List<ConditionItem<SensorData>> list3 = list1;


        // A fresh ConditionItem is needed here; reconfiguring the previous instance would change
        // the rule already in the list and add the same object twice.
        item = new ConditionItem<SensorData>();
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        // Two-level path: the OutputDO field, then Status looked up on
        // SensECSRTData.OutputParameter. The lookup type must declare Status, or the tree build
        // throws during type initialization.
        item.hiz(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSRTData)), typeof(SensECSRTData).GetField("OutputDO")), typeof(SensECSRTData.OutputParameter).GetField("Status")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item.hiy(AccessFlags.Bits1);
        item.hiy(9);
        list3.Add(item);
        List<ConditionItem<SensorData>> list4 = list1;

        item = new ConditionItem<SensorData>();
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item.hiz(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSRTData)), typeof(SensECSRTData).GetField("OutputCQ")), typeof(SensECSRTData.OutputParameter).GetField("Status")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item.hiy(AccessFlags.Bits1);
        item.hiy(8);
        list4.Add(item);
        StatusRules = list1;

        // data and list5 through list17 all refer to this one list, so insertion order here is the
        // order of ConfigItems.
        List<DataEntry<SensorData>> data = new List<DataEntry<SensorData>>();
        List<DataEntry<SensorData>> list5 = data;
        // Each entry follows the same sequence: hir with a number, his(0), his with a getter, then
        // usually hir with an AccessFlags value. item5 and the later itemNN variables are only
        // aliases of item2.
        DataEntry<SensorData> item2 = new DataEntry<SensorData>();
        item2.hir(64);
        item2.his(0);
        DataEntry<SensorData> item5 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        // Equivalent to il => (long)((SensECSConfigDataCust)il).LedMode, read with Bits2 under
        // number 64.
        item5.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("LedMode")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(AccessFlags.Bits2);
        list5.Add(item2);

        List<DataEntry<SensorData>> list6 = data;


        item2 = new DataEntry<SensorData>();
        item2.hir(65);
        item2.his(0);
        DataEntry<SensorData> item9 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        // OutputCQ.Mode, number 65, Bits8.
        item9.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("OutputCQ")), typeof(SensECSConfigDataCust.OutputParameter).GetField("Mode")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(AccessFlags.Bits8);
        list6.Add(item2);
        List<DataEntry<SensorData>> list7 = data;
        item2 = new DataEntry<SensorData>();
        item2.hir(66);
        item2.his(0);
        DataEntry<SensorData> item13 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");

        // OutputCQ.Logic, number 66, Bits1.
        item13.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("OutputCQ")), typeof(SensECSConfigDataCust.OutputParameter).GetField("Logic")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(AccessFlags.Bits1);
        list7.Add(item2);
        List<DataEntry<SensorData>> list8 = data;

        item2 = new DataEntry<SensorData>();
        item2.hir(67);
        item2.his(0);
        DataEntry<SensorData> item21 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item21.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("OutputCQ")), typeof(SensECSConfigDataCust.OutputParameter).GetField("SwitchingOnThreshold")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        // No AccessFlags call for this entry. The four threshold entries, 67, 69, 73 and 75, keep
        // whatever flag state a new DataEntry starts with, while their neighbours set one
        // explicitly.
        list8.Add(item2);
        List<DataEntry<SensorData>> list9 = data;
        

        item2 = new DataEntry<SensorData>();
        item2.hir(68);
        item2.his(0);
        DataEntry<SensorData> item24 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item24.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("OutputCQ")), typeof(SensECSConfigDataCust.OutputParameter).GetField("OnDelay")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        // OnDelay is set to Bits16, as is OffDelay on both outputs.
        item2.hir(AccessFlags.Bits16);
        list9.Add(item2);
        List<DataEntry<SensorData>> list10 = data;
        

        item2 = new DataEntry<SensorData>();
        item2.hir(69);
        item2.his(0);
        DataEntry<SensorData> item27 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item27.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("OutputCQ")), typeof(SensECSConfigDataCust.OutputParameter).GetField("SwitchingOffThreshold")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        list10.Add(item2);
        List<DataEntry<SensorData>> list11 = data;
        

        item2 = new DataEntry<SensorData>();
        item2.hir(70);
        item2.his(0);
        DataEntry<SensorData> item30 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item30.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("OutputCQ")), typeof(SensECSConfigDataCust.OutputParameter).GetField("OffDelay")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(AccessFlags.Bits16);
        list11.Add(item2);
        List<DataEntry<SensorData>> list12 = data;
        item2 = new DataEntry<SensorData>();
        item2.hir(71);
        item2.his(0);
        DataEntry<SensorData> item33 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        // The OutputDO block mirrors the OutputCQ block field for field, with each number six
        // higher; for example, CQ Mode is 65 and DO Mode is 71.
        item33.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("OutputDO")), typeof(SensECSConfigDataCust.OutputParameter).GetField("Mode")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(AccessFlags.Bits8);
        list12.Add(item2);
        List<DataEntry<SensorData>> list13 = data;
        item2 = new DataEntry<SensorData>();
        item2.hir(72);
        item2.his(0);
        DataEntry<SensorData> item36 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item36.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("OutputDO")), typeof(SensECSConfigDataCust.OutputParameter).GetField("Logic")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(AccessFlags.Bits1);
        list13.Add(item2);
        List<DataEntry<SensorData>> list14 = data;

        item2 = new DataEntry<SensorData>();
        item2.hir(73);
        item2.his(0);
        DataEntry<SensorData> item39 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item39.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("OutputDO")), typeof(SensECSConfigDataCust.OutputParameter).GetField("SwitchingOnThreshold")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        list14.Add(item2);
        List<DataEntry<SensorData>> list15 = data;
        

        item2 = new DataEntry<SensorData>();
        item2.hir(74);
        item2.his(0);
        DataEntry<SensorData> item42 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item42.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("OutputDO")), typeof(SensECSConfigDataCust.OutputParameter).GetField("OnDelay")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(AccessFlags.Bits16);
        list15.Add(item2);
        List<DataEntry<SensorData>> list16 = data;
       

        item2 = new DataEntry<SensorData>();
        item2.hir(75);
        item2.his(0);
        DataEntry<SensorData> item45 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item45.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("OutputDO")), typeof(SensECSConfigDataCust.OutputParameter).GetField("SwitchingOffThreshold")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        list16.Add(item2);
        List<DataEntry<SensorData>> list17 = data;
      

        item2 = new DataEntry<SensorData>();
        item2.hir(76);
        item2.his(0);
        DataEntry<SensorData> item48 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item48.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSConfigDataCust)), typeof(SensECSConfigDataCust).GetField("OutputDO")), typeof(SensECSConfigDataCust.OutputParameter).GetField("OffDelay")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(AccessFlags.Bits16);
        list17.Add(item2);
        // ConfigItems keeps a reference to this list object. Reassigning the data variable later
        // does not change it.
        ConfigItems = data;

        // The reused variable gets a new object. This entry goes into no list; it is exposed only
        // through DataValueItem.
        item2 = new DataEntry<SensorData>();

        item2.hir(103);
        item2.his(0);
        DataEntry<SensorData> item49 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item49.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSCalData)), typeof(SensECSCalData).GetField("Data")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(AccessFlags.Bits16);
        DataValueItem = item2;
        // item3 and item4 get no getter, so any code reading them cannot rely on a value
        // expression.
        DataEntry<SensorData> item3 = new DataEntry<SensorData>();
        item3.hir(105);
        item3.his(0);
        item3.hir(AccessFlags.Bits56);
        FixedItemA = item3;
        DataEntry<SensorData> item4 = new DataEntry<SensorData>();
        item4.hir(21);
        item4.his(0);
        item4.hir(AccessFlags.Bits56);
        FixedItemB = item4;

        // A new list is required here. Appending to the old data list would push the calibration
        // entries onto the end of ConfigItems.
        data = new List<DataEntry<SensorData>>();
        List<DataEntry<SensorData>> list18 = data;
        item2 = new DataEntry<SensorData>();
        item2.hir(100);
        item2.his(0);
        DataEntry<SensorData> item51 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        // The getter casts to SensECSCalData, the same class DataValueItem reads, so one
        // calibration object serves all four entries.
        item51.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSCalData)), typeof(SensECSCalData).GetField("CalibrationValue1")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(AccessFlags.Bits16);
        list18.Add(item2);
        List<DataEntry<SensorData>> list19 = data;
        item2 = new DataEntry<SensorData>();
        item2.hir(101);
        item2.his(0);
        DataEntry<SensorData> item53 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item53.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSCalData)), typeof(SensECSCalData).GetField("CalibrationValue2")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(AccessFlags.Bits16);
        list19.Add(item2);
        List<DataEntry<SensorData>> list20 = data;
        item2 = new DataEntry<SensorData>();
        item2.hir(102);
        item2.his(0);
        DataEntry<SensorData> item55 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        item55.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSCalData)), typeof(SensECSCalData).GetField("CalibrationValue3")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(AccessFlags.Bits16);
        list20.Add(item2);
        CalibrationItems = data;

        // This entry is built in a different order: the getter first, then hir(104), with no
        // his(0) and no AccessFlags call.
        List<DataEntry<SensorData>> list21 = new List<DataEntry<SensorData>>();
        List<DataEntry<SensorData>> list22 = list21;
        item2 = new DataEntry<SensorData>();
        DataEntry<SensorData> item57 = item2;
        parameterExpression = Expression.Parameter(typeof(SensorData), "il");
        // Equivalent to il => (long)((SensECSSystemTempData)il).SystemTemperature.
        item57.his(Expression.Lambda<Func<SensorData, long>>(Expression.Convert(Expression.Field(Expression.Convert(parameterExpression, typeof(SensECSSystemTempData)), typeof(SensECSSystemTempData).GetField("SystemTemperature")), typeof(long)), new ParameterExpression[] { parameterExpression }));
        item2.hir(104);
        list22.Add(item2);
        TemperatureItems = list21;
    }
}

/// <summary>
/// A sealed SensorData holding one signed 16-bit Value (-32768 to 32767) as a public field with no
/// validation.
/// </summary>
public sealed class ShortValueData : SensorData
{
    /// <summary>
    /// It defaults to 0 after construction, since the constructor assigns nothing.
    /// </summary>
    public short Value;

    public ShortValueData()
    {

    }
}

/// <summary>
/// A sealed SensorData holding four unsigned 16-bit values (0 to 65535) as independent public
/// fields.
/// </summary>
public sealed class UShortValueData : SensorData
{
    public ushort FirstValue;
    public ushort SecondValue;
    public ushort ThirdValue;
    public ushort FourthValue;

    /// <summary>
    /// The empty constructor leaves all four values at 0 until a caller assigns them.
    /// </summary>
    public UShortValueData()
    {

    }
}
