namespace LORRETOR.AudioCD.FreeDBAccess
{
	/// <summary>
	/// A FreeDB server: its address, the protocol it is spoken to with, its port and, for http,
	/// the path of its CDDB script.
	/// </summary>
	public class Site
	{
		private string siteAddress;
		private string protocol;
		private int port;
		private string additionalAddressInfo;

		public Site(string siteAddress, string protocol, int port, string additionalAddressInfo)
		{
			this.siteAddress = siteAddress;
			this.protocol = protocol;
			this.port = port;
			this.additionalAddressInfo = additionalAddressInfo;
		}

		public string SiteAddress
		{
			get { return siteAddress; }
		}

		public string Protocol
		{
			get { return protocol; }
		}

		public int Port
		{
			get { return port; }
		}

		public string AdditionalAddressInfo
		{
			get { return additionalAddressInfo; }
		}
	}
}
