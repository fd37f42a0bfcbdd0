/*
 * Flag set whose single-bit values can be OR-combined; None means no flags.
 */
using System;

namespace BridaFen.UIStack
{
    [Flags]
    public enum StackBehaviour
    {
        None            = 0,
        Replace         = 1 << 0,
        ReplaceAll      = 1 << 1,
        RunImmediate    = 1 << 2,
        History         = 1 << 3
    }

}
