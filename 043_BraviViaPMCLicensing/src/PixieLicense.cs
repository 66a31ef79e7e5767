/*
 * Works out which licensed product is installed and answers feature questions for it. The
 * constructor probes each candidate product id through the licensing library's get-value command
 * and keeps the first one that answers. That id then feeds every CheckFeature call, the public
 * GetValue query and the IsFull edition rules. Some answers also read registry flags or the
 * RunAsTvCentral switch, so set that switch before asking about ten-foot or D2D features.
 */
using System;
using System.Text ;

namespace BraviVia.PMC.Licensing
{
	public class PixieLicense : ILicense
	{
		private Pixie	pixie;
		private bool _runAsTvCentral;
		private const string GV_PROD_SERIAL_SUBTYPE = "PSSB";
		private const string ELRENO_KEY = "Software\\Elreno Systems";
		private const string MOBILITY_FEATURE = "MobilityFeature";
		private const string MEDIA_CENTER_KEY = "Software\\Elreno Systems\\MediaCenter";
		private const string ENABLE_TEN_FEET = "Enable.TenFeet";

		/// <summary>
		/// Probe order matters: the first id that answers wins, so the ten-foot product takes
		/// precedence over VIP.
		/// </summary>
		static Pixie.ProductIDs[] _productIdsToTest = new Pixie.ProductIDs[] 
															{Pixie.ProductIDs.PRODUCTID_COMPLETE_TEN_FEET, 
															Pixie.ProductIDs.PRODUCTID_COMPLETE_VIP};
		Pixie.ProductIDs _productId = Pixie.ProductIDs.PRODUCTID_COMPLETE_TEN_FEET;

		public PixieLicense()
		{
			this.pixie = new Pixie();
			foreach (Pixie.ProductIDs productId in _productIdsToTest)
			{
				try
				{
					// The throwing overload lets a product that does not answer skip to the next
					// candidate; the returned value is ignored.
					GetValue(GV_PROD_SERIAL_SUBTYPE, productId);
					_productId = productId;
				}
				catch
				{
					continue;
				}
				return;
			}
			// No candidate answered, so fall back to the ten-foot product.
			_productId = Pixie.ProductIDs.PRODUCTID_COMPLETE_TEN_FEET;
		}

		public string ProductName
		{
			get
			{
				return _productId.ToString();
			}
		}

		/// <summary>
		/// All three are needed: a full edition, not running as TV central, and the per-user
		/// registry flag.
		/// </summary>
		public bool IsTenFtAvailable()
		{
			return IsFull && !_runAsTvCentral && IsTenFtDeployed();
		}

		public bool IsDiskPlaybackAvailable()
		{
			return IsFull;
		}

		public bool IsEpgAvailable()
		{
			return true;
		}

		public bool IsScheduledRecordingAvailable()
		{
			return true;
		}

		public bool IsDordaLinAvailable()
		{
			return true;
		}

		public bool IsMediaManagerAvailable()
		{
			return IsTenFtAvailable();
		}

		public bool IsMPEG2Available()
		{
			return CheckFeature(999999);
		}

		public bool IsMPEG4Available()
		{
			return CheckFeature(100109);
		}

		public bool IsDivXAvailable()
		{
			return true;
		}

		public bool IsDolby51Available()
		{
			return CheckFeature(100106);
		}

		public bool IsDolby2Available()
		{
			return CheckFeature(100105);
		}

		public bool IsDolby2DecoderAvailable()
		{
			return CheckFeature(100154);
		}

		public bool IsD2DAvailable()
		{
			// TV central mode grants D2D even on an edition that is not full.
			return IsFull || _runAsTvCentral; 
		}

		public bool IsMobililtyAvailable()
		{
			try
			{
				Microsoft.Win32.RegistryKey regkeyxx;
				regkeyxx = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ELRENO_KEY);
				if (regkeyxx != null)
				{
					// Only whether the value exists matters; its content is never read.
					object obj = regkeyxx.GetValue(MOBILITY_FEATURE);
					regkeyxx.Close();
					return obj != null;
				}
			}
			catch
			{
			}
			return false;
		}

		public  bool IsTenFtDeployed()
		{
			try
			{
				Microsoft.Win32.RegistryKey regkeyxx;
				regkeyxx = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(MEDIA_CENTER_KEY);
				if (regkeyxx != null)
				{
					object obj = regkeyxx.GetValue(ENABLE_TEN_FEET);
					regkeyxx.Close();
					if (obj != null)
					{
						// A DWORD 1 or the string "True" gives true; a value Convert cannot read
						// throws and ends as false.
						return Convert.ToBoolean(obj);
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Write-only and false until set; it turns off IsTenFtAvailable and turns on
		/// IsD2DAvailable.
		/// </summary>
		public bool RunAsTvCentral
		{
			set
			{
				this._runAsTvCentral = value;
			}
		}

		public bool IsFull
		{
			get
			{
 				if (_productId == Pixie.ProductIDs.PRODUCTID_COMPLETE_TEN_FEET)
 					return true;
				else if (_productId == Pixie.ProductIDs.PRODUCTID_COMPLETE_VIP)
					return false;
				else
				{
					// Reached only for ids other than the two probed ones: subtypes 2, 3 and 4 are
					// not full, and anything else is, including the fallback 0.
					int serialSubType = SerialSubType;
					if (serialSubType > 1 && serialSubType <= 4)
						return false;
					else 
						return true;
				}
			}
		}

		public bool IsLE
		{
			get
			{
				return SerialSubType == 3;
			}
		}
		public bool IsSE
		{
			get
			{
				return SerialSubType == 2;
			}
		}
		public int SerialSubType
		{
			get
			{
				try
				{
					// GetValue gives null on failure, which makes Parse throw; that case and
					// non-numeric text both yield 0.
					return Int32.Parse(GetValue(GV_PROD_SERIAL_SUBTYPE));
				}
				catch  { }
				return 0;
			}
		}
	
		private bool CheckFeature(int aFeatureId)
		{
			int err;
			// The library reports success as 0; any other code means the feature is not licensed
			// for the current product.
			err = pixie.CheckFeature((int)_productId, aFeatureId, false);
			if (err != 0)
				return false;
			return true;
		}
		public string GetValue(string itemName)
		{
			try
			{
				StringBuilder sb = new StringBuilder(255);
				string m;
				// The query text is two name=value pairs joined by a comma: the item name and the
				// current product id as a number.
				m = string.Format("{0}={1},{2}={3}", 
					Pixie.PRM_VALUENAME, 
					itemName,
					Pixie.PRM_PRODUCTID,
					(int) _productId);
				if (pixie.PixieCommand(Pixie.CMD_GETVALUE, m, sb) == 0)
				{
					return sb.ToString();
				}
			}
			catch 
			{
			}
			return null;
		}

		/// <summary>
		/// Unlike the public overload, this takes an explicit product id and throws on failure,
		/// which the constructor's probing relies on.
		/// </summary>
		string GetValue(string itemName, Pixie.ProductIDs productId)
		{
			StringBuilder sb = new StringBuilder(255);
			string m;
			m = string.Format("{0}={1},{2}={3}", 
				Pixie.PRM_VALUENAME, 
				itemName,
				Pixie.PRM_PRODUCTID,
				(int) productId);
			if (pixie.PixieCommand(Pixie.CMD_GETVALUE, m, sb) == 0)
			{
				return sb.ToString();
			}
			else
			{
				throw new Exception("parameter not availbale");
			}
		}

    }
}
