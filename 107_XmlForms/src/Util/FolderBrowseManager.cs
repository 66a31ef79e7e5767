/*
 * Couples a folder path text box with its browse button, enabling both together and keeping the
 * path in step with the text box.
 */
using System.Windows.Forms;

namespace XmlForms.Util
{
	public class FolderBrowseManager
	{
		private string m_title;
		private string m_path;

		private TextBox m_TextBox;
		private ButtonBase m_Button;

		public FolderBrowseManager( TextBox tb, ButtonBase btn, string title )
		{
			m_TextBox = tb;
			m_Button = btn;
			m_title = title;
		}

		public FolderBrowseManager( TextBox tb, ButtonBase btn, string title, string path )
		{
			m_TextBox = tb;
			m_Button = btn;
			m_title = title;
			Path = path;
		}

		public void Enable( bool bEnable )
		{
			m_Button.Enabled = bEnable;
			m_TextBox.Enabled = bEnable;
		}

		public string Path
		{
			get
			{
				// Before the text box has a window handle, the last value set is returned instead
				// of its text.
				if ( m_TextBox.IsHandleCreated )
					m_path = m_TextBox.Text;

				return m_path;
			}

			set
			{
				m_path = value;

				m_TextBox.Text = m_path;
			}
		}
	}
}
