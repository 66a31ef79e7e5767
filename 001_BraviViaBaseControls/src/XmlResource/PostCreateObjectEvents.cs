/*
 * Declares the handler signature for events that carry PostCreateObjectEventArgs.
 */
using System.Windows.Forms;

namespace BraviVia.BaseControls.XmlResource
{
	#region PostCreateObjectEventHandler
	public delegate void PostCreateObjectEventHandler( object sender, PostCreateObjectEventArgs e );
	#endregion
}
