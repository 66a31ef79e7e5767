/*
 * Builds loggers from the "LORRETOR.Logging" configuration section by loading the configured
 * assembly and class, keeping one logger per name. CreateLogger falls back to DefaultLogger when
 * configuration, loading or construction fails, and GetLogger caches each result.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Globalization;

namespace LORRETOR.Logging
{
	/// <summary>
	/// Logger registry class. 
	/// </summary>
	internal class LoggerRepository
	{
		private const string LOGGER_SECTION_NAME = "LORRETOR.Logging";
		private const string DEFAULT_LOGGER_NAME = "LORRETOR";

		private ILogger defaultLogger;
		private Hashtable loggerTable;

		/// <summary>
		/// Create the logger repository.
		/// </summary>
		public LoggerRepository()
		{
			loggerTable = new Hashtable();
			defaultLogger = CreateLogger(DEFAULT_LOGGER_NAME);
		}

		/// <summary>
		/// Gets the default logger.
		/// </summary>
		public ILogger DefaultLogger
		{
			get
			{
				return defaultLogger;
			}
		}

		/// <summary>
		/// Gets a logger with a given name.
		/// </summary>
		public ILogger GetLogger(string aName)
		{
			// Null or empty names share the default logger and are never cached.
			if ((aName == null) || (aName == string.Empty))
			{
				return defaultLogger;
			}

			// The Hashtable indexer yields null for an unknown name, which leads to creation.
			ILogger logger = (ILogger)loggerTable[aName];

			if (logger == null)
			{
				logger = CreateLogger(aName);
				loggerTable.Add(aName, logger);
			}

			return logger;
		}

		/// <summary>
		/// Create a logger object.
		/// </summary>
		private ILogger CreateLogger(string aName)
		{
			try
			{
				LoggerSection loggerSection = (LoggerSection) ConfigurationSettings.GetConfig(LOGGER_SECTION_NAME);
				if (loggerSection == null)
				{
					throw new ApplicationException("Cannot find configuration section '" +
						LOGGER_SECTION_NAME + "' in configuration file.");
				}

				string exeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				// The assembly file is resolved against the folder holding this library, not the
				// working directory.
				string assemblyPath = Path.Combine(exeFolder, loggerSection.Assembly);
				Assembly loggerAssembly = Assembly.LoadFrom(assemblyPath);
			
				// The configured class needs a constructor taking the logger name as its one
				// argument.
				ILogger logger = loggerAssembly.CreateInstance(loggerSection.Name, false,
					BindingFlags.CreateInstance,
					null, new object[] { aName }, CultureInfo.InvariantCulture, null) as ILogger;

				// A created object that is not ILogger is null here and also ends in the fallback.
				if (logger != null)
				{
					return logger;
				}
			}
			catch(Exception e)
			{
				// Failures are traced instead of thrown, so callers still get a logger.
				Trace.WriteLine("Error occured when logger is created: " + e.Message);
			}

			return new DefaultLogger(aName);
		}
	}
}
