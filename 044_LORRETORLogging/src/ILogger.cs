using System;

namespace LORRETOR.Logging
{
	/// <summary>
	/// Logger component interface.
	/// </summary>
	public interface ILogger
	{
		/// <summary>
		/// Gets a value indicating whether debug messages are logged.
		/// </summary>
		bool DebugEnabled { get; }

		/// <summary>
		/// Log a debug message.
		/// </summary>
		void Debug(string aMessage);

		/// <summary>
		/// Log a debug message and exception.
		/// </summary>
		void Debug(string aMessage, Exception anException);

		/// <summary>
		/// Log a debug message.
		/// </summary>
		void Debug(string aFormat, params object[] anArgs);

		/// <summary>
		/// Log a infomation message.
		/// </summary>
		void Info(string aMessage);

		/// <summary>
		/// Log a infomation message and exception.
		/// </summary>
		void Info(string aMessage, Exception anException);

		/// <summary>
		/// Log a infomation message.
		/// </summary>
		void Info(string aFormat, params object[] anArgs);

		/// <summary>
		/// Log a warn message.
		/// </summary>
		void Warn(string aMessage);

		/// <summary>
		/// Log a warn message and exception.
		/// </summary>
		void Warn(string aMessage, Exception anException);

		/// <summary>
		/// Log a warn message.
		/// </summary>
		void Warn(string aFormat, params object[] anArgs);

		/// <summary>
		/// Log a error message.
		/// </summary>
		void Error(string aMessage);

		/// <summary>
		/// Log a error message and exception.
		/// </summary>
		void Error(string aMessage, Exception anException);

		/// <summary>
		/// Log a error message.
		/// </summary>
		void Error(string aFormat, params object[] anArgs);
	}
}
