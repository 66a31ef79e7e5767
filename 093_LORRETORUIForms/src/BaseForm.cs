using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using LORRETOR.UI.Docking;

namespace LORRETOR.UI.Forms
{
	public class BaseForm : PmcForm
	{
        /// <summary>
        /// Event that indicates when the form is closed.
        /// </summary>
        public event EventHandler ClosedForm;

        /// <summary>
        /// Event that indicates when a MouseDown event
        /// was captured by the form.
        /// </summary>
        public event MouseEventHandler MouseDownForm;

        /// <summary>
        /// Container for all custom controls.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// Hashtable of actions/controls.
        /// Key - action, Value -control.
        /// </summary>
        private Hashtable actionTable;

        /// <summary>
        /// Hashtable of controls/actions.
        /// Key - control, Value -action.
        /// </summary>
        private Hashtable controlTable;

        /// <summary>
        /// Controls the navigation between controls.
        /// </summary>
        private BaseNavigator navigator;

        /// <summary>
        /// Describes complete form topology.
        /// </summary>
        private BaseFormTopology topology;

        /// <summary>
        /// Brings about a transition from one form to another.
        /// </summary>
        private TransitionHelper transitionHelper;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BaseForm()
        {  
            // Required for Windows Form Designer support.
            InitializeComponent();

            // When this returns early, topology, navigator, both tables and transitionHelper stay
            // null. Such an instance must not be set up, initialized or uninitialized, and members
            // that use those fields must not be called.
            if (PmcForm.MainForm == null)
            {   // This means that the MainForm hasn't been instantiated yet. This
                //  happens when Main is instantiating its menu and focus tables.
                //  This is ugly.
                return;
            }
            // set-up topology
            topology = CreateTopology();

            // set-up navigation
            actionTable = new Hashtable();
            controlTable = new Hashtable();            
            
            // The factory method runs during base construction, so an override cannot depend on
            // fields that the subclass constructor sets.
            navigator = CreateNavigator();
            // Each handler added here is removed in Uninitialize. Removing with a new delegate
            // works because delegate equality compares the target and the method.
            navigator.Exit += new NavigatorEventHandler(OnExitNavigator);
            navigator.AddedControl += new NavigatorEventHandler(OnAddedControlNavigator);
            navigator.RemovedControl += new NavigatorEventHandler(OnRemovedControlNavigator);
            navigator.SelectedControl +=new NavigatorEventHandler(HandleSelectedControl);
            this.transitionHelper = new TransitionHelper();
        }
        public TransitionHelper TransitionHelper
        {
            get { return this.transitionHelper; }
        }

        public FormMode FormMode
        {
            get
            {
                return this.GetMode();
            }
        }

        /// <summary>
        /// Gets the navigator.
        /// </summary>
        protected BaseNavigator Navigator
        {
            get
            {
                return this.navigator;
            }
        }

        /// <summary>
        /// Gets the topology.
        /// </summary>
        protected BaseFormTopology Topology
        {
            get
            {
                return this.topology;
            }
        }


        /// <summary>
        /// Clean-up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                {
                    this.components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Returns whether the palettes can be hidden of not.
        /// </summary>
        /// <returns></returns>
        public bool CanHidePalettes()
        {
            // Topology is null only for instances created before MainForm existed.
            if (topology == null)
            {
                return false;
            }

            return topology.CanHidePalettes();
        }

        /// <summary>
        /// Gets a value indicating whether the form can be closed or not.
        /// Sub-classes must override this if they handle the event.
        /// </summary>
        public virtual bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the form can be entered  or not.
        /// Sub-classes can override this if they need to handle additional
        /// conditions to prevent the form from "entering".
        ///
        /// NOTE: When using this method, you need to call HandleExternalKeyDown
        /// so that the form can traverse any internal controls.
        /// </summary>
        /// <returns></returns>
        public virtual bool CanEnter()
        {
            return true;
        }

        /// <summary>
        /// Used by external classes to send a KeyDown event.
        /// </summary>
        /// <param name="e"></param>
        public void HandleExternalKeyDown(KeyEventArgs e)
        {
            this.HandleKeyDown(this, e);
        }

