/*
 * Wraps a native transmitter from XDSoundDevice.dll that sits in a 16-byte unmanaged block and is
 * reached through Cdecl P/Invoke calls. Open tears down any earlier transmitter, builds a new one
 * in a fresh block and opens it on a device index and channel. Abort and the TransmitCycle, Gain,
 * SamplesPerSecond and ThrottleSource properties then hand m_impl straight to native code.
 * SoundSyncCallback is held in a managed field. DestroyImpl is the one teardown path, shared by
 * Open, Dispose and the finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace RENRELOR
{
    /// <summary>
    /// Owns a native transmitter built in unmanaged memory by Open; m_impl is zero until then.
    /// </summary>
    public class WaveDeviceTx : IDisposable
    {
        /// <summary>
        /// This is reached only if Dispose was never called, and DestroyImpl then frees the native
        /// transmitter from the finalizer thread.
        /// </summary>
        ~WaveDeviceTx()
        {
            Dispose(false);
        }

        public bool Open(uint deviceIndex, uint channel)
        {
            // Any previous transmitter is destroyed and freed first.
            DestroyImpl();

            IntPtr pImpl = Marshal.AllocHGlobal(SizeOfImpl);
            // If devtx_impl_new throws, the block is freed and the exception is rethrown with its
            // stack intact, and m_impl is already zero from DestroyImpl.
            try
            {
                m_impl = devtx_impl_new(pImpl);
            }
            catch (Exception)
            {
                Marshal.FreeHGlobal(pImpl);
                throw;
            }

            // The pointer is kept even when devtx_impl_open reports false, so Dispose still
            // destroys and frees it.
            return devtx_impl_open(m_impl, deviceIndex, channel);
        }

        private void DestroyImpl()
        {
            IntPtr pImpl = m_impl;
            // The native object is destroyed before the memory holding it is freed, and m_impl is
            // zeroed on every path so a second call does nothing.
            if (pImpl != IntPtr.Zero)
            {
                devtx_impl_destroy(pImpl);
                Marshal.FreeHGlobal(pImpl);
            }

            m_impl = IntPtr.Zero;
        }

        /// <summary>
        /// Abort, like the property accessors below, makes no check on m_impl, so it is meant to
        /// follow a successful Open.
        /// </summary>
        public void Abort()
        {
            devtx_impl_abort(m_impl);
        }

        public Transmit_Cycle TransmitCycle
        {
            get
            {
                return devtx_impl_getTransmitCycle(m_impl);
            }
            set
            {
                devtx_impl_setTransmitCycle(m_impl, value);
            }
        }

        /// <summary>
        /// The getter returns whatever was last assigned, which is null until the first assignment.
        /// </summary>
        public SoundBeginEnd SoundSyncCallback
        {
            get
            {
                return m_soundCallback;
            }
            set
            {
                m_soundCallback = value;
            }
        }

        public float Gain
        {
            get
            {
                return devtx_impl_getGain(m_impl);
            }
            set
            {
                devtx_impl_setGain(m_impl, value);
            }
        }

        public uint SamplesPerSecond
        {
            get
            {
                return devtx_impl_getSamplesPerSecond(m_impl);
            }
            set
            {
                devtx_impl_setSamplesPerSecond(m_impl, value);
            }
        }

        /// <summary>
        /// Both native calls carry this flag as a single byte, as the U1 marshaling on the return
        /// value and the parameter sets.
        /// </summary>
        public bool ThrottleSource
        {
            get
            {
                return devtx_impl_getThrottleSource(m_impl);
            }
            set
            {
                devtx_impl_setThrottleSource(m_impl, value);
            }
        }

        /// <summary>
        /// disposing is never read, so explicit disposal and finalization run the same teardown.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            DestroyImpl();
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after teardown stops the finalizer from running later,
            // though DestroyImpl would do nothing then anyway because m_impl is zero.
            GC.SuppressFinalize(this);
        }

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr devtx_impl_new(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool devtx_impl_open(IntPtr pImpl, uint deviceIndex, uint channel);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void devtx_impl_destroy(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void devtx_impl_abort(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool devtx_impl_getThrottleSource(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void devtx_impl_setThrottleSource(IntPtr pImpl, [MarshalAs(UnmanagedType.U1)] bool throttle);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Transmit_Cycle devtx_impl_getTransmitCycle(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void devtx_impl_setTransmitCycle(IntPtr pImpl, Transmit_Cycle transmitCycle);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern float devtx_impl_getGain(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void devtx_impl_setGain(IntPtr pImpl, float value);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint devtx_impl_getSamplesPerSecond(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void devtx_impl_setSamplesPerSecond(IntPtr pImpl, uint value);

        /// <summary>
        /// Byte size of the block passed to devtx_impl_new, as Module1.DeleteTx frees.
        /// </summary>
        private const int SizeOfImpl = 16;

        /// <summary>
        /// Holds the pointer returned by devtx_impl_new, which is also the block that DestroyImpl
        /// passes to FreeHGlobal.
        /// </summary>
        private IntPtr m_impl;
        private SoundBeginEnd m_soundCallback;
    }
}
