/*
 * Picks an editor control for a property and returns null when none fits. The IProperty overload
 * handles bools and strings that have a PossibleValues list. The object overload inspects the
 * current value, so a null value, an unmatched type or any exception while reading or constructing
 * yields null.
 */
using System;
using System.Windows.Forms;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Settings.PropertyEditors
{
	public class PropertyEditorFactory
	{
		public static Control CreatePropertyEditor(IProperty property)
		{
			if(property.ValueType==typeof(bool))
			{
				return new BoolPropertyEditor(property);
			}
			
			if(property.ValueType==typeof(string) && property.PossibleValues!=null)
			{
				return new StringSelectionPropertyEditor(property);
			}
			return null;
		}

		public static Control CreatePropertyEditor(object objectBase, string propertyName)
		{
			try
			{
				object o=PropertyHelper.GetValue(objectBase,propertyName);
				if(o is Enum)
				{
					return new EnumPropertyEditor(objectBase,propertyName);
				}
				if(o is bool)
				{
					return new BoolPropertyEditor(objectBase,propertyName);
				}
			}
			catch
			{
			}
			return null;
		}
	}
}
