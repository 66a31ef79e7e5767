using System.Text;
using LORRETOR.Logging;

using BraviVia.PMC;
using LORRETOR.Controller;
using LORRETOR.UI.FX;
using System.Windows.Forms;
using LORRETOR.UI.Palettes;
using LORRETOR.UI.Controls;

// using DragAndDropList; (no such namespace)
// using ListControl = DragAndDropList.ListControl2ft; (no such namespace)

using LORRETOR.UI.Main;
using BraviVia.PMC.UI.Forms;
// using LORRETOR.UI.Controls.ClockControl; (no such namespace)
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
    public partial class Main2ftUI : BaseForm
    {

      public Main2ftUI()
      {
        InitializeComponent();
      }

     

      public override void Initialize()
      {
        base.Initialize();

          // The context menu is shared, so only a ContextMenu2ft instance gets the localized
          // playlist menu name; any other menu type is left unchanged.
          ContextMenu2ft ctxMenu = ContextMenuManager.GetInstance().GetContextMenu() as ContextMenu2ft;
          if ( ctxMenu != null )
              ctxMenu.SetListMenuName( LanguageManager.GetInstance().GetString( "CONTEXT_MENU_PLAYLIST" ) );

        // Subscribed here and removed in Uninitialize with an equal delegate, so each Initialize
        // must be paired with one Uninitialize or the handler fires twice.
        panel.MouseDown += new MouseEventHandler( OnPanelMouseDown );
      }

      /// <summary>
      /// called when form is being closed.
      /// </summary>
      public override void Uninitialize()
      {
        // Unsubscribe before the base teardown so no drag can start on a form that is closing.
        panel.MouseDown -= new MouseEventHandler( OnPanelMouseDown );

        base.Uninitialize();
      }

        /// <summary>
        /// gets current form mode.
        /// </summary>
        /// <returns></returns>
        protected override FormMode GetMode()
        {
            return FormMode.TwoFt;
        }


    }
}
