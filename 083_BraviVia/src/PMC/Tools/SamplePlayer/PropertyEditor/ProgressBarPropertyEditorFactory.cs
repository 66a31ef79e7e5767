/*
 * Offers a ProgressBarPropertyEditor for a read-only int IProperty with exactly two
 * PossibleValues; all other requests get null.
 */
using System;
using BraviVia.LORRETOR.Tools.SamplePlayer.PropertyEditor;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class ProgressBarPropertyEditorFactory : Component,IPropertyEditorFactory
	{
		public object CreateEditor ( Base.IProperty property )
		{
			if ( property.ValueType==typeof(int) &&
				property.PossibleValues.Length==2 && property.ReadOnly  )
				return new ProgressBarPropertyEditor ( property );
			return null;
		}

		public object CreateEditor ( object obj,string propertyName )
		{
			return null;
		}
	}
}
