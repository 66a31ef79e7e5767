using System;
using System.Windows.Forms;
using LORRETOR.Logging;
using LORRETOR.UI.Forms;
using BraviVia.PMC.Licensing;

namespace LORRETOR.UI.FormSwitching
{
	/// <summary>
	/// Implements the switching algorithm between form described in 
	/// a transition map.
	/// </summary>
	public class FormSwitchingController : IPaletteVisibilitySemaphor
	{
		/// <summary>
		/// Null until LoadTransitions runs; SwitchToForm dereferences it, so the map must be loaded
		/// before the first switch.
		/// </summary>
		private TransitionMap transitionMap;
		private IMainForm mainForm;
		private BaseForm currentForm;
		private static FormSwitchingController theInstance;
		private Timer switchingTimer;
		private bool isSwitching;
		private LORRETOR.UI.Forms.MessageBox messageBox;
		private bool allowPleaseWaitDlgDisplay;
		/// <summary>
		/// Stays true until the first complete switch, so the first form is entered even when its
		/// CanEnter refuses.
		/// </summary>
		private bool initializing = true;

		/// <summary>
		/// Private forbidden constructor.
		/// </summary>
		private FormSwitchingController()
		{
			allowPleaseWaitDlgDisplay = true;

			switchingTimer = new Timer();
			// Milliseconds: a switch taking over two seconds shows the please-wait dialog.
			switchingTimer.Interval = 2000;
			switchingTimer.Tick += new EventHandler(OnSwitchingTimerElapsed);
		}

		/// <summary>
		/// Get an instance of the form switching controller.
		/// </summary>
		public static FormSwitchingController GetInstance()
		{
			// Not locked; creation relies on being called from the UI thread only.
			if (theInstance == null)
			{
				theInstance = new FormSwitchingController();
			}
			return theInstance;
		}

		/// <summary>
		/// Set whether the please wait dialog may be displayed
		/// during a slow switch.
		/// </summary>
		public bool AllowPleaseWaitDlgDisplay
		{
			set
			{
				allowPleaseWaitDlgDisplay = value;
			}
		}

		/// <summary>
		/// Get the current form displayed on the screen.
		/// </summary>
		public BaseForm CurrentForm
		{
			get
			{
				return currentForm;
			}
		}
        /// <summary>
		/// Set the main form
		/// </summary>
		/// <param name="aMainForm">The Main Form</param>
		public void SetMainForm(IMainForm aMainForm)
		{
			mainForm = aMainForm;
		}

		/// <summary>
		/// Load the transition map from an xml file.
		/// </summary>
		/// <param name="aFilename">The name of the file to load.</param>		
		public void LoadTransitions(string aFilename)
		{
			TransitionMapBuilder builder = new TransitionMapBuilder(aFilename);
			transitionMap = builder.Build();
		}

		/// <summary>
		/// Switch to a new form.
		/// If the destination form cannot be created, then
		/// keep the current form.
		/// </summary>
		/// <param name="anAction">The action that has been done.</param>
		public void SwitchToForm(string anAction)
		{
			//
			// Try to avoid reentrance
			//
			if (isSwitching)
			{
				return;
			}
			// A form raising an action while being set up calls back here through OnActionEvent;
			// that nested request is dropped, not queued.
			isSwitching = true;
			try
			{
				if (anAction == null)
				{
					return;
				}
				
				// The key uses the full type name, so map sources must be written the same way as
				// FormFactory names.
				string source = (currentForm != null) 
					? currentForm.GetType().ToString()
					: null;
				TransitionMap.Destination destination = 
					transitionMap.GetDestination(source, anAction);
				if (destination == null)
				{
					return;
				}
				// A 10ft destination is silently skipped when the licence lacks it; nothing is
				// logged.
				if (destination.Type == DestinationType.TenFt 
					&& !License.GetLicense().IsTenFtAvailable())
				{						
					return;
				}
				// The semaphor is registered only for the switch; if the inner switch throws, the
				// removal below is not reached.
				DefaultPaletteVisibilitySemaphor semaphor = new DefaultPaletteVisibilitySemaphor();
				PmcForm.MainForm.AddPaletteVisibilitySemaphor(semaphor);
				SwitchToForm(destination);
				PmcForm.MainForm.RemovePaletteVisibilitySemaphor(semaphor);
			}
			finally 
			{ 
				isSwitching = false; 
			}
		}

		/// <summary>
		/// Tells if the palettes are allowed to be hidden.
		/// </summary>
		/// <returns>
		/// True if the palettes are allowed to be hidden, false otherwhise.
		/// </returns>
		public bool CanHidePalettes()
		{
			if (currentForm == null)
			{
				return false;
			}

			return currentForm.CanHidePalettes();
		}		

		/// <summary>
		/// Release allocated resources
		/// </summary>
		public void Dispose()
		{		
			DisposeCurrentForm();
			if (switchingTimer != null)
			{
				switchingTimer.Stop();
				switchingTimer.Tick -= new EventHandler(OnSwitchingTimerElapsed);
				switchingTimer.Dispose();
				switchingTimer = null;
			}
		}
	
