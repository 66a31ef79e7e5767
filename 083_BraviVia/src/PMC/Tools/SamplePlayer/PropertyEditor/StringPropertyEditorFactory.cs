/*
 * Offers an editor for a named object property that currently holds a string, chosen by its
 * StringContentAttribute. A directory editor or a file editor is used when the attribute names one
 * of those types. Otherwise a plain text editor is used, including when the attribute is absent.
 * The IProperty path returns null.
 */
using System;
using BraviVia.LORRETOR.Tools.SamplePlayer.PropertyEditor;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class StringPropertyEditorFactory : Component,IPropertyEditorFactory
	{
		public object CreateEditor ( Base.IProperty property )
		{
			return null;
		}

		public object CreateEditor ( object obj,string propertyName )
		{
			object value;
			value = Base.PropertyHelper.GetValue ( obj,propertyName );
			// A null string fails the is test, so such a property gets no editor from this
			// factory.
			if ( value is string )
			{
				Base.PropertyAttributes.StringContentAttribute attr=
					Base.PropertyHelper.GetAttribute ( obj,propertyName,typeof ( Base.PropertyAttributes.StringContentAttribute)) as 
					Base.PropertyAttributes.StringContentAttribute;
				if ( attr!=null )
				{
					if ( attr.Type == Base.PropertyAttributes.StringContentType.Directory )
						return new DirectoryPropertyEditor ( obj,propertyName );
					
					if ( attr.Type == Base.PropertyAttributes.StringContentType.Filename )
						return new FilePropertyEditor ( obj,propertyName );
				}
				// Reached when the attribute is missing or names another content type.
				return new StringPropertyEditor ( obj,propertyName );
			}
			else
				return null;
		}
	}
}
