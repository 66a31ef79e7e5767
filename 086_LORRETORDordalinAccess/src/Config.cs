/*
 * Reads and writes the application's settings under names prefixed with DORDALIN through the
 * shared PmcSettingsManager instance, covering the account, password, serials, system and product
 * identifiers, server target, and subscription dates. A single Config is created lazily by
 * GetInstance; it keeps no state of its own, so every call goes straight to the settings manager.
 * The password is stored encoded and decoded again on read.
 */
using System;
using System.Text;
using System.Web;

using BraviVia.PMC;
using BraviVia.PMC.PMCSettingsManager;


namespace LORRETOR.Dordalin.Access
{
	public class Config
	{
		private static Config theConfig = null;

		public string GetAccount()
		{
			return PmcSettingsManager.GetInstance().GetKey( "DORDALIN.Account" );
		}

		public bool SetAccount( string aAccount )
		{
			PmcSettingsManager.GetInstance().SetKey( "DORDALIN.Account" , aAccount );
			// Like every setter here, this returns true without checking whether the write took
			// effect.
			return true;
		}

		public string GetPassword()
		{
			string aPassword = PmcSettingsManager.GetInstance().GetKey( "DORDALIN.Password" );
			// A missing password reads as an empty string, and so does any stored value that is
			// not valid URL-encoded Base64.
			if( null == aPassword ) return "";
			
			try
			{
				byte[] vBytes = Convert.FromBase64String( HttpUtility.UrlDecode( aPassword ) );
				aPassword = Encoding.ASCII.GetString( vBytes );
			}
			catch
			{
				return "";
			}
			
			return aPassword;
		}

		public bool SetPassword( string aPassword )
		{
			string aEncPass;

			try
			{
				// The password is turned into ASCII bytes, then Base64, then URL-encoded, so "ab"
				// becomes bytes 61 62, then "YWI=", then "YWI%3d"; characters outside ASCII become
				// question marks.
				byte[] vBytes = Encoding.ASCII.GetBytes( aPassword );
				aEncPass = HttpUtility.UrlEncode( Convert.ToBase64String( vBytes ) );
			}
			catch
			{
				// A null password makes GetBytes throw, so an empty value is stored.
				aEncPass="";
			}
			
			PmcSettingsManager.GetInstance().SetKey( "DORDALIN.Password" , aEncPass );
			return true;
		}

		public string GetJobsSerial()
		{
			return PmcSettingsManager.GetInstance().GetProperty( "DORDALIN.JobsSerial" );
		}

		public string GetChannellsSerial()
		{
			return PmcSettingsManager.GetInstance().GetProperty( "DORDALIN.ChannelsSerial" );
		}

		public string GetSystemID()
		{
			return PmcSettingsManager.GetInstance().GetKey( "DORDALIN.SystemID" );
		}

		public bool SetSystemID( string aSystemID )
		{
			PmcSettingsManager.GetInstance().SetKey( "DORDALIN.SystemID" , aSystemID );
			return true;
		}

		public string GetProductID()
		{
			return PmcSettingsManager.GetInstance().GetProperty( "DORDALIN.ProductID" );
		}

		public string GetProductName()
		{
			return PmcSettingsManager.GetInstance().GetProperty( "DORDALIN.ProductName" );
		}



		public bool SetProductID( string aProductID )
		{
			PmcSettingsManager.GetInstance().SetKey( "DORDALIN.ProductID" , aProductID );
			return true;
		}

		public string GetTarget()
		{
			return PmcSettingsManager.GetInstance().GetProperty( "DORDALIN.Target" );
		}

		public string GetPath()
		{
			return PmcSettingsManager.GetInstance().GetProperty( "DORDALIN.Path" );
		}

		public string GetPort()
		{
			return PmcSettingsManager.GetInstance().GetProperty( "DORDALIN.Port" );
		}


		public bool SetJobsSerial( string aSerial )
		{
			PmcSettingsManager.GetInstance().SetKey( "DORDALIN.JobsSerial" , aSerial );
			return true;
		}

		public bool SetChannellsSerial( string aSerial )
		{
			PmcSettingsManager.GetInstance().SetKey( "DORDALIN.ChannelsSerial" , aSerial );
			return true;
		}

		public bool SetAbo( string aValid , string aExpires , string aRenew )
		{
			PmcSettingsManager.GetInstance().SetKey( "DORDALIN.AboValid" , aValid );
			PmcSettingsManager.GetInstance().SetKey( "DORDALIN.AboExpires" , aExpires );
			// The subscription's validity, expiry and renewal values are stored as three separate
			// keys; GetExpiresAt and GetRenewAt read the last two back.
			PmcSettingsManager.GetInstance().SetKey( "DORDALIN.AboRenew" , aRenew );
			return true;
		}

		public string GetExpiresAt()
		{
			return PmcSettingsManager.GetInstance().GetProperty( "DORDALIN.AboExpires" );
		}

		public string GetRenewAt()
		{
			return PmcSettingsManager.GetInstance().GetProperty( "DORDALIN.AboRenew" );
		}

		public static Config GetInstance()
		{
			if( null == theConfig )
			{
				theConfig = new Config();
			}

			return theConfig;
		}

	}
}
