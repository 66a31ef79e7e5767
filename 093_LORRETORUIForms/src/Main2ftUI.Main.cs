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
// using LORRETOR.UI.Controls.ClockControl; (no such namespace)
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
    partial class Main2ftUI
    {
    }
}
