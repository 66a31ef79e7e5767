/*
 * Declares a reader that loads the theme items of one requested type and returns them as a
 * Hashtable.
 */
using System;
using System.Collections;
using System.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for IThemeReader.
	/// </summary>
	public interface IThemeReader
	{
		Hashtable Read( Type type );
	}
}
