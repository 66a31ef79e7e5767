namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Interface for Behaviors that implement user interactions.
	/// </summary>
	public interface IBehavior
	{
		/// <summary>
		/// Called immediatly before the context menu is displayed.
		/// </summary>
		void OnContextMenuPopUp(PositionContextMenuEventArgs e);

		/// <summary>
		/// Called when the mouse button is pressed while the mouse cursor is over the data view
		/// </summary>
		void OnMouseDown(PositionMouseEventArgs e);
		/// <summary>
		/// Called when the mouse button is released while the mouse cursor is over the data view
		/// </summary>
		void OnMouseUp(PositionMouseEventArgs e);
		/// <summary>
		/// Called when the mouse cursor is moved over the data view
		/// Called even when the the mouse cursor is only slightly moved.
		/// </summary>
		void OnMouseMove(PositionMouseEventArgs e);
		/// <summary>
		/// Called when the mouse enters the surface of the data view
		/// </summary>
		void OnMouseEnter(PositionEventArgs e);
		/// <summary>
		/// Called when the mouse leaves the surface of the data view
		/// </summary>
		void OnMouseLeave(PositionEventArgs e);

		/// <summary>
		/// raised when a Keyboard key is released when a cell has the input focus
		/// </summary>
		/// <param name="e"></param>
		void OnKeyUp(PositionKeyEventArgs e);
		/// <summary>
		/// Raised when a Keyboard key is pressed when a cell has the input focus
		/// </summary>
		/// <param name="e"></param>
		void OnKeyDown(PositionKeyEventArgs e);
		/// <summary>
		/// Raised when a character, space, or backspace key is pressed.
		/// </summary>
		/// <param name="e"></param>
		void OnKeyPress(PositionKeyPressEventArgs e);

		/// <summary>
		/// Called when a mouse button is double-clicked when the mouse cursor is over the data view surface
		/// </summary>
		void OnDoubleClick(PositionEventArgs e);
		/// <summary>
		/// Called when a mouse button is clicked when the mouse cursor is over the data view surface
		/// </summary>
		void OnClick(PositionEventArgs e);
				
		/// <summary>
		/// Called when the data view is trying change the focus from one cell to another.
		/// </summary>
		/// <param name="e"></param>
		void OnFocusLeaving(PositionCancelEventArgs e);
		/// <summary>
		/// Indicates that the data view has lost the focus.
		/// </summary>
		/// <param name="e"></param>
		void OnFocusLeft(PositionEventArgs e);
		/// <summary>
		/// Called when the data view is trying change the focus from one cell to another.
		/// </summary>
		/// <param name="e"></param>
		void OnFocusEntering(PositionCancelEventArgs e);
		/// <summary>
		/// Indicates that the data view has gotten the focus.
		/// </summary>
		/// <param name="e"></param>
		void OnFocusEntered(PositionEventArgs e);

		/// <summary>
		/// Raised when a cells value has changed
		/// </summary>
		/// <param name="e"></param>
		void OnValueChanged(PositionEventArgs e);

		/// <summary>
		/// Called when the cell is trying enter the edit mode. 
		/// </summary>
		/// <param name="e"></param>
		void OnEditStarting(PositionCancelEventArgs e);
		/// <summary>
		/// Called when editing has been finished.
		/// </summary>
		/// <param name="e"></param>
		void OnEditEnded(PositionCancelEventArgs e);

		/// <summary>
		/// Returns true if behavior can receive input focus.
		/// </summary>
		bool CanReceiveFocus{get;}
	}
}
