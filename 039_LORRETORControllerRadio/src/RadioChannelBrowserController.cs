using LORRETOR.Controller.Browser;
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using BraviVia.PMC.PMCSettingsManager;

namespace LORRETOR.Controller.Radio
{
	/// <summary>
	/// Browser controller for radio channels.
	/// </summary>
	public class RadioChannelBrowserController : BrowserController
	{
		#region CONSTRUCTORS

		/// <summary>
		/// constructor
		/// </summary>
		public RadioChannelBrowserController() : base() { }

		// The radio selection is kept as the item itself, not as an index into the current folder.
		private IItem selectedItem;

		#endregion

		#region PROPERTIES

		/// <summary>
		/// Gets and sets the selected item.
		/// </summary>
		public override IItem SelectedItem
		{
			// The setter stores the value without checks, so a null or any item kind replaces the
			// current selection.
			get 
			{ 
				return selectedItem; 
			}
			set
			{
				selectedItem = value;
			}
		}

		/// <summary>
		/// Gets the name of the channel list currently in use.
		/// </summary>
		public string ActiveRadioChannelList => PmcSettingsManager.GetInstance().GetProperty("RadioChannel.ChannelList");
		#endregion
	}
}
