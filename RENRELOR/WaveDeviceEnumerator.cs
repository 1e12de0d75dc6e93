/*
 * Declares an empty public class in RENRELOR that has no members or behavior.
 */
namespace RENRELOR
{
    public class WaveDeviceEnumerator
    {
    }
}
