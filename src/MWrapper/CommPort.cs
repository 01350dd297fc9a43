/*
 * Exposes functions of a native library to managed code through platform invoke, and defines a
 * two-value enum. Each extern call crosses into unmanaged code with default marshaling. Out
 * parameters are filled by the native side, string arguments go out as ANSI copies, and IntPtr
 * buffers point to memory the caller provides. The int results are passed back unchanged.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MWrapper
{
    /// <summary>
    /// With no access modifier this class is internal. Each method binds to the native export that
    /// has the same name as the method.
    /// </summary>
    [Obfuscation(Feature="renaming", ApplyToMembers = true)]
    static class MCommLib
    {
        [DllImport("comport.dll")]
            public static extern void SetCommPortNO(int nPortNO);
            [DllImport("comport.dll")]
            public static extern bool OpenCommPort();
            [DllImport("comport.dll")]
            public static extern void CloseCommPort();
            [DllImport("comport.dll")]
            public static extern int Online();
            [DllImport("comport.dll")]
            public static extern int ReadPVValue(out float PVValue, out byte PVUnitCode);
            [DllImport("comport.dll")]
            public static extern int ReadCurrent(out float Current);
            [DllImport("comport.dll")]
            public static extern int ReadSpan(out float PVZero, out float PVSpan, out byte PVUnitCode);
            [DllImport("comport.dll")]
            public static extern int SetSpan(float PVZero, float PVSpan,
               byte PVUnitCode);
            [DllImport("comport.dll")]
            public static extern int ReadSensor(out byte SensorWorkMode,
               out byte OutSensor, out byte SensorType1, out byte SensorWire1,
               out float SensorOffset1, out byte SensorType2, out byte SensorWire2,
               out float SensorOffset2);
            [DllImport("comport.dll")]
            public static extern int SetSensor(byte SensorWorkMode, byte OutSensor,
               byte SensorType1, byte SensorWire1, float SensorOffset1,
               byte SensorType2, byte SensorWire2, float SensorOffset2);
            [DllImport("comport.dll")]
            public static extern int ReadAlarm(out byte AlarmMode);
            [DllImport("comport.dll")]
            public static extern int SetAlarm(byte AlarmMode);
            [DllImport("comport.dll")]
            public static extern int TestCurrent(float OutCurrentValue);
            [DllImport("comport.dll")]
            public static extern int AdjustCurrent(float I_4mA, float I_20mA);
            /// <summary>
            /// The native side writes into the memory at this pointer. No length is passed, so the
            /// caller must allocate a large enough buffer and decode it afterwards.
            /// </summary>
            [DllImport("comport.dll")]
            public static extern int ReadMessage(IntPtr pMesBuf);
            /// <summary>
            /// The string is copied out as a null-terminated ANSI buffer, so any changes the native
            /// side makes to it are not seen here.
            /// </summary>
            [DllImport("comport.dll")]
            public static extern int SetMessage(string pMesBuf);
            /// <summary>
            /// Both pointers are written the same way as in ReadMessage. The three date parts come
            /// back as plain ints.
            /// </summary>
            [DllImport("comport.dll")]
            public static extern int ReadTag(IntPtr pTagBuf, IntPtr pDescriptorBuf, out int Year, out int Month, out int Day);
            [DllImport("comport.dll")]
            public static extern int SetTag(string pTagBuf, string pDescriptorBuf, int Year, int Month, int Day);
    }

    /// <summary>
    /// The explicit values 0 and 1 keep integer casts stable even if the members are reordered.
    /// </summary>
    public enum MDataType
    {
        RealTimeData = 0,
        ConfigData = 1
    }
}
