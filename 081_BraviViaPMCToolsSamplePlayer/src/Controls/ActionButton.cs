/*
 * Binds a button to an IActionModel. While a model is set, the button copies the model's Enabled
 * and Visible state and follows later changes through the model's events. On click it runs the
 * model's Execute instead of raising its own Click event.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using BraviVia.OOF;

namespace BraviVia.PMC.Tools.SamplePlayer.Controls
{
    public class ActionButton : Button
    {

        //--------------------------------------------------------------------------------------------
        public ActionButton()
        {
        }

        //--------------------------------------------------------------------------------------------
        public IActionModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                // Assigning the same model again does nothing, so handlers are never subscribed
                // twice.
                if (value != _model)
                {
                    // Handlers are removed from the previous model so it no longer drives this
                    // button.
                    if (_model != null)
                    {
                        _model.EnabledChanged -= new EventHandler(_model_EnabledChanged);
                        _model.VisibilityChanged -= new EventHandler(_model_VisibilityChanged);
                    }
                    _model = value;
                    if (_model != null)
                    {
                        _model.EnabledChanged += new EventHandler(_model_EnabledChanged);
                        _model.VisibilityChanged += new EventHandler(_model_VisibilityChanged);
                        // The name comes from the model's, so a model named Play gives buttonPlay.
                        // Setting the model to null keeps the last name and the last Enabled and
                        // Visible values.
                        Name = "button" + _model.Name;
                        Enabled = _model.Enabled;
                        Visible = _model.Visible;
                    }
                }
            }
        }

        //--------------------------------------------------------------------------------------------
        protected override void OnClick(System.EventArgs e)
        {
            // base.OnClick is what raises Click, so while a model is set, Click subscribers are
            // not notified.
            if (_model != null)
                _model.Execute();
            else
                base.OnClick (e);
        }

        //--------------------------------------------------------------------------------------------
        private void _model_EnabledChanged(object sender, System.EventArgs args)
        {
            Enabled = _model.Enabled;
        }

        //--------------------------------------------------------------------------------------------
        private void _model_VisibilityChanged(object sender, System.EventArgs args)
        {
            Visible = _model.Visible;
        }


        //--------------------------------------------------------------------------------------------
        private IActionModel _model = null;
    }

}
