/*
 * Holds one downloaded job's display fields, with every double quote stripped from each value on
 * construction.
 */
using System;

namespace LORRETOR.Dordalin.Access {
	public class dordalinJob {
		public String Status;
		public String Chanel;
		public String Time;
		public String Title;
		public dordalinJob(String aStatus, String aChanel, String aTime, String aTitle) {
			this.Status = aStatus.Replace("\"", "");
			this.Chanel = aChanel.Replace("\"", "");
			this.Time = aTime.Replace("\"", "");
			this.Title = aTitle.Replace("\"", "");
		}
	}
}
