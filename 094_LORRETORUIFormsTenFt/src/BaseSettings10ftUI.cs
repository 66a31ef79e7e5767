/*
 * A base form for ten-foot settings screens. Subclass constructors lay out the screen by pairing
 * static text controls with navigator controls, and each navigator is bound to a settings key.
 * Initialize gets a settings controller from CreateSettingsController and listens for its label
 * changes. Clicking next or previous on a navigator looks up that navigator's key and asks the
 * controller to step the setting; the controller's LabelChanged event then writes the new label
 * into the navigator found by key. OK saves and goes back, Cancel just goes back, and closing by
 * any other route offers to save pending changes.
 */
namespace LORRETOR.UI.Forms.TenFt
{
    using System;
    using Elreno.Elrivia.Controls;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using BraviVia.Translation;
    using LORRETOR.Controller.Settings;
    using LORRETOR.Controller;
    using LORRETOR.Typedefs;
    using Elreno.Spezi.Controls;

    public class BaseSettings10ftUI : BaseForm
    {
		/// <summary>
		/// Skin name returned by GetSkinName, shared by every subclass that does not override it.
		/// </summary>
		private const string SETTINGS_UI_TYPE = "BaseSettings10ftUI";

        private System.ComponentModel.IContainer components = null;
        
        private BaseSettingsController settingsController;
        /// <summary>
        /// Maps each navigator control to its settings key, so a click's sender can be turned into
        /// the key passed to the controller.
        /// </summary>
        private Hashtable controlTable;
        /// <summary>
        /// Reverse of controlTable, mapping settings key to navigator so that LabelChanged can find
        /// the control to update. Hashtable.Add throws on a duplicate key, so each key and each
        /// navigator can be registered only once per form.
        /// </summary>
        private Hashtable navigatorTable;
        /// <summary>
        /// When false, CanClose skips the unsaved-changes prompt. SwitchToPreviousForm clears it so
        /// that leaving through OK or Cancel does not prompt again; nothing sets it back to true.
        /// </summary>
        private bool askUser;
		/// <summary>
		/// Set only after the controller has been created and initialized; subclasses read it
		/// through Initialized to know whether controller calls are valid yet.
		/// </summary>
		private bool initialized = false;

        public BaseSettings10ftUI() : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            controlTable = new Hashtable();
            navigatorTable = new Hashtable();
            askUser = true;
        }

        public override void Initialize()
        {
            base.Initialize();

            settingsController = CreateSettingsController();
            // The handler is attached before controller.Initialize, so labels raised while the
            // controller initializes already reach the navigators.
            settingsController.LabelChanged += new SettingsChangedEventHandler(OnLabelChanged);
            settingsController.Initialize();
            initialized = true;
        }

        public override void Uninitialize()
        {
            if (settingsController != null)
            {
                settingsController.LabelChanged -= new SettingsChangedEventHandler(OnLabelChanged);
                // The controller is released through ControllerManager by its runtime type and the
                // reference cleared; after this, CanClose returns true without prompting.
                ControllerManager.GetInstance().ReleaseController(settingsController.GetType());
                settingsController = null;
            }

            base.Uninitialize();
        }

        /// <summary>
        /// Returns true on every path; the only effect is an optional save, offered when the user
        /// has not left through OK or Cancel and the controller reports changes.
        /// </summary>
        public override bool CanClose()
        {
            if (!askUser)
            {
                return true;
            }

            if (settingsController == null)
            {
                return true;
            }
            if (settingsController.HasChanged())
            {
                string msg = LanguageManager.GetInstance().GetString("MSG_SAVE_SETTINGS");
                // Only the first button saves; any other answer drops the changes, yet the form
                // still closes.
                if (MessageBoxResult.FirstButton == SkinedMessageBox.ShowYesNoDialog(GetPanel(), msg, MessageBoxIconType.Question))
                {
                    settingsController.SaveSettings();
                }
            }

            return true;
        }

        public override void SelectDefaultControl(string aDefaultAction)
        {
            // The requested default action is ignored and focus goes to the first work-area
            // control.
            Navigator.SelectFirstWorkAreaControl();
        }
		
