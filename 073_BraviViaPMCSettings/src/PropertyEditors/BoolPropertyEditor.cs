/*
 * A check box that edits one boolean setting, bound either to an object's named property through
 * PropertyHelper or to an IProperty. Each constructor loads the value into Checked, and toggling
 * writes it back to the bound source. The IProperty form also refreshes the box when the value
 * changes elsewhere. A caption too long for the width makes the control taller.
 */
using System;
using Elreno.Spezi.Controls;
using System.Drawing;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Settings.PropertyEditors
{
	public class BoolPropertyEditor : GalrozaCheckBox
	{
		object _objectToConfigure;
		string _propertyName;
        IProperty _property;
		bool _handleSizeChange = false;

		/// <summary>
		/// Binds by object and property name; _property stays null, which picks the PropertyHelper
		/// path on toggle.
		/// </summary>
		public BoolPropertyEditor( object objectToConfigure, string propertyName )
		{
			_objectToConfigure = objectToConfigure;
			_propertyName = propertyName;
			this.Name = propertyName;
            this.Text = Global.Translated(propertyName);
            this.Size = new Size(100, 24);
            this.DisplayMode = DisplayMode.TwoFoot;
			this.CaptionHorizontalAlign = StringAlignment.Near;
			this.CaptionVerticalAlign = StringAlignment.Near;
			this.Offset = new System.Drawing.Point(25,5);
			this.OffsetDown = new System.Drawing.Point(1,1);
			this.OffsetDownChecked = new System.Drawing.Point(1,1);
			// Checked is loaded before the handler is attached, so the initial value is not
			// written back; a non-bool value makes the cast throw.
			this.Checked = (bool) PropertyHelper.GetValue( _objectToConfigure, _propertyName);
			this.CheckedChanged += new GalrozaCheckable.CheckedChangedHandler(BoolPropertyEditor_CheckedChanged);
			this.SizeChanged +=new EventHandler(BoolPropertyEditor_SizeChanged);
		}

        public BoolPropertyEditor(IProperty property)
        {
            _property = property;
            this.Name = property.Name;
            this.Text = Global.Translated(property.Name);
            this.Size = new Size(100, 24);
            this.CaptionVerticalAlign = StringAlignment.Center;
            this.CaptionHorizontalAlign = StringAlignment.Near;
            this.DisplayMode = DisplayMode.TwoFoot;
            this.CaptionHorizontalAlign = StringAlignment.Near;
            this.CaptionVerticalAlign = StringAlignment.Near;
            this.Offset = new System.Drawing.Point(25, 5);
            this.OffsetDown = new System.Drawing.Point(1, 1);
            this.OffsetDownChecked = new System.Drawing.Point(1, 1);
            this.Checked = (bool)property.Value;
            this.CheckedChanged += new GalrozaCheckable.CheckedChangedHandler(BoolPropertyEditor_CheckedChanged);
            this.SizeChanged += new EventHandler(BoolPropertyEditor_SizeChanged);
            // Only this form listens for outside changes, keeping the box in step with the
            // property.
            _property.ValueChanged += new EventHandler(_property_ValueChanged);
        }

		private void BoolPropertyEditor_CheckedChanged(bool newValue)
		{
            if(_property != null)
                _property.Value = this.Checked;
            else
			    PropertyHelper.SetValue(_objectToConfigure, _propertyName, this.Checked);
		}

        void _property_ValueChanged(object sender, EventArgs e)
        {
            this.Checked = (bool) _property.Value;
        }

		/// <summary>
		/// Setting Size below raises SizeChanged again; _handleSizeChange stops that re-entry.
		/// </summary>
		private void BoolPropertyEditor_SizeChanged(object sender, EventArgs e)
		{
            if (_handleSizeChange)
                return;
            _handleSizeChange = true;
			// Rough text width: 20 characters at 9 points gives 30 + 20*8 = 190 pixels.
			int minWidth = (int) (30 + this.Text.Length * (this.Font.SizeInPoints-1.0));
			if( minWidth > this.Width )
			{
				// At width 100 that is (int)(1.9 + 1) = 2 rows, so the height becomes two font
				// heights plus 10.
				int newRows = (int) (((float) minWidth / (float)this.Width)+1.0f);
				this.Size = new System.Drawing.Size(this.Width,newRows*this.Font.Height+10);
			}
            _handleSizeChange = false;
		}	
	}
}
