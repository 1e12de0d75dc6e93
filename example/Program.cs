/*
 * Exercises the receiving player and the transmitter through their public members and prints each
 * result. The player is opened on device 0 with a 16-byte unmanaged block as its sink. It is then
 * adjusted, paused, resumed, stopped and closed, and afterwards probed after the close and with a
 * null sink. The transmitter is opened, configured, read back and aborted. The sink is freed only
 * after the player's using block has disposed of the player.
 */
using System;
using System.Runtime.InteropServices;
using RENRELOR;

// Receives and transmits through the sound device as a caller of the library does.
internal static class Program
{
    private static void Main()
    {
        // A small unmanaged block stands for the demodulator's sink.
        IntPtr sink = Marshal.AllocHGlobal(16);
        // The player is disposed when this block ends, which comes before FreeHGlobal releases the
        // sink it was given.
        using (var player = new WaveDevicePlayer())
        {
            Console.WriteLine("player Open: " + player.Open(0, 0, sink));
            player.Gain = 0.75f;
            Console.WriteLine("player Gain: " + player.Gain);
            Console.WriteLine("player Pause: " + player.Pause());
            Console.WriteLine("player Resume: " + player.Resume());
            player.StopRecording();
            player.Close();
            Console.WriteLine("player closed; Pause: " + player.Pause());
            Console.WriteLine("player Open with a null sink: " + player.Open(0, 0, IntPtr.Zero));
        }
        Marshal.FreeHGlobal(sink);

        using (var tx = new WaveDeviceTx())
        {
            Console.WriteLine("tx Open: " + tx.Open(0, 0));
            tx.TransmitCycle = Transmit_Cycle.Odd;
            tx.Gain = 0.5f;
            tx.SamplesPerSecond = 12000;
            tx.ThrottleSource = true;
            Console.WriteLine("tx TransmitCycle: " + tx.TransmitCycle);
            Console.WriteLine("tx Gain: " + tx.Gain);
            Console.WriteLine("tx SamplesPerSecond: " + tx.SamplesPerSecond);
            Console.WriteLine("tx ThrottleSource: " + tx.ThrottleSource);
            tx.Abort();
            Console.WriteLine("tx aborted and disposed");
        }
    }
}
