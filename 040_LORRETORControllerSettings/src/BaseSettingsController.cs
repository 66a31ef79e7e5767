using System;
using System.Collections;
using System.IO;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.Controller.Settings
{
	#region SettingsChangedEventArgs

	/// <summary>
	/// Raised on changes applied to a kylabel in the setting
	/// </summary>
	public class SettingsChangedEventArgs
	{
		private string settingValue;
		private string settingKey;

		public SettingsChangedEventArgs( string aSettingKey, string aSettingValue )
		{
			this.settingValue = aSettingValue;
			this.settingKey = aSettingKey;
		}

		/// <summary>
		/// Returns the Key of the LabelsSetting that's changed
		/// </summary>
		public string SettingKey
		{
			get { return settingKey; }
		}

		/// <summary>
		/// Returns the Value of the Setting that change has Occured
		/// </summary>
		public string SettingValue
		{
			get { return settingValue; }
		}
	}

	/// <summary>
	/// Listens to LabelChanged: the controller that raised it and the label's key and new value.
	/// </summary>
	public delegate void SettingsChangedEventHandler(object sender, SettingsChangedEventArgs e);

	#endregion

	#region BaseSettingsController

	/// <summary>
	/// Super class forall the Settings Controllers.
	/// </summary>
	public abstract class BaseSettingsController : Controller.Base.BaseController
	{
		public event SettingsChangedEventHandler LabelChanged;
		private Hashtable settingsTable;

		#region Public Methods

		/// <summary>
		/// Returns whether or not values have been changed from initial states
		/// </summary>
		/// <returns>True if changed false otherwise</returns>
		public bool HasChanged()
		{
			// The settings table may already have been released by Dispose.
			if (this.settingsTable == null)
			{
				return false;
			}

			bool result = false;
            foreach (DictionaryEntry entry in this.settingsTable)
            {
                // Any single changed list makes the whole controller report a change; the loop
                // keeps going but the result cannot go back to false.
                result = result || (((KeyValueList)entry.Value).HasChanged);
            }
			return result;
		}

		/// <summary>
		/// Sets the value to the label to the one after the current value
		/// </summary>
		/// <param name="aPropertyName">Key to Identify the KeyValueList</param>
		public void NextLabel(string aPropertyName)
		{
			KeyValueList setting = this.GetSettings(aPropertyName);
			if (setting == null)
			{
				return;
			}

			// The label event carries the display value, not the key; the key is what gets written
			// on save.
			this.InvokeLabelChangedEvent(aPropertyName, setting.GetNextValue());
		}

		/// <summary>
		/// Sets the value of the label to be the one before the current value
		/// </summary>
		/// <param name="aPropertyName">Key to Identify the KeyValueList</param>
		public void PreviousLabel(string aPropertyName)
		{
			KeyValueList setting = this.GetSettings(aPropertyName);
			if (setting == null)
			{
				return;
			}
			this.InvokeLabelChangedEvent(aPropertyName, setting.GetPreviousValue());
		}

		/// <summary>
		/// Sets each label to its initial state
		/// </summary>
		public void Initialize()
		{
			// With no listener there is nothing to refresh, so the table is not walked at all.
			if (this.LabelChanged == null)
			{
				return;
			}

			// This throws if called after Dispose, because the table is then null and is not
			// checked here.
			foreach (DictionaryEntry entry in settingsTable)
			{
				string settingKey = (string)entry.Key;
				string settingValue = string.Empty;
				KeyValueList settingsList = GetSettings(settingKey);
				if (settingsList != null)
				{
					// Reading Value on a list that has not been positioned selects its first key
					// and fixes that as the initial state.
					settingValue = settingsList.Value;
				}
				this.InvokeLabelChangedEvent(settingKey, settingValue);
			}
		}

		/// <summary>
		/// Saves a the list of properties in this Controller to the Config File. Called
		/// to overridden in the specific Setting subclasses for saving specific settings
		/// </summary>
		public virtual void SaveSettings()
		{
            // Subclasses call this last, after their SetProperty calls, so the values they stage
            // are the ones written out.
            PmcSettingsManager.GetInstance().SetPMCSettings();
		}

		#endregion

		/// <summary>
		/// Cleans the Controller to ensure the GC collects this safely
		/// </summary>
		public override void Dispose()
		{
			this.settingsTable = null;
			base.Dispose();
		}

		#region Protected
		protected BaseSettingsController()
		{
			this.settingsTable = new Hashtable();
			// The store is loaded before any subclass constructor builds its lists, so those lists
			// can start from the stored values.
			PmcSettingsManager.GetInstance().GetPMCSettings();
		}

		protected KeyValueList GetSettings(string aPropertyName)
		{
			if (this.settingsTable == null)
			{
				return null;
			}
			return (KeyValueList)this.settingsTable[aPropertyName];
		}

		/// <summary>
		/// Adds or replaces the KeyValueList stored for a property
		/// </summary>
		/// <param name="aPropertyName">Key to Identify the KeyValueList</param>
		/// <param name="aList">List of key-value pairs for the property</param>
		protected void AddSettings(string aPropertyName, KeyValueList aList)
		{
			// A second add for the same property replaces the list, which lets the quality list be
			// rebuilt after the format changes.
			if (settingsTable.ContainsKey(aPropertyName))
			    settingsTable.Remove(aPropertyName);

			settingsTable.Add(aPropertyName, aList);
		}

		/// <summary>
		/// Saves a setting's value to the section of the config file
		/// </summary>
		/// <param name="aPropertyName">Key to Identify the Setting</param>
		/// <returns>True if the value had changed and was saved</returns>
	    protected bool SaveSettingValue(string aPropertyName)
	    {
	        // An empty name is rejected; a null name is not caught here and the lookup below would
	        // throw.
	        if (aPropertyName == string.Empty)
	        {
	            return false;
	        }

            if (this.settingsTable == null)
            {
                return false;
            }

            KeyValueList settingsList = (KeyValueList)this.settingsTable[aPropertyName];
	        if (settingsList == null)
	        {
	            return false;
	        }

	        // Only changed values are written, so an unchanged option never overwrites what is
	        // already in the store.
	        bool result = settingsList.HasChanged;
	        if (result)
	        {
	            // The key, not the display value, is what gets written to the store.
	            PmcSettingsManager.GetInstance().SetProperty(aPropertyName, settingsList.Key);
	        }
	        return result;
	    }

        /// <summary>
        /// Get a String that has entries delimited by delimiter while array starts from 0th index
        /// </summary>
        private static ArrayList FillArrayList(string anEnumeration)
        {
            return new ArrayList(anEnumeration.Split(delimiters.ToCharArray()));
        }

        /// <summary>
        /// Same as SaveSettingValue but without the empty-name and disposed checks, so it throws
        /// after Dispose.
        /// </summary>
        protected bool SaveCapSettingValue(string aPropertyName)
        {
            KeyValueList settingsList = (KeyValueList)this.settingsTable[aPropertyName];
            if (settingsList == null)
            {
                return false;
            }
            bool result = settingsList.HasChanged;
            if (result)
            {
                PmcSettingsManager.GetInstance().SetProperty(aPropertyName, settingsList.Key);
            }
            return result;
        }

        /// <summary>
        /// Writes whatever key is current even when the index has not moved, for values whose list
        /// may have been rebuilt since load.
        /// </summary>
        protected bool ForceSaveCapSettingValue(string aPropertyName)
        {
            KeyValueList settingsList = (KeyValueList)this.settingsTable[aPropertyName];
            if (settingsList == null)
            {
                return false;
            }
            PmcSettingsManager.GetInstance().SetProperty(aPropertyName, settingsList.Key);
            return true;
        }

		/// <summary>
		/// Method to Invoke the Label Changed Event
		/// </summary>
		/// <param name="aPropertyName">Key to Identify the KeyValueList to Change</param>
		/// <param name="aPropertyValue">new Value to go with the key</param>
		protected void InvokeLabelChangedEvent(string aPropertyName, string aPropertyValue)
		{
			if (this.LabelChanged == null)
			{
				return;
			}
			this.LabelChanged (this, new SettingsChangedEventArgs(aPropertyName,aPropertyValue));
		}

		#endregion

		#region Variales
        private static readonly string delimiters = ",";
		#endregion
	}

	#endregion
}
