/*
 * Offers a CheckboxPropertyEditor for boolean values and returns null otherwise, so the caller can
 * try the next factory.
 */
using System;
using BraviVia.LORRETOR.Tools.SamplePlayer.PropertyEditor;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class CheckboxPropertyEditorFactory : Component,IPropertyEditorFactory
	{
		public object CreateEditor ( Base.IProperty property )
		{
			// This path checks the declared ValueType, while the object path below checks the
			// runtime type of the current value.
			if ( property != null && property.ValueType==typeof(bool))
				return new CheckboxPropertyEditor ( property );
			return null;
		}


		public object CreateEditor ( object obj,string propertyName )
		{
			object value;
			value = Base.PropertyHelper.GetValue ( obj,propertyName );
			if ( value is bool )
				return new CheckboxPropertyEditor ( obj,propertyName );
			return null;
		}
	}
}
