/*
 * Modal dialog in which the user names a new channel and picks one channel descriptor editor from
 * those the plugin manager finds. The list is filled once in the constructor; selecting a row
 * stores its editor and typing stores the name, and OK is enabled only when both exist. After the
 * dialog closes with OK, the caller reads Editor and ChannelName.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base;
using BraviVia.PMC.Settings.Base;
using PTraceConfig = BraviVia.PMC.Settings.Base.PTraceConfig;
using BraviVia.QUASL;

namespace BraviVia.PMC.Settings.Channel.Editor
{
	/// <summary>
	/// Summary description for ChannelDescriptorEditorSelector.
	/// </summary>
	public class ChannelDescriptorEditorSelector : System.Windows.Forms.Form
	{
		private Elreno.Spezi.Controls.GalrozaTextControl pcleTextControlName;
		private System.Windows.Forms.TextBox textBoxName;
		private Elreno.Spezi.Controls.GalrozaTextControl pcleTextControlEditor;
		private System.Windows.Forms.ListView listViewEditors;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonCancel;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonOk;
		private System.ComponentModel.IContainer components;

		private IChannelDescriptorEditor _editor;
		private string _channelName;

		/// <summary>
		/// List row that shows the editor's translated name and keeps the editor for the selection
		/// handler.
		/// </summary>
		private class ChannelDescriptorEditorListViewItem : ListViewItem
		{	
			public ChannelDescriptorEditorListViewItem(IChannelDescriptorEditor editor)
			{
				_editor = editor;
				this.Text = Global.Translated(editor.Name);
			}

			public IChannelDescriptorEditor Editor
			{
				get
				{
					return _editor;
				}
			}

			private IChannelDescriptorEditor _editor;
		}

		public ChannelDescriptorEditorSelector()
		{
			InitializeComponent();

			listViewEditors.Columns.Add(Global.Translated("Channel.Editor.DescriptorSelection.EditorList.Name"), 200, HorizontalAlignment.Left);

			// Keeps room for both buttons plus margins: with the 126-pixel buttons the width is at
			// least 292.
			MinimumSize = new Size( 40 + pcleButtonOk.Width + pcleButtonCancel.Width, 250);

			UpdateView();

			// Translate sets the name box text, which normally raises TextChanged and so fills
			// ChannelName with the translated default before the button state is checked.
			Translate();
			UpdateButtonStates();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void Translate()
		{
			this.Text = Global.Translated("Channel.Editor.DescriptorSelection.Title");

			pcleTextControlName.Text = Global.Translated("Channel.Editor.DescriptorSelection.Name.Text");
			pcleTextControlEditor.Text = Global.Translated("Channel.Editor.DescriptorSelection.Editor.Text");

			pcleButtonOk.Text = Global.Translated("Channel.Editor.DescriptorSelection.Ok.Text");
			pcleButtonCancel.Text = Global.Translated("Channel.Editor.DescriptorSelection.Cancel.Text");

			// Preselected so that typing replaces the default name.
			textBoxName.Text = Global.Translated("Channel.Editor.DescriptorSelection.TextBox.Text");
			textBoxName.SelectAll();
		}

		public IChannelDescriptorEditor Editor
		{
			get
			{
				return _editor;
			}
		}

		public string ChannelName
		{
			get
			{
				return _channelName;
			}
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ResourceManager resources = new ResourceManager(typeof(ChannelDescriptorEditorSelector));
			this.pcleTextControlName = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textBoxName = new TextBox();
			this.listViewEditors = new ListView();
			this.pcleTextControlEditor = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.pcleButtonCancel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonOk = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.SuspendLayout();
			// 
			// pcleTextControlName
			// 
			this.pcleTextControlName.AntiAlias = ((Elreno.Spezi.Controls.GalrozaTextAntiAlias)(Elreno.Spezi.Controls.GalrozaTextAntiAlias.None));
			this.pcleTextControlName.BackColor = Color.Transparent;
			this.pcleTextControlName.CaptionScale = new Size(1000, 1000);
			this.pcleTextControlName.ControlID = null;
			this.pcleTextControlName.DoubleBuffer = true;
			this.pcleTextControlName.HorizontalAlign = StringAlignment.Near;
			this.pcleTextControlName.Location = new Point(8, 8);
			this.pcleTextControlName.MaxVisibleLines = 1;
			this.pcleTextControlName.Name = "pcleTextControlName";
			this.pcleTextControlName.Offset = new Point(0, 0);
			this.pcleTextControlName.Size = new Size(75, 23);
			this.pcleTextControlName.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal));
			this.pcleTextControlName.TabIndex = 0;
			this.pcleTextControlName.Text = "pcleTextControlName";
			this.pcleTextControlName.TextTransparency = 1;
			this.pcleTextControlName.VerticalAlign = StringAlignment.Center;
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new Point(88, 8);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new Size(192, 20);
			this.textBoxName.TabIndex = 1;
			this.textBoxName.Text = "textBoxName";
			this.textBoxName.TextChanged += new EventHandler(textBoxName_TextChanged);
			// 
			// listViewEditors
			// 
			this.listViewEditors.Location = new Point(8, 72);
			this.listViewEditors.Name = "listViewEditors";
			this.listViewEditors.Size = new Size(272, 136);
			this.listViewEditors.TabIndex = 2;
			this.listViewEditors.MultiSelect = false;
			this.listViewEditors.HideSelection = false;
			this.listViewEditors.FullRowSelect = true;
			this.listViewEditors.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.listViewEditors.View = View.Details;
			this.listViewEditors.SelectedIndexChanged += new EventHandler(listViewEditors_SelectedIndexChanged);
			// 
			// pcleTextControlEditor
			// 
			this.pcleTextControlEditor.AntiAlias = ((Elreno.Spezi.Controls.GalrozaTextAntiAlias)(Elreno.Spezi.Controls.GalrozaTextAntiAlias.None));
			this.pcleTextControlEditor.BackColor = Color.Transparent;
			this.pcleTextControlEditor.CaptionScale = new Size(1000, 1000);
			this.pcleTextControlEditor.ControlID = null;
			this.pcleTextControlEditor.DoubleBuffer = true;
			this.pcleTextControlEditor.HorizontalAlign = StringAlignment.Near;
			this.pcleTextControlEditor.Location = new Point(8, 40);
			this.pcleTextControlEditor.MaxVisibleLines = 1;
			this.pcleTextControlEditor.Name = "pcleTextControlEditor";
			this.pcleTextControlEditor.Offset = new Point(0, 0);
			this.pcleTextControlEditor.Size = new Size(75, 23);
			this.pcleTextControlEditor.StretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal));
			this.pcleTextControlEditor.TabIndex = 3;
			this.pcleTextControlEditor.Text = "pcleTextControlEditors";
			this.pcleTextControlEditor.TextTransparency = 1;
			this.pcleTextControlEditor.VerticalAlign = StringAlignment.Center;
			// 
			// pcleButtonCancel
			// 
			this.pcleButtonCancel.BackColor = Color.Transparent;
			this.pcleButtonCancel.ClickSound = "";
			this.pcleButtonCancel.ControlID = null;
			this.pcleButtonCancel.DoubleBuffer = false;
			this.pcleButtonCancel.GotFocusSound = "";
			this.pcleButtonCancel.ImageDisabled = ((Image)(resources.GetObject("pcleButtonCancel.ImageDisabled")));
			this.pcleButtonCancel.ImageDown = ((Image)(resources.GetObject("pcleButtonCancel.ImageDown")));
			this.pcleButtonCancel.ImageMouseOver = ((Image)(resources.GetObject("pcleButtonCancel.ImageMouseOver")));
			this.pcleButtonCancel.ImageNormal = ((Image)(resources.GetObject("pcleButtonCancel.ImageNormal")));
			this.pcleButtonCancel.ImageStretch = true;
			this.pcleButtonCancel.Location = new Point(184, 232);
			this.pcleButtonCancel.LostFocusSound = "";
			this.pcleButtonCancel.Name = "pcleButtonCancel";
			this.pcleButtonCancel.Size = new Size(126, 29);
			this.pcleButtonCancel.TabIndex = 4;
			this.pcleButtonCancel.Text = "pcleButton1";
			this.pcleButtonCancel.Click += new EventHandler(pcleButtonCancel_Click);
			// 
			// pcleButtonOk
			// 
			this.pcleButtonOk.BackColor = Color.Transparent;
			this.pcleButtonOk.ClickSound = "";
			this.pcleButtonOk.ControlID = null;
			this.pcleButtonOk.DoubleBuffer = false;
			this.pcleButtonOk.GotFocusSound = "";
			this.pcleButtonOk.ImageDisabled = ((Image)(resources.GetObject("pcleButtonOk.ImageDisabled")));
			this.pcleButtonOk.ImageDown = ((Image)(resources.GetObject("pcleButtonOk.ImageDown")));
			this.pcleButtonOk.ImageMouseOver = ((Image)(resources.GetObject("pcleButtonOk.ImageMouseOver")));
			this.pcleButtonOk.ImageNormal = ((Image)(resources.GetObject("pcleButtonOk.ImageNormal")));
			this.pcleButtonOk.ImageStretch = true;
			this.pcleButtonOk.Location = new Point(56, 232);
			this.pcleButtonOk.LostFocusSound = "";
			this.pcleButtonOk.Name = "pcleButtonOk";
			this.pcleButtonOk.Size = new Size(126, 29);
			this.pcleButtonOk.TabIndex = 5;
			this.pcleButtonOk.Text = "pcleButton2";
			this.pcleButtonOk.Click += new EventHandler(pcleButtonOk_Click);
			// 
			// ChannelDescriptorEditorSelector
			// 
			this.BackColor = Color.FromArgb(202, 202, 204);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ControlBox = false;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(292, 273);
			this.Controls.Add(this.pcleButtonOk);
			this.Controls.Add(this.pcleButtonCancel);
			this.Controls.Add(this.pcleTextControlEditor);
			this.Controls.Add(this.listViewEditors);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.pcleTextControlName);
			this.Name = "ChannelDescriptorEditorSelector";
			this.Text = "ChannelDescriptorEditorSelector";
			this.Font = new Font("Arial", 9.75F);
			this.Layout += new LayoutEventHandler(ChannelDescriptorEditorSelector_Layout);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Stacks the controls top-down with 10-pixel margins, puts Cancel at the bottom right and
		/// OK to its left, and stretches the list to fill the space between.
		/// </summary>
		private void ChannelDescriptorEditorSelector_Layout(object sender, LayoutEventArgs e)
		{
			pcleTextControlName.Location = new Point(10, 10);
			pcleTextControlName.Size = new Size( this.ClientSize.Width - 20, pcleTextControlName.Height);

			textBoxName.Location = new Point(10, pcleTextControlName.Bottom + 5);
			textBoxName.Size = new Size( this.ClientSize.Width - 20, textBoxName.Height);

			pcleTextControlEditor.Location = new Point(10, textBoxName.Bottom + 15);
			pcleTextControlEditor.Size = new Size( this.ClientSize.Width - 20, pcleTextControlEditor.Height);

			pcleButtonCancel.Location = new Point(this.ClientSize.Width - 10 - pcleButtonCancel.Width, this.ClientSize.Height -10 - pcleButtonCancel.Height);
			// Uses Cancel's width for the offset, which matches OK while both buttons are 126
			// pixels wide.
			pcleButtonOk.Location = new Point(pcleButtonCancel.Left - 10 - pcleButtonCancel.Width, this.ClientSize.Height -10 - pcleButtonCancel.Height);

			listViewEditors.Location = new Point(10, pcleTextControlEditor.Bottom + 5);
			listViewEditors.Size = new Size( this.ClientSize.Width - 20, pcleButtonCancel.Top - 20 - listViewEditors.Top);
		}

		private void pcleButtonOk_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void pcleButtonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// With no row selected the editor resets to null, disabling OK; a change from one row to
		/// another can pass through this empty state.
		/// </summary>
		private void listViewEditors_SelectedIndexChanged(object sender, EventArgs e)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "SelectedIndex changed");

			ChannelDescriptorEditorListViewItem selectedEditorListViewItem = null;
			if (listViewEditors.SelectedItems.Count > 0)
				selectedEditorListViewItem = listViewEditors.SelectedItems[0] as ChannelDescriptorEditorListViewItem;

			_editor = (selectedEditorListViewItem != null) ? selectedEditorListViewItem.Editor : null;

			UpdateButtonStates();
		}

		private void textBoxName_TextChanged(object sender, EventArgs e)
		{
			// The name is kept as typed, with no trimming, so a name of only spaces still enables
			// OK.
			_channelName = this.textBoxName.Text;

			UpdateButtonStates();
		}

		private void UpdateButtonStates()
		{
			pcleButtonOk.Enabled = (textBoxName.Text.Length > 0 && this.Editor != null);
		}

		private void UpdateView()
		{
			listViewEditors.Items.Clear();

			// A null or empty result leaves the list empty, so OK can never be enabled.
			ArrayList editors = PluginManager.Instance.FindComponents(typeof(IChannelDescriptorEditor));
			if (editors != null && editors.Count > 0)
			{
				foreach(IChannelDescriptorEditor editor in editors)
					listViewEditors.Items.Add( new ChannelDescriptorEditorListViewItem(editor));
			}
		}
	}
}
