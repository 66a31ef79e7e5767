using System;
using System.IO;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// A plain text log: each call adds one line to the file named. A file that cannot be
	/// written is skipped, as the log only traces.
	/// </summary>
	public class Log
	{
		public static void WriteLine(string fileName, string text)
		{
			WriteLine(fileName, text, true);
		}

		/// <summary>
		/// With append false the file is begun anew with this line.
		/// </summary>
		public static void WriteLine(string fileName, string text, bool append)
		{
			try
			{
				using (StreamWriter writer = new StreamWriter(fileName, append))
				{
					writer.WriteLine(DateTime.Now.ToString() + " " + text);
				}
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}
	}
}
