/*
 * The program's own shell helpers (RENLAREL.Win32): ShellExecute opens a document with the program
 * the desktop associates with it (Process.Start with the shell, xdg-open under Mono).
 */
using System;
using System.Diagnostics;

namespace RENLAREL.Win32
{
	public static class Shell
	{
		public enum ShowCommands
		{
			SW_NORMAL = 1,
		}

		/// <summary>Runs the verb on the file; answers a value above 32 on success, as ShellExecute does.</summary>
		public static int ShellExecute(IntPtr hWnd, string strVerb, string strFile, string strParameters, string strDirectory, int nShowCmd)
		{
			try
			{
				ProcessStartInfo startInfo = new ProcessStartInfo(strFile);
				startInfo.UseShellExecute = true;
				if (strVerb != null && strVerb.Length > 0 && strVerb != "open") startInfo.Verb = strVerb;
				if (strParameters != null) startInfo.Arguments = strParameters;
				if (strDirectory != null) startInfo.WorkingDirectory = strDirectory;
				Process.Start(startInfo);
				return 33;
			}
			catch
			{
				return 2;
			}
		}
	}
}
