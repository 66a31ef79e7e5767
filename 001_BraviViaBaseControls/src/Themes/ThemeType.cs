/*
 * Attribute put on a renderer class to name the theme interface it serves, e.g. IButtonRenderer;
 * it is allowed once per class and is inherited by subclasses.
 */
using System;

namespace BraviVia.BaseControls.Themes
{
	  [AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=true)]
	public sealed class ThemeType : Attribute
	{
		public ThemeType(Type typeThemedBase)
		{
        			m_TypeBase = typeThemedBase;
		}

        		public Type TypeBase
		{
			get
			{
				return m_TypeBase;
			}
        		}

        		private Type m_TypeBase;
    		}
}
