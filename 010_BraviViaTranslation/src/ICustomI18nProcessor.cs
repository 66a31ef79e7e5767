using System.Windows.Forms;

namespace BraviVia.Translation
{
	/// <summary>
	/// Handles the localization of special controls.
	/// </summary>
	public interface ICustomI18nProcessor
	{
		/// <summary>
		/// Called once for every control in the tree, children before their parent, before the
		/// parent's Text is assigned.
		/// </summary>
		void Localize(Control ctrl);
	}
}
