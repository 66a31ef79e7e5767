using System;
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Builds the list of capture lengths a user can pick, capped at a maximum duration.
	/// </summary>
	public class CaptureDuration
	{
		public CaptureDuration()
		{
		}

		#region Private properties

		private int[] RecTimes = { 5, 10, 15, 30, 45, 60, 90, 120, 150, 180, 240, 270, 300, 360, 420, 480, 540, 600, 660, 720, 780} ; 

		#endregion

		#region Public methods

		/// <summary>
		/// Sets up list of capture time elements, based on a maximum duration.
		/// </summary>
		/// <param name="maxDuration">Maximum duration of capture, expressed in minutes</param>
		/// <param name="bOnlyNumbers">If true then resultant string contains number minutes only, otherwise translated TimeSpan strings.</param>
		/// <returns>String containing comma-delimited time elements.</returns>
		public string SetupCapSize(int maxDuration, bool bOnlyNumbers)
		{
			string ret = "";
			string strMinutes = LanguageManager.GetInstance().GetString("Minute");
			for(int i=0; i < 21; i++)
			{
				int iRec = RecTimes[i];
			
				// The first preset at or above the maximum is replaced by the maximum, so no value
				// above it is ever listed.
				if (iRec < maxDuration)
				{
					if (bOnlyNumbers)
						ret += RecTimes[i].ToString() + ",";
					else
						ret += RecTimes[i].ToString() + " " + strMinutes + ",";
				}
				else
				{
					if (bOnlyNumbers)
						ret += maxDuration.ToString();
					else
						ret += maxDuration.ToString() + " " + strMinutes;
					return ret;
				}
			}
			return ret;
		}
		#endregion
	}
}
