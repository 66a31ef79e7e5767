/*
 * Base form for ten-foot settings screens. Subclass constructors place skin-defined controls
 * through AddTextControl, AddNavigatorControl and AddOkCancelButtons, and subclasses supply the
 * controller by overriding CreateSettingsController. Each navigator is recorded twice, as control
 * to setting key and as key to control. A Next or Previous click therefore becomes a controller
 * call for that key, and the controller's LabelChanged event writes the new text back onto the
 * matching navigator. OK saves and Cancel discards, and both go back through ACTION_BACK; any
 * other close offers to save when the controller reports changes. Initialize must run before any
 * navigator event, because the handlers use the controller it creates.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using Elreno.Spezi.Controls;
using Elreno.Elrivia.Controls;

using BraviVia.Translation;
// using BraviVia.XmlSkinEngine; (no such namespace)

using LORRETOR.Controller;
using LORRETOR.Controller.Settings;

namespace LORRETOR.UI.Forms
{
    public class BaseSettings10ftUI : BaseForm
    {
        #region Constants

        /// <summary>
        /// Used both as the form's Name and as the skin name. Subclasses rename the form but do not
        /// override GetSkinName, so all of them share this skin name.
        /// </summary>
        private const string SETTINGS_UI_TYPE = "BaseSettings10ftUI";
        
        #endregion // Constants

        #region Variables

        /// <summary>
        /// Null until Initialize; it is created by the subclass's CreateSettingsController and
        /// released in Uninitialize.
        /// </summary>
        protected BaseSettingsController settingsController;

        /// <summary>
        /// Maps each navigator control to its setting key. GetMappedName reads it to turn a click
        /// sender into a key, and Dispose walks its keys; only navigators are stored here, not text
        /// controls or buttons.
        /// </summary>
        private Hashtable controlTable = null;
		/// <summary>
		/// Reverse of controlTable, mapping setting key to navigator, and read by OnLabelChanged.
		/// </summary>
		private Hashtable navigatorTable = null;
        /// <summary>
        /// Cleared by SwitchToPreviousForm so that closing through OK or Cancel skips the save
        /// prompt in CanClose.
        /// </summary>
        private bool askUser = true;

		private System.ComponentModel.IContainer components = null;

        #endregion // Variables

        #region Constructor/Destructor

		public BaseSettings10ftUI()
		{
			InitializeComponent();
            
            // The tables are created before any subclass constructor body runs, which is where
            // AddNavigatorControl fills them.
            controlTable = new Hashtable();
            navigatorTable = new Hashtable();
        }

        #endregion //Constructor/Destructor

        #region Overrides

        public override void Initialize()
        {
            base.Initialize();

            // A concrete form must override CreateSettingsController with a non-null controller,
            // because the subscription below dereferences it.
            settingsController = CreateSettingsController();
            settingsController.LabelChanged += new SettingsChangedEventHandler(OnLabelChanged);
            // The handler is attached before the controller's Initialize, so a LabelChanged raised
            // during that call is already handled.
            settingsController.Initialize();
        }

        public override void Uninitialize()
        {
            // Covers a form whose Initialize never ran.
            if (settingsController != null)
            {
                settingsController.LabelChanged -= new SettingsChangedEventHandler(OnLabelChanged);
                // Releases the controller by its runtime type, which is the type the subclass
                // factory method created.
                ControllerManager.GetInstance().ReleaseController(settingsController.GetType());
            }

            base.Uninitialize();
        }

        public override bool CanClose()
        {
            // Every path returns true, so this method never blocks closing and only offers to save
            // first. After OK or Cancel, askUser is false because changes were already saved or
            // discarded.
            if(!askUser)
                return true;

            if (settingsController == null)
                return true;

            if (settingsController.HasChanged())
            {
                string strBody = LanguageManager.GetInstance().GetString("MSG_SAVE_SETTINGS");
                // Only FirstButton is taken as consent to save; any other result closes without
                // saving.
                if (MessageBoxResult.FirstButton == SkinedMessageBox.ShowYesNoDialog(GetPanel(), strBody, MessageBoxIconType.Exclamation))
                {
                    settingsController.SaveSettings();
                }
            }

            return true;
        }

        public override void SelectDefaultControl(string aDefaultAction)
        {
            Navigator.SelectFirstWorkAreaControl();
        }


        #endregion // Overrides

        #region protected Methods

        /// <summary>
        /// The base returns null; every concrete form overrides this with the controller for its
        /// own settings area.
        /// </summary>
        protected virtual BaseSettingsController CreateSettingsController()
        {
            return null;
        }

        protected override FormMode GetMode()
        {
            return FormMode.TenFt;
        }

        #endregion // Protected Methods

        #region Dispose 

        protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (components != null)
                {
				    components.Dispose();
                }

                if (controlTable != null)
                {
                    // Only navigators are in controlTable, so this loop disposes the navigators
                    // after removing the three handlers AddNavigatorControl attached. Text
                    // controls and buttons are not disposed here.
                    foreach (Control aControl in controlTable.Keys)
                    {
                        GalrozaNavigator navigator = aControl as GalrozaNavigator;
                        if (navigator != null)
                        {
                            navigator.Leave       -= new EventHandler(OnLeave);
			                navigator.ClickNext     -= new EventHandler(OnClickNext);
			                navigator.ClickPrevious -= new EventHandler(OnClickPrevious);
                        }

                        aControl.Dispose();
                    }

                    // The table is cleared after the loop, not inside it, because a Hashtable must
                    // not change while its Keys are being enumerated.
                    controlTable.Clear();
                    controlTable = null;
                }

                if (navigatorTable != null)
                {
                    navigatorTable.Clear();
                    navigatorTable = null;
                }
            }

			base.Dispose( disposing );
		}

        protected override string GetSkinName()
        {
            return SETTINGS_UI_TYPE;
        }


        #endregion // Dispose

        #region Protected Methods

        /// <summary>
        /// name is the setting key used with the controller, while controlName and controlID select
        /// the skin control. Calls add navigators to the Navigator work area in call order, so the
        /// order of calls in a constructor sets the work area order.
        /// </summary>
        protected void AddNavigatorControl(string name, string controlName, string controlID)
        {
            ControlFactory factory = new ControlFactory(controlName, controlID);
            Control aControl = factory.CreateNavigatorControl();

            // The cast result is used without a null check, so the factory must return a
            // GalrozaNavigator here.
            GalrozaNavigator navi      = aControl as GalrozaNavigator;
            navi.ClickNext     += new EventHandler(OnClickNext);
            navi.ClickPrevious += new EventHandler(OnClickPrevious);
            navi.Leave         += new EventHandler(OnLeave);

            panel.Controls.Add(aControl);
            // Hashtable.Add throws on a repeated key, so each control and each setting key may be
            // added only once per form.
            controlTable.Add(aControl, name);
			navigatorTable.Add(name, aControl);

            Navigator.AddWorkAreaControl(aControl);
        }

        /// <summary>
        /// Text controls go onto the panel only and join neither the tables nor the Navigator work
        /// area.
        /// </summary>
        protected void AddTextControl(string controlName, string controlID)
        {
            ControlFactory factory = new ControlFactory(controlName, controlID);
            Control aControl = factory.CreateTextControl();

            panel.Controls.Add(aControl);
        }

        /// <summary>
        /// Subclasses call this after adding their own rows, so the two buttons come last in the
        /// work area.
        /// </summary>
        protected void AddOkCancelButtons()
        {
            CreateButtonControl("SettingsOk", "254", new EventHandler(OnOkButtonClick));
            CreateButtonControl("SettingsCancel", "255", new EventHandler(OnCancelButtonClick));
        }

        #endregion // protected Methods

        #region Private Methods

		private void InitializeComponent()
		{
            panel.SuspendLayout();
            // 
            // panel
            // 
            panel.Name = "panel";
            // 
            // BaseSettings10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = SETTINGS_UI_TYPE;
            panel.ResumeLayout(false);
		}

        private void OnClickNext(object sender, EventArgs e)
        {
            // An unknown sender yields an empty key rather than null.
            string item = GetMappedName(sender as Control);
            settingsController.NextLabel(item);
        }

        private void OnClickPrevious(object sender, EventArgs e)
        {
            string item = GetMappedName(sender as Control);
            settingsController.PreviousLabel(item);
        }

        private void OnLeave(object sender, EventArgs e)
        {
            // The sender is taken to be a navigator because this handler is attached only in
            // AddNavigatorControl. It clears Navigable when the navigator loses focus.
            GalrozaNavigator control = sender as GalrozaNavigator;
            control.Navigable = false;
        }

        private void OnLabelChanged(object sender, SettingsChangedEventArgs e)
        {
            // A null value leaves the navigator's text unchanged. The key must be one added
            // through AddNavigatorControl for the lookup to find a navigator.
            if (e.SettingValue == null)
            {
                return;
            }

            Control control = navigatorTable[e.SettingKey] as Control;
            GalrozaNavigator navi = control as GalrozaNavigator;
            navi.Text = e.SettingValue;
        }

        private void OnOkButtonClick(object sender, EventArgs e)
        {
            // Saves whether or not anything changed, then leaves without the CanClose prompt.
            settingsController.SaveSettings();
            SwitchToPreviousForm();
        }

        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            SwitchToPreviousForm();
        }

        private void CreateButtonControl(string name, string controlID, EventHandler clickEventHandler )
        {
            ControlFactory factory = new ControlFactory(name, controlID);
            // Buttons are built as radio-button controls with centred captions, and the cast
            // assumes the factory returns a GalrozaRadioButton.
            Control button = factory.CreateRadioButtonControl();
            (button as GalrozaRadioButton).CaptionHorizontalAlign = StringAlignment.Center;

            button.Click += clickEventHandler;

            panel.Controls.Add(button);
            Navigator.AddWorkAreaControl(button);
        }

        private void SwitchToPreviousForm()
        {
            // The flag is cleared before the back action, so a CanClose call that follows returns
            // without asking.
            askUser = false;
            OnAction(MappedAction.ACTION_BACK);
        }


        #endregion // Private Methods

        #region helper methods

        private string GetMappedName(Control control)
        {
            // A control that was never added through AddNavigatorControl maps to null, which is
            // turned into string.Empty.
            string command = (string)controlTable[control];
            if (command == null)
            {
                return string.Empty;
            }

            return command;
        }

        #endregion // helper methods
	}
}
