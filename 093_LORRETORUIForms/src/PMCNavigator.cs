using Elreno.Elrivia.Controls;
using System;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
    public delegate void NumericInputEvent(NumericInput aNumericInput);
    /// <summary>
    /// Navigator that accepts digits typed on a remote while navigable and hands the number to
    /// subclasses.
    /// </summary>
    public class PMCNavigator : GalrozaNavigator
    {
        #region Members

        //
        //  Events for notifying that the current numeric input state has been started
        //  or stopped, so as to avoid any timeout.
        //
        private NumericInputEvent stopInput;
        private NumericInputEvent startInput;

        //
        //  Class that encapsulates all the state for the number entered via a remote.
        //
        protected NumericInput numericInput;

        #endregion

        #region Constructors
        //
        //  Constructor.
        //
        public PMCNavigator()
            : base()
        {
            numericInput = new NumericInput();
            // Called from the base constructor, so an override runs before the subclass
            // constructor body and must only touch numericInput.
            SetupNumericInput();
            numericInput.NumberChanged += new EventHandler(numericInput_NumberChanged);

            EnterNavigableState += new EventHandler(OnEnterNavigableState);
            ExitNavigableState += new EventHandler(OnExitNavigableState);

            // Empty handlers keep startInput and stopInput non-null, so they can be raised without
            // a null check.
            NumericInputStarted += new NumericInputEvent(NullNumericInputEventHandler);
            NumericInputStopped += new NumericInputEvent(NullNumericInputEventHandler);

            base.Leave += OnLeaving;
        }

        #endregion

        #region Events

        public event NumericInputEvent NumericInputStarted
        {
            add { startInput += value; }
            remove { startInput -= value; }
        }

        public event NumericInputEvent NumericInputStopped
        {
            add { stopInput += value; }
            remove { stopInput -= value; }
        }

        #endregion

        #region Protected Methods

        //
        //  Setup method. Allows controls to be specific about how they handle
        //  numeric input.
        //
        protected virtual void SetupNumericInput()
        {
            numericInput.Count = 2;  //Default, can be overridden
        }

        // Handles numeric input
        protected virtual void HandleNumericInput()
        {
            // Virtual method, overridden by children
        }

        //
        //  Handler for anu number changes.
        //
        void numericInput_NumberChanged(object sender, EventArgs e)
        {
            // A temporary number has not yet been committed and is left to the timeout.
            if (numericInput.IsTempNumber)
            {
                // Timed out, just ignore.
                return;
            }

            HandleNumericInput();

            //Ensure the timeout is reset
            numericInput.Start();
        }

        //
        //  Enter the navigable state.
        //
        void OnEnterNavigableState(object sender, EventArgs e)
        {
            //Start any number input.
            numericInput.Start();
            // Listeners are told input began so they can suspend their own timeouts.
            startInput(numericInput);
        }

        //
        //  Exit the navigable state.
        //
        void OnExitNavigableState(object sender, EventArgs e)
        {
            numericInput.Stop();
            // Stops collecting digits once the control leaves the navigable state.
            stopInput(numericInput);
        }

        /// <summary>
        /// When the PMCNavigate loses focus and leaves the page, indicate it is no longer navigable
        /// </summary>
        void OnLeaving(object sender, EventArgs e)
        {
            // Leaving by focus change drops navigable state, which in turn stops numeric input.
            this.Navigable = false;
        }

        #endregion

        #region Private Methods
        //
        //  Cheesy, but consistent with everwhere else that leads to less code.
        //
        private void NullNumericInputEventHandler(NumericInput aNumericInput)
        {
        }

        #endregion
    }


}
