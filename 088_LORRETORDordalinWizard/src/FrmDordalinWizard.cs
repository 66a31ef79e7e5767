using System.Windows.Forms;
using BraviVia.Translation;

namespace LORRETOR.Dordalin.Wizard
{
	// Repeat of the delegate in 047's SubItemClick.cs, built once there (ListViewInPlaceEdit raises that one).
	//public delegate void SubItemClickEventHandler(object sender, SubItemClickEventArgs e);
    /// <summary>
    /// True lets the wizard step proceed. UserDataUI.OnNext returns false on a password mismatch.
    /// </summary>
    public delegate bool CanProceedHandler();

    /// <summary>
    /// Implicit values 0 to 10 in declaration order. Inserting a member shifts every later value.
    /// </summary>
    public enum dordalinState : int { ST_IS_EXISTING_ACCOUNT, 
                                  ST_CREATE_ACCOUNT, 
                                  ST_ACCOUNT_INFO,
                                  ST_NOT_ACTIVE, 
                                  ST_MAP_CHANNELS,
                                  ST_GET_JOBS,
                                  ST_EXIT,
                                  ST_COMPLETED, 
                                  ST_COMPLETED_WITH_INFO,
                                  ST_ERROR,
                                  ST_INTRO} ;
}
