/*
 * Shows one IProperty as a caption above a drop-down of its PossibleValues. A selection writes the
 * chosen string back to the property, and the list is rebuilt whenever the property raises
 * ValueChanged. The constructor fills the list, preselects the entry equal to the current value's
 * text and subscribes to that event. The control is enabled only when the property is not
 * read-only and offers at least one entry. Entries display translated text but carry the raw
 * string, and the raw string is what gets stored.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Settings.PropertyEditors
{
	public class StringSelectionPropertyEditor : System.Windows.Forms.UserControl, ICompareablePropertyEditor
	{
		private class TranslatedListViewItem : ListViewItem
		{
			private string _value;

			public TranslatedListViewItem(string value)
			{
				_value = value;
				this.Text = Global.Translated(value);
			}

			public override string ToString()
			{
				return this.Text;
			}

			public string Value 
			{
				get
				{
					return _value;
				}
			}
		}

		private Elreno.Spezi.Controls.GalrozaTextControl pcleTextControl1;
		private System.Windows.Forms.ComboBox pcleComboBox1;
		private IProperty _property;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public StringSelectionPropertyEditor()
		{
			// This call is required by the Windows.Forms Designer.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
			InitializeComponent();
		}

		/// <summary>
		/// Expects a non-null property with non-null PossibleValues; unlike the change handler,
		/// this loop does not check for null.
		/// </summary>
		public StringSelectionPropertyEditor(IProperty property) : this()
		{
			this.Name = property.Name;
			pcleTextControl1.Text = Global.Translated(this.Name) + ":";

			_property = property;


			int maxLength = 0;
			// The index is counted by hand so that SelectedIndex matches the order in which items
			// were added.
			int index = 0;
			foreach (string item in property.PossibleValues)
			{
				TranslatedListViewItem listItem = new TranslatedListViewItem(item);

				maxLength = listItem.Text.Length > maxLength ? listItem.Text.Length	: maxLength;
				pcleComboBox1.Items.Add(listItem);
				// if this is the selected value, select it!
				if (item == property.Value.ToString())
					pcleComboBox1.SelectedIndex = index;
				index++;
			}

			// When the longest translated entry has more than 20 characters, the list grows from
			// 200 to 400 wide.
			int width = 200;
			if (maxLength > 20)
				width = 400;
			pcleComboBox1.Size = new System.Drawing.Size(width, this.Height);

			// From here on, every change the property reports rebuilds the list through
			// property_ValueChanged.
			property.ValueChanged += new System.EventHandler(property_ValueChanged);
			// disable if prop ReadOnly == true or no items
			this.Enabled = (!property.ReadOnly & pcleComboBox1.Items.Count > 0);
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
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
			this.pcleTextControl1.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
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
			this.pcleTextControl1.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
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
			this.Size = new System.Drawing.Size(336, this.pcleComboBox1.Height * 2);
			this.ResumeLayout(false);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.StringSelectionPropertyEditor_Layout);

		}
		#endregion

		private void StringSelectionPropertyEditor_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			pcleTextControl1.Location				= new Point(0, 0);
			pcleTextControl1.Size					= new System.Drawing.Size(pcleTextControl1.Width, pcleComboBox1.Height);
			pcleComboBox1.Location					= new Point(0, pcleTextControl1.Height); 		
		}

		/// <summary>
		/// Assigns the raw string, not the translated text. If the property raises ValueChanged for
		/// this assignment, the list is cleared and refilled while this handler is still running.
		/// </summary>
		private void pcleComboBox1_SelectedIndexChanged(object sender, System.EventArgs args)
		{
			string val = (this.pcleComboBox1.SelectedItem as TranslatedListViewItem).Value;
			_property.Value	= val;
		}
		/// <summary>
		/// Rebuilds the entries from scratch so that added or removed possible values show up, and
		/// reselects the one matching the current value's text. The enabled state is recomputed as
		/// in the constructor, but the width is left unchanged.
		/// </summary>
		private void property_ValueChanged(object sender, EventArgs e)
		{
			pcleComboBox1.Items.Clear();
			if (_property.PossibleValues != null)
			{
				int index = 0;
				foreach (string item in _property.PossibleValues)
				{
					TranslatedListViewItem listItem = new TranslatedListViewItem(item);

					pcleComboBox1.Items.Add(listItem);
					// if this is the selected value, select it!
					if (item == _property.Value.ToString())
						pcleComboBox1.SelectedIndex = index;
					index++;
				}
			}
			// disable if prop ReadOnly == true or no items
			this.Enabled = (!_property.ReadOnly && pcleComboBox1.Items.Count > 0);
		}
		#region ICompareablePropertyEditor Members

		/// <summary>
		/// Reports the list's current width, set to 200 or 400 by the constructor.
		/// </summary>
		public int Weight
		{
			get
			{
				return this.pcleComboBox1.Width;
			}
		}

		public string PropertyName
		{
			get
			{
				// Returns an empty string after the parameterless constructor, because no property
				// has been assigned.
				if (this._property != null)
					return this._property.Name;
				return "";
			}
		}

		#endregion

	}
}
