using System;
using System.Windows.Forms;

namespace BraviVia.BaseControls 
{
  /// <summary>
  /// Delegate for the StartDrag event.
  /// </summary>
  public delegate void StartDragEventHandler(object sender, StartDragEventArgs e);
}
