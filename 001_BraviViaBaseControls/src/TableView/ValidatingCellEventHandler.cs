/*
 * Declares the handler type used by the Validating event that IData exposes.
 */
namespace BraviVia.BaseControls.TableView
{
	public delegate void ValidatingCellEventHandler(object sender, ValidatingCellEventArgs e);
}