		/// <summary>
		/// Create the destination form and do the switch between forms.
		/// </summary>
		/// <param name="aDestination">
		/// a TransitionMap.Destination.
		/// </param>
		private void SwitchToForm(TransitionMap.Destination aDestination)
		{
			//
			// Try to create and initialize the new form
			//
			if (currentForm != null && !currentForm.CanClose())
			{								
				ILogger logger = Logger.GetLogger();
				string messageFormat = "Cannot close form named '{0}'.";
				logger.Info(messageFormat, currentForm.Name);
				return;
			}
			BaseForm newForm = FormFactory.CreateForm(aDestination.Name);
			if (newForm == null)
			{
				ILogger logger = Logger.GetLogger();
				string messageFormat = "Cannot create destination form named '{0}'.";
				logger.Error(messageFormat, aDestination.Name);
				return;
			}
			//
			// Set the please wait cursor
			//
			Cursor.Current = Cursors.WaitCursor;
			// Stopped in the finally block, so the dialog appears only when the switch outlasts
			// the interval.
			switchingTimer.Start();
			//
			// Do the switch
			//
			FormMode previousMode = PmcForm.MainForm.Mode;
			try
			{ 

			newForm.TransitionHelper.DoAction += new ActionEventHandler(OnActionEvent);
			// NOTE - we enabling the Playback buttons
			//        base on the stored action.
			newForm.SetStoredAction(aDestination.StoredAction);
			// Switch the main form to the mode of the new form.
			PmcForm.MainForm.Mode = newForm.FormMode;
			//
			// Initialize the form
			//
			newForm.Initialize();
			//
			// Need to check if here is a case when can't enter
			// in the form
			//
			if (!newForm.CanEnter() && !initializing)			
			{
				newForm.TransitionHelper.DoAction -= 
					new ActionEventHandler(OnActionEvent);
				newForm.Uninitialize();
				ILogger logger = Logger.GetLogger();
				string messageFormat = "Cannot enter in created form named '{0}'.";
				logger.Info(messageFormat, newForm.Name);
				newForm.Dispose();
				newForm = null;
				PmcForm.MainForm.Mode = previousMode;
				return;
			}
			newForm.SetUp();
			//
			// Dock the panel in the main form and hide the current panel
			//
			Control container = mainForm.GetContainer();
			Control panel = newForm.GetPanel();
			panel.Dock = DockStyle.Fill;
			// The new panel is shown before the old form is disposed, so the container is not left
			// empty during the swap.
			panel.Parent = container;
			panel.Visible = true;	
			newForm.SelectDefaultControl(aDestination.DefaultAction);
			//
			// Finish the initialization
			//
			newForm.CompleteInitialization();
			//
			// Everything works fine, if the current panel exists stop and 
			// dispose it
			//
			DisposeCurrentForm();
			//
			// Set the new form as being the current form
			//			
			currentForm = newForm;
			
			// This function sleeps for 50 milliseconds
			// so the screen can repainted.
			System.Threading.Thread.Sleep(50);
			
			// Determine whether the playback buttons should be display 
			// or not on the current form.
			currentForm.InitPlayback();
			// Reached only after a full successful switch; a refused or failed one keeps the
			// first-switch exemption.
			initializing = false;
			}
			finally 
			{
				//
				// Restore the default cursor
				//
				Cursor.Current = Cursors.Default;
				switchingTimer.Stop();

				SkinedMessageBox.HidePopup(messageBox);
				if (messageBox != null)
				{
					messageBox.Dispose();
					messageBox = null;
				}

				if (newForm != null)
				{
					// Selected again after the please-wait dialog is hidden, since that dialog may
					// have taken focus.
					newForm.SelectDefaultControl(aDestination.DefaultAction);
				}
			}
            // Processing events will clear the stack and a helpful to avoid
			// re-entrance in the event handler.            
			Application.DoEvents();
			mainForm.Activate();			
		}

		/// <summary>
		/// Dispose current form.
		/// </summary>
		private void DisposeCurrentForm()
		{
			if (currentForm == null)
			{
				return;
			}
			currentForm.TransitionHelper.DoAction -= new ActionEventHandler(OnActionEvent);
			// The panel is detached before Uninitialize and Dispose so the container no longer
			// holds a disposed control.
			currentForm.GetPanel().Parent = null;
			currentForm.Uninitialize();
			currentForm.Dispose();
			currentForm = null;
		}

		/// <summary>
		/// Called when an action event is raised from the forms.
		/// </summary>
		/// <param name="anAction">The action id.</param>
		private void OnActionEvent(string anAction)
		{
			SwitchToForm(anAction);
		}

		/// <summary>
		/// Called when the switching timer is elapsed.
		/// </summary>
		/// <param name="sender">The timer.</param>
		/// <param name="e">The event.</param>
		private void OnSwitchingTimerElapsed(Object sender, EventArgs e)
		{						
			// One-shot: stopping first ensures the dialog is shown at most once per switch.
			switchingTimer.Stop();

			if (allowPleaseWaitDlgDisplay)
			{
				// Another message box already visible is left alone and no please-wait dialog is
				// recorded for disposal.
				if (SkinedMessageBox.IsShown)
				{
					return;
				}
				messageBox = SkinedMessageBox.ShowPleaseWaitDialog();
			}
		}
	}
}
