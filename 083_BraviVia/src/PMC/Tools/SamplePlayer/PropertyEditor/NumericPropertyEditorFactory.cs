/*
 * Offers a NumericUpDownPropertyEditor when the named object property currently holds an int;
 * other numeric types get null, as does the IProperty path.
 */
using BraviVia.LORRETOR.Tools.SamplePlayer.PropertyEditor;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class NumericPropertyEditorFactory : Component,IPropertyEditorFactory
	{
		public object CreateEditor ( Base.IProperty property )
		{
			return null;
		}

		public object CreateEditor ( object obj,string propertyName )
		{
			object value;
			value = Base.PropertyHelper.GetValue ( obj,propertyName );
			if ( value is int )
				return new NumericUpDownPropertyEditor ( obj,propertyName );

			return null;
		}
	}
}