        /// <summary>
        /// Focuses the selected control.
        /// </summary>
        public void FocusSelectedControl()
        {
            Navigator.FocusSelectedControl();
        }

        /// <summary>
        /// Selects the control bound to the given action, or the first
        /// action control when no action is given.
        /// </summary>
        /// <param name="aDefaultAction"></param>
        public virtual void SelectDefaultControl(string aDefaultAction)
        {
            if (aDefaultAction == null)
            {
                navigator.SelectFirstActionControl();
                return;
            }

            // controlTable is keyed by action name. An unknown action leaves the current selection
            // unchanged.
            Control control = (Control)controlTable[aDefaultAction];
            if (control == null)
            {
                return;
            }

            navigator.SelectControl(control);
        }

        /// <summary>
        /// Sets the initial location of the form such that it is centered both vertically and horizontally
        /// on the main screen.
        /// </summary>
        public virtual void SetInitialLocation()
        {
            // The centering uses the panel's size, not the form's size.
            Location = BoundsInitializer.GetCenteredScreenLocation(GetPanel().Size);
        }

        /// <summary>
        /// Gets the aspect ratio of the form.
        /// It assumes the aspect of the whole form is equal
        /// to the aspect ratio of its main panel.
        /// If a form does not have a height and width, it should return 0.
        /// </summary>
        /// <returns></returns>
        public virtual double GetAspectRatio()
        {
            return 0;
        }

        /// <summary>
        /// Sets up this forms renderer.
        /// </summary>
        public override void SetUp()
        {
            base.SetUp();

            topology.SetUp();
        }

        /// <summary>
        /// Initializes this forms renderer.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            
            topology.Initialize();
        }

        /// <summary>
        /// Uninitializes this forms renderer.
        /// </summary>
        public override void Uninitialize()
        {
            // The transition helper is disposed and nulled first, so TransitionHelper returns null
            // once uninitialization starts.
            if (this.transitionHelper != null)
            {
                this.transitionHelper.Dispose();
                this.transitionHelper = null;
            }
            // clear controls
            if (navigator != null)
            {
                // Clearing happens while the handlers are still attached, so any RemovedControl
                // raised during clearing still detaches KeyDown through OnRemovedControlNavigator.
                navigator.ClearActionControls();
                navigator.ClearWorkAreaControls();
                navigator.Exit -= new NavigatorEventHandler(OnExitNavigator);
                navigator.AddedControl -= new NavigatorEventHandler(OnAddedControlNavigator);
                navigator.RemovedControl -= new NavigatorEventHandler(OnRemovedControlNavigator);
                navigator.SelectedControl -= new NavigatorEventHandler(HandleSelectedControl);
                
                navigator = null;
            }

            // uninitialize topology
            if (topology != null)
            {
                topology.Uninitialize();
                topology = null;
            }

            // uninitialize controls
            UninitializeComponent();
            
            base.Uninitialize();
        }

        /// <summary>
        /// Initializes the playback UI as necessary.
        /// </summary>
        public virtual void InitPlayback()
        {
            topology.InitPlayback();
        }

        /// <summary>
        /// Completes initialization. This function can be overridden by subclasses to complete
        /// any initialization that needs to be done after all of the parent's components exist --
        /// because sometimes a child might so something that the parent doesn't like when the child
        /// thinks the parent is well enough initialized to handle that.
        /// Exmaple: Playback time bar shows current progress. In main, playback time bar gets created and
        /// exists for the main hierarchy, but its access is set to hidden -- but is being used so a
        /// control is born from it -- playback time bar image -- before playbackTimeBar's visible member
        /// exists. playback time bar image is "visible" by default unless the playback time bar explicitly
        /// hides it at that point, which, previously, it did not.
        /// </summary>
        public virtual void CompleteInitialization()
        {
            topology.CompleteInitialization();
        }

        /// <summary>
        /// Sets a new stored action to the action which the transitionHelper stores for back navigation
        /// </summary>
        public virtual void SetStoredAction( string aStoredAction )
        {
            TransitionHelper.StoredAction = aStoredAction;
        }

