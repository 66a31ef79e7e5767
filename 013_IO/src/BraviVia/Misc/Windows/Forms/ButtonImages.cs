using System;
using System.Collections;

namespace BraviVia.Misc.Windows.Forms
{
    /// <summary>
    /// The images of a button, one for each state, keyed by state name ("Normal", "Over",
    /// "Pushed", "Disabled", "Checked"...).
    /// </summary>
    public class ButtonImages : Hashtable
    {
    }
}
