using BraviVia.PMC.UI.Forms;
// using BraviVia.PMC.Settings; (no such namespace)
using LORRETOR.UI.Forms;
using LORRETOR.Typedefs;
// using BraviVia.PMC.UI; (no such namespace)
using BraviVia.PMC.UI.Forms;

namespace BraviVia.PMC.UI.Forms
{
	/// <summary>
	/// This singleton class manages the live ContextMenu
	/// </summary>
	public class ContextMenuManager
	{		
		/// <summary>
		/// Constructor
		/// </summary>
		private ContextMenuManager()
		{
		}

		/// <summary>
		/// This methods will return the value of the current ContextMenu
		/// </summary>
		/// <returns>the current ContextMenu</returns>
		public BaseContextMenu GetContextMenu()
		{
			// Without a main form there is no mode to read, so no menu is made and callers must
			// handle null.
			if ( PmcForm.MainForm == null )
			{
				return (null);
			}


            // Rebuilds the menu whenever it does not match the form's current mode, so switching
            // mode yields a fresh menu of the other kind on the next call.
            if (this.contextMenu == null ||
                (this.contextMenu is ContextMenu2ft && this.IsTenFtFormMode() == true) ||
                (this.contextMenu is ContextMenu10ft && this.IsTenFtFormMode() == false))
            {
                CreateContextMenu();
            }
                        
			return(this.contextMenu);
		}

		/// <summary>
		/// This method creates a new ContextMenu
		/// </summary>
		public void CreateContextMenu()
		{
			if ( PmcForm.MainForm == null )
			{
				return;
			}

			if (IsTenFtFormMode())
			{
				this.contextMenu = new ContextMenu10ft();
			}
			else
			{
				this.contextMenu = new ContextMenu2ft();
			}
		}

		/// <summary>
		/// This method returns a reference to the single instance of the ContextMenuManager
		/// </summary>
		/// <returns>a reference to this singleton object</returns>
		public static ContextMenuManager GetInstance()
		{
			// Lazily created with no locking; meant for use from the UI thread.
			if (theInstance == null)
			{
				theInstance = new ContextMenuManager();
			}
			return theInstance;
		}

        /// <summary>
        /// This method returns true if PmcForm is in 10ft user interface mode, false if otherwise
        /// </summary>
        private bool IsTenFtFormMode()
        {
            return (PmcForm.MainForm.Mode == FormMode.TenFt);
        }

		//The unique instance of this singleton class 
		private static ContextMenuManager theInstance;

		/// <summary>
		/// The current ContextMenu to use
		/// </summary>
		private BaseContextMenu contextMenu;
	}
}
