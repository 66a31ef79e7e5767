/*
 * Creates its form lazily through the subclass's OnCreateForm, calling it once and reusing the
 * result.
 */
using System.Windows.Forms;

namespace XmlForms.Util
{
	public abstract class FormFactory
	{
		private Form m_form;

		protected abstract Form OnCreateForm();

		private Form GetForm()
		{
			if ( m_form == null )
				m_form = OnCreateForm();

			return m_form;
		}
	}
}
