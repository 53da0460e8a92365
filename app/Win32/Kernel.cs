/*
 * The program's own Win32 kernel helpers (RENLAREL.Win32), on the managed runtime.
 */
using System;
using System.Threading;

namespace RENLAREL.Win32
{
	public static class Kernel
	{
		/// <summary>The calling thread's id, as User.PostThreadMessage takes it.</summary>
		public static int GetCurrentThreadId()
		{
			return Thread.CurrentThread.ManagedThreadId;
		}

		/// <summary>Milliseconds since the system started.</summary>
		public static int GetTickCount()
		{
			return Environment.TickCount;
		}
	}
}
