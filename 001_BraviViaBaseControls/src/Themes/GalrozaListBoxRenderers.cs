namespace BraviVia.BaseControls.Themes
{
  #region Using declarations

  using System.Drawing.Printing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;
  using System.Drawing.Imaging;

  #endregion
}
