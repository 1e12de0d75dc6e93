// Stand-in: the members of Module1 that the mixed-mode module's native half and the C++/CLI
// runtime hold. The native functions are declared as Module1 declares its other natives.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using XD.impl;
using CrtImplementationDetails;

internal partial class Module1
{
	internal static int LoadedDomainCount;

	internal static bool sx;

	internal static bool td;

	internal static bool ta;

	internal static bool ModuleInitialized;

	internal unsafe static delegate*<void>* __onexitbegin_m;

	internal unsafe static delegate*<void>* __onexitend_m;

	internal static ulong __exit_list_size;

	internal static uint __scrt_native_dllmain_reason;

	internal static __scrt_native_startup_state __scrt_current_native_startup_state;

	private static object lockObject;

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void WriterDestroy(WaveWriterImpl* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void WriterConstruct(WaveWriterImpl* p0, std.bh* p1, uint p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern char* zw(std.bu* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* AllocateLarge(ulong p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void ThrowBadArrayNewLength();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseReference(std.ej* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void CopyReference(std.ej* p0, std.ej* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void MutexConstruct(std.eg* p0, bool* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void InitializeDefaultDomainCore();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void UninitializeModule();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool aey();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool aez();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _app_exit_callback();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _exit_callback();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __ehvec_dtor(void* ptr, ulong size, ulong count, delegate*<void*, void> destructor);

	internal static void StoreLockObject(object value)
	{
		lockObject = value;
	}

	internal static object GetLockObject()
	{
		return lockObject;
	}

	internal static void ClearLockObject()
	{
		lockObject = null;
	}

	/// <summary>
	/// Runs the load stages in order: the default appdomain's, then registration for unload events.
	/// </summary>
	internal unsafe static void RunLoadStages(LanguageSupport* i)
	{
		// In the C++/CLI runtime, module startup also initializes vtables, native state, and
		// per-process and per-appdomain data. This stub runs only the default-domain stage and the
		// uninitializer registration.
		if (AppDomain.CurrentDomain.IsDefaultAppDomain())
		{
			InitializeDefaultDomain(i);
		}
		InitializeUninitialization(i);
	}
}
