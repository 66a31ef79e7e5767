using System;
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using LORRETOR.Typedefs;
using LORRETOR.Controller;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.ChannelPlayer;

namespace LORRETOR.UI.Forms.TenFt
{
	/// <summary>
	/// Form topology for LORRETOR 10ft EpgPlayerForm.
	/// </summary>
	public class Epg10ftFormTopology : TvInfo10ftTopology
	{
		#region variables (private)

		/// <summary>
		/// Progress bar indicating the played portion of the current show.
		/// </summary>
		private GalrozaProgressBar ShowProgressProgressBar;

		/// <summary>
		/// Epg controller instance used to communicate with epg entities.
		/// </summary>
		private EpgController epgController;

		/// <summary>
		/// Epg controller's selected lorretor epg entry.
		/// </summary>
		private IPMCEpgEntry currentLORRETOREpgEntry;

		/// <summary>
		/// Flag to indicate if there is a new show selected by epg controller.
		/// This is used to update the info title and description using newly selected
		/// lorretor epg entry.
		/// </summary>
		private bool isCurrentShowChanged;
		
		#endregion

		#region constructors
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aBaseForm"></param>
		/// <param name="aPlayerPaletteType"></param>
		public Epg10ftFormTopology(BaseForm aBaseForm, System.Type aPlayerPaletteType)
			: base(aBaseForm, aPlayerPaletteType)
		{
			// Common controls
			ShowProgressProgressBar = new GalrozaProgressBar();
			// The progress bar shows percent, 0 to 100; the value assigned in OnTimerTick is taken
			// to lie in this range.
			ShowProgressProgressBar.ControlID = "88";
			ShowProgressProgressBar.Parent = aBaseForm.GetPanel();
			ShowProgressProgressBar.Min = 0;
			ShowProgressProgressBar.Max = 100;
			ShowProgressProgressBar.Value = 0;
			ShowProgressProgressBar.TabStop = false;
			// The bar is display only and never takes focus from remote navigation.
			ShowProgressProgressBar.Selectable = false;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aBaseForm"></param>
		public Epg10ftFormTopology(BaseForm aBaseForm) : this(aBaseForm, null)
		{
		}

		#endregion

		#region methods (public)

		/// <summary>
		/// Initialize topology object details that are not child-form specific.
		/// Used in initializing logic shared by all child forms.
		/// Namely, creates the epg controller and hooks the timer.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			//Create epg controller instance.
			epgController = ControllerManager.GetInstance().CreateEPGController();

			// The current selection is read at once and marked changed, so the first timer tick
			// fills in the title and description without waiting for a SelectedShowChanged event.
			currentLORRETOREpgEntry = epgController.SelectedPMCEpgEntry;
			isCurrentShowChanged = true;

			epgController.SelectedShowChanged += new EventHandler(OnEpgControllerSelectedShowChanged);

			// Text and progress are refreshed on the shared timer, not when the event arrives, so
			// the event handler only records the new entry.
			CommonControls.TimerTick += new EventHandler(OnTimerTick);
		}

		/// <summary>
		/// Uninitializes EpgController.
		/// </summary>
		public override void Uninitialize()
		{
			// Remove timer handler
			CommonControls.TimerTick -= new EventHandler(OnTimerTick);

			// Remove event handler
			epgController.SelectedShowChanged -= new EventHandler(OnEpgControllerSelectedShowChanged);
			// Both handlers are detached before the controller is released; a new delegate over
			// the same method and target removes the earlier subscription.
			epgController = null;

			// Every Initialize creates a controller, so every Uninitialize has to release it.
			ControllerManager.GetInstance().ReleaseController(typeof(EpgController));

			base.Uninitialize();
		}

		/// <summary>
		/// Class specific setup.
		/// </summary>
		public override void SetUp()
		{
			base.SetUp();

			ShowProgressProgressBar.RescaleMode = true;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Use this property to make the progress bar visible (or to make the program position
		/// invisible) in the current EpgPlayer userinterface.
		/// The epg player can not provide position information for all epg providers, when it
		/// is currently tuned to the show being played.
		/// </summary>
		public bool IsProgressBarVisible
		{
			get
			{
				return ShowProgressProgressBar.Visible;
			}
			set
			{
				ShowProgressProgressBar.Visible = value;
			}
		}

		#endregion

		#region methods (private)
	
		/// <summary>
		/// A timer event is sent occasionaly to triggers this function moves
		/// the name of the current show to the title field and the description to the notes
		/// field.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Not Used.</param>
		private void OnTimerTick(object sender, EventArgs e)
		{
			// Check if there is a selected show, otherwise clear title & description fields & update progress bar.
			if (currentLORRETOREpgEntry == null)
			{
				// With no selected show, the fields are blanked on every tick, not just once.
				this.SetInfoTitle("");
				this.SetInfoDescription("");
				ShowProgressProgressBar.Value = 0;
			}
			else
			{
				// Title and description are rewritten only after a show change, while the progress
				// moves on every tick.
				if (isCurrentShowChanged)
				{					
					// Update the name & description of the current program to suitable fields.
					this.SetInfoTitle(
						String.Format("{0} - {1}    {2}",
						DateTimeFormatter.FormatTime(currentLORRETOREpgEntry.StartTime),
						DateTimeFormatter.FormatTime(currentLORRETOREpgEntry.EndTime),
						currentLORRETOREpgEntry.Title));

					this.SetInfoDescription(currentLORRETOREpgEntry.ShortDescription);

					isCurrentShowChanged = false;
				}

				// Update the show progress.
				ShowProgressProgressBar.Value = currentLORRETOREpgEntry.GetShowProgress();
			}
		}

		/// <summary>
		/// Epg controller's SelectedShowChanged event handler.
		/// Retrieves newly selected lorretor epg entry from epg controller and
		/// updates isCurrentShowChanged accordingly.
		/// </summary>
		/// <param name="sender">Epg controller.</param>
		/// <param name="e">Event args.</param>
		private void OnEpgControllerSelectedShowChanged(object sender, EventArgs e)
		{
			// Only the entry and the flag are stored here; the next timer tick does the display
			// update.
			currentLORRETOREpgEntry = epgController.SelectedPMCEpgEntry;

			isCurrentShowChanged = true;
		}

		#endregion

		#region properties (private)

		Common10ftControls CommonControls
		{
			get
			{
				// Null when the base controls are not Common10ftControls; Initialize and
				// Uninitialize dereference it without a check.
				return base.CommonControls as Common10ftControls;
			}
		}

		#endregion
	}
}
