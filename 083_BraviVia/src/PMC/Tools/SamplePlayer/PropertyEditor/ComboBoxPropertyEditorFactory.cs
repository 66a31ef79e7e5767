/*
 * Offers a ComboBoxPropertyEditor only for a string IProperty with at least one possible value;
 * the object-and-name path returns null.
 */
using System;
using BraviVia.LORRETOR.Tools.SamplePlayer.PropertyEditor;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class ComboBoxPropertyEditorFactory : Component,IPropertyEditorFactory
	{
		public object CreateEditor ( Base.IProperty property )
		{
			// Each nested check guards the next, so a null PossibleValues never reaches the Length
			// test.
			if ( property!=null )
				if ( property.ValueType==typeof(string))
					if (property.PossibleValues!=null)
						if ( property.PossibleValues.Length>0 )
						return new ComboBoxPropertyEditor ( property );
			return null;
		}

		public object CreateEditor ( object obj,string propertyName )
		{
			return null;
		}

	}
}
