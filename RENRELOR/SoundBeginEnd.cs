using System.Runtime.InteropServices;

namespace RENRELOR
{
    /// <summary>
    /// Called when transmitted sound begins (true) and ends (false).
    /// </summary>
    public delegate void SoundBeginEnd([MarshalAs(UnmanagedType.U1)] bool isBeginning);
}
