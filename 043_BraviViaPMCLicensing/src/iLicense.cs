/*
 * Declares the license queries used by the rest of the program: the product name, per-feature
 * availability checks, raw value lookup by item name, edition properties and a write-only TV
 * central switch.
 */
namespace BraviVia.PMC.Licensing
{
	public interface ILicense
	{
		string ProductName
		{
			get;
		}

		bool IsTenFtAvailable();
		bool IsDiskPlaybackAvailable();
		bool IsEpgAvailable();
		bool IsScheduledRecordingAvailable();
		bool IsDordaLinAvailable();
		bool IsMediaManagerAvailable();
		bool IsMPEG2Available();
		bool IsMPEG4Available();
		bool IsDivXAvailable();
		bool IsDolby51Available();
		bool IsDolby2Available();
		bool IsDolby2DecoderAvailable();
		bool IsD2DAvailable();
		bool IsMobililtyAvailable();
		string GetValue(string itemName);
 
		/// <summary>
		/// Setting this changes the answers of some availability checks, so set it before querying
		/// them.
		/// </summary>
		bool RunAsTvCentral { set; }
		bool IsFull { get; }
		bool IsLE { get; }
		bool IsSE { get; }
		int SerialSubType { get; }
	}
}
