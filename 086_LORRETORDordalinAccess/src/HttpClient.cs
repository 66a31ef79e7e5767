/*
 * Performs one HTTP GET at a time against a URL assembled from parts and keeps the reply as lines.
 * Connect stores the response that RetriveContent then reads, so Connect must be called first.
 * GetReceivedLines returns the lines from the last successful read. The shared instance from
 * GetInstance carries this state between callers.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace LORRETOR.Dordalin.Access {
	public class HttpClient {
		public HttpClient() {

		}


		#region PublicAPI
		/// <summary>
		/// Only WebException is caught, and GetResponse raises it for non-success statuses as well
		/// as network errors. A malformed URL makes Create throw to the caller.
		/// </summary>
		public bool Connect(String aTarget, String aPort, String aPath, String aCommand, String aQuery) {
			theURL = BuildURL(aTarget, aPort, aPath, aCommand, aQuery);
			theRequest = (HttpWebRequest)WebRequest.Create(theURL);
			try {
				theResponse = (HttpWebResponse)theRequest.GetResponse();
			} catch (WebException) {
				return false;
			}
			return true;
		}

		public String GetURL() {
			return theURL;
		}
		/// <summary>
		/// Reads UTF-8 text in 1024-character chunks. An empty body returns false and keeps the
		/// previous lines. Only ProtocolViolationException is caught.
		/// </summary>
		public bool RetriveContent() {
			String aReceived = null;
			try {
				Stream aResponseStream = theResponse.GetResponseStream();

				Encoding encode = System.Text.Encoding.GetEncoding("utf-8");
				StreamReader streamReader = new StreamReader(aResponseStream, encode);
				Char[] read = new Char[1024];

				int count = streamReader.Read(read, 0, read.Length);
				while (count > 0) {
					String str = new String(read, 0, count);
					aReceived += str;
					count = streamReader.Read(read, 0, read.Length);
				}
				theResponse.Close();
			} catch (ProtocolViolationException) {
				return false;
			}
			if (aReceived == null) return false;
			ParseData(aReceived);
			return true;
		}

		public String[] GetReceivedLines() {
			return theReceivedLines;
		}
		#endregion

		#region Protected helpers
		/// <summary>
		/// Splits on CR only, so an LF that follows a CR stays at the start of the next line.
		/// </summary>
		private void ParseData(System.String aString) {
			char[] seps = "\r".ToCharArray();
			theReceivedLines = aString.Split(seps);
		}
		public String BuildURL(String aTarget, String aPort, String aPath, String aCommand, String aQuery) {
			String result = "http://";
			result += aTarget;
			if (aPort != null && aPort.Trim().Length > 0) {
				result += ":";
				result += aPort;
			}
			result += aPath;
			result += aCommand;
			if (aQuery != null && aQuery.Trim().Length > 0) {
				result += "?";
				result += aQuery;
			}
			return result;
		}
		#endregion

		#region Singleton
		private static HttpClient theHttpClient = null;
		public static HttpClient GetInstance() {
			if (theHttpClient == null) {
				theHttpClient = new HttpClient();
			}
			return theHttpClient;
		}
		#endregion
		#region Protected Data

		private HttpWebRequest theRequest = null;
		private HttpWebResponse theResponse = null;
		private String[] theReceivedLines;
		private String theURL;
		#endregion
	}
}
