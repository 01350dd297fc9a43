/*
 * Event data carrying one on/off flag, set once by the constructor.
 */
using System;

public sealed class StateChangedEventArgs : EventArgs
{
    public bool Enabled;

    public StateChangedEventArgs(bool enabled)
    {
        this.Enabled = enabled;
    }
}
