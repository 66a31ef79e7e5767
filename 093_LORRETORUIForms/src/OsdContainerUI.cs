using System;
using System.Drawing;
using System.Windows.Forms;
using LORRETOR.UI.Forms;
namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// container GUI form
	/// </summary>
	public class OsdContainerUI : PmcForm
	{
    /// <summary>
    /// Starts null and stays null until SetSkinName is called, so GetSkinName returns null for a
    /// form that was never given a skin.
    /// </summary>
    private String skinName;
    public OsdContainerUI()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Stores the name only; nothing here reapplies a skin already loaded.
    /// </summary>
    public void SetSkinName(String aSkinName)
    {
      skinName = aSkinName;
    }

    protected override String GetSkinName()
    {
      return skinName;
    }
    #region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.SuspendLayout();
      // 
      // panel
      // 
      this.panel.Name = "panel";
      // 
      // OsdContainerUI
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.Name = "OsdContainerUI";
      this.ResumeLayout(false);
    }
		#endregion
  }
}
