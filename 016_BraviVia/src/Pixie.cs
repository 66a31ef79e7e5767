/*
 * Wraps a native licensing library that exposes one ANSI entry point taking a command name, a
 * comma-separated list of name=value parameters and a result buffer. The constructor finds
 * Pixie.dll under a shared-files folder, which a registry value can override, and loads it with
 * LoadLibrary so that the name-only import can bind to the module already in the process. The
 * handle belongs to the instance and is released by the finalizer. Every call goes through
 * PixieCommand, which refuses with ErrorDllNotLoaded while the handle is zero. GetPassport,
 * CheckFeature and EnterKeys build parameter strings from the constants below.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace BraviVia
{
	public class Pixie {
		#region Pixie Constants
		// Parameters
		public static System.String PRM_PRODUCTID    = "product_id";
		public static System.String PRM_LANGUAGEID   = "language_id";
		public static System.String PRM_PRODNAME     = "prodname";

		// REGDATAENTRY
		public static System.String CMD_REGDATAENTRY = "REGDATAENTRY";
		public static System.String PRM_NONAME = "noname";
		public static System.String PRM_NOEMAIL = "noemail";
		public static System.String PRM_NOCOUNTRY = "nocountry";
		public static System.String PRM_NOSERIAL = "noserial";
		public static System.String PRM_NOOPTIN = "nooptin";
		public static System.String PRM_REGISTERPAGES = "registerpages";
		public static System.String PRM_REMINDDAYS = "reminddays";
		public static System.String PRM_SSPROJECTID = "ssprojectid";
		public static System.String PRM_SSSTOREIT = "ssstoreit";
		public static System.String PRM_SSALTPROJECTIDS = "altprojectids";
		/// <summary>
		/// These hold the same text as PRM_SSPROJECTID and PRM_SSSTOREIT, so either pair produces
		/// the same key.
		/// </summary>
		public static System.String PRM_VOBPROJECTID = "ssprojectid";
		public static System.String PRM_VOBSTOREIT = "ssstoreit";

		// STOREDATAENTRY
		public static System.String CMD_STOREDATAENTRY = "STOREDATAENTRY";
		public static System.String PRM_FIRSTNAME = "firstname";
		public static System.String PRM_LASTNAME = "lastname";
		public static System.String PRM_EMAIL = "email";
		public static System.String PRM_COUNTRYID = "country_id";
		public static System.String PRM_SERIAL = "serial";
		public static System.String PRM_OPTIN = "optin";

		// REGISTER
		public static System.String CMD_REGISTER = "REGISTER";
		public static System.String PRM_FORCE = "force";

		// LINK
		public static System.String CMD_LINK = "LINK";
		public static System.String PRM_URL = "url";
		/// <summary>
		/// PRMVAL_ constants are values for PRM_URL, not parameter names.
		/// </summary>
		public static System.String PRMVAL_SUPPORT = "support";
		public static System.String PRMVAL_WEBBOARD = "webboard";
		public static System.String PRMVAL_PRODUCT = "product";
		public static System.String PRMVAL_INSTANT = "instant";

		// SETREGISTERED
		public static System.String CMD_SETREGISTERED = "SETREGISTERED";
		public static System.String PRM_ISREGISTERED = "isregistered";
		/// <summary>
		/// The registered flag travels as the text "0" or "1", not as a number.
		/// </summary>
		public static System.String PRMVAL_NOTREGISTERED = "0";
		public static System.String PRMVAL_REGISTERED    = "1";

		// ADDFEATURE
		public static System.String PRM_FEATUREID = "feature_id";
		public static System.String PRM_FEATURENAME = "featurename";
		public static System.String PRM_FEATUREALIAS = "alias";
		public static System.String CMD_ADDFEATURE = "ADDFEATURE";
		public static System.String PRM_LICENSETYPE = "licensetype";
		/// <summary>
		/// PRMVAL_FULL and PRMVAL_DEMO are the text forms of LicenseTypes.Full (0) and
		/// LicenseTypes.Demo (1).
		/// </summary>
		public static System.String PRMVAL_FULL = "0";
		public static System.String PRMVAL_DEMO = "1";
		public static System.String PRM_EXPIRETYPE = "expiretype";
		/// <summary>
		/// PRMVAL_PERMANENT and PRMVAL_DAYS are the text forms of ExpireTypes.Permanent (0) and
		/// ExpireTypes.Days (1).
		/// </summary>
		public static System.String PRMVAL_PERMANENT = "0";
		public static System.String PRMVAL_DAYS = "1";
		public static System.String PRM_EXPIREVALUE = "expirevalue";
		public static System.String PRM_KEY = "key";

		// ADDITEM
		public static System.String CMD_ADDITEM = "ADDITEM";
		public static System.String PRM_ITEMID = "itemid";
		public static System.String PRM_UNLOCKTYPE = "unlocktype";
		/// <summary>
		/// PRMVAL_APP and PRMVAL_DECRYPT match UnlockTypes.App (0) and UnlockTypes.Decrypt (1).
		/// </summary>
		public static System.String PRMVAL_APP = "0";
		public static System.String PRMVAL_DECRYPT = "1";
		public static System.String PRM_DISKNAME = "diskname";
		public static System.String PRM_FROM = "from";
		public static System.String PRM_TO = "to";
		public static System.String PRM_MOREFEATURES = "morefeatures";

		// ADDFILEITEMS
		public static System.String CMD_ADDFILEITEMS = "ADDFILEITEMS";
		public static System.String PRM_FILENAME = "filename";
		public static System.String PRM_DEFAULTFROMPATH = "defaultfrom";
		public static System.String PRM_DEFAULTTOPATH = "defaultto";
		public static System.String PRM_DEFAULTDISKNAME = "defaultdiskname";
		public static System.String CMD_FILECOMMANDS = "FILECOMMANDS";
		public static System.String CMD_CHECKFEATURE = "CHECKFEATURE";
		public static System.String PRM_UNLOCKUI = "unlockui";

		// UNLOCK
		public static System.String CMD_UNLOCKUI = "UNLOCK";
		public static System.String PRM_FREEFEATURE = "freefeature";
		public static System.String PRM_PHONE = "phone";
		public static System.String PRM_SILENT = "silent";

		// KEYENTRY
		public static System.String CMD_KEYENTRY = "KEYENTRY";

		// ADDKEY
		public static System.String CMD_ADDKEY = "ADDKEY";

		// GETVALUE
		public static System.String CMD_GETVALUE = "GETVALUE";
		/// <summary>
		/// valname picks which value GETVALUE writes into the result buffer, using one of the
		/// four-letter GV_ codes below.
		/// </summary>
		public static System.String PRM_VALUENAME = "valname";

		/// <summary>
		/// The first letter of each code matches its group in the constant name: USER, PROD, FEAT,
		/// ITEM or SYSTEM.
		/// </summary>
		public static System.String GV_USER_FIRSTNAME = "UFNM";
		public static System.String GV_USER_LASTNAME = "ULNM";
		public static System.String GV_USER_COUNTRYID = "UCNT";
		public static System.String GV_USER_EMAIL = "UEML";
		public static System.String GV_USER_OPTOUT = "UOPT";
		public static System.String GV_PROD_NAME = "PNAM";
		public static System.String GV_PROD_SERIAL = "PSRL";
		public static System.String GV_PROD_SERIAL_SUBTYPE = "PSSB";
		public static System.String GV_PROD_REMINDDAYS = "PRMD";
		public static System.String GV_PROD_REGISTERED = "PREG";
		public static System.String GV_PROD_LANGUAGE = "PLNG";
		public static System.String GV_FEAT_NAME = "FNAM";
		public static System.String GV_FEAT_LICENSETYPE = "FLTP";
		public static System.String GV_FEAT_EXPIRETYPE = "FETP";
		public static System.String GV_FEAT_EXPIREVALUE = "FEVL";
		public static System.String GV_FEAT_EXPIREREMAIN = "FERM";
		public static System.String GV_FEAT_KEY = "FKEY";
		public static System.String GV_ITEM_UNLOCKTYPE = "IUNT";
		public static System.String GV_ITEM_DISKNAME = "IDNM";
		public static System.String GV_ITEM_FROMFILE = "IFRF";
		public static System.String GV_ITEM_TOFILE = "ITOF";
		public static System.String GV_ITEM_FEATUREID = "IFET";
		/// <summary>
		/// Indexed feature-id codes sit beside the unindexed IFET code.
		/// </summary>
		public static System.String GV_ITEM_FEATUREID0 = "IFT0";
		public static System.String GV_ITEM_FEATUREID1 = "IFT1";
		public static System.String GV_ITEM_FEATUREID2 = "IFT2";
		public static System.String GV_ITEM_FEATUREID3 = "IFT3";
		/// <summary>
		/// GetPassport requests this code.
		/// </summary>
		public static System.String GV_SYSTEM_CHALLENGEKEY = "SCHK";

		// DELUSER
		public static System.String CMD_DELUSER = "DELUSER";

		// DELPRODUCT
		public static System.String CMD_DELPRODUCT = "DELPRODUCT";

		// DELFEATURE
		public static System.String CMD_DELFEATURE = "DELFEATURE";

		// DELITEMS
		public static System.String CMD_DELITEMS = "DELITEMS";

		// DEBUGDISPLAY
		public static System.String CMD_DEBUGDISPLAY = "DEBUGDISPLAY";

		// KEYDISPLAY
		public static System.String CMD_KEYDISPLAY = "KEYDISPLAY";

		/// <summary>
		/// Values are sent as product_id; callers cast them to int before formatting.
		/// </summary>
		public enum ProductIDs {
			InstantPhotoAlbum = 1432,
			PCTV = 6,
			PCTV_USB2 = 2123,
			ShowCenter = 1481,
			MediaCenter2 = 22005,
			MediaCenter3 = 22008,
			MediaCenter4 = 40005,
			TVCenter4 = 40006,
			PRODUCTID_COMPLETE_TEN_FEET = 40007,
			PRODUCTID_COMPLETE_VIP = 40008
		};

		/// <summary>
		/// Values are sent as feature_id, for example to CheckFeature.
		/// </summary>
		public enum FeatureIDs {
			DolbyDownmix = 100132,
			MPEG2 = 999999,
			MPEG4 = 100109,
			MP3 = 100104,
			Dolby2 = 100105,
			Dolby51 = 100106,
			Dolby2Decoder = 100154
		};

		public enum LicenseTypes
		{
			/// <summary>
			/// Any (2) has no matching PRMVAL_ text constant.
			/// </summary>
			Full = 0, Demo, Any
		};

		public enum ExpireTypes
		{
			Permanent = 0, Days, Any
		};

		public enum UnlockTypes
		{
			App = 0, Decrypt
		};

		public enum KeyTypes
		{
			Initial = 0, Server, Any
		};

		/// <summary>
		/// Values below ErrorBase (16) are statuses and the rest are errors. Good and FullPermanent
		/// share 0, and ErrorBase and ErrorRunPixieTool share 16. PixieCommand returns Int32, so
		/// compare after a cast; for example, a CheckFeature result of 4 reads as DemoExpires.
		/// </summary>
		public enum ResultCodes: long {
			Good					= 0L, 
			FullPermanent			= 0L, 
			FullExpires			    = 1L, 
			FullExpired				= 2L, 
			DemoPermanent			= 3L, 
			DemoExpires				= 4L, 
			DemoExpired				= 5L,
			GoodEOF				    = 10L, 

			ErrorBase				= 16L, 
			ErrorRunPixieTool		= 16L, 
			ErrorNoCrypt			= 17L, 
			ErrorCreate				= 18L, 
			ErrorWrite				= 19L, 
			ErrorOpen				= 20L, 
			ErrorRead				= 21L, 
			ErrorBadData			= 22L, 
			ErrorMode				= 23L, 
			ErrorMemory				= 24L, 
			ErrorBadChecksum		= 25L, 
			ErrorUnknown			= 26L, 
			ErrorBadProduct			= 27L, 
			ErrorBadParameters		= 28L, 
			ErrorNoProductID		= 29L, 
			ErrorFeatureNotFound	= 30L, 
			ErrorNoItemID			= 31L, 
			ErrorItemNotFound		= 32L, 
			ErrorNoFeatureID		= 33L, 
			ErrorNoFileName			= 34L, 

			ErrorKeyNotValid		= 35L, 
			ErrorKeyNotServer		= 36L, 
			ErrorBadCommand			= 37L, 
			ErrorUserCancel			= 38L, 
			ErrorBadSerial			= 39L, 
			ErrorLimitedUser		= 40L, 
			ErrorBothAny			= 41L, 
			ErrorNoInternet			= 42L,
			/// <summary>
			/// The wrapper produces this code itself, without calling the library, when the library
			/// could not be loaded.
			/// </summary>
			ErrorDllNotLoaded		= 43L
		};
		#endregion

		#region Imports
		/// <summary>
		/// Strings are marshalled as ANSI. The result StringBuilder is the output buffer, and its
		/// capacity bounds what the library may write; the callers here allocate 255.
		/// </summary>
		[DllImport("Pixie", EntryPoint="PixieCommandA")]
		private extern static System.Int32 PixieCommandA(
			[MarshalAs(UnmanagedType.LPStr)] System.String command,
			[MarshalAs(UnmanagedType.LPStr)] System.String param,
			[MarshalAs(UnmanagedType.LPStr)] System.Text.StringBuilder result);
		

		[DllImport("kernel32")]
		private static extern IntPtr LoadLibrary(string name);

		[DllImport("kernel32")]
		private static extern int FreeLibrary(IntPtr handle);
		#endregion

		/// <summary>
		/// Zero means the library is not loaded; PixieCommand and the finalizer both test this.
		/// </summary>
		private IntPtr m_Handle = IntPtr.Zero;

		public Pixie()
		{
			// Any exception is swallowed, and a failed LoadLibrary returns zero rather than
			// throwing. Either way construction succeeds and later calls return ErrorDllNotLoaded.
			try
			{
				// This is the default location under Program Files, used when the registry gives
				// no override.
				string sharedFiles = Path.Combine(
					Environment.GetFolderPath( Environment.SpecialFolder.ProgramFiles ),
					"Elreno\\Shared Files" );

				// The override applies only when the key exists and SharedFiles holds a string;
				// otherwise the default folder stays.
				RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Elreno Systems\\miroVIDEO Settings");
				if (key != null)
				{
					string path = key.GetValue("SharedFiles") as string;
					if (path != null)
						sharedFiles = path;
				}

				// For example, a SharedFiles value of C:\S gives C:\S\Pixie\Pixie.dll.
				string pixiePath = Path.Combine(sharedFiles, "Pixie\\Pixie.dll");

				m_Handle = LoadLibrary(pixiePath);
			}
			catch {}
		}

		/// <summary>
		/// This factory does no more than call the constructor.
		/// </summary>
		public static Pixie CreateInstance()
		{
			return new Pixie();
		}

		/// <summary>
		/// The handle is freed once, only when the object is collected; the class has no Dispose.
		/// </summary>
		~Pixie()
		{
			if (m_Handle != IntPtr.Zero)
				FreeLibrary(m_Handle);
		}

		/// <summary>
		/// When result is null, a 255-character buffer is created and then dropped, so the caller
		/// sees only the return code.
		/// </summary>
		public int PixieCommand(string command, string param, StringBuilder result)
		{
			if (m_Handle == IntPtr.Zero) // PixieTool really absent
				return (int)ResultCodes.ErrorDllNotLoaded;

			//--- Call
			if (result == null)
				result = new StringBuilder(255);
			return PixieCommandA(command, param, result);
		}
		/// <summary>
		/// For productID 40005 the parameter is "valname=SCHK,product_id=40005". The return code is
		/// ignored, so on failure this returns whatever the buffer holds, which is empty if the
		/// library wrote nothing.
		/// </summary>
		public string GetPassport(int productID)
		{			
			StringBuilder passport = new StringBuilder(255);

			String values = String.Format("{0}={1},{2}={3}", 
				BraviVia.Pixie.PRM_VALUENAME, BraviVia.Pixie.GV_SYSTEM_CHALLENGEKEY, 
				BraviVia.Pixie.PRM_PRODUCTID, productID);

			this.PixieCommand(BraviVia.Pixie.CMD_GETVALUE, values, passport);

			return passport.ToString();
		}
		/// <summary>
		/// Returns the library's code, read against ResultCodes, with no output text.
		/// </summary>
		public int CheckFeature(
			int productID,
			int featureID,
			bool unlockUI)
		{
			string param = String.Format("{0}={1},{2}={3}",
				BraviVia.Pixie.PRM_PRODUCTID, productID, BraviVia.Pixie.PRM_FEATUREID, featureID);

			// The flag is appended as a bare word with no "=value", for example
			// "product_id=40005,feature_id=100109,unlockui".
			if (unlockUI)
				param = param + ",unlockui";

			return PixieCommand(BraviVia.Pixie.CMD_CHECKFEATURE, param, null);
		}
		/// <summary>
		/// Runs KEYENTRY for the product and discards both the return code and any result text.
		/// </summary>
		public void EnterKeys(Int32 productID)
		{
			string param = String.Format("{0}={1}",
				Pixie.PRM_PRODUCTID, productID);
                
			PixieCommand(BraviVia.Pixie.CMD_KEYENTRY, param, null);
		}
	}
}
