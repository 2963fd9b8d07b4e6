/*
 * Initialize, the instance constructor and the static constructor all have empty bodies, so
 * calling Initialize does nothing beyond triggering type initialization.
 */
using System.Management;
using System.Management.Instrumentation;
using System.Runtime.CompilerServices;

namespace RuntimeSupport
{
	internal class RuntimeInitializer
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RuntimeInitializer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static RuntimeInitializer()
		{
		}

		private static bool initialized;
	}
}
