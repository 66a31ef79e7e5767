/*
 * Offers an EnumPropertyEditor when the named object property currently holds an enum value; the
 * IProperty path returns null, leaving those properties to other factories.
 */
using System;
using BraviVia.LORRETOR.Tools.SamplePlayer.PropertyEditor;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class EnumPropertyEditorFactory : Component,IPropertyEditorFactory
	{
		public object CreateEditor ( Base.IProperty property )
		{
			return null;
		}

		public object CreateEditor ( object obj,string propertyName )
		{
			object value;
			value = Base.PropertyHelper.GetValue ( obj,propertyName );
			if ( value is Enum )
				return new EnumPropertyEditor ( obj,propertyName );
			return null;
		}
	}
}
