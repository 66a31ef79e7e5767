/*
 * Panel renderer registered under IPanelRenderer. It draws its image background and then, only if
 * the Border property has ever been read, a BorderRenderer frame over it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls.Themes 
{	
	[ThemeType(typeof(IPanelRenderer))]
	public class PanelRenderer : ImageRenderer, IPanelRenderer
	{
		#region Member variables

		BorderRenderer		m_BorderRenderer;

		#endregion

		#region Public properties

		public BorderRenderer Border
		{
			get
			{
				// Reading Border creates the border renderer on first access; before that Draw
				// skips the border step.
				if (m_BorderRenderer == null)
					m_BorderRenderer = new BorderRenderer();

				return m_BorderRenderer;
			}
		}
		#endregion

		#region Public methods

		//--------------------------------------------------------------------------
        public override void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity)
        {
            base.Draw(e, rcDest, state, opacity);
			if (m_BorderRenderer != null)
				m_BorderRenderer.Draw(e, rcDest, state, opacity);
        }

		#endregion
		}
}
