namespace BraviVia.PMC.WMCEConnector.PMCScriptingObjects
{
	using System;
	using BraviVia.PMC.PMCSettingsManager;
	using BraviVia.QUASL;

	/// <summary>
	/// Lets pages read and write PMC's settings by name; one for the process.
	/// </summary>
	public class DataManager : AbstractScriptingObject, IDataManager
	{
		private static DataManager _instance;

		public static DataManager Instance
		{
			get
			{
				if (_instance == null)
					_instance = new DataManager();
				return _instance;
			}
		}

		private DataManager()
		{
		}

		#region IDataManager Members

		/// <summary>
		/// The setting's value, null if it is not set.
		/// </summary>
		public string GetValue(string key)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "DataManager.GetValue(" + key + ")");
			return PmcSettingsManager.GetInstance().GetProperty(key);
		}

		public void SetValue(string key, string val)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "DataManager.SetValue(" + key + "," + val + ")");
			PmcSettingsManager.GetInstance().SetProperty(key, val);
		}

		#endregion
	}
}
