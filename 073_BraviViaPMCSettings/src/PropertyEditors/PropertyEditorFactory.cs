/*
 * Picks an editor control for a setting and returns null when no editor fits, so callers must
 * handle null.
 */
using System;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Settings.PropertyEditors
{
	public class PropertyEditorFactory
	{

		#region static methods
		public static System.Windows.Forms.Control CreatePropertyEditor(IProperty property)
		{
			// FileImportProperty is tested first, so it wins over the ValueType checks.
			if(property is FileImportProperty)
				return new FileImportPropertyEditor(property);
			if(property.ValueType == typeof(bool))
				return new BoolPropertyEditor(property);
			// Strings get an editor only when a list of possible values exists.
			if(property.ValueType == typeof(string) && property.PossibleValues != null)
				return new StringSelectionPropertyEditor(property);
			return null;
		}

		public static System.Windows.Forms.Control CreatePropertyEditor(object objectBase, string propertyName)
		{
			// Any exception while reading the value also yields null.
			try
			{
				object propertyValue = PropertyHelper.GetValue(objectBase, propertyName);
				if(propertyValue is Enum)
					return new EnumPropertyEditor(objectBase, propertyName);
				else if(propertyValue is bool)
					return new BoolPropertyEditor(objectBase, propertyName);
			}
			catch
			{
				return null;
			}
			return null;
		}
		#endregion

	}
}
