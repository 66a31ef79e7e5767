using System;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.Controller.Settings
{
	/// <summary>
	/// This class is a super class for Media Setting Classes
	/// </summary>
	public class MediaSettingsController : BaseSettingsController 
	{
		#region Variables
		private string repeatKey;
		private string shuffleKey;
		private string lastdirKey;
		private string fullscreenKey;
		#endregion

		#region Public Methods
		/// <summary>
		/// This is the Constructor of the Media Setting Controller. It takes as
		/// input a repeat, shuffle, starting directory and start fullscreen Keys so that
		/// it stores and loads keys from the config file 
		/// </summary>
		public MediaSettingsController(string aRepeatKey, string aShuffleKey, string aLastDirKey, string aFullScreenKey)
		{
			this.repeatKey = aRepeatKey;
			this.shuffleKey = aShuffleKey;
			this.lastdirKey = aLastDirKey;
			this.fullscreenKey = aFullScreenKey;
			// The last-directory key gets no list. It is read from and written to the store
			// directly.
			this.AddSettings(repeatKey, SettingsFactory.CreateOnOffList(repeatKey));
			this.AddSettings(shuffleKey, SettingsFactory.CreateOnOffList(shuffleKey));
			this.AddSettings(fullscreenKey, SettingsFactory.CreateYesNoList(fullscreenKey));
		}
		#endregion

		#region Overriden Methods

		/// <summary>
		/// Save the general Media Settings 
		/// </summary>
		public override void SaveSettings()
		{
			this.SaveSettingValue(repeatKey);
			this.SaveSettingValue(shuffleKey);
			this.SaveSettingValue(fullscreenKey);
			// This key has no list, so this call always returns false and writes nothing here.
			this.SaveSettingValue(lastdirKey);

			//Save to a file.
			base.SaveSettings();
		}

		/// <summary>
		/// this is the repeat property
		/// </summary>
		public bool Repeat
		{
			get
			{
				return this.GetSettingValueAsBool(repeatKey);
			}
			set
			{
				// The store is written at once, then the label is stepped so the on/off display
				// follows the new value.
				this.SetSettingValue(repeatKey, value.ToString());
				this.NextLabel(this.repeatKey);
			}
		}
		/// <summary>
		/// This is the shuffle property
		/// </summary>
		public bool Shuffle
		{
			get
			{
				return this.GetSettingValueAsBool(shuffleKey);
			}
			set
			{
				this.SetSettingValue(shuffleKey, value.ToString());
				this.NextLabel(this.shuffleKey);
			}
		}
		
		/// <summary>
		/// This is the last directory
		/// </summary>
		public string LastDir
		{
			get
			{
				return this.GetSettingValue(lastdirKey);
			}
			set
			{
				this.SetSettingValue(lastdirKey, value);
			}
		}
		/// <summary>
		/// This is the method that toggles the state of the Shuffle key
		/// </summary>
		/// <returns>the new state of the shuffle key</returns>
		public bool SwitchShuffle()
		{
			this.Shuffle = !this.Shuffle;
			return this.Shuffle;
		}
		
		/// <summary>
		/// This is the method that toggles the state of the repeat key
		/// </summary>
		/// <returns>the new state of the repeat key</returns>
		public bool SwitchRepeat()
		{
			// The getter reads back from the store, so the value returned is what was actually
			// written.
			this.Repeat = !this.Repeat;
			return this.Repeat;
		}
		#endregion

		#region Protected
		/// <summary>
		/// This method gets the Key's value from the Config File
		/// </summary>
		/// <param name="key">Key</param>
		/// <returns>Value Associated with Key</returns>
		protected string GetSettingValue(string key)
		{
			// An empty key returns an empty string without asking the store.
			if (key == string.Empty)
			{
				return string.Empty;
			}
			else
			{
				return PmcSettingsManager.GetInstance().GetProperty(key);
			}
		}

		/// <summary>
		/// Gets a String value as a bool Value
		/// </summary>
		/// <param name="key">Key</param>
		/// <returns>Value Associated with Key as a bool</returns>
		protected bool GetSettingValueAsBool(string key)
		{
			// A missing or unreadable value is read as false.
			return PmcSettingsManager.GetInstance().GetPropertyAsBool(key, false);
		}

		/// <summary>
		/// This method sets the Key-value string in the config
		/// </summary>
		/// <param name="key">Key</param>
		/// <param name="value">Value Associated with Key</param>
		protected void SetSettingValue(string key, string value)
		{
			if (key == string.Empty)
			{
				return ;
			}

			PmcSettingsManager.GetInstance().SetProperty(key, value);
		}
		#endregion
	}
}
