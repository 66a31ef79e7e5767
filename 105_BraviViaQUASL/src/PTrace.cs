/*
 * A static tracing facade filters messages by a TraceSwitch level and writes them through
 * System.Diagnostics.Trace, prefixing each line with optional time, level, caller type and method,
 * thread and indentation. Its display settings are read once in the static constructor from a
 * configuration section, which PTraceSectionHandler wraps as a PTraceSection. PTraceModule tags
 * messages with a bracketed name and forwards them to PTrace. PTraceIndent and PTraceBlock change
 * the shared indent for the span of a using block, so their Indent and Unindent calls must pair.
 * PWatch reports the time elapsed since it was created and since its previous report.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using System.Xml;
using System.Configuration;

namespace BraviVia.QUASL
{
	public sealed class PTrace 
	{		
		// globals
		static TraceSwitch m_Switch = new TraceSwitch("PTrace", "PTrace Switch");
		/// <summary>
		/// Indent width in spaces, shared by every caller and thread; each Indent adds
		/// Trace.IndentSize to it.
		/// </summary>
		static int m_IndentSize = 0;
		static bool m_ShowCaller = true;
		static bool m_ShowMethod = true;
		static bool m_ShowThread = false;
		static bool m_ShowLevel = true;
		static bool m_ShowTime = true;

		/// <summary>
		/// Overrides the default TraceSwitch level.
		/// If no switch is configured, the default level will
		/// be set to TraceLevel.Off.
		/// </summary>
		public static TraceLevel Level
		{			
			get { return m_Switch.Level; }
			set { m_Switch.Level = value; }
		}

		/// <summary>
		/// displays caller of PTrace.
		/// </summary>
		public static bool ShowCaller
		{			
			get { return m_ShowCaller; }
			set { m_ShowCaller = value; }
		}

		/// <summary>
		/// displays caller's method.
		/// </summary>
		public static bool ShowMethod
		{			
			get { return m_ShowMethod; }
			set { m_ShowMethod = value; }
		}

		/// <summary>
		/// displays caller's thread.
		/// </summary>
		public static bool ShowThread
		{
			get { return m_ShowThread; }
			set { m_ShowThread = value; }
		}

		/// <summary>
		/// displays trace level.
		/// </summary>
		public static bool ShowLevel
		{
			get { return m_ShowLevel; }
			set { m_ShowLevel = value; }
		}

		/// <summary>
		/// displays time of trace.
		/// </summary>
		public static bool ShowTime
		{
			get { return m_ShowTime; }
			set { m_ShowTime = value; }
		}

		[Conditional("TRACE")]
		public static void DERR(string str)
		{
			WriteLine(str, TraceLevel.Error);
		}
		[Conditional("TRACE")]
		public static void DW(string str)
		{
			WriteLine(str, TraceLevel.Warning);
		}
		[Conditional("TRACE")]
		public static void D1(string str)
		{
			WriteLine(str, TraceLevel.Info);
		}
		[Conditional("TRACE")]
		public static void D2(string str)
		{
			WriteLine(str, TraceLevel.Verbose);
		}
		[Conditional("TRACE")]
		public static void D1(PTraceModule module, string str)
		{
			WriteLine(module.Format(str), TraceLevel.Info);
		}
		[Conditional("TRACE")]
		public static void D2(PTraceModule module, string str)
		{
			WriteLine(module.Format(str), TraceLevel.Verbose);
		}
		[Conditional("TRACE")]
		public static void D2(string module, string str)
		{
			D2(new PTraceModule(module), str);
		}
		[Conditional("TRACE")]
		public static void DW(PTraceModule module, string str)
		{
			WriteLine(module.Format(str), TraceLevel.Warning);
		}
		[Conditional("TRACE")]
		public static void DERR(PTraceModule module, string str)
		{
			WriteLine(module.Format(str), TraceLevel.Error);
		}
		[Conditional("TRACE")]
		public static void DERR(string module, string str)
		{
			DERR(new PTraceModule(module), str);
		}
		/// <summary>
		/// An exception is traced with its full text, stack trace included.
		/// </summary>
		[Conditional("TRACE")]
		public static void DERR(PTraceModule module, Exception e)
		{
			DERR(module, e.ToString());
		}
		[Conditional("TRACE")]
		public static void DERR(string module, Exception e)
		{
			DERR(new PTraceModule(module), e);
		}
		[Conditional("TRACE")]
		public static void DERR(Exception e)
		{
			DERR(e.ToString());
		}
		[Conditional("TRACE")]
		public static void DERR(string module, object[] args)
		{
			DERR(new PTraceModule(module), string.Concat(args));
		}
		[Conditional("TRACE")]
		public static void DERR(string module, string str, Exception e)
		{
			DERR(new PTraceModule(module), str + " " + e.ToString());
		}
		[Conditional("TRACE")]
		public static void WriteLine(string message, TraceLevel level)
		{
			// Warnings are written whatever the switch says, even when it is Off; other levels
			// pass only when the switch is at or above them. For example, a switch at Info writes
			// Error and Info but not Verbose.
			if(m_Switch.Level >= level ||
			   level == TraceLevel.Warning)
			{
				string strLevel = level.ToString();
				if(level == TraceLevel.Warning)
				{
					// The warning label is upper-cased, so it reads WARNING while the others stay
					// as Error, Info or Verbose.
					strLevel = strLevel.ToUpper();
				}
				__WriteLine(message, strLevel);
			}
		}
		[Conditional("TRACE")]
		public static void WriteLine(PTraceModule module, string message, TraceLevel level)
		{
			WriteLine(module.Format(message), level);
		}
		[Conditional("TRACE")]
		public static void WriteLine(string message)
		{
			WriteLine(message, TraceLevel.Info);
		}
		[Conditional("TRACE")]
		public static void Flush()
		{
			Trace.Flush();
		}
		/// <summary>
		/// indents subsequent WriteLine calls.
		/// </summary>
		[Conditional("TRACE")]
		public static void Indent()
		{
			// Trace.IndentSize is used only as the step size; Trace's own indent level is left
			// alone, and the padding is added in __WriteLine instead.
			m_IndentSize += Trace.IndentSize;
		}
		/// <summary>
		/// unindents subsequent WriteLine calls.
		/// </summary>
		[Conditional("TRACE")]
		public static void Unindent()
		{
			// The guard keeps the width from going negative after an unmatched Unindent, since a
			// negative PadRight width would throw.
			if(m_IndentSize >= Trace.IndentSize)
				m_IndentSize -= Trace.IndentSize;
		}
		[Conditional("TRACE")]
		public static void DumpAssemblies()
		{
			Assembly[] rgAssembly = AppDomain.CurrentDomain.GetAssemblies();
			foreach(Assembly assembly in rgAssembly)
			{
				WriteLine(assembly.FullName, TraceLevel.Verbose);
			}
		}
		[Conditional("TRACE")]
		public static void DumpCallStack()
		{
			StackTrace stackTrace = new StackTrace();
			// Starting at 1 skips the frame of DumpCallStack itself.
			for(int i=1; i<stackTrace.FrameCount; i++)
			{
				StackFrame frame = stackTrace.GetFrame(i);
				WriteLine(frame.GetMethod().ToString(), TraceLevel.Verbose);
			}
		}
		[Conditional("TRACE")]
		static void __WriteLine(string message, string level)
		{
			string str = string.Empty;

			if(ShowTime)
			{
				DateTime now = DateTime.Now;
				// Milliseconds are not zero-padded, so 7 ms shows as ".7" after the long time
				// string.
				string strTime = string.Format("{0}.{1}",
								      now.ToLongTimeString(),
								      now.Millisecond);
				str += strTime.PadRight(15);
			}

			if(ShowLevel)
				str += level.PadRight(10);

			if(ShowCaller || ShowMethod)
			{
				// The namespace is compared rather than the class, so frames of every type in this
				// namespace (PTraceModule, PTraceBlock, PWatch) are skipped. The first frame
				// outside it is reported as the caller, and if none is found nothing is added.
				string strAssembly = typeof(PTrace).Namespace;            
				StackTrace trace = new StackTrace();
				for(int i=0; i<trace.FrameCount; i++)
				{
					StackFrame frame = trace.GetFrame(i);
					Type type = frame.GetMethod().DeclaringType;
					if(type.Namespace != strAssembly)
					{
						if(ShowCaller)
							str += __PadString(type.Name, 25);
						if(ShowMethod)
						{
							str += __PadString(frame.GetMethod().Name, 25);
						}
						break;
					}
				}
			}
			
			if(ShowThread && Thread.CurrentThread != null)
			{
				string threadName = Thread.CurrentThread.Name;
				if (threadName == null)
					threadName = "<no name>";
				// The thread id is right-aligned in four columns, as in "[  12] Worker".
				threadName = string.Format("[{0,4}] {1}", 
				    AppDomain.GetCurrentThreadId(), threadName);
				str += __PadString(threadName, 25);
			}

			string strIndent = string.Empty;
			str += strIndent.PadRight(m_IndentSize, ' ');

			str += message;
			Trace.WriteLine(str);
		}

		static string __PadString(string str, int len)
		{
			if(str.Length >= len)
			{
				// Names of the full width or longer are cut to len minus 3 characters plus "...".
				// With len 25, a 30-character name becomes its first 22 characters and "...", so
				// the columns stay aligned.
				str = str.Substring(0, len-3)+"...";
			}
			return str.PadRight(len);
		}
		
		static PTrace()
		{
			try
			{
				// When no config file sits beside the entry assembly, the level is forced to
				// Verbose; otherwise the switch keeps its configured level. Any exception in this
				// block, such as an unparsable boolean, is swallowed, and settings applied before
				// it stay in effect.
				string strConfigFile = Assembly.GetEntryAssembly().Location + ".config";
				if(File.Exists(strConfigFile) == false)
					m_Switch.Level = TraceLevel.Verbose;

				// The named section must be registered with PTraceSectionHandler. Its PTrace child
				// element supplies the flags as attributes; ShowMethod is not read here.
				PTraceSection section = (PTraceSection)ConfigurationSettings.GetConfig("BraviVia.QUASL.PTrace");
				if(section != null)
				{
					string str;

					str = section.GetValue("PTrace", "ShowCaller");
					if(str != null)
						ShowCaller = bool.Parse(str);

					str = section.GetValue("PTrace", "ShowThread");
					if(str != null)
						ShowThread = bool.Parse(str);

					str = section.GetValue("PTrace", "ShowLevel");
					if(str != null)
						ShowLevel = bool.Parse(str);

					str = section.GetValue("PTrace", "ShowTime");
					if(str != null)
						ShowTime = bool.Parse(str);
				}
			}
			catch(Exception)
			{
			}
		}
	}

	/// <summary>
	/// Names the part of the product a trace line comes from; each part keeps its modules in a
	/// PTraceConfig class.
	/// </summary>
	public class PTraceModule
	{
		string m_Name;

		public PTraceModule(string name)
		{
			m_Name = name;
		}

		public string Name
		{
			get { return m_Name; }
		}

		internal string Format(string str)
		{
			// For example, the name "Net" and the text "open" give "[Net] open".
			return string.Format("[{0}] {1}", m_Name, str);
		}

		[Conditional("TRACE")]
		public void D2(string str)
		{
			PTrace.D2(this, str);
		}

		[Conditional("TRACE")]
		public void DW(string str)
		{
			PTrace.DW(this, str);
		}

		[Conditional("TRACE")]
		public void DERR(string str)
		{
			PTrace.DERR(this, str);
		}

		[Conditional("TRACE")]
		public void DERR(Exception e)
		{
			PTrace.DERR(this, e);
		}
	}

	/// <summary>
	/// A failure reported through the trace.
	/// </summary>
	public class PFailure
	{
	}

	public class PTraceSection
	{
		private XmlNode m_Section;

		public PTraceSection(XmlNode section)
		{
			m_Section = section;
		}

		/// <summary>
		/// Returns the key attribute of the first child node named name. It returns null when there
		/// are no children, no child of that name, or no such attribute on the first match.
		/// </summary>
		public string GetValue(string name, string key)
		{
			if(m_Section.HasChildNodes == false)
				return null;

			XmlNodeList nodes = m_Section.ChildNodes;
			foreach(XmlNode node in nodes)
			{
				if(node.Name == name)
				{
					XmlNode attr = node.Attributes.GetNamedItem(key);
					if(attr == null)
						return null;
					return attr.Value;
				}
			}
			return null;
		}
	}

	public class PTraceSectionHandler : IConfigurationSectionHandler
	{
		public virtual object Create(object parent, object configContext, XmlNode section)
		{
			// The parent and context are ignored; each call wraps the raw section XML.
			return new PTraceSection(section);
		}
	}

	/// <summary>
	/// Intended for a using block: construction indents and Dispose unindents, so every extra
	/// Dispose removes one more step.
	/// </summary>
	public class PTraceIndent : IDisposable
	{
		public PTraceIndent()
		{
			PTrace.Indent();
		}

		public void Dispose()
		{
			PTrace.Unindent();
		}
	}

	public sealed class PTraceBlock : IDisposable
	{
		string m_Message;
		TraceLevel m_Level;

		public PTraceBlock(string message, TraceLevel level)
		{
			m_Message = message;
			m_Level = level;
			// The heading is written before indenting, so it stays at the outer level while lines
			// traced inside the block are indented beneath it.
			PTrace.WriteLine(m_Message, m_Level);
			PTrace.Indent();
		}
		// IDisposable interface
		public void Dispose()
		{
			PTrace.Unindent();
		}
	}

	/// <summary>
	/// Utility class for timing and evaluating code in terms of performance.
	/// </summary>
	public sealed class PWatch : IDisposable
	{
		string m_Name;
		/// <summary>
		/// Each instance gets its own switch named PWatch. Unless it is configured or a level is
		/// passed in, it stays Off and nothing is written.
		/// </summary>
		TraceSwitch m_Switch = new TraceSwitch("PWatch", "PWatch Switch");
		DateTime m_Time = DateTime.Now;
		DateTime m_Last = DateTime.Now;

		public PWatch(string name)
		{
			m_Name = name;
		}

		public PWatch(string name, TraceLevel level)
		{
			m_Name = name;
			Level = level;
		}

		/// <summary>
		/// Overrides the default TraceSwitch level.
		/// If no switch is configured, the default level will
		/// be set to TraceLevel.Off.
		/// </summary>
		public TraceLevel Level
		{			
			get { return m_Switch.Level; }
			set { m_Switch.Level = value; }
		}

		public void Dispose()
		{
			// Disposing writes a final elapsed report, so a using block times its own body.
			WriteLine();
		}

		[Conditional("TRACE")]
		public void WriteLine()
		{
			WriteLine(null);
		}

		[Conditional("TRACE")]
		public void WriteLine(string message)
		{
			string str = string.Empty;
			if(message != null && message != string.Empty)
				str = string.Format(" ({0})", message);

			DateTime now = DateTime.Now;
			TimeSpan span = now-m_Time;
			string strOut = string.Format("[{0}{1}] elapsed time = {2}", m_Name, str, span.ToString());
			// Once a report has been made, m_Last is later than m_Time, so later reports also give
			// the interval since the previous one.
			if(m_Last > m_Time)
			{
				span = now-m_Last;
				strOut += string.Format(" (last interval = {0})", span.ToString());
			}

			// Updated even when nothing is written, so the next interval always counts from this
			// call.
			m_Last = now;
			if(Level != TraceLevel.Off)
				PTrace.WriteLine(strOut, Level);
		}
	}
}
