namespace LORRETOR.UI.Forms
{
	public class TvPlayer2ftUI : TvPlayerUI
	{
		private System.ComponentModel.IContainer components = null;
		
		public TvPlayer2ftUI() 
		{
			InitializeComponent();
		}
		
		protected override FormMode GetMode()
		{
			return FormMode.TwoFt;
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel.Name = "panel";
            // 
            // TvPlayer2ftUI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
			this.Name = "TvPlayer2ftUI";
		}
		#endregion
	}
}
