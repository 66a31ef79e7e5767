/*
 * Tests the inter-process messaging end to end. The first test sends messages from one TCP Module
 * to another and checks their content, their order and delivery after the receiver restarts. The
 * second starts the service executable as a separate process and drives its start and stop through
 * IPCMessageManager filters. Both tests wait on ManualResetEvents set from receive callbacks, with
 * timeouts, so a lost message fails an assertion instead of hanging the run.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BraviVia.PMC.Base.IPC;
using Xunit;

namespace MediaCenter.Tests
{
	public class ServiceTests
	{
		[Fact]
		public void MessageTravelsThroughTheTcpRelay()
		{
			BraviVia.PMC.Base.IPC.TCP.Module sending = new BraviVia.PMC.Base.IPC.TCP.Module();
			BraviVia.PMC.Base.IPC.TCP.Module receiving = new BraviVia.PMC.Base.IPC.TCP.Module();
			// Only the sending module's relay is started, and the finally block stops it again
			// even when an assertion fails.
			sending.Relay.Start();
			try
			{
				ManualResetEvent arrived = new ManualResetEvent(false);
				IPCMessage received = null;
				// Synchronized because the MessageReceived handler may add to it on another thread
				// than the one polling Count below.
				ArrayList data = ArrayList.Synchronized(new ArrayList());
				receiving.Connector.MessageReceived += delegate(object sender, IPCMessage message) { received = message; data.Add(message.Data); arrived.Set(); };
				receiving.Connector.BeginReceive();
				Thread.Sleep(1500);
				sending.Connector.SendMessage(new IPCMessage("Test.Hello", "tcp"));
				Assert.True(arrived.WaitOne(10000));
				Assert.Equal("Test.Hello", received.Header);
				Assert.Equal("tcp", received.Data);

				// Two messages sent at once arrive whole, also one sent after the receiver restarted.
				sending.Connector.SendMessage(new IPCMessage("Test.Hello", "Grüße"));
				sending.Connector.SendMessage(new IPCMessage("Test.Hello", "again"));
				// Polls at most 100 rounds of 100 ms, about 10 seconds, until three payloads are
				// in; the final assertion reports anything missing.
				for (int i = 0; i < 100 && data.Count < 3; i++)
					Thread.Sleep(100);
				receiving.Connector.EndReceive();
				receiving.Connector.BeginReceive();
				Thread.Sleep(1500);
				sending.Connector.SendMessage(new IPCMessage("Test.Hello", "restarted"));
				for (int i = 0; i < 100 && data.Count < 4; i++)
					Thread.Sleep(100);
				// Compared element by element, so the messages must arrive in send order and the
				// non-ASCII payload must arrive unchanged.
				Assert.Equal(new object[] { "tcp", "Grüße", "again", "restarted" }, data.ToArray());
			}
			finally
			{
				receiving.Connector.EndReceive();
				sending.Relay.Stop();
			}
		}

		[Fact]
		public void ServiceStartsAndStopsOnItsMessage()
		{
			ManualResetEvent started = new ManualResetEvent(false);
			ManualResetEvent stopped = new ManualResetEvent(false);
			IPCMessageManager ipc = IPCMessageManager.Instance;
			// The filters are registered and receiving begins before the process starts, so its
			// PMCS.Started message cannot slip past.
			ipc.AddFilter(new IPCMessageFilter("PMCS.Started", delegate { started.Set(); }));
			ipc.AddFilter(new IPCMessageFilter("PMCS.Stopped", delegate { stopped.Set(); }));
			ipc.BeginReceive();

			string bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../bin"));
			ProcessStartInfo start = new ProcessStartInfo("mono", "PMC.Service.Main.exe -noui");
			start.WorkingDirectory = bin;
			start.UseShellExecute = false;
			Process service = Process.Start(start);
			try
			{
				Assert.True(started.WaitOne(60000));
				ipc.SendMessage("PMCS.Request.Stop");
				Assert.True(service.WaitForExit(30000));
				Assert.Equal(0, service.ExitCode);
				Assert.True(stopped.WaitOne(5000));
			}
			finally
			{
				// Kills the service only if it has not already exited, so a failed wait does not
				// leave it running.
				if (!service.HasExited)
					service.Kill();
			}
		}
	}
}
