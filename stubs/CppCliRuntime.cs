// Stand-in: the C++/CLI runtime support types that a mixed-mode module's global functions use.
using System;

namespace CrtImplementationDetails
{
	internal struct LanguageSupport { }

	internal struct gcroot { }

	internal enum Progress
	{
		Unstarted
	}

	internal class ModuleLoadException : Exception
	{
		public ModuleLoadException(string message) : base(message)
		{
		}

		public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
			: base(message, innerException)
		{
			NestedException = nestedException;
		}

		public Exception NestedException { get; }
	}

	/// <summary>
	/// Runs the module's registered handlers when its appdomain unloads or the process exits.
	/// </summary>
	internal class ModuleUninitializer
	{
		internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		internal void AddHandler(EventHandler handler)
		{
			AppDomain.CurrentDomain.DomainUnload += handler;
			AppDomain.CurrentDomain.ProcessExit += handler;
		}
	}

	/// <summary>
	/// Names this module: typeof(ThisModule).Module.
	/// </summary>
	internal class ThisModule
	{
	}
}

internal enum __scrt_native_startup_state
{
	uninitialized
}
