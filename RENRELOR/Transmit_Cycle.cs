namespace RENRELOR
{
    /// <summary>
    /// The cycle a transmitter sends in; it crosses to native code as an int.
    /// </summary>
    public enum Transmit_Cycle
    {
        Even,
        Odd
    }
}