        /// <summary>
        /// The base returns null; subclasses override this to supply the controller that Initialize
        /// sets up.
        /// </summary>
        protected virtual BaseSettingsController CreateSettingsController()
        {
            return null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
                    // Only navigators are keys in controlTable, so only their handlers are removed
                    // and they are disposed here; text controls and buttons are not in this table.
                    foreach(Control control in controlTable.Keys)
                    {
                        GalrozaNavigator navigator = control as GalrozaNavigator;
                        if (navigator != null)
                        {
                            navigator.Leave -= new EventHandler(OnLeave);
                            navigator.ClickNext -= new EventHandler(OnClickNext);
                            navigator.ClickPrevious -= new EventHandler(OnClickPrevious);
                        }
                        control.Dispose();
                    }
                    // Clearing and nulling both tables makes a repeated Dispose call skip this
                    // block.
                    controlTable.Clear();
                    controlTable = null;
                }
                if (navigatorTable != null)
                {
                    navigatorTable.Clear();
                    navigatorTable = null;
                }
            }
            base.Dispose (disposing);
        }

        protected BaseSettingsController SettingsController
        {
            get { return settingsController; }
        }

        protected bool Initialized
        {
            get { return initialized; }
        }
        
        protected override string GetSkinName()
        {
            return SETTINGS_UI_TYPE;
        }

        /// <summary>
        /// aName is the settings key, while aControlName and aControlID go to ControlFactory; for
        /// example, (CaptureSettingsController.FORMAT, "Format", "12"). The navigator is wired for
        /// next, previous and leave, added to the panel, registered in both tables and added to
        /// Navigator's work-area controls.
        /// </summary>
        protected GalrozaNavigator AddNavigatorControl(string aName, string aControlName, string aControlID)
        {
            ControlFactory factory = new ControlFactory(aControlName, aControlID);
            Control control = factory.CreateNavigatorControl();
            (control as GalrozaNavigator).ClickNext += new EventHandler(OnClickNext);
            (control as GalrozaNavigator).ClickPrevious += new EventHandler(OnClickPrevious);
            (control as GalrozaNavigator).Leave += new EventHandler(OnLeave);
            panel.Controls.Add(control);
            controlTable.Add(control, aName);
            navigatorTable.Add(aName, control);
            Navigator.AddWorkAreaControl(control);
            return control as GalrozaNavigator;
        }
        
        /// <summary>
        /// Text controls are only added to the panel; they are not registered in the tables or with
        /// Navigator.
        /// </summary>
        protected GalrozaTextControl AddTextControl(string aControlName, string aControlID)
        {
            ControlFactory factory = new ControlFactory(aControlName, aControlID);
            Control control = factory.CreateTextControl();
            panel.Controls.Add(control);
            return control as GalrozaTextControl;
        }

        /// <summary>
        /// OK is created before Cancel; each is added to Navigator's work-area controls in that
        /// order.
        /// </summary>
        protected void AddOkCancelButtons()
        {
            CreateButtonControl("SettingsOk", "254", new EventHandler(OnOkButtonClick));
            CreateButtonControl("SettingsCancel", "255", new EventHandler(OnCancelButtonClick));
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Name = "panel";
            // 
            // BaseSettings10ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "BaseSettings10ftUI";
            this.panel.ResumeLayout(false);
        }
        #endregion

		/// <summary>
        /// The clicking action will modify the seeting value of the configuration.
        /// </summary>
        private void OnClickNext(object sender, EventArgs e)
        {
            // An unregistered sender maps to an empty string, which is still passed to the
            // controller.
            string mappedName = GetMappedName(sender as Control);
            settingsController.NextLabel(mappedName);
        }

        private void OnClickPrevious(object sender, EventArgs e)
        {
            string mappedName = GetMappedName(sender as Control);
            settingsController.PreviousLabel(mappedName);
        }

        /// <summary>
        /// Clears Navigable on the navigator that lost focus.
        /// </summary>
        private void OnLeave(object sender, EventArgs e)
        {
            (sender as GalrozaNavigator).Navigable = false;
        }

        private void OnLabelChanged(object sender, SettingsChangedEventArgs e)
        {
            // Null arguments or a null value are ignored; a key with no registered navigator
            // leaves every control unchanged.
            if (e == null || e.SettingValue == null)
            {
                return;
            }

            GalrozaNavigator navigator = navigatorTable[e.SettingKey] as GalrozaNavigator;
            if (navigator != null)
            {
                navigator.Text = e.SettingValue;
            }
        }
        
        private void OnOkButtonClick(object sender, EventArgs e)
        {
            // Settings are saved before leaving, and SwitchToPreviousForm stops CanClose from
            // asking a second time.
            settingsController.SaveSettings();
            SwitchToPreviousForm();
        }

        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            SwitchToPreviousForm();
        }

        private void CreateButtonControl(string aName, string aControlID, EventHandler aClickEventHandler)
        {
            ControlFactory factory = new ControlFactory(aName, aControlID);
            // The buttons are radio-button controls with centered captions, registered with
            // Navigator like the navigators.
            Control control = factory.CreateRadioButtonControl();
            (control as GalrozaRadioButton).CaptionHorizontalAlign = StringAlignment.Center;
            control.Click += aClickEventHandler;
            panel.Controls.Add(control);
            Navigator.AddWorkAreaControl(control);
        }
        
        private void SwitchToPreviousForm()
        {
            // This is set before Back() so that, if closing consults CanClose, it returns true
            // without prompting.
            askUser = false;
            Back();
        }

        private string GetMappedName(Control control)
        {
            // The Hashtable indexer yields null for a control that is not a key, so an unknown
            // control gives an empty string.
            string mappedName = (string)controlTable[control];
            if (mappedName == null)
            {
                return string.Empty;
            }
            return mappedName;
        }
    }
}
