namespace VelteDor
{
    /// <summary>
    /// Called from native code to start a decode.
    /// </summary>
    public delegate void StartDecodeCallback();
}
