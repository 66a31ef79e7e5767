namespace LORRETOR.UI.Forms.TenFt
{
	using System.Resources;
	using LORRETOR.Controller;
	using LORRETOR.Controller.ChannelPlayer;
	using LORRETOR.Controller.Radio;
	using LORRETOR.Controller.Settings;
	using LORRETOR.Controller.Tv;
    using LORRETOR.Typedefs;

	/// <summary>
	/// Implements a Channelbrowser for 3-step-mode.
	/// </summary>
	public class RadioChannelBrowser10ftUI : ChannelBrowser10ftUI
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public RadioChannelBrowser10ftUI()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Set the stored action to null to prevent the handling in base class when re-showing this form
		/// </summary>
		/// <param name="aStoredAction">not used</param>
		public override void SetStoredAction(string aStoredAction)
		{
			// Discards any stored action, so re-showing this form does not repeat a previous
			// action.
			base.SetStoredAction(null);
		}

		#region implements UI state machine
		/// <summary>
		/// called when this form is initialized
		/// </summary>
		public override void Initialize()
		{
			base.Initialize ();
			ControllerManager controllerManager = ControllerManager.GetInstance();
			// The scheduled recording controller is created for the lifetime of this form and
			// released in Uninitialize.
			controllerManager.CreateScheduledRecordingController();
		}

		/// <summary>
		/// called when this form is uninitialized
		/// </summary>
		public override void Uninitialize()
		{
			// Released before the base class releases the radio controller, the reverse of the
			// order of creation.
			ControllerManager.GetInstance().ReleaseController(typeof(ScheduledRecordingController));
			base.Uninitialize();
		}		
		#endregion
	
		#region implement browser10ftUI
		/// <summary>
		/// Gets the concrete player ft form topology for this radio browser form
		/// </summary>
		/// <returns>the player fttopology for this form</returns>
		protected override BaseFormTopology CreateTopology()
		{
			return new RadioPlayerFormTopology(this);
		}
		#endregion
		#region implement ChannelBrowser10ftUI
		protected override ChannelPlayerController CreateChannelPlayerController()
		{	
			return ControllerManager.GetInstance().CreateRadioController();
		}

		/// <summary>
		/// Dispose the member.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Detemines if a channel is being recorded.
		/// </summary>
		/// <returns>True if recording is taking place.</returns>
		protected override bool IsRecording()
		{
            // Asks the radio controller whether a recording is active; false is passed as its only
            // argument.
            return RadioController.IsRecording(false);
		}
		#endregion

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
