/*
 * Picks an editor for a property by asking each plugin factory in turn and returning the first
 * non-null result. The factory list is looked up through PluginManager and cached. An exception
 * from a factory counts as declining, so the lookup moves on to the next factory. Null comes back
 * when no factory accepts.
 */
using System;
using BraviVia.LORRETOR.Tools.SamplePlayer.PropertyEditor;
using System.Collections;
using System.Windows.Forms;
using BraviVia.PMC.Base;
using BraviVia.QUASL;

namespace BraviVia.PMC.Tools.SamplePlayer.PropertyEditor
{
	public class PropertyEditorCreator
	{
		static IPropertyEditorFactory [] _factories;

		public static object CreateEditor ( Base.IProperty property )
		{
			object o;
			// Order matters: the first factory in the plugin list that accepts the property wins.
			foreach ( IPropertyEditorFactory f in Factories  )
			{
				try
				{
					o = f.CreateEditor ( property );
					if ( o!=null )
						return o;
				}
				catch ( Exception ex )
				{
				}
			}
			return null;
		}

	
		public static object CreateEditor ( object obj,string propertyName )
		{
			object o;
			foreach ( IPropertyEditorFactory f in Factories  )
			{
				try
				{
					o = f.CreateEditor ( obj,propertyName );
					if ( o!=null )
						return o;
				}
				catch ( Exception ex )
				{
				}
				
			}
			return null;
		}

		static IPropertyEditorFactory [] Factories
		{
			get
			{
				// While no factories are found, _factories stays null, so the plugin search
				// repeats on each access.
				if ( _factories==null )
				{
					ArrayList comp = PluginManager.Instance.FindComponents ( typeof ( IPropertyEditorFactory ) );
					if ( comp!=null && comp.Count > 0 )
						_factories = comp.ToArray ( typeof ( IPropertyEditorFactory ) ) as IPropertyEditorFactory[];
				}
				// An empty array keeps the loops working when no factory exists.
				return _factories!=null ? _factories : new IPropertyEditorFactory [0];		
			}
		}
	}
}
