namespace LORRETOR.UI.Forms
{
    using System;
    using System.Windows.Forms;
    using LORRETOR.Controller;
    using LORRETOR.Controller.Browser;
    using BraviVia.Translation;

    /// <summary>
    /// Base class for UIs that want to interact with a browser controller
    /// </summary>
    public class BrowserUI : BaseForm
    {
        #region constructor

        public BrowserUI()
        {
        }

        #endregion

        #region initialization

        public override void Initialize()
        {
            base.Initialize();
            // The controller is created after base initialization, so the topology and panel exist
            // before the first CurrentFolderChanged call.
            InitializeBrowserController();
        }

        public override void Uninitialize()
        {
            // The controller is released before base uninitialization, while the form's members
            // are still usable.
            UninitializeBrowserController();
            base.Uninitialize();
        }

        #endregion

        #region internal helpers & overrides
        /// <summary>
        /// Browser controller. No setter, subclasses must override <see cref="CreateBrowserController"/>
        /// in order to specify the appropriate type of controller
        /// </summary>
        protected BrowserController BrowserController
        {
            get { return browserController; }
        }

        /// <summary>
        /// Creates a generic browser controller. Subclasses that want to create a specialized
        /// controller must override this method.
        /// </summary>
        /// <returns></returns>
        protected virtual BrowserController CreateBrowserController()
        {
            return ControllerManager.GetInstance().CreateBrowserController();
        }

        /// <summary>
        /// Receives notifications of changes to the current folder
        /// </summary>
        protected virtual void CurrentFolderChanged() { }

        /// <summary>
        /// Receives notifications of changes to the current item
        /// </summary>
        protected virtual void CurrentItemChanged() { }

        /// <summary>
        /// Receives notifications of item activation
        /// </summary>
        protected virtual void OpenItem() {  }

        protected virtual void InitializeBrowserController()
        {
            // Subclasses select the controller type only through CreateBrowserController. Its
            // result must not be null, because it is dereferenced right away.
            browserController = CreateBrowserController();

            // Monitor changes to the browser state
            BrowserController.CurrentFolderChanged += new EventHandler(OnCurrentFolderChanged);
            BrowserController.CurrentItemChanged += new EventHandler(OnCurrentItemChanged);
            BrowserController.OpenItem += new EventHandler(OnOpenItem);
            BrowserController.UnauthorizedAccess += new EventHandler(OnUnauthorizedAccess);

            // Initial invocation of CurrentFolderChanged. We let all the other initialization
            // and checks related to browser controller availability to have passed by the
            // time we first call CurrentFolderChanged().

            CurrentFolderChanged();
        }

        protected virtual void UninitializeBrowserController()
        {
            // The null check makes a repeated Uninitialize a no-op.
            if (browserController != null)
            {
                // We've turned on the browser notifications, so we need to turn them off
                // before releasing the browser controller.
                //
                BrowserController.CurrentFolderChanged -= new EventHandler(OnCurrentFolderChanged);
                BrowserController.CurrentItemChanged -= new EventHandler(OnCurrentItemChanged);
                BrowserController.OpenItem -= new EventHandler(OnOpenItem);
                BrowserController.UnauthorizedAccess -= new EventHandler(OnUnauthorizedAccess);

                // Release is keyed by the controller's runtime type, so it must run before the
                // field is cleared.
                ControllerManager.GetInstance().ReleaseController(BrowserController.GetType());

                browserController = null;
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Forwarder of BrowserController.CurrentFolderChanged event
        /// </summary>
        private void OnCurrentFolderChanged(object sender, System.EventArgs e)
        {
            CurrentFolderChanged();
        }

        /// <summary>
        /// Forwarder of BrowserController.CurrentItemChanged event
        /// </summary>
        private void OnCurrentItemChanged(object sender, System.EventArgs e)
        {
            CurrentItemChanged();
        }

        /// <summary>
        /// Forwarder of BrowserController.OpenItem event
        /// </summary>
        private void OnOpenItem(object sender, EventArgs e)
        {
            OpenItem();
        }

        /// <summary>
        /// Every UnauthorizedAccess raises the same modal error dialog, owned by this form's panel.
        /// </summary>
        private void OnUnauthorizedAccess(object sender, EventArgs e)
        {
            // for the time being, assume only one kind of access denied error msg
            SkinedMessageBox.ShowOkDialog(
                GetPanel(),
                LanguageManager.GetInstance().GetString("ERR_ACCESS_DENIED"),
                MessageBoxIconType.Error);
        }

        #endregion

        // Controller
        private BrowserController browserController;
    }
}
