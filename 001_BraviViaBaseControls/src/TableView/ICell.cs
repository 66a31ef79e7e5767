using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using BraviVia.Misc.Util;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// ICell defines the properties and operations that a cell must support.
	/// </summary>
	public interface ICell : ICloneable
	{
		#region interface for DataView class
		/// <summary>
		/// The data view bound to the cell.
		/// </summary>
		IDataView DataView
		{
			// The view this cell is bound to through BindToView.
			get;
		}

		/// <summary>
		/// Binds the cell to the given DataView.
		/// </summary>
		/// <param name="DataView">The data view onto which to bind to.</param>
		void BindToView(IDataView DataView);

		/// <summary>
		/// Unbinds the cell from the data view.
		/// </summary>
		void UnBindFromView();
		#endregion

		#region interface for valueholding cells

		/// <summary>
		/// Returns the value stored in the cell
		/// The value is provided according to the position in the data view.
		/// </summary>
		object GetValue(Position Position);
		/// <summary>
		/// Sets the value to be stored in the cell
		/// The value is stored according to the position in the data view.
		/// </summary>
		void SetValue(Position Position, object Value);


		/// <summary>
		/// Returns the displayed text for the cell according to the position in the data view.
		/// </summary>
		string GetDisplayText(Position Position);

		/// <summary>
		/// Returns the displayed image for the cell according to the position in the data view.
		/// </summary>
		Image GetDisplayImage(Position Position);
		#endregion

		#region interface for visualised cells
		/// <summary>
		/// The visaul information of this cell.
		/// </summary>
		[Browsable(false)]
		IVisual Visual
		{
			get;
			set;
		}
		/// <summary>
		/// Indicates if a cell can receive the focus.
		/// </summary>
		bool CanReceiveFocus
		{
			get;
		}
		/// <summary>
		/// Returns the required size of the cell when drawn into wthe specified graphics.
		/// </summary>
		Size GetRequiredSize(Position Position, Graphics g);
		#endregion

		#region interface for editable cells
		/// <summary>
		/// Editing part of the cell; the editing members below relate to it.
		/// </summary>
		IData Data
		{
			get;
			set;
		}

		/// <summary>
		/// Allows or blocks editing of this cell.
		/// </summary>
		bool EnableEdit
		{
			get;
			set;
		}

		/// <summary>
		/// Tells the cell to switch into the edit mode.
		/// </summary>
		/// <param name="Position">Position in which the editing should take place.</param>
		/// <param name="StartEditValue">Value that holds the parameter that initialized the editing call.</param>
		void StartEdit(Position Position, object StartEditValue);

		/// <summary>
		/// Tells the cell to stop editing.
		/// </summary>
		/// <param name="Cancel">TRUE if editing should be stopped without accepting the new value.</param>
		/// <returns></returns>
		bool EndEdit(bool Cancel);

		/// <summary>
		/// Determines if the cell is showing an editor contol on top at the given position.
		/// </summary>
		/// <param name="Position">Position in question.</param>
		bool IsEditing(Position Position);
		#endregion

		#region Events handling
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
		/// Raised when a value has been changed (Performed by SetValue()...)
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

		#endregion

		#region Behaviors
		/// <summary>
		/// Behaviors attached to the cell for user interaction.
		/// </summary>
		BehaviorCollection Behaviors
		{
			get;
		}
		#endregion

		#region update display
		/// <summary>
		/// Invalidates the complete cell and causes the data view 
		/// to call OnPaint for that position.
		/// </summary>
		void Invalidate(Position Position);
		#endregion

		#region tooltip
		/// <summary>
		/// see tooltip topic
		/// </summary>
		string ToolTipText
		{
			// Tooltip text of the cell.
			get;
			set;
		}
		#endregion

	}

}
