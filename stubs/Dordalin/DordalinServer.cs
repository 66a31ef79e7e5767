// Stand-in for the Dordalin web service that LORRETOR.Dordalin.Access reaches over HTTP at
// http://<DORDALIN.Target>:<DORDALIN.Port><DORDALIN.Path><command>?<query>. It listens on 127.0.0.1
// at the port it is given (the one the settings name; any path, the last segment is the command),
// keeps the accounts, target systems, channel lists and recording jobs it is given, and answers the
// four commands of the client (gettargetsystems, getServicePeriod, channelguide, getjobs) in the CSV
// the client parses: a result line, then a header row and the data rows, each line ended by CRLF.
// Result line: "code,serial,time,rows" for channelguide and getjobs, "code,time,rows" for the others
// (time: the server's "yyyy-MM-dd HH:mm:ss +hhmm"); codes: 0 all data, 1 unchanged since the
// serial the client sent, 10 unknown account or wrong password, 11 wrong parameters, 12 unknown
// product, 40 not subscribed or expired or unknown service.
// Program: mono Dordalin.exe <folder> <port>, the folder holding any of accounts.csv
// (account,password,abo,endtime,aborenewal), targets.csv (product,target), channels.csv
// (product,id,sname) and jobs.csv (account,uid,action,channel,channelid,starttime,endtime,title).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Dordalin
{
	public class DordalinServer
	{
		class Account
		{
			public string Password, Abo, EndTime, AboRenewal;
			public ArrayList Systems = new ArrayList();
			public ArrayList Jobs = new ArrayList();
			public int JobsSerial;
		}

		class ChannelList
		{
			public ArrayList Rows = new ArrayList();
			public int Serial;
		}

		readonly Hashtable accounts = new Hashtable();
		readonly ArrayList targets = new ArrayList();
		readonly Hashtable channels = new Hashtable();
		readonly HttpListener listener = new HttpListener();

		public DordalinServer(int port)
		{
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void AddAccount(string account, string password, string abo, string endtime, string aborenewal)
		{
			lock (this)
			{
				Account a = new Account();
				a.Password = password;
				a.Abo = abo;
				a.EndTime = endtime;
				a.AboRenewal = aborenewal;
				accounts[account] = a;
			}
		}

		public void AddTargetSystem(string product, string target)
		{
			lock (this) targets.Add(new string[] { product.ToUpper(), target });
		}

		public void AddChannel(string product, string id, string sname)
		{
			lock (this)
			{
				ChannelList list = (ChannelList)channels[product.ToUpper()];
				if (list == null) channels[product.ToUpper()] = list = new ChannelList();
				list.Rows.Add(sname + "," + id);
				list.Serial++;
			}
		}

		public void AddJob(string account, string uid, string action, string channel, string channelid, string starttime, string endtime, string title)
		{
			lock (this)
			{
				Account a = (Account)accounts[account];
				a.Jobs.Add(string.Join(",", new string[] { action, uid, channel, channelid, starttime, endtime, title }));
				a.JobsSerial++;
			}
		}

		/// <summary>The system IDs the account was registered with, in order.</summary>
		public string[] GetSystems(string account)
		{
			lock (this) return (string[])((Account)accounts[account]).Systems.ToArray(typeof(string));
		}

		public void Start()
		{
			listener.Start();
			Thread thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				string path = context.Request.Url.AbsolutePath;
				string answer;
				lock (this) answer = Answer(path.Substring(path.LastIndexOf('/') + 1), context.Request.QueryString);
				byte[] body = Encoding.UTF8.GetBytes(answer);
				context.Response.ContentType = "text/csv; charset=utf-8";
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		string Answer(string command, NameValueCollection q)
		{
			string product = q["product"] == null ? null : q["product"].ToUpper();
			if (product == null || q["doctype"] != "csv") return "11\r\n";
			ArrayList productTargets = new ArrayList();
			foreach (string[] t in targets)
				if (t[0] == product) productTargets.Add(t[1]);
			if (productTargets.Count == 0) return "12\r\n";

			if (command == "gettargetsystems")
				return Rows(Now(), "target", productTargets);

			if (q["account"] == null || q["access"] == null || q["target"] == null) return "11\r\n";
			Account a = (Account)accounts[q["account"]];
			if (a == null || q["access"] != AccessCode(q["account"], a.Password)) return "10\r\n";

			switch (command)
			{
				case "getServicePeriod":
					if (q["serviceid"] != "257" || !Subscribed(a)) return "40\r\n";
					if (q["systemID"] != null) a.Systems.Add(q["systemID"]);
					return Rows(Now(), "abo,endtime,aborenewal", new ArrayList(new string[] { a.Abo + "," + a.EndTime + "," + a.AboRenewal }));
				case "channelguide":
					if (!Subscribed(a)) return "40\r\n";
					ChannelList list = (ChannelList)channels[product];
					if (list == null) list = new ChannelList();
					return Serial(q["serial"], list.Serial, "sname,id", list.Rows);
				case "getjobs":
					if (!Subscribed(a)) return "40\r\n";
					return Serial(q["serial"], a.JobsSerial, "action,uid,channel,channelid,starttime,endtime,title", a.Jobs);
				default:
					return "11\r\n";
			}
		}

		/// <summary>The client's access code: Base64 of the MD5 of "EPGSync" + account + password.</summary>
		static string AccessCode(string account, string password)
		{
			byte[] hash = new MD5CryptoServiceProvider().ComputeHash(Encoding.ASCII.GetBytes("EPGSync" + account + password));
			return Convert.ToBase64String(hash);
		}

		/// <summary>Subscribed until the end of the day the endtime names.</summary>
		static bool Subscribed(Account a)
		{
			DateTime end;
			return a.EndTime != null && a.EndTime.Length >= 10 && DateTime.TryParse(a.EndTime.Substring(0, 10), out end) && DateTime.Now < end.AddDays(1);
		}

		static string Serial(string clientSerial, int serial, string header, ArrayList rows)
		{
			if (clientSerial == serial.ToString()) return "1," + serial + "," + Now() + ",0\r\n";
			return Rows(serial + "," + Now(), header, rows);
		}

		static string Rows(string head, string header, ArrayList rows)
		{
			StringBuilder b = new StringBuilder();
			b.Append("0," + head + "," + rows.Count + "\r\n" + header + "\r\n");
			foreach (string row in rows) b.Append(row + "\r\n");
			return b.ToString();
		}

		static string Now()
		{
			TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString("hhmm");
		}

		/// <summary>Loads what the CSV files of the folder give (first line: column names).</summary>
		public void Load(string folder)
		{
			foreach (string[] f in Read(folder, "accounts.csv")) AddAccount(f[0], f[1], f[2], f[3], f[4]);
			foreach (string[] f in Read(folder, "targets.csv")) AddTargetSystem(f[0], f[1]);
			foreach (string[] f in Read(folder, "channels.csv")) AddChannel(f[0], f[1], f[2]);
			foreach (string[] f in Read(folder, "jobs.csv")) AddJob(f[0], f[1], f[2], f[3], f[4], f[5], f[6], f[7]);
		}

		static ArrayList Read(string folder, string name)
		{
			ArrayList rows = new ArrayList();
			string file = Path.Combine(folder, name);
			if (!File.Exists(file)) return rows;
			string[] lines = File.ReadAllLines(file);
			for (int i = 1; i < lines.Length; i++)
				if (lines[i].Trim().Length > 0) rows.Add(lines[i].Split(','));
			return rows;
		}

		public static void Main(string[] args)
		{
			DordalinServer server = new DordalinServer(int.Parse(args[1]));
			server.Load(args[0]);
			server.Start();
			Console.WriteLine("Dordalin stand-in on http://127.0.0.1:" + args[1] + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
