/*
 * Builds the command names and URL query strings for requests to a remote service, using one
 * shared instance. GetInstance creates that instance from Config's product ID and target, which
 * are URL-encoded once and not read again. Each query method joins name=value pairs with '&' and
 * reads the account and the stored list serials from Config on every call. Authenticated queries
 * carry a derived access code instead of the password. IsManual changes the initiator that later
 * job queries send.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Web;
using BraviVia.QUASL;

namespace LORRETOR.Dordalin.Access {
	public class DordalinClient {
		private String _initiator;
		private String _product;
		private String _plain_product;
		private String _target;

		/// <summary>
		/// aManual gives initiator "0", otherwise "1". UrlEncode leaves '-' as it is, so it is
		/// replaced by "%2d" here. The whole string is then upper-cased, which also upper-cases the
		/// hex of every escape: "ab-c" becomes "ab%2dc" and then "AB%2DC".
		/// </summary>
		private DordalinClient(bool aManual, String aProductID, String aTarget) {
			_initiator = aManual ? "0" : "1";
			_product = HttpUtility.UrlEncode(aProductID);
			_product = _product.Replace("-", "%2d");
			_product = _product.ToUpper();
			_plain_product = aProductID;
			_target = HttpUtility.UrlEncode(aTarget);
		}

		#region PublicAPI
		/// <summary>
		/// The access root, account and password are concatenated and their ASCII bytes hashed with
		/// MD5. Characters outside ASCII become '?' first. The 16-byte hash becomes 24 Base64
		/// characters ending in "==", and those are URL-encoded because Base64 can contain '+', '/'
		/// and '='.
		/// </summary>
		private string GetAccessCode() {
			string input = _accessRoot + Config.GetInstance().GetAccount() + Config.GetInstance().GetPassword();
			Encoding encoding = Encoding.ASCII;
			Byte[] inputBytes = encoding.GetBytes(input);
			MD5 md5 = new MD5CryptoServiceProvider();
			Byte[] hash = md5.ComputeHash(inputBytes);
			string accessCode = HttpUtility.UrlEncode(Convert.ToBase64String(hash));
			return accessCode;
		}


		public String GetJobsCommand() {
			return commandGetJobs;
		}
		public String GetChannelGuideCommand() {
			return commandGetChannelGuide;
		}
		public String GetTargetSystemsCommand() {
			return commandGetTargetSystems;
		}
		public String GetServicePeriodCommand() {
			return commandGetServicePeriod;
		}

		/// <summary>
		/// doForce sends serial "0" instead of the jobs serial that StoreSerial saved from the last
		/// job-list reply. Only this query carries the initiator.
		/// </summary>
		public String GetJobsQuery(bool doForce) {
			Config config = Config.GetInstance();
			StringBuilder buffer = new StringBuilder();
			buffer.AppendFormat("{0}={1}&", _qpProduct, _product);
			buffer.AppendFormat("{0}={1}&", _qpInitiator, _initiator);
			buffer.AppendFormat("{0}={1}&", _qpTarget, _target);
			buffer.AppendFormat("{0}={1}&", _qpSerial, doForce ? "0" : config.GetJobsSerial());
			buffer.AppendFormat("{0}={1}&", _qpDoctype, _doctype);
			buffer.AppendFormat("{0}={1}&", _qpAccount, HttpUtility.UrlEncode(Config.GetInstance().GetAccount()));
			buffer.AppendFormat("{0}={1}", _qpAccess, GetAccessCode());
			return buffer.ToString();
		}

		/// <summary>
		/// Has the same pairs as the job query, minus the initiator and in a different order, and
		/// uses the channel-list serial.
		/// </summary>
		public String GetChannelGuideQuery(bool doForce) {
			Config config = Config.GetInstance();
			StringBuilder buffer = new StringBuilder();
			buffer.AppendFormat("{0}={1}&", _qpProduct, _product);
			buffer.AppendFormat("{0}={1}&", _qpTarget, _target);
			buffer.AppendFormat("{0}={1}&", _qpAccount, HttpUtility.UrlEncode(Config.GetInstance().GetAccount()));
			buffer.AppendFormat("{0}={1}&", _qpAccess, GetAccessCode());
			buffer.AppendFormat("{0}={1}&", _qpSerial, doForce ? "0" : config.GetChannellsSerial());
			buffer.AppendFormat("{0}={1}", _qpDoctype, _doctype);
			return buffer.ToString();
		}

		/// <summary>
		/// Sends only product and doctype, with no account or access code.
		/// </summary>
		public String GetTargetSystemsQuery() {
			StringBuilder buffer = new StringBuilder();
			buffer.AppendFormat("{0}={1}&", _qpProduct, _product);
			buffer.AppendFormat("{0}={1}", _qpDoctype, _doctype);
			return buffer.ToString();
		}

		/// <summary>
		/// The empty system ID makes GetServicePeriodQuery leave out the systemID pair.
		/// </summary>
		public String GetServicePeriodQuery() {
			return GetServicePeriodQuery("");
		}

		/// <summary>
		/// Always starts from a fresh GUID string, so each call yields a different system ID. The
		/// native encoder turns the first 61 characters, with the key, into the ID. A null result
		/// is replaced by 128 'a' characters.
		/// </summary>
		public String GetRegisterQuery() {
			string salt = "<SERIAL_KEY>";
			string serial = Guid.NewGuid().ToString();
			if (serial == null) {
				serial = Guid.NewGuid().ToString();
				Config.GetInstance().SetSystemID(serial);
			}
			if (serial.Trim().Length == 0) {
				serial = Guid.NewGuid().ToString();
				Config.GetInstance().SetSystemID(serial);
			}
			// A GUID string has 36 characters; one doubling gives 72, and the first 61 are kept.
			while (serial.Length < 61) {
				serial = serial + serial;
			}
			String serialPart = serial.Substring(0, 61);
			String systemID = CryptEAY.EncodeSerialNumber(salt, serialPart, serialPart.Length);

			if (systemID == null) {
				systemID = new String('a', 128);
			}
			return GetServicePeriodQuery(systemID);
		}

		/// <summary>
		/// aSystemID must not be null, since its Length is read. It is appended without
		/// URL-encoding, and only when it is non-empty.
		/// </summary>
		public String GetServicePeriodQuery(string aSystemID) {
			StringBuilder buffer = new StringBuilder();
			buffer.AppendFormat("{0}={1}&", _qpProduct, _product);
			buffer.AppendFormat("{0}={1}&", _qpTarget, _target);
			buffer.AppendFormat("{0}={1}&", _qpAccount, HttpUtility.UrlEncode(Config.GetInstance().GetAccount()));
			buffer.AppendFormat("{0}={1}&", _qpAccess, GetAccessCode());
			buffer.AppendFormat("{0}={1}&", _qpServiceID, _serviceid);
			if (aSystemID.Length > 0) {
				buffer.AppendFormat("{0}={1}&", _qpSystemID, aSystemID);
			}
			buffer.AppendFormat("{0}={1}", _qpDoctype, _doctype);
			return buffer.ToString();
		}

		/// <summary>
		/// This property is write-only. On the shared instance it changes the initiator for every
		/// later GetJobsQuery.
		/// </summary>
		public bool IsManual {
			set {
				_initiator = value ? "0" : "1";
			}
		}
		#endregion

		#region Singleton
		private static readonly String _accessRoot = "EPGSync";
		private static readonly String _doctype = "csv";
		private static readonly String _serviceid = "257";
		private static readonly String _qpAccount = "account";
		private static readonly String _qpAccess = "access";
		private static readonly String _qpInitiator = "initiator";
		private static readonly String _qpProduct = "product";
		private static readonly String _qpSerial = "serial";
		private static readonly String _qpTarget = "target";
		private static readonly String _qpDoctype = "doctype";
		private static readonly String _qpServiceID = "serviceid";
		private static readonly String _qpSystemID = "systemID";
		private static readonly String commandGetJobs = "getjobs";
		private static readonly String commandGetChannelGuide = "channelguide";
		private static readonly String commandGetTargetSystems = "gettargetsystems";
		private static readonly String commandGetServicePeriod = "getServicePeriod";
		private static DordalinClient theDordalinClient = null;
		/// <summary>
		/// Created lazily with a manual initiator. Product and target are read from Config only at
		/// creation.
		/// </summary>
		public static DordalinClient GetInstance() {
			if (theDordalinClient == null) {
				Config config = Config.GetInstance();
				String productId = config.GetProductID();
				String target = config.GetTarget();
				theDordalinClient = new DordalinClient(true, productId, target);
			}
			return theDordalinClient;
		}
		#endregion
	}
}
