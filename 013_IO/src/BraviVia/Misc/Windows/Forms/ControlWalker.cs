using System;
using System.Windows.Forms;

namespace BraviVia.Misc.Windows.Forms
{
    /// <summary>
    /// Handler called for a control during a walk of a control tree.
    /// </summary>
    public delegate void ControlHandler(Control ctrl);

    /// <summary>
    /// Walks a control and all its children, depth first.
    /// </summary>
    public class ControlWalker
    {
        /// <summary>
        /// Raised for each control before its children are walked.
        /// </summary>
        public event ControlHandler ControlBeforeChildren;

        public void Run(Control ctrl)
        {
            if (ControlBeforeChildren != null)
                ControlBeforeChildren(ctrl);

            foreach (Control child in ctrl.Controls)
                Run(child);
        }
    }
}
