/*
 * Creates a Windows Forms Control for a given object.
 */
namespace BraviVia.PMC.Base.UI
{
	using System.Windows.Forms;

	public interface IUIComponentFactory
	{
		Control CreateControl(object obj);
	}
}
