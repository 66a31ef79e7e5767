/*
 * Adapts the ILogger interface onto the PTrace tracing API. Each severity has three overloads that
 * build one message string and hand it to PTrace.WriteLine with a matching TraceLevel: Debug uses
 * Verbose, Info uses Info, Warn uses Warning and Error uses Error.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using BraviVia.QUASL;

namespace LORRETOR.Logging.Quasl
{
    public class QuaslLogger : ILogger
    {
        private string name;

        public QuaslLogger(string aName)
        {
            this.name = aName;
        }

        public bool DebugEnabled
        {
            get
            {
                // This is an exact equality test, not a range check, so any PTrace level other
                // than Verbose reports false.
                return PTrace.Level == TraceLevel.Verbose;
            }
        }

        public void Debug(string aMessage)
        {
            PTrace.WriteLine(aMessage, TraceLevel.Verbose);
        }

        /// <summary>
        /// Joins the message and the exception's ToString (type, message and stack trace) with one
        /// space, using the current culture. anException must not be null, or the ToString call
        /// throws NullReferenceException.
        /// </summary>
        public void Debug(string aMessage, Exception anException)
        {
            PTrace.WriteLine(string.Format("{0} {1}", aMessage, anException.ToString()), TraceLevel.Verbose);
        }

        /// <summary>
        /// Formats with the invariant culture, so {0:N1} of 1234.5 gives 1,234.5 on every machine.
        /// A malformed format, or an index beyond anArgs, throws FormatException before anything is
        /// written.
        /// </summary>
        public void Debug(string aFormat, params object[] anArgs)
        {
            PTrace.WriteLine(string.Format(CultureInfo.InvariantCulture, aFormat, anArgs), TraceLevel.Verbose);
        }

        public void Info(string aMessage)
        {
            PTrace.WriteLine(aMessage, TraceLevel.Info);
        }

        public void Info(string aMessage, Exception anException)
        {
            PTrace.WriteLine(string.Format("{0} {1}", aMessage, anException.ToString()), TraceLevel.Info);
        }

        public void Info(string aFormat, params object[] anArgs)
        {
            PTrace.WriteLine(string.Format(CultureInfo.InvariantCulture, aFormat, anArgs), TraceLevel.Info);
        }

        public void Warn(string aMessage)
        {
            PTrace.WriteLine(aMessage, TraceLevel.Warning);
        }

        public void Warn(string aMessage, Exception anException)
        {
            PTrace.WriteLine(string.Format("{0} {1}", aMessage, anException.ToString()), TraceLevel.Warning);
        }

        public void Warn(string aFormat, params object[] anArgs)
        {
            PTrace.WriteLine(string.Format(CultureInfo.InvariantCulture, aFormat, anArgs), TraceLevel.Warning);
        }

        /// <summary>
        /// The Error overloads repeat the Debug shapes and differ only in passing TraceLevel.Error.
        /// </summary>
        public void Error(string aMessage)
        {
            PTrace.WriteLine(aMessage, TraceLevel.Error);
        }

        public void Error(string aMessage, Exception anException)
        {
            PTrace.WriteLine(string.Format("{0} {1}", aMessage, anException.ToString()), TraceLevel.Error);
        }

        public void Error(string aFormat, params object[] anArgs)
        {
            PTrace.WriteLine(string.Format(CultureInfo.InvariantCulture, aFormat, anArgs), TraceLevel.Error);
        }
    }
}
