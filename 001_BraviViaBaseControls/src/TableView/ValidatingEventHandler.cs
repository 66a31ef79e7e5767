/*
 * Declares a validation handler that takes the sender and a ValidatingEventArgs instance.
 */
namespace BraviVia.BaseControls.TableView
{
	public delegate void ValidatingEventHandler(object sender, ValidatingEventArgs e);
}