        /// <summary>
        /// Executes an action.
        /// </summary>
        /// <param name="anAction">Action name/key.</param>
        protected virtual void OnAction(string anAction)
        {
            TransitionHelper.OnSwitchTo(anAction);
        }

        /// <summary>
        /// Gets the form's mode.
        /// </summary>
        /// <returns></returns>
        protected virtual FormMode GetMode()
        {
            return FormMode.TenFt;
        }

        /// <summary>
        /// Creates the form's topology.
        /// </summary>
        /// <returns></returns>
        protected virtual BaseFormTopology CreateTopology()
        {
            return new CommonFormTopology(this);
        }     

        /// <summary>
        /// Create form navigator.
        /// </summary>
        /// <returns></returns>
        protected virtual BaseNavigator CreateNavigator()
        {
            return new CommonNavigator();
        }

        /// <summary>
        /// Handles key down events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void HandleKeyDown(object sender, KeyEventArgs e)
        {
            topology.HandleKeyDown(e);
        }

        /// <summary>
        /// Handles a control selected by navigator.
        /// </summary>
        /// <param name="aControl"></param>
        protected virtual void HandleSelectedControl(Control aControl)
        {
        }

        /// <summary>
        /// Uninitializes the component's events bound in the form.
        /// </summary>
        protected virtual void UninitializeComponent()
        {
            this.panel.MouseDown -= new MouseEventHandler(this.OnMouseDownForm );

            // This removes only the default click handler. Handlers passed to the four-argument
            // AddAction stay attached.
            foreach(Control btn in controlTable.Values)
            {
                btn.Click -= new EventHandler(OnClickActionControl);
            }      
        }

        /// <summary>
        /// Goes the user back to the previous UI.
        /// </summary>
        protected void Back()
        {
            TransitionHelper.Back();
        }

        /// <summary>
        /// Executes an action.
        /// </summary>
        /// <param name="sender">Sender control.</param>
        /// <param name="e">Event arguments.</param>
        protected void OnAction(object sender, EventArgs e)
        {
            Control control = sender as Control;

            if (control == null)
            {
                return;
            }

            // actionTable is keyed by the control's Name, not by the action. A sender that was not
            // registered through AddAction is ignored.
            string action = (string)actionTable[control.Name];
            if (action == null)
            {
                return;
            }

            OnAction(action);
        }

        /// <summary>
        /// Sets the 'Visible' property of the action control.
        /// </summary>
        /// <param name="aControlName"></param>
        /// <param name="visible"></param>
        protected void SetActionControlVisibleProperty(string aControlName, bool visible)
        {
            // obtain the action name
            string action = GetControlAction(aControlName);
            
            // An unknown control name yields String.Empty, which is never an action key here, so
            // the lookup returns null and nothing changes.
            Control control = (Control)controlTable[action];
            if (control == null)
            {
                return;
            }

            control.Visible = visible;
            // Only hiding compacts the layout. Showing the control again does not restore any
            // positions, so it reappears at its old spot, possibly on top of a moved control.
            if (visible == false)
            {   // rearrange the controls so that there are no gaps
                RearrangeActionControls(control);
            }
        }

        /// <summary>
        /// Adds a new action/control pair.
        /// </summary>
        /// <param name="aName"></param>
        /// <param name="aControlName"></param>
        /// <param name="aControlID"></param>
        protected Control AddAction(string aName, string aControlName, string aControlID)
        {
            return AddAction(aName, aControlName, aControlID, new EventHandler(OnClickActionControl));
        }
        protected Control AddAction(string aName, string aControlName, string aControlID, EventHandler aClickEventHandler)
        {
            ControlFactory controlFactory = new ControlFactory(aControlName, aControlID);

            Control control = controlFactory.CreateRadioButtonControl();
            // The click handler is attached and the control added to the panel before the tables
            // are filled. If an Add below throws, the control stays on the panel with its handler
            // attached.
            control.Click += aClickEventHandler;

            panel.Controls.Add(control);

            // Hashtable.Add throws ArgumentException on a duplicate control name or a duplicate
            // action name. Each action must therefore map to exactly one control.
            actionTable.Add(control.Name, aName);
            controlTable.Add(aName, control);
            navigator.AddActionControl(control);
            return control;
        }

