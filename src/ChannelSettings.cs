/*
 * Per-channel settings holding a DefaultLevel byte that starts at 128.
 */
using Teltelio.Sensors;

public sealed class ChannelSettings : SettingsBase
{
    public byte DefaultLevel = 128;
}
