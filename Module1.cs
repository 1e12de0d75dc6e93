/*
 * Provides the managed side of a mixed-mode audio module. It declares native entry points for
 * Windows wave-in/wave-out devices, mmio RIFF file writing and C/C++ runtime services, and the
 * wave player, transmitter and writer objects are driven only through raw pointers passed to these
 * externs. Many small helpers read and write the first pointer-sized field of native layouts for
 * strings, buffers, allocators, flag tuples and reference-counted pointers. The module load and
 * unload path works like this: ConstructLanguageSupport allocates a GCHandle that holds the
 * current error message, InitializeLanguageSupport raises LoadedDomainCount and runs the load
 * stages, and DomainUnload or Cleanup lowers the count and runs exit callbacks. A process-wide
 * lock object, counted by LockRecursionCount, gates creation of the 32-slot exit-callback lists.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Threading;
using RENRELOR;
using XD.impl;
using CrtImplementationDetails;

internal partial class Module1
{
	/// <summary>
	/// Set to 1 by the first DomainUnload that gets past its Interlocked.Exchange, which blocks
	/// every later call. Only ResetShutdownGuard puts it back to 0. FixedAddressValueType keeps
	/// each of these statics at one address, so a native pointer to it stays valid.
	/// </summary>
	[FixedAddressValueType]
	internal static int ShutdownGuard;

	/// <summary>
	/// ResetStartupProgress returns this to Progress.Unstarted.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress StartupProgress;

	/// <summary>
	/// ResetUnloadProgress returns this to Progress.Unstarted.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress UnloadProgress;

	/// <summary>
	/// DomainUnload does no shutdown work while this is zero. ResetProcessAttachCount sets it to
	/// zero.
	/// </summary>
	[FixedAddressValueType]
	internal static int ProcessAttachCount;

	/// <summary>
	/// ResetPendingShutdown sets this back to false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool HasPendingShutdown;

	/// <summary>
	/// ResetThreadProgress returns this to Progress.Unstarted.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress ThreadProgress;

	/// <summary>
	/// ResetExitProgress returns this to Progress.Unstarted.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress ExitProgress;

	/// <summary>
	/// _initatexit_app_domain sets this to the same encoded pointer as __onexitbegin_app_domain, so
	/// a list whose end equals its begin holds no entries.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// GetLockHandle wraps this raw value as a GCHandle only when it is non-null. SetLockObject
	/// clears it before storing a new lock object.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* ManagedObjectHandle;

	/// <summary>
	/// Counts nested InitializeLock calls. ClearLockObject runs when it returns to zero.
	/// </summary>
	[FixedAddressValueType]
	internal static int LockRecursionCount;

	/// <summary>
	/// Capacity of the app-domain exit list in entries. _initatexit_app_domain sets it to 32, which
	/// is 256 bytes divided by 8-byte function pointers.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Holds the 256-byte block from Marshal.AllocHGlobal in the form returned by EncodePointer,
	/// not as a raw address. It must be passed through DecodePointer before it is dereferenced.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	/// <summary>
	/// The _initatexit methods use this to store their exit-list pointers in encoded form.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* AllocateMemory(ulong p0);

	[DllImport("MSVCP140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __ExceptionPtrDestroy(void* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	[DllImport("MSVCP140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __ExceptionPtrCopy(void* p0, void* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void FreeMemory(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void FreeMemory(void* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __std_exception_destroy(__std_exception_data* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("WINMM.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern uint waveOutMessage(HWAVEOUT__* p0, uint p1, ulong p2, ulong p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("WINMM.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern uint waveInMessage(HWAVEIN__* p0, uint p1, ulong p2, ulong p3);

	/// <summary>
	/// The last argument is the size in bytes of the caps structure that the second argument points
	/// to.
	/// </summary>
	[DllImport("WINMM.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint waveOutGetDevCapsW(ulong p0, tagWAVEOUTCAPSW* p1, uint p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("WINMM.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern uint waveOutGetNumDevs();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("WINMM.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint waveInGetDevCapsW(ulong p0, tagWAVEINCAPSW* p1, uint p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("WINMM.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern uint waveInGetNumDevs();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* @new(ulong p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("WINMM.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint mmioClose(HMMIO__* p0, uint p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("WINMM.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint mmioAscend(HMMIO__* p0, _MMCKINFO* p1, uint p2);

	[DllImport("WINMM.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern int mmioWrite(HMMIO__* p0, sbyte* p1, int p2);

	[DllImport("WINMM.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern uint mmioCreateChunk(HMMIO__* p0, _MMCKINFO* p1, uint p2);

	/// <summary>
	/// Returns a null handle on failure. WriteSamples later reads the handle from the first field
	/// of a WaveWriterImpl.
	/// </summary>
	[DllImport("WINMM.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern HMMIO__* mmioOpenW(char* p0, _MMIOINFO* p1, uint p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __CxxDetectRethrow(void* p0);

	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool WriterWrite(std.bh* p0, uint p1, void* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern float PlayerGetVolume(WaveDevicePlayer* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void PlayerSetVolume(WaveDevicePlayer* p0, float p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void PlayerStop(WaveDevicePlayer* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern void ReportError(sbyte* p0);

	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void _invalid_parameter_noinfo_noreturn();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void PlayerAttach(WaveDevicePlayer* p0, std.bh* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool PlayerIsPlaying(WaveDevicePlayer* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool PlayerIsOpen(WaveDevicePlayer* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void PlayerDestroy(WaveDevicePlayer* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void PlayerClose(WaveDevicePlayer* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool PlayerOpen(WaveDevicePlayer* p0, uint p1, uint p2, void* p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern WaveDevicePlayer* PlayerConstruct(WaveDevicePlayer* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool TxIsEnabled(WaveDeviceTx* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void TxSetEnabled(WaveDeviceTx* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint TxGetOffset(WaveDeviceTx* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void TxSetOffset(WaveDeviceTx* p0, uint p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern float TxGetVolume(WaveDeviceTx* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void TxSetVolume(WaveDeviceTx* p0, float p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void TxSetCycle(WaveDeviceTx* p0, Transmit_Cycle p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern Transmit_Cycle TxGetCycle(WaveDeviceTx* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern AudioSink* TxGetSink(WaveDeviceTx* p0, std.eh* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void TxClose(WaveDeviceTx* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool TxOpen(WaveDeviceTx* p0, uint p1, uint p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void TxDestroy(WaveDeviceTx* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern WaveDeviceTx* TxConstruct(WaveDeviceTx* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void _cexit();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void** __current_exception_context();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[DllImport("ucrtbase.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void terminate();

	[DllImport("VCRUNTIME140.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void** __current_exception();

	/// <summary>
	/// Placement form of new: no memory is allocated, the size is ignored, and the caller's address
	/// comes back unchanged.
	/// </summary>
	internal unsafe static void* @new(ulong _0, void* _Where, f.__clr_placement_new_t _2)
	{
		return _Where;
	}

	internal unsafe static void DestroyExceptionPtr(std.exception_ptr* i)
	{
		__ExceptionPtrDestroy(i);
	}

	/// <summary>
	/// Copies only the first 8 bytes of _Right into i and returns i so that assignments can be
	/// chained.
	/// </summary>
	internal unsafe static std._Iterator_base12* AssignIteratorBase(std._Iterator_base12* i, std._Iterator_base12* _Right)
	{
		*(long*)i = *(long*)_Right;
		return i;
	}

	/// <summary>
	/// Hands the buffer to the caller and nulls the slot, so the bk object no longer refers to that
	/// memory. Freeing it becomes the caller's job.
	/// </summary>
	internal unsafe static sbyte* ReleaseBuffer(msclr.interop.details.bk* i)
	{
		sbyte* result = *(sbyte**)i;
		*(sbyte**)i = null;
		return result;
	}

	/// <summary>
	/// Reads the buffer pointer without changing the slot, so ownership stays with the bk object.
	/// </summary>
	internal unsafe static sbyte* GetBuffer(msclr.interop.details.bk* i)
	{
		return *(sbyte**)i;
	}

	internal unsafe static void FreeBuffer(msclr.interop.details.bk* i)
	{
		FreeMemory(*(void**)i);
	}

	/// <summary>
	/// Writes the new allocation over the slot without freeing what was there, so any earlier
	/// buffer must already have been released or taken with ReleaseBuffer.
	/// </summary>
	internal unsafe static msclr.interop.details.bk* AllocateBuffer(msclr.interop.details.bk* i, ulong _size)
	{
		*(void**)i = AllocateMemory(_size);
		return i;
	}

	[SpecialName]
	internal unsafe static std.bw* CopyAllocator(std.bw* i, std.bw* A_0)
	{
		return i;
	}

	[SpecialName]
	internal unsafe static std.bx* CopyTraits(std.bx* i, std.bx* A_0)
	{
		return i;
	}

	internal unsafe static char* GetStringData(std.dt* i)
	{
		return *(char**)i;
	}

	/// <summary>
	/// The index counts chars, not bytes. An index of 3 gives an address 6 bytes past the start. No
	/// bounds check is made.
	/// </summary>
	internal unsafe static char* GetCharAt(std.dt* i, ulong _Idx)
	{
		return *(char**)i + _Idx;
	}

	/// <summary>
	/// Frees the character data only when the pointer is non-null, and it leaves the stale pointer
	/// in the slot.
	/// </summary>
	internal unsafe static void FreeStringData(std.dt* i)
	{
		void* data = *(void**)i;
		if (data != null)
		{
			FreeMemory(data);
		}
	}

	internal unsafe static std.dv* GetStringCompare(std.du* i)
	{
		return (std.dv*)i;
	}

	/// <summary>
	/// new string(char*) copies characters up to the first null char, so the native buffer must be
	/// null-terminated. A null pointer gives a null string rather than an empty one.
	/// </summary>
	internal unsafe static string ToManagedString(a.dw* _from_object)
	{
		return (_from_object == null) ? null : new string((char*)_from_object);
	}

	/// <summary>
	/// Zeroes the first 8 bytes, leaving the data pointer null. FreeStringData then skips the free,
	/// and ToManagedStringFromSlot returns null.
	/// </summary>
	internal unsafe static std.dt* InitString(std.dt* i)
	{
		*(long*)i = 0L;
		return i;
	}

	/// <summary>
	/// The new pointer is stored before the old one is freed. The free happens only when the old
	/// pointer was non-null.
	/// </summary>
	internal unsafe static void ResetString(std.dt* i, char* _Ptr)
	{
		char* ptr = *(char**)i;
		*(char**)i = _Ptr;
		if (ptr != null)
		{
			FreeMemory(ptr);
		}
	}

	/// <summary>
	/// Dereferences the slot once and copies up to the null terminator. A null slot value gives a
	/// null string.
	/// </summary>
	internal unsafe static string ToManagedStringFromSlot(char** _from_object)
	{
		char* chars = *_from_object;
		return (chars == null) ? null : new string(chars);
	}

	internal unsafe static void FreeChars(std.dv* i, char* _Ptr)
	{
		FreeMemory(_Ptr);
	}

	/// <summary>
	/// The std.ds argument is not read. The result depends only on _from_object, with null giving
	/// null.
	/// </summary>
	internal unsafe static string MarshalToString(std.ds _0, char* _from_object)
	{
		if (_from_object == null)
		{
			return null;
		}
		return new string(_from_object);
	}

	internal unsafe static std.du* InitPair(std.du* i, std._Zero_then_variadic_args_t A_0)
	{
		*(long*)i = 0L;
		return i;
	}

	/// <summary>
	/// Returns the old value of *_Val after overwriting it with *_New_val. *_New_val itself is left
	/// unchanged.
	/// </summary>
	internal unsafe static char* ExchangePointer(char** _Val, char** _New_val)
	{
		char* result = *_Val;
		*_Val = *_New_val;
		return result;
	}

	internal unsafe static void* IntToPtr(int i)
	{
		return (void*)i;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool WriteSamples(WaveWriterImpl* i, short* p, uint samples)
	{
		// Each sample is a 16-bit value, so the byte count is samples * 2: 1000 samples give 2000
		// bytes. The call succeeds only when mmioWrite reports exactly that many bytes written.
		int num = (int)(samples * 2);
		return num == mmioWrite(*(HMMIO__**)i, (sbyte*)p, num);
	}

	internal unsafe static void DestroyFileAudioSink(FileAudioSink* i)
	{
	}

	internal unsafe static WaveWriterImpl* GetSharedWriter(std.dx* i)
	{
		return *(WaveWriterImpl**)i;
	}

	internal unsafe static std.dx* ForwardSharedWriter(std.dx* _Arg)
	{
		return _Arg;
	}

	internal unsafe static WaveWriterImpl* GetUniqueWriter(std.dy* i)
	{
		return *(WaveWriterImpl**)i;
	}

	internal unsafe static std.bh* ForwardWriterHandle(std.bh* _Arg)
	{
		return _Arg;
	}

	internal unsafe static int* ForwardInt(int* _Arg)
	{
		return _Arg;
	}

	internal unsafe static WaveWriterImpl* ForwardWriter(WaveWriterImpl* _Val)
	{
		return _Val;
	}

	internal unsafe static void DestroyWriter(WaveWriterImpl* _Obj)
	{
		WriterDestroy(_Obj);
	}

	/// <summary>
	/// The returned pointer is the same address even when bit 0 freed it, so the result must not be
	/// used as a live object in that case.
	/// </summary>
	internal unsafe static void* DeleteWriter(WaveWriterImpl* i, uint A_0)
	{
		WriterDestroy(i);
		// WriterDestroy runs in every case. Bit 0 of A_0 additionally frees the 48-byte object, and
		// without it the memory stays with the caller.
		if ((A_0 & 1) != 0)
		{
			delete(i, 48uL);
		}
		return i;
	}

	/// <summary>
	/// The int count is reinterpreted as uint, so a value of -1 reaches WriterConstruct as
	/// 4294967295.
	/// </summary>
	internal unsafe static void ConstructWriter(WaveWriterImpl* _Obj, std.bh* i, int* p)
	{
		WriterConstruct(_Obj, i, (uint)(*p));
	}

	/// <summary>
	/// Always reports no deleter, whatever type_info is asked for.
	/// </summary>
	internal unsafe static void* GetDeleter(std._Ref_count_base* i, type_info* A_0)
	{
		return null;
	}

	internal unsafe static void* @new(ulong _Size, void* _Where)
	{
		return _Where;
	}

	internal unsafe static void DestroyRefCount(std._Ref_count_base* i)
	{
	}

	internal unsafe static void* @new(ulong _0, void* _Where, m.__clr_placement_new_t _2)
	{
		return _Where;
	}

	internal unsafe static char* ForwardChars(char* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static char* GetWriterPointer(std.bh* i)
	{
		return zw((std.bu*)i);
	}

	/// <summary>
	/// Follows the same rule as DeleteWriter: PlayerDestroy always runs, and the 16-byte player is
	/// freed only when bit 0 of A_0 is set.
	/// </summary>
	internal unsafe static void* DeletePlayer(WaveDevicePlayer* i, uint A_0)
	{
		PlayerDestroy(i);
		if ((A_0 & 1) != 0)
		{
			delete(i, 16uL);
		}
		return i;
	}

	internal unsafe static std.bw* InitAllocator(std.bw* i)
	{
		return i;
	}

	internal unsafe static std._Fake_proxy_ptr_impl* InitFakeProxy(std._Fake_proxy_ptr_impl* i, std._Fake_allocator* A_0, std._Container_base0* A_1)
	{
		return i;
	}

	/// <summary>
	/// Caps allocator sizes at long.MaxValue, the same limit that GetByteCount and AllocateChars
	/// check before doubling a char count.
	/// </summary>
	internal unsafe static ulong MaxAllocatorSize(std.bw* A_0)
	{
		return long.MaxValue;
	}

	internal unsafe static std.bw* GetPairAllocator(std.bq* i)
	{
		return (std.bw*)i;
	}

	internal unsafe static std.bw* GetValAllocator(std.bh* i)
	{
		return (std.bw*)i;
	}

	/// <summary>
	/// On equal values the left pointer is returned. The result is a pointer into the caller's
	/// storage, not a copy of the value.
	/// </summary>
	internal unsafe static ulong* MaxOf(ulong* _Left, ulong* _Right)
	{
		return (*_Left >= *_Right) ? _Left : _Right;
	}

	/// <summary>
	/// Equal values also return _Left, so MaxOf and MinOf both favour the left argument on a tie.
	/// </summary>
	internal unsafe static ulong* MinOf(ulong* _Left, ulong* _Right)
	{
		return (*_Right >= *_Left) ? _Left : _Right;
	}

	internal static long MaxDifference()
	{
		return long.MaxValue;
	}

	/// <summary>
	/// One less than long.MaxValue, one below the allocator limit from MaxAllocatorSize.
	/// </summary>
	internal unsafe static ulong MaxStringSize(std.bh* i)
	{
		return long.MaxValue - 1;
	}

	internal unsafe static void* AllocateSmall(ulong _Bytes)
	{
		return @new(_Bytes);
	}

	internal unsafe static void* AllocateBytes(ulong _Bytes)
	{
		void* result;
		// Requests of 4096 bytes or more go through AllocateLarge, a request of zero returns null
		// without allocating, and all other sizes use @new.
		if (_Bytes >= 4096)
		{
			result = AllocateLarge(_Bytes);
		}
		else
		{
			if (_Bytes == 0L)
			{
				result = null;
			}
			else
			{
				result = @new(_Bytes);
			}
		}
		return result;
	}

	internal static ulong GetByteCount(ulong _Count)
	{
		// Counts above long.MaxValue call ThrowBadArrayNewLength first. Each char is 2 bytes, so 10
		// chars give 20 bytes.
		if (_Count <= long.MaxValue)
		{
			return _Count * 2L;
		}
		ThrowBadArrayNewLength();
		return _Count * 2L;
	}

	internal unsafe static char* AllocateChars(std.bw* i, ulong _Count)
	{
		// The byte size decides the path. For example, 2048 chars make 4096 bytes and take the
		// AllocateLarge branch, while 2047 chars make 4094 bytes and use @new.
		if (_Count > long.MaxValue)
		{
			ThrowBadArrayNewLength();
		}
		ulong num = _Count * 2L;
		void* result;
		if (num >= 4096)
		{
			result = AllocateLarge(num);
		}
		else
		{
			if (num == 0L)
			{
				result = null;
			}
			else
			{
				result = @new(num);
			}
		}
		return (char*)result;
	}

	internal unsafe static char* AllocateCount(std.bw* _Al, ulong* _Count)
	{
		return AllocateChars(_Al, *_Count);
	}

	/// <summary>
	/// Allocates one more char than the stated capacity. A capacity of 7 requests 8 chars, which is
	/// 16 bytes. The capacity is restored before returning, so the caller's value ends up
	/// unchanged.
	/// </summary>
	internal unsafe static char* AllocateCapacity(std.bw* _Al, ulong* _Capacity)
	{
		(*_Capacity)++;
		ulong num = *_Capacity;
		char* result = AllocateChars(_Al, num);
		(*_Capacity)--;
		return result;
	}

	internal unsafe static char** ForwardCharSlot(char** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies the pointer value, not the characters it points to. Both slots then refer to the same
	/// buffer.
	/// </summary>
	internal unsafe static void CopyCharSlot(char** _Obj, char** i)
	{
		*_Obj = *i;
	}

	internal unsafe static void DestroyFakeProxy(std._Fake_proxy_ptr_impl* i)
	{
	}

	internal unsafe static std.bw* ForwardAllocator(std.bw* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.bw* ForwardAllocatorRef(std.bw* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void OrphanFakeAllocator(std._Container_base0* i, std._Fake_allocator* A_0)
	{
	}

	internal unsafe static std.bu* ForwardTreeAlloc(std.bu* _Val)
	{
		return _Val;
	}

	internal unsafe static void SwapContainer(std._Container_base0* i, std._Container_base0* A_0)
	{
	}

	internal unsafe static void AdoptIterator(std.bh* i, std.bh* _Right)
	{
	}

	internal unsafe static char** ForwardCharSlotValue(char** _Val)
	{
		return _Val;
	}

	internal unsafe static char** ForwardCharSlotArg(char** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void AssignCharSlot(char** _Obj, char** i)
	{
		*_Obj = *i;
	}

	internal unsafe static void DestroyTreeAlloc(std.bu* i)
	{
	}

	internal unsafe static void DestroyBuffer(std.bu._Bxty* i)
	{
	}

	internal unsafe static void DestroyReference(std.bu* i)
	{
	}

	internal unsafe static void DestroyPair(std.bq* i)
	{
	}

	internal unsafe static void DestroyContainer(std._Container_base0* i)
	{
	}

	internal unsafe static std.bw* GetPairAllocatorRef(std.bq* i)
	{
		return (std.bw*)i;
	}

	internal unsafe static std.bw* GetValAllocatorRef(std.bh* i)
	{
		return (std.bw*)i;
	}

	internal unsafe static void DestroyCharSlot(char** _Obj)
	{
	}

	internal unsafe static void ClearBuffer(std.bu._Bxty* i)
	{
	}

	/// <summary>
	/// Copies a single char through the two pointers.
	/// </summary>
	internal unsafe static void AssignChar(char* _Left, char* _Right)
	{
		*_Left = *_Right;
	}

	[SpecialName]
	internal unsafe static std.ef* CopyPair(std.ef* i, std.ef* A_0)
	{
		return i;
	}

	/// <summary>
	/// Same pattern as DeletePlayer: TxDestroy always runs, and the 16-byte transmitter is freed
	/// only when bit 0 of A_0 is set.
	/// </summary>
	internal unsafe static void* DeleteTx(WaveDeviceTx* i, uint A_0)
	{
		TxDestroy(i);
		if ((A_0 & 1) != 0)
		{
			delete(i, 16uL);
		}
		return i;
	}

	/// <summary>
	/// cbId carries a native function pointer as a 64-bit integer. It is wrapped as a SoundBeginEnd
	/// delegate and invoked with isBeginning. Any exception thrown by the callback is caught and
	/// discarded, so InvokeSoundCallback itself returns normally.
	/// </summary>
	internal static void InvokeSoundCallback(long cbId, [MarshalAs(UnmanagedType.U1)] bool isBeginning)
	{
		IntPtr ptr = new IntPtr(cbId);
		SoundBeginEnd soundBeginEnd = Marshal.GetDelegateForFunctionPointer<SoundBeginEnd>(ptr);
		if (soundBeginEnd != null)
		{
			try
			{
				soundBeginEnd.Invoke(isBeginning);
			}
			catch (Exception)
			{
			}
		}
	}

	internal unsafe static void ReleasePtr(std.eh* i)
	{
		ReleaseReference((std.ej*)i);
	}

	internal unsafe static void ReleasePtrNoDestroy(std.ej* i)
	{
		ReleaseReference(i);
	}

	internal unsafe static bool* ForwardBool(bool* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The tuple's only stored field is the bool pointer at offset 0. GetFlag, GetFlagValue and
	/// GetTupleFlag read that same field back.
	/// </summary>
	internal unsafe static std.en* InitFlagTuple(std.en* i, bool* p)
	{
		*(bool**)i = p;
		return i;
	}

	internal unsafe static void CopyPtr(std.eh* i, std.eh* _Right)
	{
		CopyReference((std.ej*)i, (std.ej*)_Right);
	}

	internal unsafe static std.en* ForwardFlagTuple(std.en* _Arg)
	{
		return _Arg;
	}

	internal unsafe static long* ForwardThreadId(long* _Tid, std.en* _Ut)
	{
		return _Tid;
	}

	internal unsafe static std.el* GetLockTuple(std.em* _Tuple)
	{
		return (std.el*)_Tuple;
	}

	/// <summary>
	/// The lock-tuple argument is ignored. Only the bool pointer stored in _Ut is returned.
	/// </summary>
	internal unsafe static bool* GetFlag(std.el* _Tid, std.en* _Ut)
	{
		return *(bool**)_Ut;
	}

	internal unsafe static long* ForwardLong(long* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.el* ForwardLock(std.el* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.en* SetFlagTuple(std.en* i, bool* _This_arg)
	{
		*(bool**)i = _This_arg;
		return i;
	}

	internal unsafe static std.eg* ForwardMutex(std.eg* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ej* ForwardPtrNoDestroy(std.ej* _Arg)
	{
		return _Arg;
	}

	internal unsafe static long* ForwardTid(long* _Tid, std.en* _1)
	{
		return _Tid;
	}

	internal unsafe static bool* GetFlagValue(std.el* _0, std.en* _Ut)
	{
		return *(bool**)_Ut;
	}

	internal unsafe static std.en* InitFlagTupleExact(std.en* i, std._Exact_args_t _0, bool* _This_arg)
	{
		*(bool**)i = _This_arg;
		return i;
	}

	/// <summary>
	/// Only frees the 32-byte block, and only when _Dealloc is true. No destructor logic runs here.
	/// </summary>
	internal unsafe static void DeleteActualMutex(std.er* i, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
	{
		if (_Dealloc)
		{
			delete(i, 32uL);
		}
	}

	internal unsafe static bool* GetTupleFlag(std.en* _Tuple)
	{
		return *(bool**)_Tuple;
	}

	/// <summary>
	/// Returns true for any argument, including null.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsMutexValid(std.eg* _Arg)
	{
		return true;
	}

	internal unsafe static std.ef* InitPairExact(std.ef* i, std._Exact_args_t A_0)
	{
		return i;
	}

	internal unsafe static std.es* InitFlagPtr(std.es* i, bool* _Arg)
	{
		*(bool**)i = _Arg;
		return i;
	}

	internal unsafe static std.eg* ForwardMutexValue(std.eg* _Val)
	{
		return _Val;
	}

	internal unsafe static void ConstructMutex(std.eg* _Obj, bool* _Arg1)
	{
		MutexConstruct(_Obj, _Arg1);
	}

	internal unsafe static std.eg* ForwardMutexArg(std.eg* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ek* GetMutexBase(std.ek* i)
	{
		return i;
	}

	internal unsafe static std.eo* InitLockPair(std.eo* i, std._Exact_args_t _0, std.el* _This_arg)
	{
		return i;
	}

	/// <summary>
	/// Copies the 64-bit value from _Arg into the first field, not the pointer itself.
	/// </summary>
	internal unsafe static std.et* InitThreadId(std.et* i, long* _Arg)
	{
		*(long*)i = *_Arg;
		return i;
	}

	internal unsafe static std.eg* ForwardMutexRef(std.eg* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.eu* InitLockHolder(std.eu* i, std.el* _Arg)
	{
		return i;
	}

	/// <summary>
	/// Wraps both the exception that stopped the load and the one raised while cleaning up, so
	/// neither is lost.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Handlers added here run on module unload. InitializeUninitialization uses it to register
	/// DomainUnload.
	/// </summary>
	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Only the values 0 and 1 of __scrt_native_dllmain_reason make this false. Every other value,
	/// including 2 and 3, returns true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool __scrt_is_safe_for_managed_code()
	{
		uint num = __scrt_native_dllmain_reason;
		if (num == 0)
		{
			return false;
		}
		if (num == 1)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The cookie is not read. The method only calls GC.KeepAlive on a boxed int and reports 0.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int KeepAliveCallback(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when aey() holds and sx is false, or when aez() holds, td is false and the native
	/// startup state is uninitialized. ExitCallback clears sx and td, and it can set the state to
	/// uninitialized, which can make this true again.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsInitializationNeeded()
	{
		return (aey() && !sx)
			|| (aez() && !td && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsModuleInitialized()
	{
		return ModuleInitialized;
	}

	/// <summary>
	/// After this reset, DomainUnload returns without running exit callbacks or UninitializeModule.
	/// </summary>
	internal unsafe static void ResetProcessAttachCount()
	{
		ProcessAttachCount = 0;
	}

	/// <summary>
	/// Clearing the guard lets the next DomainUnload win Interlocked.Exchange and run its shutdown
	/// steps again.
	/// </summary>
	internal unsafe static void ResetShutdownGuard()
	{
		ShutdownGuard = 0;
	}

	internal unsafe static void ResetPendingShutdown()
	{
		HasPendingShutdown = false;
	}

	internal unsafe static void ResetThreadProgress()
	{
		ThreadProgress = Progress.Unstarted;
	}

	internal unsafe static void ResetStartupProgress()
	{
		StartupProgress = Progress.Unstarted;
	}

	internal unsafe static void ResetExitProgress()
	{
		ExitProgress = Progress.Unstarted;
	}

	internal unsafe static void ResetUnloadProgress()
	{
		UnloadProgress = Progress.Unstarted;
	}

	[SecuritySafeCritical]
	internal unsafe static void InitializeDefaultDomain(LanguageSupport* i)
	{
		// The message is set before InitializeDefaultDomainCore runs, so a failure inside
		// InitializeDefaultDomainCore is reported as a default-appdomain failure.
		SetHandleString((gcroot*)i, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultDomainCore();
	}

	/// <summary>
	/// The message is set first, so a failure while registering DomainUnload reports this text
	/// through InitializeLanguageSupport's catch.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void InitializeUninitialization(LanguageSupport* i)
	{
		SetHandleString((gcroot*)i, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(DomainUnload);
	}

	[SecurityCritical]
	internal static void RunAppExitCallbacks()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// The order matters: the exit callback runs before sx is cleared, _cexit runs before the
	/// native startup state is reset, and td is cleared last. The cookie argument is ignored and
	/// the return value is always 0.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int ExitCallback(void* cookie)
	{
		_exit_callback();
		sx = false;
		if (ta)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			ta = false;
		}
		td = false;
		return 0;
	}

	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal static void DomainUnload(object A_0, EventArgs A_1)
	{
		// With no recorded process attach, the guard is not touched, so a later call can still do
		// the work once the count is non-zero.
		if (ProcessAttachCount != 0)
		{
			if (Interlocked.Exchange(ref ShutdownGuard, 1) == 0)
			{
				// Whether LoadedDomainCount reached zero is captured before the exit callbacks run,
				// and UninitializeModule runs only after them. Only the caller that drops the count
				// to zero calls UninitializeModule.
				bool arg = Interlocked.Decrement(ref LoadedDomainCount) == 0;
				RunAppExitCallbacks();
				if (arg)
				{
					UninitializeModule();
				}
			}
		}
	}

	/// <summary>
	/// Repeats DomainUnload's decrement-then-callbacks sequence without the ShutdownGuard check.
	/// Cleanup only runs from InitializeLanguageSupport after its increment.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void Cleanup(LanguageSupport* i, Exception innerException)
	{
		try
		{
			bool arg = Interlocked.Decrement(ref LoadedDomainCount) == 0;
			RunAppExitCallbacks();
			if (arg)
			{
				UninitializeModule();
			}
		}
		catch (Exception exception)
		{
			// A failure during cleanup replaces the original load error with a nested exception
			// that carries both.
			ThrowNestedModuleLoadException(innerException, exception);
		}
	}

	/// <summary>
	/// Must run before any SetHandleString or GetHandleString on the same object, because those
	/// read the GCHandle stored in its first field.
	/// </summary>
	[SecurityCritical]
	internal unsafe static LanguageSupport* ConstructLanguageSupport(LanguageSupport* i)
	{
		AllocateHandle((gcroot*)i);
		return i;
	}

	/// <summary>
	/// After this, the handle field is 0, and later calls to GetHandleString or SetHandleString on
	/// this object would try to rebuild a GCHandle from zero.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void DestroyLanguageSupport(LanguageSupport* i)
	{
		FreeHandle((gcroot*)i);
	}

	/// <summary>
	/// The message starts as a generic load failure and is overwritten by any stage that sets its
	/// own text, such as InitializeDefaultDomain or InitializeUninitialization. On failure the text
	/// stored last is the one reported.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void InitializeLanguageSupport(LanguageSupport* i)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetHandleString((gcroot*)i, "The C++ module failed to load.\n");
			// The increment of LoadedDomainCount and the setting of flag sit in the finally of an
			// empty try inside a constrained region. A thread abort cannot split them there, so
			// flag is true exactly when LoadedDomainCount was raised and Cleanup must undo it.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref LoadedDomainCount);
				flag = true;
			}
			RunLoadStages(i);
		}
		catch (Exception exception)
		{
			// Cleanup runs only if LoadedDomainCount was raised, so a failure before the increment
			// does not decrement a count it never added to.
			if (flag)
			{
				Cleanup(i, exception);
			}
			// If Cleanup throws, its nested exception escapes instead and this line is not
			// reached.
			ThrowModuleLoadException(GetHandleString((gcroot*)i), exception);
		}
	}

	/// <summary>
	/// The stored 64-bit value is turned back into a GCHandle, and its target is cast to string. A
	/// non-string target would throw InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string GetHandleString(gcroot* i)
	{
		return (string)GCHandle.FromIntPtr(new IntPtr(*(long*)i)).Target;
	}

	/// <summary>
	/// Changes only the handle's target, so the same handle is reused for every message update and
	/// no new handle is allocated.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static gcroot* SetHandleString(gcroot* i, string t)
	{
		GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)i));
		gCHandle.Target = t;
		return i;
	}

	/// <summary>
	/// Zeroing the field after Free marks the handle as gone, so the stale handle value is not
	/// kept.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(gcroot* i)
	{
		GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)i));
		gCHandle.Free();
		*(long*)i = 0L;
	}

	/// <summary>
	/// Allocates a GCHandle with a null target and stores its IntPtr in the first 8 bytes of the
	/// gcroot. SetHandleString fills in the target later.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static gcroot* AllocateHandle(gcroot* i)
	{
		IntPtr intPtr = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(void**)i = intPtr.ToPointer();
		return i;
	}

	/// <summary>
	/// Widens the int count to ulong and forwards it to the ulong overload with the same element
	/// size and destructor.
	/// </summary>
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor)
	{
		__ehvec_dtor(ptr, size, (ulong)count, destructor);
	}

	/// <summary>
	/// Returns a boxed GCHandle built from ManagedObjectHandle, or null when no raw handle is
	/// stored.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetLockHandle()
	{
		if (ManagedObjectHandle != null)
		{
			return GCHandle.FromIntPtr(new IntPtr(ManagedObjectHandle));
		}
		return null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void SetLockObject(object value)
	{
		// The stored handle is cleared before StoreLockObject receives the new object, so
		// GetLockHandle returns null from this point on.
		ManagedObjectHandle = null;
		StoreLockObject(value);
	}

	/// <summary>
	/// Depends only on GetLockObject, not on ManagedObjectHandle, so clearing the raw handle in
	/// SetLockObject does not change this result.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsLockInitialized()
	{
		return GetLockObject() != null;
	}

	/// <summary>
	/// The first reference creates a fresh lock object and starts the count from 0, so after the
	/// first call LockRecursionCount is 1 and after a second call it is 2.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void AddLockReference()
	{
		if (!IsLockInitialized())
		{
			SetLockObject(new object());
			LockRecursionCount = 0;
		}
		LockRecursionCount++;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void RemoveLockReference()
	{
		// ClearLockObject runs only when the count returns to exactly zero. An extra release drives
		// the count negative, and ClearLockObject is then not called.
		LockRecursionCount--;
		if (LockRecursionCount == 0)
		{
			ClearLockObject();
		}
	}

	/// <summary>
	/// Monitor.Enter throws on a null object, so this must only be called once the lock object
	/// exists. TryEnterLock checks that first.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void EnterLock()
	{
		Monitor.Enter(GetLockObject());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ExitLock()
	{
		Monitor.Exit(GetLockObject());
	}

	/// <summary>
	/// Returns false without blocking when no lock object exists. Otherwise it enters the monitor,
	/// which can block, and returns true.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryEnterLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			EnterLock();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryExitLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			ExitLock();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Every call adds a reference, even when it returns true, so each call needs a matching
	/// ReleaseLock for the count to get back to zero.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InitializeLock()
	{
		AddLockReference();
		return IsLockInitialized();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseLock()
	{
		RemoveLockReference();
	}

	/// <summary>
	/// Returns 1 only when the lock exists after InitializeLock. Otherwise it returns 0 and leaves
	/// the exit-list fields unchanged.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_m()
	{
		int num = 0;
		if (InitializeLock())
		{
			// 256 bytes hold 32 eight-byte function pointers, which matches the size of 32 written
			// below.
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_m = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			// Begin and end start out equal, so the new list is empty.
			__onexitend_m = __onexitbegin_m;
			__exit_list_size = 32uL;
			num = 1;
		}
		return num;
	}

	/// <summary>
	/// Same setup as _initatexit_m but for the app-domain list. It returns 1 even when the lock was
	/// not available and nothing was allocated.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		if (InitializeLock())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	/// <summary>
	/// Resolves to the module that defines ThisModule, which ResolveMethod uses to look up method
	/// tokens.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// The pointer argument is not called. Its value is treated as a metadata method token in this
	/// module and is exchanged for the method's native entry address.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
	{
		// Only the low 32 bits of the pointer value are kept as the token.
		IntPtr functionPointer = GetModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
