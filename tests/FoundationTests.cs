using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BraviVia.Misc.IO;
using BraviVia.QUASL;
using BraviVia.Translation;
using LORRETOR.Logging;
using Xunit;

[assembly: CallOnLoad("MediaCenter.Tests.FoundationTests", "OnTestAssemblyLoaded")]

namespace MediaCenter.Tests
{
	public class FoundationTests
	{
		static int loadCalls;
		static void OnTestAssemblyLoaded() { loadCalls++; }

		[Fact]
		public void LanguageSwitchRetranslatesControls()
		{
			string dir = TestFiles.NewFolder();
			File.WriteAllText(Path.Combine(dir, "app_en.xml"), "<stringtable language=\"en\"><string id=\"ok.Text\">OK</string><string id=\"blank.Text\" /></stringtable>");
			File.WriteAllText(Path.Combine(dir, "app_de.xml"), "<stringtable language=\"de\"><string id=\"ok.Text\">Weiter</string></stringtable>");
			LanguageManager lm = LanguageManager.GetInstance();
			lm.Clear(); // the one instance: tables and settings other tests gave it go
			lm.ForceEmptyString = false;
			lm.BasePath = dir;
			Assert.True(lm.LoadResource("app", new CultureInfo("en-US")));
			Button ok = new Button();
			ok.Name = "ok";
			Panel panel = new Panel();
			panel.Controls.Add(ok);
			lm.SetControlText(panel);
			Assert.Equal("OK", ok.Text);
			Assert.Equal("", lm.GetString("blank.Text")); // an empty string, as the writer writes it

			Assert.True(lm.ChangeLanguage(new CultureInfo("de")));
			lm.SetControlText(panel);
			Assert.Equal("Weiter", ok.Text);
			Assert.Null(lm.GetString("missing.Text"));
			Assert.False(lm.ChangeLanguage(new CultureInfo("fr")));
		}

		[Fact]
		public void IntegersRoundTripLittleEndianThroughStreams()
		{
			MemoryStream ms = new MemoryStream();
			ByteArrayConverter.WriteInt32(ms, 0x01020304);
			ByteArrayConverter.WriteInt64(ms, -2);
			Assert.Equal(new byte[] { 4, 3, 2, 1 }, ms.ToArray().Take(4));
			ms.Position = 0;
			Assert.Equal(0x01020304, ByteArrayConverter.ReadInt32(ms));
			Assert.Equal(-2L, ByteArrayConverter.ReadInt64(ms));
			Assert.Throws<EndOfStreamException>(() => ByteArrayConverter.ReadInt32(ms)); // at the end: no value, not the last one again
		}

		[Fact]
		public void CallOnLoadRunsTheNamedMethodOfALoadedAssembly()
		{
			CallOnLoadAttribute.Enable(true);
			CallOnLoadAttribute.Disable();
			Assert.Equal(1, loadCalls);
		}

		[Fact]
		public void LoggerNamedInConfigWritesThroughPTrace()
		{
			// A domain of its own reads the configuration file fresh, whatever other tests did to this one's.
			AppDomainSetup setup = new AppDomainSetup();
			setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
			setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			AppDomain domain = AppDomain.CreateDomain("logging", null, setup);
			try
			{
				domain.DoCallBack(LogThroughConfiguredLogger);
				Assert.Equal("LORRETOR.Logging.Quasl.QuaslLogger", domain.GetData("logger"));
				string output = (string)domain.GetData("output");
				Assert.Contains("Error", output);
				Assert.Contains("disk 2 full", output);
				Assert.Contains("WARNING", output);
				Assert.DoesNotContain("not shown", output);
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}

		static void LogThroughConfiguredLogger()
		{
			ILogger logger = Logger.GetLogger("Tests");
			StringWriter text = new StringWriter();
			Trace.Listeners.Add(new TextWriterTraceListener(text));
			PTrace.Level = TraceLevel.Warning;
			logger.Error("disk {0} full", 2);
			logger.Debug("not shown");
			using (new PTraceIndent())
				logger.Warn("inner");
			Trace.Flush();
			AppDomain.CurrentDomain.SetData("logger", logger.GetType().FullName);
			AppDomain.CurrentDomain.SetData("output", text.ToString());
		}
	}

	static class TestFiles
	{
		/// <summary>
		/// Runs a test's body in an application domain of its own, so that the programs' singletons it starts
		/// (plug-in manager, settings and their cache, stores, the media server's context, plug-ins' threads)
		/// are its own and go with it.
		/// </summary>
		public static void InOwnDomain(CrossAppDomainDelegate body)
		{
			AppDomainSetup setup = new AppDomainSetup();
			setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
			setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			AppDomain domain = AppDomain.CreateDomain("test", null, setup);
			try
			{
				domain.DoCallBack(new Told(body).Run);
			}
			finally
			{
				domain.DoCallBack(SaveRegistry);
				AppDomain.Unload(domain);
			}
		}

		/// <summary>What the body threw, told as text: most exceptions (xunit's among them) can't cross the domain's border.</summary>
		[Serializable]
		class Told
		{
			CrossAppDomainDelegate body;

			public Told(CrossAppDomainDelegate body)
			{
				this.body = body;
			}

			public void Run()
			{
				try
				{
					body();
				}
				catch (Exception e)
				{
					throw new Exception(e.ToString());
				}
			}
		}

		/// <summary>
		/// Mono saves a changed registry key a few seconds later, from a timer or the key's finalizer: saved now, no save
		/// runs while the domain unloads (one cut off there kept its file open, and every later read of the key failed).
		/// </summary>
		static void SaveRegistry()
		{
			Type handler = typeof(Microsoft.Win32.RegistryKey).Assembly.GetType("Microsoft.Win32.KeyHandler");
			System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
			lock (handler)
				foreach (object key in new System.Collections.ArrayList(((System.Collections.Hashtable)handler.GetField("dir_to_handler", all).GetValue(null)).Values))
					handler.GetMethod("Flush", all).Invoke(key, null);
		}

		public static string NewFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "mctests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
