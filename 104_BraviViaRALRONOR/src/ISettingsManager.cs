using System.Collections;

namespace BraviVia.RALRONOR
{
	/// <summary>
    /// Summary description for ISettingsManager.
	/// </summary>
    public interface ISettingsManager : IList
	{
        /// <summary>
        /// Selected index
        /// </summary>
        int SelectedIndex { get; set; }

        /// <summary>
        /// Added event
        /// </summary>
        event SettingsEventHandler Added;
        /// <summary>
        /// Removed event
        /// </summary>
        event SettingsEventHandler Removed;
        /// <summary>
        /// Selected event
        /// </summary>
        event SettingsEventHandler Selected;
	}
}
