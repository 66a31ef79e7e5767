using System;

namespace LORRETOR.Logging
{
	/// <summary>
	/// Static helper class for getting logger.
	/// </summary>
	public class Logger
	{
		private static LoggerRepository loggerRepository;

		/// <summary>
		/// Initializes the class.
		/// </summary>
		static Logger()
		{
			// This builds the default logger "LORRETOR" once, on first use of this class.
			// Configuration errors yield the built-in logger instead of failing type
			// initialization.
			loggerRepository = new LoggerRepository();
		}

		/// <summary>
		/// Gets default logger with configuration.
		/// </summary>
		public static ILogger GetLogger()
		{
			return loggerRepository.DefaultLogger;
		}

		/// <summary>
		/// Create a logger with a given type.
		/// </summary>
		public static ILogger GetLogger(Type aType)
		{
			// aType must not be null. A type and its full name map to the same cached logger.
			return GetLogger(aType.FullName);
		}

		/// <summary>
		/// Create a logger with a given name.
		/// </summary>
		public static ILogger GetLogger(string aName)
		{
			return loggerRepository.GetLogger(aName);
		}
	}
}
