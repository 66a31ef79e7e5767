using System;

namespace XmlForms.Controls
{
	/// <summary>
	/// Delegate for tracking when the state of the button changes.
	/// </summary>
	public delegate void GraphicButtonStateChangedHandler(object sender, GraphicButtonStateEventArgs graphicButtonStateEventArgs);


	/// <summary>
	/// Summary description for GraphicButtonStateEventArgs.
	/// </summary>
	public class GraphicButtonStateEventArgs : EventArgs
	{
		/// <summary>
		/// Internal button item.
		/// </summary>
		private object buttonItem;
		/// <summary>
		/// Arguments of echoing event.
		/// </summary>
		private EventArgs triggerEventArgs;

		/// <summary>
		/// Current button state.
		/// </summary>
		private eButtonState m_buttonState;


		/// <summary>
		///  Return button state.
		/// </summary>
		public eButtonState ButtonState
		{
			get { return m_buttonState; }
		}

		/// <summary>
		///  Return button item.
		/// </summary>
		public object ButtonItem
		{
			// This is the object passed as sender to NotifyButtonStateEcho, which may differ from
			// the button raising the event.
			get { return buttonItem; }
		}

		/// <summary>
		/// Event arguments.
		/// </summary>
		public object TriggerEventArgs
		{
			// Typed as object. NotifyButtonStateEcho always passes EventArgs.Empty.
			get { return triggerEventArgs; }
		}


		/// <summary>
		/// Constructor
		/// </summary>
		public GraphicButtonStateEventArgs(object buttonItem, eButtonState buttonState, EventArgs args)
		{
			this.buttonItem = buttonItem;
			this.triggerEventArgs = args;
			m_buttonState = buttonState;
		}

	}
}