        /// <summary>
        /// Gets the action associated with the control.
        /// </summary>
        /// <param name="aControlName"></param>
        /// <returns></returns>
        private string GetControlAction(string aControlName)
        {
            if (aControlName == null)
            {
                return String.Empty;
            }

            // Callers pass the short button name. The factory's full name is what AddAction stored
            // as control.Name.
            aControlName = ControlFactory.GetButtonControlFullName(aControlName);

            // obtain the action name
            string action = (string)actionTable[aControlName];
            if (action == null)
            {
                return String.Empty;
            }

            return action;
        }

        /// <summary>
        /// Handles a mouse down event from main panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnMouseDownForm(object sender, MouseEventArgs e)
        {   
            if (this.MouseDownForm != null)
            {
                this.MouseDownForm(sender, e);
            }
        }

        /// <summary>
        /// Handles form closed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnClosedForm(object sender, EventArgs e)
        {
            if (this.ClosedForm != null)
            {
                this.ClosedForm(sender, e);
            }
        }

        /// <summary>
        /// Handles click on one of an action control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickActionControl(object sender, EventArgs e)
        {
            OnAction(sender, e);
        }

        /// <summary>
        /// Handles an exit request.
        /// </summary>
        /// <param name="aControl"></param>
        private void OnExitNavigator(Control aControl)
        {
            Back();            
        }

        /// <summary>
        /// Handle a control being added to navigator.
        /// </summary>
        /// <param name="aControl"></param>
        private void OnAddedControlNavigator(Control aControl)
        {
            // Every navigable control forwards its keys to the form's topology.
            // OnRemovedControlNavigator must undo this, or the handlers pile up.
            aControl.KeyDown +=new KeyEventHandler(HandleKeyDown);
        }

        /// <summary>
        /// Handle a control being removed to navigator.
        /// </summary>
        /// <param name="aControl"></param>
        private void OnRemovedControlNavigator(Control aControl)
        {
            aControl.KeyDown -=new KeyEventHandler(HandleKeyDown);
        }

        /// <summary>
        /// Re-arranges the action controls.
        /// </summary>
        /// <param name="aControl">Hidden control.</param>
        private void RearrangeActionControls(Control aControl)
        {
            Point deletedControlLocation = aControl.Location;

            // pass one - find the controls to move up
            SortedList sortedList = new SortedList();
            IDictionaryEnumerator enumerator = controlTable.GetEnumerator();
            while (enumerator.MoveNext())
            {
                DictionaryEntry entry = (DictionaryEntry)enumerator.Current;

                Control currentControl = (Control)entry.Value;

                // Only visible controls lower on screen than the hidden one move. Controls that
                // are already hidden stay where they are.
                if (currentControl.Visible && currentControl.Location.Y > deletedControlLocation.Y)
                {
                    // SortedList orders by Y and throws on a duplicate key, so two action controls
                    // on the same row below the hidden one make this throw.
                    sortedList.Add(currentControl.Location.Y, currentControl);
                }
            }

            // pass two - move the controls            
            for (int i = 0; i < sortedList.Count; i++)
            {
                // save the old position
                Point tempLocation = ((Control)sortedList.GetByIndex(i)).Location;

                // assign the deleted control location to the higher control, effectively moving it
                // one slot up in the layout
                ((Control)sortedList.GetByIndex(i)).Location = deletedControlLocation;

                // make the deleted control location hold the old higher position, effectively pushing
                // the lower position down by one slot so it's ready for its assignment during the next loop.
                deletedControlLocation = tempLocation;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // panel
            this.panel.Name = "panel";
            this.panel.MouseDown += new MouseEventHandler(this.OnMouseDownForm );

            // form
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Name = "BaseForm";
            this.Text = "";                     
        }
        #endregion
    }
}
