/*
 * Appends trace lines to a file when a per-user registry setting turns tracing on, reading the
 * switch and the file path once in the static constructor. Failures while reading the settings or
 * writing a line are swallowed. A bad setting leaves logging off, and a failed write loses only
 * that line.
 */
using System;
using System.IO;

namespace LORRETOR.Taskbar.Palette
{
	using Microsoft.Win32;

	class Log
	{
		private static string ROOT_KEY_NAME = @"Software\Elreno Systems\MediaCenter";
		private static string TASKBAR_TRACE_FILENAME_KEY_NAME = "Taskbar.TraceFilename";
		private static string TASKBAR_TRACE_ENABLED_KEY_NAME = "Taskbar.TraceEnabled";

		private static bool		enabled;
		private static string	filename;

		static Log()
		{
			try
			{
				// A missing key, a non-string value or text other than True/False throws, and a
				// null value converts to false; either way enabled stays false and Write returns
				// at once.
				enabled = Convert.ToBoolean(GetTaskbarTraceEnabledKey());
				filename = GetTaskbarTraceFilenameKey();
			}
			catch (Exception)
			{
				// nothing has been initialized, hence no logging
			}
		}
		
		public static void Write(string info)
		{
			if (!enabled)
			{
				return;
			}

			try
			{
				// The file is opened and closed for each line, so every line is on disk when Write
				// returns.
				using (StreamWriter streamWriter = File.AppendText(filename))
				{
					streamWriter.WriteLine(info);
				}
			}
			catch (Exception)
			{
			}
		}

		public static void Write(int header, string info)
		{
			// Example: header 3 and "start" give "(3) start".
			Write("(" + header + ") " + info);
		}

		static private string GetTaskbarTraceEnabledKey()
		{
			RegistryKey rootKey = Registry.CurrentUser.OpenSubKey(ROOT_KEY_NAME);

			return (string)rootKey.GetValue(TASKBAR_TRACE_ENABLED_KEY_NAME);
		}

		static private string GetTaskbarTraceFilenameKey()
		{
			RegistryKey rootKey = Registry.CurrentUser.OpenSubKey(ROOT_KEY_NAME);

			return (string)rootKey.GetValue(TASKBAR_TRACE_FILENAME_KEY_NAME);
		}
	}
}
