/*
 * Shows one enum-typed property of an object as a caption above a drop-down list, and writes the
 * chosen member back into that property. The two-argument constructor reads the current value
 * through PropertyHelper and fills the list from that enum's standard values via EnumConverter. It
 * also preselects the entry that matches the current value. Each entry shows translated text but
 * keeps the raw member name, and a new selection parses that name back into the property's type
 * before storing it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Settings.PropertyEditors
{
	#region Enum Base editor class
	public class EnumPropertyEditor : UserControl, ICompareablePropertyEditor
	{
		/// <summary>
		/// List entry that displays the Global.Translated text but keeps the untranslated string in
		/// Value, so what gets parsed and stored is never the translated wording.
		/// </summary>
		private class TranslatedListViewItem : ListViewItem
		{
			private string _value;

			public TranslatedListViewItem(string value)
			{
				_value = value;
				this.Text = Global.Translated(value);
			}

			/// <summary>
			/// The combo box displays each item's ToString, so this override makes it show the
			/// translated text instead of the base ListViewItem text.
			/// </summary>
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
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ComboBox pcleComboBox1;
		private object _objectToEdit;
		private string _propertyName;

		public EnumPropertyEditor()
		{
			// This call is required by the Windows.Forms Designer.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;

			InitializeComponent();
		}

		public EnumPropertyEditor(object objectToEdit, string propertyName) : this()
		{
			_objectToEdit = objectToEdit;
			_propertyName = propertyName;
			this.Name = propertyName;
			pcleTextControl1.Text = Global.Translated(this.Name) + ":";

			object value = PropertyHelper.GetValue(objectToEdit, propertyName);

			// The current value must be non-null, since its runtime type chooses which enum's
			// members are listed.
			EnumConverter converter = new EnumConverter(value.GetType());
			ICollection values = converter.GetStandardValues();
			int maxLength = 0;
			foreach (object o in values)
			{
				EnumPropertyEditor.TranslatedListViewItem item = new EnumPropertyEditor.TranslatedListViewItem(o.ToString());
				// The longest translated text decides the width below. For example, a 25-character
				// name is over 20 and gives 400 instead of 200.
				maxLength = item.Text.Length > maxLength ? item.Text.Length	: maxLength;
				// The selection handler is already wired, so setting SelectedIndex here fires it
				// and writes the same value straight back.
				int index = pcleComboBox1.Items.Add(item);
				// if this is the selected value, select it!
				if (o.ToString() == value.ToString())
					pcleComboBox1.SelectedIndex = index;
			}

			int width = 200;
			if (maxLength > 20)
				width = 400;
			pcleComboBox1.Size = new System.Drawing.Size(width, this.Height);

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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EnumPropertyEditor));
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
			this.pcleComboBox1.SelectedIndexChanged += new System.EventHandler(this.pcleComboBox1_SelectedIndexChanged);
			this.pcleComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
			// EnumPropertyEditor
			// 
			this.Controls.Add(this.pcleComboBox1);
			this.Controls.Add(this.pcleTextControl1);
			this.Name = "EnumPropertyEditor";
			this.Size = new System.Drawing.Size(336, this.pcleComboBox1.Height * 2);
			this.ResumeLayout(false);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.EnumPropertyEditor_Layout);

		}
		#endregion

		/// <summary>
		/// Puts the caption at the top with the list's height and the list directly beneath it,
		/// matching the designer's control height of twice the list height.
		/// </summary>
		private void EnumPropertyEditor_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			pcleTextControl1.Location				= new Point(0, 0);
			pcleTextControl1.Size					= new System.Drawing.Size(pcleTextControl1.Width, pcleComboBox1.Height);
			pcleComboBox1.Location					= new Point(0, pcleTextControl1.Height); 		
		}

		private void pcleComboBox1_SelectedIndexChanged(object sender, System.EventArgs args)
		{
			try 
			{
				// Finds the property's declared type by reflection and parses the raw member name
				// into it. Any exception on the way is silently ignored, and then nothing is
				// written.
				string val = (this.pcleComboBox1.SelectedItem as EnumPropertyEditor.TranslatedListViewItem).Value;
				object newValue = System.Enum.Parse(_objectToEdit.GetType().GetProperty(_propertyName).PropertyType, val);
				PropertyHelper.SetValue(_objectToEdit, _propertyName, newValue);
			}
			catch
			{
			}
		}
		#region ICompareablePropertyEditor Members

		/// <summary>
		/// Reports the list's current width, which is 200 or 400 once the two-argument constructor
		/// has sized it.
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
				return this._propertyName;
			}
		}

		#endregion
	}
	#endregion	// Enum Base editor class
}
