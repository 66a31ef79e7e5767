using System;
using System.Text;
using System.Globalization;
using System.Diagnostics;

namespace LORRETOR.Logging
{
	/// <summary>
	/// Default logger component implementation class for ILogger.
	/// This class is used when a logger component cannot found in given assembly.
	/// This class uses trace for message logging.
	/// </summary>
	internal class DefaultLogger : ILogger
	{
		private string name;

		/// <summary>
		/// Create a new logger instance.
		/// </summary>
		public DefaultLogger(string aName)
		{
			name = aName;
		}

		/// <summary>
		/// Gets a value indicating whether debug messages are logged.
		/// </summary>
		public bool DebugEnabled
		{
			get
			{
				// Every Debug call is written, because this logger applies no level filter.
				return true;
			}
		}

		/// <summary>
		/// Log a debug message.
		/// </summary>
		public void Debug(string aMessage)
		{
			WriteLine(aMessage, TraceLevel.Verbose);
		}

		/// <summary>
		/// Log a debug message and exception.
		/// </summary>
		public void Debug(string aMessage, Exception anException)
		{
			// anException must not be null, since ToString is called on it directly. The message
			// and the exception text are joined by a single space.
			WriteLine(string.Format("{0} {1}", aMessage, anException.ToString()), TraceLevel.Verbose);
		}

		/// <summary>
		/// Log a debug message.
		/// </summary>
		public void Debug(string aFormat, params object[] anArgs)
		{
			// Arguments are formatted with the invariant culture, so numbers read the same on
			// every machine. A placeholder with no matching argument throws FormatException.
			WriteLine(string.Format(CultureInfo.InvariantCulture, aFormat, anArgs), TraceLevel.Verbose);
		}

		/// <summary>
		/// Log a infomation message.
		/// </summary>
		public void Info(string aMessage)
		{
			WriteLine(aMessage, TraceLevel.Info);
		}

		/// <summary>
		/// Log a infomation message and exception.
		/// </summary>
		public void Info(string aMessage, Exception anException)
		{
			WriteLine(string.Format("{0} {1}", aMessage, anException.ToString()), TraceLevel.Info);
		}

		/// <summary>
		/// Log a infomation message.
		/// </summary>
		/// <param name="aFormat">message to log</param>
		public void Info(string aFormat, params object[] anArgs)
		{
			WriteLine(string.Format(CultureInfo.InvariantCulture, aFormat, anArgs), TraceLevel.Info);
		}

		/// <summary>
		/// Log a warn message.
		/// </summary>
		public void Warn(string aMessage)
		{
			WriteLine(aMessage, TraceLevel.Warning);
		}

		/// <summary>
		/// Log a warn message and exception.
		/// </summary>
		public void Warn(string aMessage, Exception anException)
		{
			WriteLine(string.Format("{0} {1}", aMessage, anException.ToString()), TraceLevel.Warning);
		}

		/// <summary>
		/// Log a warn message.
		/// </summary>
		public void Warn(string aFormat, params object[] anArgs)
		{
			WriteLine(string.Format(CultureInfo.InvariantCulture, aFormat, anArgs), TraceLevel.Warning);
		}

		/// <summary>
		/// Log a error message.
		/// </summary>
		public void Error(string aMessage)
		{
			WriteLine(aMessage, TraceLevel.Error);
		}

		/// <summary>
		/// Log a error message and exception.
		/// </summary>
		public void Error(string aMessage, Exception anException)
		{
			WriteLine(string.Format("{0} {1}", aMessage, anException.ToString()), TraceLevel.Error);
		}

		/// <summary>
		/// Log a error message.
		/// </summary>
		public void Error(string aFormat, params object[] anArgs)
		{
			WriteLine(string.Format(CultureInfo.InvariantCulture, aFormat, anArgs), TraceLevel.Error);
		}

		/// <summary>
		/// Write a message with given level to trace.
		/// </summary>
		private void WriteLine(string aMessage, TraceLevel aLevel)
		{
			// The tag is the enum member name, so Debug calls appear as "Verbose".
			string level = aLevel.ToString();
			StringBuilder message = new StringBuilder();
			// Each line has fixed columns: the local time padded to 15 characters and the level to
			// 10, then two spaces before the name and two before the message. For example,
			// "14:03:07.125" is 12 characters and gets 3 spaces, and "Warning" is 7 and also gets
			// 3.
			message.Append(DateTime.Now.ToString("HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo).PadRight(15));
			message.Append(level.PadRight(10));
			message.Append("  ");
			message.Append(name);
			message.Append("  ");
			message.Append(aMessage);
			// Output goes to the configured trace listeners. The call is compiled only when TRACE
			// is defined for this assembly.
			Trace.WriteLine(message.ToString());
		}
	}
}
