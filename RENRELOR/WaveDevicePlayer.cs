/*
 * Wraps a native playback object from XDSoundDevice.dll that sits in a 16-byte block of unmanaged
 * memory and is reached through Cdecl P/Invoke calls. Open first releases any earlier object. It
 * then builds a new one in a fresh block and opens it on a device index and channel with a
 * caller-supplied sink pointer. Pause, Resume, StopRecording and Gain act on that object through
 * m_impl. Close, Dispose and the finalizer all share one teardown that closes, destroys and frees
 * the object, then zeroes m_impl.
 */
using System;
using System.Runtime.InteropServices;

namespace RENRELOR
{
    public class WaveDevicePlayer : IDisposable
    {
        public WaveDevicePlayer()
        {
        }

        /// <summary>
        /// This runs only when Dispose was never called, because Dispose suppresses finalization,
        /// and it releases the native object the same way.
        /// </summary>
        ~WaveDevicePlayer()
        {
            Dispose(false);
        }

        public unsafe bool Open(uint deviceIndex, uint channel,
            IntPtr demodulatorSink)
        {
            Close();

            // A null sink fails early, but only after Close, so the player ends up holding no
            // native object.
            if (demodulatorSink.ToPointer() == null)
            {
                return false;
            }

            IntPtr pImpl = Marshal.AllocHGlobal(SizeOfImpl);
            // If devplay_impl_new throws, for example because the DLL cannot be loaded, the block
            // is freed and the exception is rethrown, and m_impl stays zero from Close.
            try
            {
                m_impl = devplay_impl_new(pImpl);
            }
            catch (Exception)
            {
                Marshal.FreeHGlobal(pImpl);
                throw;
            }

            // m_impl stays set even when the native open returns false, so a later Close or
            // Dispose still releases it.
            return devplay_impl_open(m_impl, deviceIndex, channel, demodulatorSink.ToPointer());
        }

        public unsafe void Close()
        {
            IntPtr pImpl = m_impl;
            // Close runs before destroy, and destroy runs before the memory that holds the object
            // is freed. Zeroing m_impl makes repeat calls do nothing.
            if (pImpl != IntPtr.Zero)
            {
                devplay_impl_close(pImpl);
            }

            if (m_impl != IntPtr.Zero)
            {
                devplay_impl_destroy(m_impl);
                Marshal.FreeHGlobal(pImpl);
                m_impl = IntPtr.Zero;
            }
        }

        public bool Pause()
        {
            IntPtr pImpl = m_impl;
            // Pause and Resume both return false without any native call when nothing is open.
            return pImpl != IntPtr.Zero ? devplay_impl_pause(pImpl) : false;
        }

        public bool Resume()
        {
            IntPtr pImpl = m_impl;
            return pImpl != IntPtr.Zero ? devplay_impl_resume(pImpl) : false;
        }

        public void StopRecording()
        {
            IntPtr pImpl = m_impl;
            if (pImpl != IntPtr.Zero)
            {
                devplay_impl_stop_rec(pImpl);
            }
        }

        /// <summary>
        /// Gain passes m_impl to native code as it stands, with no zero check, so it belongs after
        /// a successful Open.
        /// </summary>
        public float Gain
        {
            get
            {
                return devplay_impl_getGain(m_impl);
            }
            set
            {
                devplay_impl_setGain(m_impl, value);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            Close();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static IntPtr devplay_impl_new(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void devplay_impl_destroy(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern unsafe bool devplay_impl_open(IntPtr pImpl, uint deviceIndex, uint channel, void* pSink);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void devplay_impl_close(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool devplay_impl_pause(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool devplay_impl_resume(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void devplay_impl_stop_rec(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern float devplay_impl_getGain(IntPtr pImpl);

        [DllImport("XDSoundDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void devplay_impl_setGain(IntPtr pImpl, float gain);

        private const int SizeOfImpl = 16;

        private IntPtr m_impl;
    }
}
