/*
 * Gives a native C++ map overlay class a 320-byte managed layout so that pointers to it can be
 * typed.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 320)]
[UnsafeValueType]
[NativeCppClass]
internal struct CMzIMapOverlay
{
    /// <summary>
    /// The Size attribute, not this field, sets the struct's 320 bytes.
    /// </summary>
    private long opaque;
}
