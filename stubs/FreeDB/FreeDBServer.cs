// Stands in for a FreeDB/CDDB server: the http form of the CDDB protocol (cddb.cgi?cmd=...&hello=...
// &proto=...) on a loopback port, answering "cddb query" and "cddb read" from a folder laid out as a
// FreeDB database: one folder per category holding one xmcd file per disc, named by its disc ID.
// It answers a request for any host or path, so it serves both as the site itself and as the web
// proxy that the program's settings name (then the program's site address stays as it is).
// Start: FreeDB.exe <database folder> <port> (port 0: any free one, printed).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace FreeDB
{
	public class FreeDBServer
	{
		private string _database;
		private TcpListener _listener;

		public FreeDBServer(string database, int port)
		{
			_database = database;
			_listener = new TcpListener(IPAddress.Loopback, port);
		}

		public int Port
		{
			get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
		}

		public static void Main(string[] args)
		{
			FreeDBServer server = new FreeDBServer(args[0], int.Parse(args[1]));
			server.Start();
			Console.WriteLine("FreeDB stand-in on 127.0.0.1:" + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start()
		{
			_listener.Start();
			Thread thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			_listener.Stop();
		}

		private void Serve()
		{
			try
			{
				while (true)
				{
					using (TcpClient client = _listener.AcceptTcpClient())
					{
						Answer(client.GetStream());
					}
				}
			}
			catch (SocketException)
			{
				// Stop closed the listener.
			}
		}

		/// <summary>
		/// Reads "GET target HTTP/1.x" and its header lines, and answers the cmd of the target's
		/// query in plain UTF-8 text.
		/// </summary>
		private void Answer(NetworkStream stream)
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			string line;
			while (!string.IsNullOrEmpty(line = reader.ReadLine()))
			{
			}
			string target = request.Length > 1 ? request[1] : "";
			int query = target.IndexOf('?');
			string command = HttpUtility.ParseQueryString(query < 0 ? "" : target.Substring(query + 1))["cmd"];
			byte[] body = Encoding.UTF8.GetBytes(Run((command ?? "").Trim().Split(' ')));
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/plain; charset=UTF-8\r\nContent-Length: "
				+ body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(body, 0, body.Length);
		}

		/// <summary>
		/// cddb query discid ntrks offsets... nsecs: the entries of that disc ID in all categories
		/// (200: one, 210: a list ending in "."; 202: none). cddb read category discid: 210 and the
		/// entry ending in ".", or 401.
		/// </summary>
		private string Run(string[] words)
		{
			if (words.Length > 2 && words[0] == "cddb" && words[1] == "query")
			{
				StringBuilder matches = new StringBuilder();
				int count = 0;
				foreach (string category in Directory.GetDirectories(_database))
				{
					string entry = Path.Combine(category, words[2]);
					if (File.Exists(entry))
					{
						matches.Append(Path.GetFileName(category) + " " + words[2] + " " + Title(entry) + "\r\n");
						count++;
					}
				}
				if (count == 0)
				{
					return "202 No match for disc ID " + words[2] + ".\r\n";
				}
				if (count == 1)
				{
					return "200 " + matches;
				}
				return "210 Found exact matches, list follows (until terminating `.')\r\n" + matches + ".\r\n";
			}
			if (words.Length > 3 && words[0] == "cddb" && words[1] == "read")
			{
				string entry = Path.Combine(Path.Combine(_database, words[2]), words[3]);
				if (!File.Exists(entry))
				{
					return "401 " + words[2] + " " + words[3] + " No such CD entry in database.\r\n";
				}
				return "210 " + words[2] + " " + words[3] + " CD database entry follows (until terminating `.')\r\n"
					+ File.ReadAllText(entry, Encoding.UTF8).TrimEnd() + "\r\n.\r\n";
			}
			return "500 Unrecognized command.\r\n";
		}

		private static string Title(string entry)
		{
			string title = "";
			foreach (string line in File.ReadAllLines(entry, Encoding.UTF8))
			{
				if (line.StartsWith("DTITLE="))
				{
					title += line.Substring(7);
				}
			}
			return title;
		}
	}
}
