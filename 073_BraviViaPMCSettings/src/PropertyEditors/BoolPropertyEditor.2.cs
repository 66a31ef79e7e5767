/*
 * Check box that edits one boolean value, either through PropertyHelper using an object and a
 * property name, or through an IProperty.
 */
namespace BraviVia.PMC.Settings.PropertyEditors {
	using BraviVia.PMC.Base;
	using Elreno.Spezi.Controls;
	using System;
	using System.Drawing;
	
	public class BoolPropertyEditor:GalrozaCheckBox {
		private object _objectToConfigure;
		private string _propertyName;
		private IProperty _property;
		
		/// <summary>
		/// Reads the starting value through PropertyHelper, and the cast throws if the value is not
		/// a bool. Later changes to the object are not watched, so the box shows only the value
		/// read here.
		/// </summary>
		public BoolPropertyEditor(object objectToConfigure,string propertyName) { 
			_objectToConfigure=objectToConfigure;
			_propertyName=propertyName;

			this.Name=propertyName;
			
			string translation=Global.Translated(propertyName);
			this.Text=translation;

			this.Size=new System.Drawing.Size(100,24);
			this.DisplayMode=DisplayMode.Default;
			this.CaptionHorizontalAlign=StringAlignment.Near;
			this.CaptionVerticalAlign=StringAlignment.Near;
			this.Offset=new Point(25,5);
			this.OffsetDown=new Point(1,1);
			this.OffsetDownChecked=new Point(1,1);
			
			this.Checked=(bool) PropertyHelper.GetValue(_objectToConfigure,_propertyName);
			this.CheckedChanged+=new GalrozaCheckable.CheckedChangedHandler(BoolPropertyEditor_CheckedChanged);
		}
	
		/// <summary>
		/// IProperty mode binds both ways: user clicks write to the property, and its ValueChanged
		/// event updates the box.
		/// </summary>
		public BoolPropertyEditor(IProperty property) { 
			_property=property;

			this.Name=property.Name;
			
			string translation=Global.Translated(property.Name);
			this.Text=translation;

			this.Size=new System.Drawing.Size(100,24);
			this.CaptionVerticalAlign=StringAlignment.Center;
			this.CaptionHorizontalAlign=StringAlignment.Near;

			this.DisplayMode=DisplayMode.Default;
			this.CaptionHorizontalAlign=StringAlignment.Near;
			this.CaptionVerticalAlign=StringAlignment.Near;
			this.Offset=new Point(25,5);
			this.OffsetDown=new Point(1,1);
			this.OffsetDownChecked=new Point(1,1);
			this.Checked=(bool) property.Value;
			this.CheckedChanged+=new GalrozaCheckable.CheckedChangedHandler(BoolPropertyEditor_CheckedChanged);
			
			_property.ValueChanged+=new EventHandler(_property_ValueChanged);
		}

		/// <summary>
		/// Writes this.Checked rather than newValue, to the IProperty when there is one and
		/// otherwise through PropertyHelper.
		/// </summary>
		private void BoolPropertyEditor_CheckedChanged(bool newValue) {
			if(_property!=null) { 
                _property.Value = this.Checked;
			}
			else {
				PropertyHelper.SetValue(_objectToConfigure,_propertyName,this.Checked);
			}
		}

		/// <summary>
		/// Setting Checked here may raise CheckedChanged, which writes the same value back to the
		/// property.
		/// </summary>
		private void _property_ValueChanged(object sender, EventArgs e)
		{
			this.Checked=(bool) _property.Value;
		}

	}
}
