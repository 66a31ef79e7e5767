/*
 * Builds a two-row editor for one enum-typed property of any object: a translated caption above a
 * drop-down of the enum's standard values. The constructor reads the current value through
 * PropertyHelper, fills the list and preselects the match. Picking an entry parses the stored
 * untranslated name back into the enum and writes it through PropertyHelper. Weight and
 * PropertyName report the list width and the property name.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Elreno.Spezi.BaseClasses;
using Elreno.Spezi.Controls;
using Elreno.Spezi;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Settings.PropertyEditors
{
	public class EnumPropertyEditor : System.Windows.Forms.UserControl, ICompareablePropertyEditor
	{
		#region helper classes

		private Elreno.Spezi.Controls.GalrozaTextControl pcleTextControl1;
		private System.Windows.Forms.ComboBox pcleComboBox1;
		/// <summary>
		/// Shows translated text but keeps the raw enum name in Value, so the handler can parse it
		/// back; ToString returns Text because the combo box displays each item's ToString.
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
				return Text;
			}
			public string Value
			{
				get{ return _value;}
			}
		}

		#endregion

		#region fields

		private System.ComponentModel.Container components = null;
		private object _objectToEdit;
		private string _propertyName;

		#endregion

		#region constructors

		#region undocumented
		public EnumPropertyEditor()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor=Color.Transparent;
			InitializeComponent();
		}
		#endregion

		#region undocumented
		public EnumPropertyEditor(object objectToEdit, string propertyName):this()
		{
			// The fields are set before the list is filled because assigning SelectedIndex below
			// raises SelectedIndexChanged, which writes through them.
			_objectToEdit=objectToEdit;
			_propertyName=propertyName;

			this.Name=propertyName;
			string displayName=Global.Translated(Name);
			
			pcleTextControl1.Text=displayName+":";

			object value=PropertyHelper.GetValue(objectToEdit,propertyName);
			EnumConverter ec=new EnumConverter(value.GetType());
			ICollection ic=ec.GetStandardValues();
			int maxLen=0;
			TranslatedListViewItem item;
			int selectionIndex;
			// Items are matched by name, so a value whose ToString equals no listed name, such as
			// a numeric or combined value, leaves nothing selected.
			foreach(object o in ic)
			{
				item=new TranslatedListViewItem(o.ToString());
				maxLen=item.Text.Length>maxLen ? item.Text.Length : maxLen;
				selectionIndex=pcleComboBox1.Items.Add(item);
				if(o.ToString()==value.ToString())
				{
					pcleComboBox1.SelectedIndex=selectionIndex;
				}
			}

			// A longest translated text of up to 20 characters keeps the list at 200 pixels; for
			// example, a 25-character entry widens it to 400.
			int w=200;
			if(maxLen>20)
			{
				w=400;
			}
			pcleComboBox1.Size=new Size(w,Height);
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
			// EnumPropertyEditor
			// 
			this.Controls.Add(this.pcleComboBox1);
			this.Controls.Add(this.pcleTextControl1);
			this.Name = "EnumPropertyEditor";
			this.Size = new System.Drawing.Size(336, (pcleComboBox1.Height*2));
			this.ResumeLayout(false);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.EnumPropertyEditor_Layout);

		}
		#endregion

		#region undocumented

		/// <summary>
		/// Places the caption at the top with the list's height and the list directly beneath it,
		/// overriding the designer positions.
		/// </summary>
		private void EnumPropertyEditor_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			pcleTextControl1.Location=new Point(0,0);
			pcleTextControl1.Size=new Size(pcleTextControl1.Width,pcleComboBox1.Height);
			pcleComboBox1.Location=new Point(0,pcleTextControl1.Height);
		}

		#endregion

		#region undocumented

		private void pcleComboBox1_SelectedIndexChanged(object sender, System.EventArgs args)
		{
			try
			{
				string value=(pcleComboBox1.SelectedItem as TranslatedListViewItem).Value;
				// Any failure in the reflection lookup, the parse or the write is swallowed, so
				// that selection is simply not stored.
				Type t=_objectToEdit.GetType().GetProperty(_propertyName).PropertyType;
				object val=Enum.Parse(t,value);
				PropertyHelper.SetValue(_objectToEdit,_propertyName,val);
			}
			catch
			{}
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
				return _propertyName;
			}
		}

		#endregion

	}
}
