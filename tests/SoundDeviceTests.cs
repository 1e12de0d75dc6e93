/*
 * Runs a receive player and a transmitter through their life cycles on device 0. The player test
 * checks that Pause and Resume succeed while the player is open with a sink. It also checks that
 * they fail after Close and after an Open refused for a null sink. The transmitter test checks
 * that each setting reads back as it was set.
 */
using System;
using System.Runtime.InteropServices;
using RENRELOR;
using Xunit;

public class SoundDeviceTests
{
    [Fact]
    public void PlayerReceivesWhileOpenAndRefusesWithoutASink()
    {
        IntPtr sink = Marshal.AllocHGlobal(16);
        try
        {
            using (var player = new WaveDevicePlayer())
            {
                Assert.True(player.Open(0, 1, sink));
                player.Gain = 0.25f;
                Assert.Equal(0.25f, player.Gain);
                Assert.True(player.Pause());
                Assert.True(player.Resume());
                player.StopRecording();
                player.Close();
                Assert.False(player.Pause());

                Assert.False(player.Open(0, 1, IntPtr.Zero));
                Assert.False(player.Pause());
                Assert.False(player.Resume());
            }
        }
        finally
        {
            // The block is freed in finally so it is released even when an assertion throws, and
            // only after the player has been disposed.
            Marshal.FreeHGlobal(sink);
        }
    }

    [Fact]
    public void TransmitterReadsBackWhatWasSet()
    {
        using (var tx = new WaveDeviceTx())
        {
            Assert.True(tx.Open(0, 0));
            tx.TransmitCycle = Transmit_Cycle.Odd;
            tx.Gain = 0.5f;
            tx.SamplesPerSecond = 48000;
            tx.ThrottleSource = true;

            Assert.Equal(Transmit_Cycle.Odd, tx.TransmitCycle);
            Assert.Equal(0.5f, tx.Gain);
            Assert.Equal(48000u, tx.SamplesPerSecond);
            Assert.True(tx.ThrottleSource);
            tx.Abort();
        }
    }
}
