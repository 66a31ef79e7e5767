/*
 * Builds a two-row editor for an IProperty whose value is chosen from a list of strings: a
 * translated caption above a drop-down of its PossibleValues. Selecting an entry writes the
 * untranslated string to the property's Value. The property's ValueChanged event rebuilds the list
 * and reselects the current value, so the control follows changes made elsewhere. The control is
 * enabled only while the property is writable and the list has items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.BaseClasses;
using Elreno.Spezi.Controls;
using Elreno.Spezi;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Settings.PropertyEditors
{
	public class StringSelectionPropertyEditor : System.Windows.Forms.UserControl, ICompareablePropertyEditor
	{
		#region helper classes

		private Elreno.Spezi.Controls.GalrozaTextControl pcleTextControl1;
		private System.Windows.Forms.ComboBox pcleComboBox1;
		/// <summary>
		/// Shows translated text through ToString while Value keeps the raw string that is written
		/// back to the property.
		/// </summary>
		private class TranslatedListViewItem : ListViewItem
		{
			private string _value;
			public TranslatedListViewItem(string value)
			{
				_value=value;
				this.Text=Global.Translated(value); 
			}
			public override string ToString()
			{
				return this.Text;
			}
			public string Value
			{
				get{ return _value;}
			}
		}

		#endregion

		#region fields

		private System.ComponentModel.Container components = null;
		private IProperty _property;

		#endregion

		#region constructors

		#region undocumented
		public StringSelectionPropertyEditor()
		{
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor=Color.Transparent;
			InitializeComponent();
		}
		#endregion

		#region undocumented
		public StringSelectionPropertyEditor(IProperty property) : this()
		{
			this.Name=property.Name;
			pcleTextControl1.Text=Global.Translated(this.Name)+":"; 
			// Assigned before filling because setting SelectedIndex raises SelectedIndexChanged,
			// which writes to _property.
			_property=property;
			int maxLen=0;
			int selectionIndex=0;
			// PossibleValues is cast to string[]; each entry equal to the current value's ToString
			// is selected, so with duplicate entries the last match wins.
			foreach(string val in (string[])property.PossibleValues)
			{
				TranslatedListViewItem item=new TranslatedListViewItem(val);
				maxLen=item.Text.Length>maxLen ? item.Text.Length : maxLen;
				pcleComboBox1.Items.Add(item);
				if(val==_property.Value.ToString())
				{
					pcleComboBox1.SelectedIndex=selectionIndex;
				}
				selectionIndex++;
			}
			
			// A longest translated text over 20 characters widens the list from 200 to 400 pixels.
			int w=200;
			if(maxLen>20)
			{
				w=400;
			}
			pcleComboBox1.Size=new Size(w,Height);
			// Subscribed only after the initial fill, so the first population does not run through
			// property_ValueChanged.
			_property.ValueChanged+=new EventHandler(property_ValueChanged);
			Enabled=!_property.ReadOnly && pcleComboBox1.Items.Count>0;
		}
		#endregion
		#endregion

		#region disposing

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region code

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StringSelectionPropertyEditor));
			this.pcleTextControl1 = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.pcleComboBox1 = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// pcleComboBox1
			// 
			this.pcleComboBox1.DropDownWidth = 150;
			this.pcleComboBox1.Font = new System.Drawing.Font("Arial", 9.75F);
			this.pcleComboBox1.Location = new System.Drawing.Point(128, 16);
			this.pcleComboBox1.Name = "pcleComboBox1";
			this.pcleComboBox1.Size = new System.Drawing.Size(190, 29);
			this.pcleComboBox1.TabIndex = 1;
			this.pcleComboBox1.Text = "pcleComboBox1";
			this.pcleComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.pcleComboBox1.SelectedIndexChanged += new System.EventHandler(this.pcleComboBox1_SelectedIndexChanged);
			// 
			// pcleTextControl1
			// 
			this.pcleTextControl1.AntiAlias = Elreno.Spezi.Controls.PcleTextAntiAlias.HighQuality;
			this.pcleTextControl1.BackColor = System.Drawing.Color.Transparent;
			this.pcleTextControl1.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.pcleTextControl1.ControlID = null;
			this.pcleTextControl1.DoubleBuffer = true;
			this.pcleTextControl1.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleTextControl1.Location = new System.Drawing.Point(8, 16);
			this.pcleTextControl1.MaxVisibleLines = 1;
			this.pcleTextControl1.Name = "pcleTextControl1";
			this.pcleTextControl1.Offset = new System.Drawing.Point(0, 0);
			this.pcleTextControl1.Size = new System.Drawing.Size(330, 23);
			this.pcleTextControl1.StretchMode = Elreno.Spezi.Controls.PcleTextStretchModes.DontStretch;
			this.pcleTextControl1.TabIndex = 0;
			this.pcleTextControl1.Text = "pcleTextControl1";
			this.pcleTextControl1.TextTransparency = 1;
			this.pcleTextControl1.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// StringSelectionPropertyEditor
			// 
			this.Controls.Add(this.pcleComboBox1);
			this.Controls.Add(this.pcleTextControl1);
			this.Name = "StringSelectionPropertyEditor";
			this.Size = new System.Drawing.Size(336, (pcleComboBox1.Height*2));
			this.ResumeLayout(false);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.StringSelectionPropertyEditor_Layout);

		}
		#endregion

		#region undocumented

		private void StringSelectionPropertyEditor_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			pcleTextControl1.Location=new Point(0,0);
			pcleTextControl1.Size=new Size(pcleTextControl1.Width,pcleComboBox1.Height);
			pcleComboBox1.Location=new Point(0,pcleTextControl1.Height);
		}

		#endregion

		#region undocumented

		private void pcleComboBox1_SelectedIndexChanged(object sender, System.EventArgs args)
		{
			string value=(pcleComboBox1.SelectedItem as TranslatedListViewItem).Value;
			_property.Value=value;
		}

		private void property_ValueChanged(object sender, System.EventArgs e)
		{
			// Rebuilt from scratch because the possible values may change as well; a null
			// PossibleValues leaves the list empty, which disables the control below.
			pcleComboBox1.Items.Clear();
			if(_property.PossibleValues!=null)
			{
				int selectionIndex=0;
				foreach(string val in (string[])_property.PossibleValues)
				{
					TranslatedListViewItem item=new TranslatedListViewItem(val);
					pcleComboBox1.Items.Add(item);
					if(val==_property.Value.ToString())
					{
						pcleComboBox1.SelectedIndex=selectionIndex;
					}
					selectionIndex++;
				}
			}
			this.Enabled=!_property.ReadOnly && pcleComboBox1.Items.Count>0;
		}
		#endregion

		#region ICompareablePropertyEditor Members

		public int Weight
		{
			get
			{
				return pcleComboBox1.Width;
			}
		}

		public string PropertyName
		{
			get
			{
				// _property is null after the parameterless constructor, in which case the name is
				// empty.
				if(_property!=null)
				{
					return _property.Name;
				}
				return "";
			}
		}

		#endregion

	}
}
