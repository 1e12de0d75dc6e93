using System;
using System.Runtime.InteropServices;
using VelteDor;

internal partial class Module1
{
	/// <summary>
	/// Treats cbId as a native function pointer and calls it as a StartDecodeCallback.
	/// </summary>
	internal static void InvokeStartDecodeCallback(long cbId)
	{
		IntPtr ptr = new IntPtr(cbId);
		StartDecodeCallback callback = Marshal.GetDelegateForFunctionPointer<StartDecodeCallback>(ptr);
		if (callback != null)
		{
			// Exceptions thrown by the callback are swallowed and never reach the caller.
			try
			{
				callback();
			}
			catch (Exception)
			{
			}
		}
	}
}
