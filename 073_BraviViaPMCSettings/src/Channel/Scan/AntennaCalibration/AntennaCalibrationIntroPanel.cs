/*
 * Builds a settings page that shows one row per subpage of the given page id: a description label
 * and a button, stacked under a header. The rows are created once, in the constructor, from
 * Global.GetSubpages. Their texts are set each time the page is activated. The subpage id is
 * stored in each control's name behind a fixed prefix. A button click reads that id back out of
 * the name and opens that subpage. The layout handler stretches the header and the labels to the
 * panel's width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using Elreno.Spezi.Controls;

using BraviVia.PMC.Settings.Base.Controls;

namespace BraviVia.PMC.Settings.Channel.Scan.AntennaCalibration
{
	/// <summary>
	/// Zusammenfassung für AntennaCalibrationIntroPanel.
	/// </summary>
	public class AntennaCalibrationIntroPanel: BraviVia.PMC.Settings.SettingsPanel
	{
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Top of the next subpage row. It starts 30 pixels below the header and moves down by
		/// label height plus 5 for each row.
		/// </summary>
		private int _yIndex;
		private string _id;

		/// <summary>
		/// Without an id, the panel uses a fixed page id.
		/// </summary>
		public AntennaCalibrationIntroPanel() : this( "Channels.Calibrate_NotSupported" )
		{
		}

		/// <summary>
		/// The panel of the intro page of that id, which lists and expands that page's subpages.
		/// </summary>
		public AntennaCalibrationIntroPanel( string id )
		{
			_id = id;
			// Pflicht. Erforderlich für die Unterstützung des Windows Form-Designers
			InitializeComponent();
			// Must run after InitializeComponent, because the first row's position is computed
			// from panelGeneral.Bottom.
			UpdateIntroFields();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
				components.Dispose();

			base.Dispose( disposing );
		}

		public override void OnActivated()
		{
			base.OnActivated ();
			Translate();
			Global.Expand ( _id );
		}

		private void Translate()
		{
			panelGeneral.Translate ( "Channel.Calibrate.");
			// Each control that is not a GalrozaPanel gets the translation of its Name. If its
			// text still equals its name, a control with the label or button prefix gets a text
			// built from that prefix's format pattern instead.
			foreach ( Control ctrl in Controls )
			{
				if ( !( ctrl is GalrozaPanel ) )
					ctrl.Text = Global.Translated( ctrl.Name );
				if ( ctrl.Text == ctrl.Name )
					if ( ctrl.Name.StartsWith( "Channel.Calibrate.label" )) 
						ctrl.Text = GetFormated ( ctrl.Name, "Channel.Calibrate.label");
					else if ( ctrl.Name.StartsWith( "Channel.Calibrate.button" )) 
						ctrl.Text = GetFormated ( ctrl.Name, "Channel.Calibrate.button");
			}
		}

		/// <summary>
		/// Uses the pattern as a resource key. If there is no string or it is empty, the name comes
		/// back unchanged. Otherwise the part after the last dot is translated and passed to
		/// string.Format, e.g. "Channel.Calibrate.labelAuto" formats with the translation of
		/// "labelAuto".
		/// </summary>
		private string GetFormated ( string str, string pattern )
		{
			string p = Global.LM.GetString ( pattern );;
			if ( p == null || p == string.Empty ) return str;
			int index = str.LastIndexOf(".") + 1;
			return string.Format ( p, Global.Translated ( str.Substring(index)));
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AntennaCalibrationIntroPanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.panelGeneral.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// AntennaCalibrationIntroPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.panelGeneral);
			this.Name = "AntennaCalibrationIntroPanel";
			this.Size = new System.Drawing.Size(616, 400);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.panelGeneral.ResumeLayout(false);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.IntroPanel_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each Label is widened so its right edge ends 40 pixels from the client edge. With a
		/// width of 616 and a left of 176, that gives 400.
		/// </summary>
		private void IntroPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			panelGeneral.Location = new Point ( 0, 0);
			panelGeneral.Size = new Size ( ClientSize.Width, panelGeneral.Height );
			foreach ( Control c in Controls )
				if ( c is Label )
					c.Size = new Size ( ClientSize.Width - (40 + c.Left), c.Height );
		}

		private void UpdateIntroFields()
		{
			ResourceManager resources = new ResourceManager( typeof(AntennaCalibrationIntroPanel) );
			SuspendLayout();
			// The header sits at 0 and is 68 tall, so the first row starts at 98.
			_yIndex = 30 + panelGeneral.Bottom;
			string[] subpages = Global.GetSubpages ( _id );
			foreach ( string s in subpages )
				AddIntro ( s ,resources );
			ResumeLayout(false);
		}

		private void AddIntro( string subpageId, ResourceManager resources )
		{
			Label lblArial = new System.Windows.Forms.Label();
			GalrozaButton galrozaButtonScan = new GalrozaButton();
			// 
			// lblArial
			// 
			lblArial.Location = new System.Drawing.Point(176, _yIndex + 8);
			// Translate and button_Click both depend on this prefix followed directly by the
			// subpage id.
			lblArial.Name = "Channel.Calibrate.label" + subpageId;
			lblArial.Size = new System.Drawing.Size(376, 40);
			lblArial.TabIndex = 5;
			lblArial.Text = "Channel.Calibrate.label" + subpageId;
			// 
			// galrozaButtonScan
			// 
			galrozaButtonScan.BackColor = System.Drawing.Color.Transparent;
			galrozaButtonScan.ClickSound = "";
			galrozaButtonScan.ControlID = "";
			galrozaButtonScan.DoubleBuffer = false;
			galrozaButtonScan.GotFocusSound = "";
			galrozaButtonScan.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonScan.ImageDisabled")));
			galrozaButtonScan.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonScan.ImageDown")));
			galrozaButtonScan.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonScan.ImageMouseOver")));
			galrozaButtonScan.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonScan.ImageNormal")));
			galrozaButtonScan.ImageStretch = true;
			galrozaButtonScan.Location = new System.Drawing.Point(32, _yIndex);
			galrozaButtonScan.LostFocusSound = "";
			galrozaButtonScan.Name = "Channel.Calibrate.button" + subpageId;
			galrozaButtonScan.Selectable = true;
			galrozaButtonScan.Size = new System.Drawing.Size(126, 29);
			galrozaButtonScan.TabIndex = 6;
			galrozaButtonScan.Text = "Channel.Calibrate.button" + subpageId;
			galrozaButtonScan.Click += new System.EventHandler(this.button_Click);

			Controls.Add(lblArial );
			Controls.Add(galrozaButtonScan);
			// The row step is 40 + 5 = 45 pixels, which leaves room for the 29-pixel button.
			_yIndex += lblArial.Height + 5;
		}

		private void button_Click(object sender,System.EventArgs e)
		{
			// Recovers the subpage id by cutting off the button prefix. This only works for
			// buttons named in AddIntro.
			string subpageId = (sender as Control).Name.Substring("Channel.Calibrate.button".Length);
			Global.ShowPage ( subpageId );
		}

	}
}
