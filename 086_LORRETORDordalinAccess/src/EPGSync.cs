/*
 * Synchronizes account status, channel lists and recording jobs with a remote service and turns
 * downloaded jobs into scheduled recordings. Each public operation takes a command and a query
 * from the shared DordalinClient. ProcessRequest fetches the reply lines through the shared
 * HttpClient, and ProcessResult reads the status line, stores returned serials in Config, and
 * either fills theRowset through ParseRowset or sets it to null when nothing changed. The caller
 * then walks theRowset and prints, saves or schedules each row. Every request overwrites
 * theRowset, so it must be read right after the request that filled it.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using System.Windows.Forms;

using BraviVia.OOF;
using BraviVia.QUASL;
using BraviVia.LORRETOR;

using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.MediaItems;

namespace LORRETOR.Dordalin.Access {
	public class EPGSync {
		private ArrayList theJobList;			//< list of downloaded recording jobs
		/// <summary>
		/// Holds the rows of the latest successful reply. It is null after a "none changed" reply
		/// and is left as it was when a request fails.
		/// </summary>
		private CSVData theRowset;
		/// <summary>
		/// Enables console headers, log messages and the dump of received lines to a file.
		/// </summary>
		private bool verbose;

		/// <summary>
		/// theChannelList is the list that GetPVRChannelList returns and that
		/// CreateScheduledRecording searches on the shared instance.
		/// </summary>
		public EPGSync(bool aVerbose) {
			verbose = aVerbose;
			theJobList = new System.Collections.ArrayList();
			theChannelList = new ChannelList();
		}

		#region PublicAPI
		/// <summary>
		/// Sends the service-period request with a newly generated system ID. It returns false if
		/// the request fails or no rows came back, but returns true even when Open fails. Rows are
		/// printed whether or not verbose is set. SetAbo runs once per row, so the last row's
		/// values remain.
		/// </summary>
		public bool RegisterAccount() {
			DordalinClient client = DordalinClient.GetInstance();
			String command = client.GetServicePeriodCommand();
			String query = client.GetRegisterQuery();

			if (ProcessRequest(command, query, QueryType.RegisterAccount) == false) return false;

			// A code 1 reply leaves theRowset null, and here that counts as failure.
			if (theRowset == null) return false;

			if (theRowset.Open() == true) {
				if (verbose) {
					System.Console.WriteLine("IsAbo,Expires,RenewAt");
				}
				while (theRowset.Next() == true) {
					String isAbo = ("1" == theRowset.GetColumn("abo")) ? "Yes" : "No";
					// Substring throws if endtime is shorter than 10 characters.
					String expires = theRowset.GetColumn("endtime").Substring(0, 10); // get only the date part
					String renewAt = theRowset.GetColumn("aborenewal");

					System.Console.WriteLine("{0},{1},{2}", isAbo, expires, renewAt);
					Config config = Config.GetInstance();
					config.SetAbo(isAbo, expires, renewAt);
				}
			}

			return true;
		}

		/// <summary>
		/// Care needs to be taken for the dialog that uses the info gathered here.
		/// Maybe the request could fail or might not be called.
		/// </summary>
		public bool GetAccountStatus() {
			// Does the same work as RegisterAccount but sends no system ID, and a failed Open
			// returns false here.
			DordalinClient client = DordalinClient.GetInstance();
			if (client == null) return false;

			String command = client.GetServicePeriodCommand();
			String query = client.GetServicePeriodQuery();

			if (ProcessRequest(command, query, QueryType.AccountStatus) == false) return false;

			if (theRowset == null) return false;

			if (theRowset.Open() == false) return false;

			if (verbose) {
				System.Console.WriteLine("IsAbo,Expires,RenewAt");
			}
			while (theRowset.Next() == true) {
				String isAbo = ("1" == theRowset.GetColumn("abo")) ? "Yes" : "No";
				String expires = theRowset.GetColumn("endtime").Substring(0, 10); // get only the date part
				String renewAt = theRowset.GetColumn("aborenewal");

				System.Console.WriteLine("{0},{1},{2}", isAbo, expires, renewAt);
				Config config = Config.GetInstance();
				config.SetAbo(isAbo, expires, renewAt);
			}

			return true;
		}

		/// <summary>
		/// Prints each target name and stores nothing. Failures return silently.
		/// </summary>
		public void GetTargetSystems() {
			DordalinClient client = DordalinClient.GetInstance();
			String command = client.GetTargetSystemsCommand();
			String query = client.GetTargetSystemsQuery();

			if (ProcessRequest(command, query, QueryType.TargetSystems) == false) return;

			if (theRowset == null) return;

			if (theRowset.Open() == true) {
				if (verbose) {
					System.Console.WriteLine("Target list");
				}
				while (theRowset.Next() == true) {
					String target = theRowset.GetColumn("target");
					System.Console.WriteLine(target);
				}
			}
		}

		/// <summary>
		/// A "none changed" reply counts as success and leaves the channels file untouched.
		/// Otherwise the file is rewritten with one "sname,id" line per row.
		/// </summary>
		public bool GetChannelList(bool doForce) {
			DordalinClient client = DordalinClient.GetInstance();
			if (client == null) return false;

			String command = client.GetChannelGuideCommand();
			String query = client.GetChannelGuideQuery(doForce);

			if (ProcessRequest(command, query, QueryType.ChannelList) == false) return false;

			if (theRowset == null) return true;	// none changed

			if (theRowset.Open() == false) return false;

			if (verbose) {
				System.Console.WriteLine("Channel name, ID");
			}
			// CreateText overwrites any existing channels file.
			StreamWriter writer = File.CreateText(GetChannelsFileName());

			while (theRowset.Next() == true) {
				String channelName = theRowset.GetColumn("sname");
				String channelID = theRowset.GetColumn("id");
				System.Console.WriteLine("{0},{1}", channelName, channelID);
				writer.WriteLine("{0},{1}", channelName, channelID);
			}
			writer.Flush();
			writer.Close();
			return true;
		}

		/// <summary>
		/// Sets the shared client's initiator to "1" and forces a full download. The result is
		/// ignored.
		/// </summary>
		public void GetJobsBySchedule() {
			DordalinClient.GetInstance().IsManual = false;
			GetJobList(true);
		}
		/// <summary>
		/// Returns theJobList itself, not a copy, so the next GetJobList clears and refills what
		/// the caller holds. Returns null on failure.
		/// </summary>
		public ArrayList GetJobsByHand() {
			DordalinClient.GetInstance().IsManual = true;
			if (GetJobList(true) == true) {
				return theJobList;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Get the list of jobs from the dordalin server
		/// </summary>
		public bool GetJobList(bool doForce) {
			// The list is cleared first, so it is empty after any failure or a "none changed"
			// reply.
			theJobList.Clear();
			ChannelPersistenceManager channelMgr = new ChannelPersistenceManager();

			DordalinClient client = DordalinClient.GetInstance();
			String command = client.GetJobsCommand();
			String query = client.GetJobsQuery(doForce);

			if (ProcessRequest(command, query, QueryType.JobList) == false) return false;

			// The stored uid list stays unchanged in this case.
			if (theRowset == null) return true;	// none changed

			if (theRowset.Open() == true) {
				if (verbose) {
					System.Console.WriteLine("Action,UniqueID,Channel,ChannelID,Start,Sop");
				}
				// The stored list is colon-terminated uids, as built below. A leading ":" lets
				// ":uid:" match at any position: "12:34:" becomes ":12:34:", so uid 34 matches and
				// uid 3 does not.
				string dordalinJobList = BraviVia.PMC.PMCSettingsManager.ResourceManager.GetDordaLinJobList();
				StringBuilder buffer = new StringBuilder();
				while (theRowset.Next() == true) {
					String action = theRowset.GetColumn("action");
					String uid = theRowset.GetColumn("uid");
					String chname = theRowset.GetColumn("channel");
					String chid = theRowset.GetColumn("channelid");
					String startTime = theRowset.GetColumn("starttime");
					String endTime = theRowset.GetColumn("endtime");
					String title = theRowset.GetColumn("title");
					bool isCreated = false;
					// For a new uid the method tries to schedule it and marks the job "+" on
					// success or "e" on failure. Only scheduled uids are remembered, so failed
					// ones are tried again on the next download.
					if (-1 == (":" + dordalinJobList).IndexOf(":" + uid + ":")) {
						isCreated = CreateScheduledRecording(chid, startTime, endTime, title);
						System.Console.WriteLine("A:{0},{1},{2},{3},{4},{5},{6}", action, uid, title, chname, chid, startTime, endTime);
						theJobList.Add(new dordalinJob(isCreated ? "+" : "e", chname, startTime, title));
						if (isCreated) {
							buffer.AppendFormat("{0}:", uid);
						}
					} else {
						// A known uid is marked "i" and kept in the list without scheduling it
						// again.
						System.Console.WriteLine("I:{0},{1},{2},{3},{4},{5},{6}", action, uid, title, chname, chid, startTime, endTime);
						theJobList.Add(new dordalinJob("i", chname, startTime, title));
						buffer.AppendFormat("{0}:", uid);
					}
				}
				// The stored list is replaced by this reply's uids, so uids missing from the reply
				// are forgotten.
				BraviVia.PMC.PMCSettingsManager.ResourceManager.SetDordaLinJobList(buffer.ToString());
			}
			return true;
		}

		/// <summary>
		/// Returns false, without scheduling, when a time fails to parse, no channel has a matching
		/// DordaLinID, conflicts are reported, or Create or Commit throws. The channel is looked up
		/// in the shared instance's list, not in this instance's list.
		/// </summary>
		private bool CreateScheduledRecording(String channelid, String starttime, String endtime, String title) {
			DateTime aStartTime, anEndTime;
			try {
				aStartTime = ParseTime(starttime);
				anEndTime = ParseTime(endtime);
			} catch (Exception e) {
				PTrace.WriteLine("Failed to parse dordalin time strings: " + starttime
					+ " and " + endtime + ", exception: " + e.Message, System.Diagnostics.TraceLevel.Error);
				return false;
			}

			ChannelList channelLst = EPGSync.GetInstance().GetPVRChannelList();
			Channel aChannel = null;
			for (int i = 0; i < channelLst.Count; i++) {
				Channel ch = channelLst[i];
				if (ch.DordaLinID == channelid) {
					aChannel = ch;
					break;
				}
			}
			if (aChannel == null) return false;

			// Falls back to a new SchedulerTaskPersistenceManager when none is registered for the
			// task type.
			IPersistenceManager thePersistenceMgr = BasePersistenceManager.GetPersistenceManagerForObject(typeof(SchedulerRecordTask));
			if (thePersistenceMgr == null) {
				thePersistenceMgr = new SchedulerTaskPersistenceManager();
			}
			if (thePersistenceMgr == null) return false;
			SchedulerRecordTask theScheduledRecording = new SchedulerRecordTask();
			if (theScheduledRecording == null) return false;

			IQuery theQuery = new Query(typeof(Channel));
			ChannelPersistenceManager channelPersistenceMgr = new ChannelPersistenceManager();
			QueryParser theParser = new QueryParser();
			ICollection theChannelList = theParser.Execute(theQuery).Items;

			theScheduledRecording.Channel = aChannel;
			theScheduledRecording.Title = title;
			theScheduledRecording.Type = SchedulerTaskType.RunOnce;
			theScheduledRecording.StartTime = aStartTime;
			// The duration is end minus start: a start at 20:00 and an end at 21:30 give 1:30.
			theScheduledRecording.Duration = anEndTime - aStartTime;
			theScheduledRecording.Quality = RecordingQuality.Normal;

			// Any non-null result from GetConflicts rejects the task.
			ICollection col = ConflictDetector.CreateConflictDetector().GetConflicts(theScheduledRecording);
			if (col != null) {
				int count = col.Count;
				return false;
			}
			try {
				theScheduledRecording.Create();
				theScheduledRecording.Commit();
			} catch (Exception ex) {
				// Create and Commit failures are shown in a dialog box, not traced.
				MessageBox.Show(ex.Message);
				return false;
			}

			return true;
		}
		#endregion

		#region protected helpers
		/// <summary>
		/// Selects which serial StoreSerial keeps and which status field GetRowCount reads.
		/// </summary>
		private enum QueryType {
			RegisterAccount,
			AccountStatus,
			TargetSystems,
			ChannelList,
			JobList
		};

		/// <summary>
		/// The URL comes from Config's target, port and path plus the command and query. A
		/// connection or read failure returns false and leaves theRowset unchanged.
		/// </summary>
		private bool ProcessRequest(String aCommand, String aQuery, QueryType aQueryType) {
			DordalinClient client = DordalinClient.GetInstance();

			HttpClient httpClient = HttpClient.GetInstance();
			Config config = Config.GetInstance();
			String target = config.GetTarget();
			String port = config.GetPort();
			String path = config.GetPath();

			if (httpClient.Connect(target, port, path, aCommand, aQuery) == false) {
				LogMessage(string.Format("Connection error:\n{0}\n", httpClient.GetURL()));
				return false;
			}
			LogMessage(string.Format("URL:\n{0}\n", httpClient.GetURL()));

			if (httpClient.RetriveContent() == false) {
				LogMessage("Data retrieval error.");
				return false;
			}

			String[] lineBuffer = httpClient.GetReceivedLines();
			DumpLineBuffer(lineBuffer);

			return ProcessResult(lineBuffer, aQueryType);
		}

		private bool ProcessResult(String[] aLineBuffer, QueryType aQueryType) {
			String[] result = ParseResultString(aLineBuffer[0]);
			int aResultCode = Convert.ToInt32(result[0]);

			LogMessage(String.Format("Result:{0}", aLineBuffer[0]));
			Console.WriteLine(aLineBuffer[0]);

			switch (aResultCode) {
				case 0:		// all data
					StoreSerial(result, aQueryType);
					return ParseRowset(aLineBuffer, GetRowCount(result, aQueryType), aQueryType);

				case 1:		// none changed
					StoreSerial(result, aQueryType);
					theRowset = null;
					return true;

				case 2:		// too many jobs
					LogMessage("Too many jobs, dordalin has limited to a maximum number.");
					StoreSerial(result, aQueryType);
					return ParseRowset(aLineBuffer, GetRowCount(result, aQueryType), aQueryType);

				case 10:	// unknown account
					LogMessage("Unknown user account.");
					return false;
				case 11:	// wrong parameters
					LogMessage("Wrong query parameters.");
					return false;
				case 12:	// unknown product
					LogMessage("Unknown product was specified.");
					return false;
				case 13:
				case 14:
				case 15:
				case 16:	// replaced / set by defaults
					LogMessage("Error in parameters, defaults were applied.");
					return false;
				case 40:	// user is not subscribed
					LogMessage("User is not subscribed, service expired, invalid service code or service declined.");
					return false;

				default:
					return false;	
			}
		}

		/// <summary>
		/// Splits on ',', CR and LF. For "0,17,x,3" the code is 0, the serial is "17", and the row
		/// count for job and channel lists is 3.
		/// </summary>
		private String[] ParseResultString(String aResultString) {
			char[] seps = ",\r\n".ToCharArray();
			return aResultString.Split(seps);
		}

		/// <summary>
		/// Only job and channel lists keep a serial. Field 1 is saved so that the next non-forced
		/// query can send it back.
		/// </summary>
		private void StoreSerial(String[] aResult, QueryType aQueryType) {
			Config config = Config.GetInstance();

			switch (aQueryType) {
				case QueryType.JobList:
					config.SetJobsSerial(aResult[1]);
					break;
				case QueryType.ChannelList:
					config.SetChannellsSerial(aResult[1]);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The count is used only for the warning in ParseRowset.
		/// </summary>
		private int GetRowCount(String[] aResult, QueryType aQueryType) {
			Config config = Config.GetInstance();

			switch (aQueryType) {
				case QueryType.JobList:
				case QueryType.ChannelList:
					return Convert.ToInt32(aResult[3]);

				case QueryType.RegisterAccount:
				case QueryType.AccountStatus:
				case QueryType.TargetSystems:
					return Convert.ToInt32(aResult[2]);

				default:
					return 0;
			}
		}

		private bool ParseRowset(String[] aLineBuffer, int aRowCount, QueryType aQueryType) {
			if ((aRowCount + 1) > aLineBuffer.Length) {
				LogMessage("Less rows than expected.");
			}

			theRowset = new CSVData();
			if (aLineBuffer.Length < 3) {
				LogMessage("Empty rowset received");
				return true;
			}

			int count = 0;
			foreach (String csvLine in aLineBuffer) {
				switch (count) {
					case 0:
						break;
					case 1:
						theRowset.LoadHeader(csvLine);
						break;
					default:
						theRowset.LoadData(csvLine);
						break;
				}
				count++;
			}
			return true;
		}

		/// <summary>
		/// Prints only when verbose is set.
		/// </summary>
		private void LogMessage(String aMessage) {
			if (verbose) {
				System.Console.WriteLine("\n{0}\n", aMessage);
			}
		}

		/// <summary>
		/// Rewrites linebuffer.txt in the startup folder on every call. Write adds no newline, so
		/// the lines run together in the file.
		/// </summary>
		private void DumpLineBuffer(String[] aLineBuffer) {
			if (verbose == false) return;
			System.Console.WriteLine("Begin dump of received data...");
			StreamWriter writer = File.CreateText(Application.StartupPath + "\\linebuffer.txt");

			foreach (String csvLine in aLineBuffer) {
				System.Console.WriteLine(csvLine);
				writer.Write(csvLine);
			}

			writer.Flush();
			writer.Close();
			System.Console.WriteLine("...end dump.\n");
		}
		#endregion

		#region Singleton
		/// <summary>
		/// The leading backslash is there because the name is appended directly to StartupPath.
		/// </summary>
		private static readonly String CHANNELS_FILE = "\\channels.ini";
		private static EPGSync theEPGsync = null;
		/// <summary>
		/// returns the path of the external channels file
		/// </summary>
		public static String GetChannelsFileName() {
			return Application.StartupPath + EPGSync.CHANNELS_FILE;
		}
		public ChannelList GetPVRChannelList() {
			return theChannelList;
		}
		private ChannelList theChannelList;
		/// <summary>
		/// The shared instance is not verbose and is separate from instances made with the
		/// constructor.
		/// </summary>
		public static EPGSync GetInstance() {
			if (theEPGsync == null) {
				theEPGsync = new EPGSync(false);
			}
			return theEPGsync;
		}
		#endregion
		#region Haxorz Helpers

		/// <summary>
		/// parses some "YYYY-MM-DD hh:mm:ss +0100" to classy date
		/// </summary>
		/// <param name="date"></param>
		/// <returns>parsed date</returns>
		static DateTime ParseTime(string date) {
			int year;
			int month;
			int day;
			int hour;
			int minute;
			int second;
			int offset;
			// Reads fixed positions from "YYYY-MM-DD hh:mm:ss +HHMM". The offset uses only
			// characters 20 to 22, a sign and two hour digits, so offset minutes are ignored.
			// Substring and Convert errors go to the caller.
			string temp = date.Substring(0/*index*/, 4/*length*/);
			year = Convert.ToInt32(temp);

			temp = date.Substring(5, 2);
			month = Convert.ToInt32(temp);

			temp = date.Substring(8, 2);
			day = Convert.ToInt32(temp);

			temp = date.Substring(11, 2);
			hour = Convert.ToInt32(temp);

			temp = date.Substring(14, 2);
			minute = Convert.ToInt32(temp);

			temp = date.Substring(17, 2);
			second = Convert.ToInt32(temp);

			// "+01" parses to 1 and "-05" to -5.
			temp = date.Substring(20, 3);
			offset = Convert.ToInt32(temp);
			DateTime aDate;
			try {
				aDate = new DateTime(year, month, day, hour, minute, second);
				// Subtracting the offset hours converts to UTC: 20:00:00 with +0100 gives
				// 19:00:00.
				aDate = aDate.Subtract(new TimeSpan(offset, 0, 0));
			} catch {
				// An impossible combination, such as month 13, yields the current time instead of
				// an error.
				aDate = DateTime.Now;
			}
			return aDate;
		}
		#endregion
	}
}
