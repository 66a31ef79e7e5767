/*
 * Shows a modal dialog that asks for a channel name and for one editor chosen from the
 * IChannelDescriptorEditor components that PluginManager finds. The constructor builds the
 * controls, fills the list, applies the translated texts and only then works out the OK button
 * state. After that, typing stores the name in _channelName and selecting stores the editor in
 * _editor, and each change re-checks OK. OK is enabled only when the name is non-empty and an
 * editor is selected. Callers read Editor and ChannelName once ShowDialog returns OK.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;

using Elreno.Spezi.Controls;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.QUASL;

namespace BraviVia.PMC.Settings.Channel.Editor
{
	/// <summary>
	/// Summary description for ChannelDescriptorEditorSelector.
	/// </summary>
	public class ChannelDescriptorEditorSelector : Form
	{
        #region Constructing/destructing

        private GalrozaTextControl pcleTextControlName;

        private TextBox textBoxName;
        private GalrozaTextControl pcleTextControlEditor;
        private ListView listViewEditors;
		private GalrozaButton pcleButtonCancel;
		private GalrozaButton pcleButtonOk;
        private System.ComponentModel.IContainer components;

		public ChannelDescriptorEditorSelector()
		{
			InitializeComponent();

			// Sets up the single Details column; each list item's Text fills it.
			listViewEditors.Columns.Add( Global.Translated( "Channel.Editor.DescriptorSelection.EditorList.Name" ), 200, HorizontalAlignment.Left );

			// The width allows 10 px margins at both sides, the 10 px gap between the buttons and
			// both buttons: 40 + 126 + 126 = 292, the designed client width.
			MinimumSize = new Size(40 + pcleButtonOk.Width + pcleButtonCancel.Width, 250);

			UpdateView();
			Translate();
			UpdateButtonStates();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void Translate()
        {
            Text = Global.Translated( "Channel.Editor.DescriptorSelection.Title" );

            pcleTextControlName.Text   = Global.Translated( "Channel.Editor.DescriptorSelection.Name.Text" );
            pcleTextControlEditor.Text = Global.Translated( "Channel.Editor.DescriptorSelection.Editor.Text" );

            pcleButtonOk.Text     = Global.Translated( "Channel.Editor.DescriptorSelection.Ok.Text" );
            pcleButtonCancel.Text = Global.Translated( "Channel.Editor.DescriptorSelection.Cancel.Text" );

            // Setting this text raises TextChanged, so _channelName already holds the default text
            // before the user types anything.
            textBoxName.Text = Global.Translated( "Channel.Editor.DescriptorSelection.TextBox.Text" );
            textBoxName.SelectAll();
        }

        #endregion
		#region Misc. Properties

        public IChannelDescriptorEditor Editor
        {
            get { return _editor; }
        }

        public string ChannelName
        {
            get { return _channelName; }
        }

        #endregion

        #region Component Designer generated code
        
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChannelDescriptorEditorSelector));
			this.pcleTextControlName = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.listViewEditors = new System.Windows.Forms.ListView();
			this.pcleTextControlEditor = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.pcleButtonCancel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonOk = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.SuspendLayout();
			// 
			// pcleTextControlName
			// 
			this.pcleTextControlName.AntiAlias = Elreno.Spezi.Controls.PcleTextAntiAlias.Default;
			this.pcleTextControlName.BackColor = System.Drawing.Color.Transparent;
			this.pcleTextControlName.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.pcleTextControlName.ControlID = null;
			this.pcleTextControlName.DoubleBuffer = true;
			this.pcleTextControlName.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleTextControlName.Location = new System.Drawing.Point(8, 8);
			this.pcleTextControlName.MaxVisibleLines = 1;
			this.pcleTextControlName.Name = "pcleTextControlName";
			this.pcleTextControlName.Offset = new System.Drawing.Point(0, 0);
			this.pcleTextControlName.Size = new System.Drawing.Size(75, 23);
			this.pcleTextControlName.StretchMode = Elreno.Spezi.Controls.PcleTextStretchModes.None;
			this.pcleTextControlName.TabIndex = 0;
			this.pcleTextControlName.Text = "pcleTextControlName";
			this.pcleTextControlName.TextTransparency = 1;
			this.pcleTextControlName.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(88, 8);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(192, 20);
			this.textBoxName.TabIndex = 1;
			this.textBoxName.Text = "textBoxName";
			this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
			// 
			// listViewEditors
			// 
			this.listViewEditors.Location = new System.Drawing.Point(8, 72);
			this.listViewEditors.Name = "listViewEditors";
			this.listViewEditors.Size = new System.Drawing.Size(272, 136);
			this.listViewEditors.TabIndex = 2;
			this.listViewEditors.MultiSelect = false;
			this.listViewEditors.HideSelection = false;
			this.listViewEditors.FullRowSelect = true;
			this.listViewEditors.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.listViewEditors.View = View.Details;
			this.listViewEditors.SelectedIndexChanged += new System.EventHandler(this.listViewEditors_SelectedIndexChanged);
			// 
			// pcleTextControlEditor
			// 
			this.pcleTextControlEditor.AntiAlias = Elreno.Spezi.Controls.PcleTextAntiAlias.Default;
			this.pcleTextControlEditor.BackColor = System.Drawing.Color.Transparent;
			this.pcleTextControlEditor.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.pcleTextControlEditor.ControlID = null;
			this.pcleTextControlEditor.DoubleBuffer = true;
			this.pcleTextControlEditor.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleTextControlEditor.Location = new System.Drawing.Point(8, 40);
			this.pcleTextControlEditor.MaxVisibleLines = 1;
			this.pcleTextControlEditor.Name = "pcleTextControlEditor";
			this.pcleTextControlEditor.Offset = new System.Drawing.Point(0, 0);
			this.pcleTextControlEditor.Size = new System.Drawing.Size(75, 23);
			this.pcleTextControlEditor.StretchMode = Elreno.Spezi.Controls.PcleTextStretchModes.None;
			this.pcleTextControlEditor.TabIndex = 3;
			this.pcleTextControlEditor.Text = "pcleTextControlEditors";
			this.pcleTextControlEditor.TextTransparency = 1;
			this.pcleTextControlEditor.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// pcleButtonCancel
			// 
			this.pcleButtonCancel.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonCancel.ClickSound = "";
			this.pcleButtonCancel.ControlID = null;
			this.pcleButtonCancel.DoubleBuffer = false;
			this.pcleButtonCancel.GotFocusSound = "";
			this.pcleButtonCancel.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageDisabled")));
			this.pcleButtonCancel.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageDown")));
			this.pcleButtonCancel.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageMouseOver")));
			this.pcleButtonCancel.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageNormal")));
			this.pcleButtonCancel.ImageStretch = true;
			this.pcleButtonCancel.Location = new System.Drawing.Point(184, 232);
			this.pcleButtonCancel.LostFocusSound = "";
			this.pcleButtonCancel.Name = "pcleButtonCancel";
			this.pcleButtonCancel.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonCancel.TabIndex = 4;
			this.pcleButtonCancel.Text = "pcleButton1";
			this.pcleButtonCancel.Click += new System.EventHandler(this.pcleButtonCancel_Click);
			// 
			// pcleButtonOk
			// 
			this.pcleButtonOk.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonOk.ClickSound = "";
			this.pcleButtonOk.ControlID = null;
			this.pcleButtonOk.DoubleBuffer = false;
			this.pcleButtonOk.GotFocusSound = "";
			this.pcleButtonOk.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonOk.ImageDisabled")));
			this.pcleButtonOk.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonOk.ImageDown")));
			this.pcleButtonOk.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonOk.ImageMouseOver")));
			this.pcleButtonOk.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonOk.ImageNormal")));
			this.pcleButtonOk.ImageStretch = true;
			this.pcleButtonOk.Location = new System.Drawing.Point(56, 232);
			this.pcleButtonOk.LostFocusSound = "";
			this.pcleButtonOk.Name = "pcleButtonOk";
			this.pcleButtonOk.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonOk.TabIndex = 5;
			this.pcleButtonOk.Text = "pcleButton2";
			this.pcleButtonOk.Click += new System.EventHandler(this.pcleButtonOk_Click);
			// 
			// ChannelDescriptorEditorSelector
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ControlBox = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.pcleButtonOk);
			this.Controls.Add(this.pcleButtonCancel);
			this.Controls.Add(this.pcleTextControlEditor);
			this.Controls.Add(this.listViewEditors);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.pcleTextControlName);
			this.Name = "ChannelDescriptorEditorSelector";
			this.Text = "ChannelDescriptorEditorSelector";
			this.Font = new Font( "Arial", 9.75f );
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ChannelDescriptorEditorSelector_Layout);
			this.ResumeLayout(false);

		}

		#endregion
		
		
		/// <summary>
		/// Lays the controls out again on every resize. Labels and the text box stack down the left
		/// with 10 px margins. Cancel sits at the bottom-right and OK sits just left of it. The
		/// list fills the space in between. Example at 292x273: Cancel goes to (156, 234), OK to
		/// (20, 234), and the list ends 20 px above y 234.
		/// </summary>
		private void ChannelDescriptorEditorSelector_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			pcleTextControlName.Location = new System.Drawing.Point(10, 10);
			pcleTextControlName.Size     = new System.Drawing.Size(this.ClientSize.Width-20, pcleTextControlName.Height);
			textBoxName.Location         = new System.Drawing.Point(10, pcleTextControlName.Bottom+5);
			textBoxName.Size             = new System.Drawing.Size(this.ClientSize.Width-20, textBoxName.Height);
			pcleTextControlEditor.Location   = new System.Drawing.Point(10, textBoxName.Bottom+15);
			pcleTextControlEditor.Size       = new System.Drawing.Size(this.ClientSize.Width-20, pcleTextControlEditor.Height);
			
			pcleButtonCancel.Location   = new System.Drawing.Point(this.ClientSize.Width-10-pcleButtonCancel.Width, this.ClientSize.Height-10-pcleButtonCancel.Height);
			pcleButtonOk.Location       = new System.Drawing.Point( pcleButtonCancel.Left-10-pcleButtonCancel.Width, this.ClientSize.Height-10-pcleButtonCancel.Height);
			
			listViewEditors.Location    = new System.Drawing.Point( 10, pcleTextControlEditor.Bottom + 5);
			listViewEditors.Size        = new System.Drawing.Size( this.ClientSize.Width -20, pcleButtonCancel.Top - 20 - listViewEditors.Top);
		}

		
		/// <summary>
		/// DialogResult is set before Close so that the ShowDialog caller sees OK.
		/// </summary>
		private void pcleButtonOk_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void pcleButtonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		#region Private attributes

		/// <summary>
		/// Stays null until a list item is selected, and is set back to null when the selection is
		/// cleared.
		/// </summary>
		private IChannelDescriptorEditor _editor;
		private string _channelName;

		#endregion

 		/// <summary>
 		/// MultiSelect is off, so only the first selected item matters. An item of another type
 		/// yields a null editor through the as cast.
 		/// </summary>
 		private void listViewEditors_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			PTrace.D2( "SelectedIndex changed" );
			
			// get the selected item
			ChannelDescriptorEditorListViewItem item = null;

			if( listViewEditors.SelectedItems.Count > 0 )
			{
				item = listViewEditors.SelectedItems[0] as ChannelDescriptorEditorListViewItem;
			}
			
			// save the editor
			_editor = item != null ? item.Editor : null;

			UpdateButtonStates();
		}

		private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			_channelName = textBoxName.Text;
			UpdateButtonStates();
		}

		private void UpdateButtonStates()
		{
			// Reads the text box directly, so a name made only of spaces still counts as
			// non-empty.
			pcleButtonOk.Enabled = (textBoxName.Text.Length > 0 && Editor != null);
		}
		
		private void UpdateView()
		{
			listViewEditors.Items.Clear();

			// A null or empty result leaves the list empty, so OK can never become enabled.
			ArrayList editors = PluginManager.Instance.FindComponents( typeof( IChannelDescriptorEditor ) );

			if( editors != null && editors.Count > 0 )
			{
				foreach( IChannelDescriptorEditor editor in editors )
				{
					listViewEditors.Items.Add( new ChannelDescriptorEditorListViewItem( editor ) );
				}
			}
		}

        #region ChannelDescriptorEditorListViewItem
        /// <summary>
        /// Keeps the editor alongside its row, so a selection maps straight back to the component.
        /// </summary>
        private class ChannelDescriptorEditorListViewItem : ListViewItem
        {
            IChannelDescriptorEditor _editor;

            #region Constructing/destructing

            public ChannelDescriptorEditorListViewItem( IChannelDescriptorEditor editor )
            {
                _editor = editor;
                // The editor's Name is used as a translation key for the row text.
                Text = Global.Translated( editor.Name );
            }

            #endregion

            public IChannelDescriptorEditor Editor
            {
                get { return _editor; }
            }
        }
        #endregion
    }
}
