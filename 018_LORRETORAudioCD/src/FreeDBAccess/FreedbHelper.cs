using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace LORRETOR.AudioCD.FreeDBAccess
{
	/// <summary>
	/// Speaks the CDDB protocol (level 6, UTF-8) to a FreeDB server over http: each command goes as
	/// GET http://site/~cddb/cddb.cgi?cmd=...&amp;hello=user+host+client+version&amp;proto=6, through
	/// the program's web proxy setting when one is set. Each answer starts with a line whose first
	/// three digits are the status that Query and Read return; a list after it ends with ".".
	/// </summary>
	public class FreedbHelper
	{
		private string userName;
		private string hostname;
		private string clientName;
		private string version;
		private Site currentSite;

		public string UserName
		{
			get { return userName; }
			set { userName = value; }
		}

		public string Hostname
		{
			get { return hostname; }
			set { hostname = value; }
		}

		public string ClientName
		{
			get { return clientName; }
			set { clientName = value; }
		}

		public string Version
		{
			get { return version; }
			set { version = value; }
		}

		public void SetDefaultSiteAddress(string siteAddress)
		{
			currentSite = new Site(siteAddress, "http", 80, "/~cddb/cddb.cgi");
		}

		/// <summary>
		/// "cddb query" with the disc's query string: 200 gives the one match in queryResult, 210
		/// and 211 the list in queryResultsColl.
		/// </summary>
		public string Query(string querystring, out QueryResult queryResult, out QueryResultCollection queryResultsColl)
		{
			queryResult = null;
			queryResultsColl = null;
			StringCollection answer = Call("cddb query " + querystring);
			string code = answer[0].Substring(0, 3);
			if (code == "200")
			{
				queryResult = new QueryResult(answer[0].Substring(4));
			}
			else if (code == "210" || code == "211")
			{
				queryResultsColl = new QueryResultCollection();
				for (int i = 1; i < answer.Count; i++)
				{
					queryResultsColl.Add(new QueryResult(answer[i]));
				}
			}
			return code;
		}

		/// <summary>
		/// "cddb read" of a match: 210 gives its entry.
		/// </summary>
		public string Read(QueryResult qr, out CDEntry cdEntry)
		{
			cdEntry = null;
			StringCollection answer = Call("cddb read " + qr.Category + " " + qr.Discid);
			string code = answer[0].Substring(0, 3);
			if (code == "210")
			{
				answer.RemoveAt(0);
				cdEntry = new CDEntry(answer);
			}
			return code;
		}

		/// <summary>
		/// The lines of the server's answer, without the "." that ends a list.
		/// </summary>
		private StringCollection Call(string command)
		{
			string url = currentSite.Protocol + "://" + currentSite.SiteAddress + ":" + currentSite.Port + currentSite.AdditionalAddressInfo
				+ "?cmd=" + HttpUtility.UrlEncode(command)
				+ "&hello=" + HttpUtility.UrlEncode(userName + " " + hostname + " " + clientName + " " + version) + "&proto=6";
			StringCollection lines = new StringCollection();
			using (WebResponse response = WebRequest.Create(url).GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
			{
				string line;
				while ((line = reader.ReadLine()) != null && line != ".")
				{
					lines.Add(line);
				}
			}
			return lines;
		}
	}
}
