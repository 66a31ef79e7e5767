// Stands in for DiscAPI, the COM library of the DVD burner that the PVR plug-in (051) records to and
// the settings (073) list. There is no disc drive here: the burner list is empty, so no burner is
// ready, and a disc maker is never handed out (the DVD destination of stubs/PcleDvdRtDestinationLib
// refuses to create one).
namespace DiscAPI
{
	public interface IDiscBurner
	{
		void SetBurnerMode(int mode);
		int GetBurnerId(int index);
		void OpenBurnerTray(int index);
		void CloseBurnerTray(int index);
		void Shutdown();
		string GetBurnerName(int index);
		bool IsBurnerReady(int index);
		bool IsDiscErasable(int index);
		bool IsDiscBlank(int index);
		int GetBurnerIndexFromName(string name);
	}

	public interface IDiscMaker
	{
		void Create(int mode);
		void SetParam(int param, object value);
		void SetDiscVolumeName(string name);
		void SetBurner(int index);
		void PrimeDiscMedia();
		bool IsDiscMediaPrimed();
		void SetDiscTargetPath(string path);
		void SetRootDir(string path);
		void InitializeStreaming(object video, object audio, object subpicture);
		void StartStreaming();
		long GetStreamingTime();
		void StopStreaming();
		void WriteMenuInfo();
		int GetStreamingStatus();
	}

	/// <summary>
	/// The machine's burners: none.
	/// </summary>
	public class DiscBurnerClass : IDiscBurner
	{
		public void SetBurnerMode(int mode) { }
		public int GetBurnerId(int index) { return -1; }
		public void OpenBurnerTray(int index) { }
		public void CloseBurnerTray(int index) { }
		public void Shutdown() { }
		public string GetBurnerName(int index) { return null; }
		public bool IsBurnerReady(int index) { return false; }
		public bool IsDiscErasable(int index) { return false; }
		public bool IsDiscBlank(int index) { return false; }
		public int GetBurnerIndexFromName(string name) { return -1; }
	}
}
