using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Base of the table view cells. One cell object serves every row of its column: the view
	/// passes the position. The cell draws through its Visual, edits through its Data, and hands
	/// every event on to its Behaviors.
	/// </summary>
	public abstract class CellBase : ICell
	{
		protected CellBase()
		{
		}

		/// <summary>
		/// Copies look, data, behaviors and tooltip of Source; the copy is bound to no view.
		/// </summary>
		protected CellBase(CellBase Source)
		{
			m_Visual = (Source.m_Visual != null) ? (IVisual)Source.m_Visual.Clone() : null;
			m_Data = Source.m_Data;
			foreach (IBehavior b in Source.m_Behaviors)
				m_Behaviors.Add(b);
			m_ToolTipText = Source.m_ToolTipText;
		}

		public virtual object Clone()
		{
			CellBase c = (CellBase)MemberwiseClone();
			c.m_DataView = null;
			c.m_Visual = (m_Visual != null) ? (IVisual)m_Visual.Clone() : null;
			c.m_Behaviors = new BehaviorCollection();
			foreach (IBehavior b in m_Behaviors)
				c.m_Behaviors.Add(b);
			return c;
		}

		#region View

		public IDataView DataView
		{
			get { return m_DataView; }
		}

		public virtual void BindToView(IDataView DataView)
		{
			m_DataView = DataView;
		}

		public virtual void UnBindFromView()
		{
			m_DataView = null;
		}

		#endregion

		#region Values

		public abstract object GetValue(Position Position);
		public abstract void SetValue(Position Position, object Value);

		/// <summary>
		/// The value as its Data formats it, or its plain text without Data.
		/// </summary>
		public virtual string GetDisplayText(Position Position)
		{
			object value = GetValue(Position);
			if (m_Data != null)
				return m_Data.ValueToDisplayString(value);
			return (value != null) ? value.ToString() : null;
		}

		public virtual Image GetDisplayImage(Position Position)
		{
			return null;
		}

		#endregion

		#region Visual

		public IVisual Visual
		{
			get { return m_Visual; }
			set { m_Visual = value; }
		}

		/// <summary>
		/// Only when none of the behaviors refuses the focus.
		/// </summary>
		public virtual bool CanReceiveFocus
		{
			get
			{
				foreach (IBehavior b in m_Behaviors)
					if (!b.CanReceiveFocus)
						return false;
				return true;
			}
		}

		public virtual Size GetRequiredSize(Position Position, Graphics g)
		{
			return (m_Visual != null) ? Size.Ceiling(m_Visual.GetRequiredSize(g, this, Position)) : Size.Empty;
		}

		public void Invalidate(Position Position)
		{
			if (m_DataView != null)
				m_DataView.InvalidateCell(m_DataView.DisplayPositionFromPosition(Position));
		}

		public string ToolTipText
		{
			get { return m_ToolTipText; }
			set { m_ToolTipText = value; }
		}

		#endregion

		#region Edit

		public IData Data
		{
			get { return m_Data; }
			set { m_Data = value; }
		}

		/// <summary>
		/// Kept by the cell's Data; a cell without Data cannot be edited.
		/// </summary>
		public bool EnableEdit
		{
			get { return m_Data != null && m_Data.EnableEdit; }
			set
			{
				if (m_Data != null)
					m_Data.EnableEdit = value;
			}
		}

		public virtual void StartEdit(Position Position, object StartEditValue)
		{
			if (EnableEdit)
				m_Data.InternalStartEdit(this, Position, StartEditValue);
		}

		public virtual bool EndEdit(bool Cancel)
		{
			return m_Data == null || m_Data.InternalEndEdit(Cancel);
		}

		public bool IsEditing(Position Position)
		{
			return m_Data != null && m_Data.IsEditing && m_Data.EditCell == this && m_Data.EditPosition == Position;
		}

		#endregion

		#region Events handling

		public BehaviorCollection Behaviors
		{
			get { return m_Behaviors; }
		}

		public virtual void OnContextMenuPopUp(PositionContextMenuEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnContextMenuPopUp(e); }
		public virtual void OnMouseDown(PositionMouseEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnMouseDown(e); }
		public virtual void OnMouseUp(PositionMouseEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnMouseUp(e); }
		public virtual void OnMouseMove(PositionMouseEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnMouseMove(e); }
		public virtual void OnMouseEnter(PositionEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnMouseEnter(e); }
		public virtual void OnMouseLeave(PositionEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnMouseLeave(e); }
		public virtual void OnKeyUp(PositionKeyEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnKeyUp(e); }
		public virtual void OnKeyDown(PositionKeyEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnKeyDown(e); }
		public virtual void OnKeyPress(PositionKeyPressEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnKeyPress(e); }
		public virtual void OnDoubleClick(PositionEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnDoubleClick(e); }
		public virtual void OnClick(PositionEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnClick(e); }
		public virtual void OnFocusLeaving(PositionCancelEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnFocusLeaving(e); }
		public virtual void OnFocusLeft(PositionEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnFocusLeft(e); }
		public virtual void OnFocusEntering(PositionCancelEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnFocusEntering(e); }
		public virtual void OnFocusEntered(PositionEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnFocusEntered(e); }
		public virtual void OnValueChanged(PositionEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnValueChanged(e); }
		public virtual void OnEditStarting(PositionCancelEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnEditStarting(e); }
		public virtual void OnEditEnded(PositionCancelEventArgs e) { foreach (IBehavior b in m_Behaviors) b.OnEditEnded(e); }

		#endregion

		private IDataView m_DataView;
		private IVisual m_Visual = new VisualBase();
		private IData m_Data;
		private BehaviorCollection m_Behaviors = new BehaviorCollection();
		private string m_ToolTipText;
	}

	#region Behaviors

	/// <summary>
	/// A behavior that does nothing; derived behaviors override the events they react to.
	/// </summary>
	public class BehaviorBase : IBehavior
	{
		public virtual void OnContextMenuPopUp(PositionContextMenuEventArgs e) { }
		public virtual void OnMouseDown(PositionMouseEventArgs e) { }
		public virtual void OnMouseUp(PositionMouseEventArgs e) { }
		public virtual void OnMouseMove(PositionMouseEventArgs e) { }
		public virtual void OnMouseEnter(PositionEventArgs e) { }
		public virtual void OnMouseLeave(PositionEventArgs e) { }
		public virtual void OnKeyUp(PositionKeyEventArgs e) { }
		public virtual void OnKeyDown(PositionKeyEventArgs e) { }
		public virtual void OnKeyPress(PositionKeyPressEventArgs e) { }
		public virtual void OnDoubleClick(PositionEventArgs e) { }
		public virtual void OnClick(PositionEventArgs e) { }
		public virtual void OnFocusLeaving(PositionCancelEventArgs e) { }
		public virtual void OnFocusLeft(PositionEventArgs e) { }
		public virtual void OnFocusEntering(PositionCancelEventArgs e) { }
		public virtual void OnFocusEntered(PositionEventArgs e) { }
		public virtual void OnValueChanged(PositionEventArgs e) { }
		public virtual void OnEditStarting(PositionCancelEventArgs e) { }
		public virtual void OnEditEnded(PositionCancelEventArgs e) { }
		public virtual bool CanReceiveFocus { get { return true; } }
	}

	/// <summary>
	/// Adds the menu items of a cell that has its own context menu (ICellContextMenu).
	/// </summary>
	public class BehaviorContextMenu : BehaviorBase
	{
		public override void OnContextMenuPopUp(PositionContextMenuEventArgs e)
		{
			ICellContextMenu cm = e.Cell as ICellContextMenu;
			if (cm == null)
				return;
			GalrozaMenuItemList items = cm.GetContextMenu(e.Position);
			if (items == null)
				return;
			if (e.ContextMenu == null)
				e.ContextMenu = new GalrozaMenuItemList();
			for (int i = 0; i < items.Count; i++)
				e.ContextMenu.Add(items[i]);
		}
	}

	/// <summary>
	/// The cell never takes the focus, e.g. a header.
	/// </summary>
	public class BehaviorUnSelectable : BehaviorBase
	{
		public override bool CanReceiveFocus { get { return false; } }
	}

	/// <summary>
	/// A click sorts the table by the cell's column: ascending first, then the other way round.
	/// </summary>
	public class BehaviorSort : BehaviorBase
	{
		public override void OnClick(PositionEventArgs e)
		{
			ITableView view = e.DataView as ITableView;
			int col = e.Position.Column;
			if (view == null || col < 0 || col >= view.Columns.Count || !view.Columns[col].Sortable)
				return;
			ListSortDirection dir = (view.SortingColumn == col && view.SortDirection == ListSortDirection.Ascending)
				? ListSortDirection.Descending : ListSortDirection.Ascending;
			view.SetSorting(col, dir);
		}
	}

	#endregion

	#region Data

	/// <summary>
	/// Formats, validates and edits the values of cells whose values have ValueType; the editor is
	/// a text box over the cell.
	/// </summary>
	public class CellData : IData
	{
		public event ValidatingCellEventHandler Validating;
		public event CellEventHandler Validated;

		public CellData(Type ValueType)
		{
			m_ValueType = (ValueType != null) ? ValueType : typeof(object);
		}

		public ICell EditCell { get { return m_EditCell; } }
		public Position EditPosition { get { return m_EditPosition; } }
		public bool IsEditing { get { return m_EditCell != null; } }
		public bool EnableEdit { get; set; } = true;
		public StartEditMode StartEditMode { get; set; } = StartEditMode.Default;
		public bool DrawCellOnEdit { get { return false; } }
		public object DefaultValue { get; set; }
		public string Format { get; set; }

		public string ValueToDisplayString(object Value)
		{
			if (Value == null)
				return null;
			IFormattable f = Value as IFormattable;
			if (f != null && Format != null && Format.Length > 0)
				return f.ToString(Format, null);
			return Value.ToString();
		}

		public void ClearCell(ICell Cell, Position Position)
		{
			SetCellValue(Cell, Position, DefaultValue);
		}

		/// <summary>
		/// False when a Validating handler refuses the value; otherwise the cell takes it and
		/// Validated follows.
		/// </summary>
		public bool SetCellValue(ICell Cell, Position Position, object NewValue)
		{
			ValidatingCellEventArgs e = new ValidatingCellEventArgs(Cell, NewValue);
			if (Validating != null)
				Validating(this, e);
			if (e.Cancel)
				return false;
			Cell.SetValue(Position, e.NewValue);
			Cell.OnValueChanged(new PositionEventArgs(Position, Cell));
			Cell.Invalidate(Position);
			if (Validated != null)
				Validated(this, new CellEventArgs(Cell));
			return true;
		}

		public void InternalStartEdit(ICell Cell, Position Position, object StartEditValue)
		{
			IDataView view = Cell.DataView;
			if (view == null || IsEditing || !EnableEdit)
				return;
			PositionCancelEventArgs e = new PositionCancelEventArgs(Position, Cell);
			Cell.OnEditStarting(e);
			view.OnEditStarting(e);
			if (e.Cancel)
				return;

			m_EditCell = Cell;
			m_EditPosition = Position;
			Rectangle rc = view.DisplayPositionToDisplayRect(view.DisplayPositionFromPosition(Position));
			m_Editor = new TextBox();
			m_Editor.BorderStyle = BorderStyle.None;
			m_Editor.Bounds = Cell.Visual.GetEditRect(Cell, Position, rc);
			if (Cell.Visual.Font != null)
				m_Editor.Font = Cell.Visual.Font;
			m_Editor.Text = (StartEditValue != null) ? StartEditValue.ToString() : ValueToDisplayString(Cell.GetValue(Position));
			m_Editor.KeyDown += new KeyEventHandler(OnEditorKeyDown);
			m_Editor.LostFocus += new EventHandler(OnEditorLostFocus);
			view.AttachedControls.Add(m_Editor);
			m_Editor.Focus();
		}

		/// <summary>
		/// Without Cancel the text is converted to ValueType and stored; a text that does not
		/// convert or is refused keeps the editor open and gives false.
		/// </summary>
		public bool InternalEndEdit(bool Cancel)
		{
			if (!IsEditing)
				return true;
			ICell cell = m_EditCell;
			Position pos = m_EditPosition;
			if (!Cancel)
			{
				object value;
				try
				{
					value = (m_ValueType == typeof(object) || m_ValueType == typeof(string)) ? m_Editor.Text
						: TypeDescriptor.GetConverter(m_ValueType).ConvertFromString(m_Editor.Text);
				}
				catch (Exception)
				{
					return false;
				}
				if (!SetCellValue(cell, pos, value))
					return false;
			}

			TextBox editor = m_Editor;
			m_Editor = null;
			m_EditCell = null;
			editor.LostFocus -= new EventHandler(OnEditorLostFocus);
			IDataView view = cell.DataView;
			if (view != null)
				view.AttachedControls.Remove(editor);
			editor.Dispose();

			PositionCancelEventArgs e = new PositionCancelEventArgs(pos, cell);
			e.Cancel = Cancel;
			cell.OnEditEnded(e);
			if (view != null)
			{
				view.OnEditEnded(e);
				view.SetFocusOnCells();
			}
			return true;
		}

		private void OnEditorKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
				InternalEndEdit(false);
			else if (e.KeyCode == Keys.Escape)
				InternalEndEdit(true);
		}

		private void OnEditorLostFocus(object sender, EventArgs e)
		{
			if (!InternalEndEdit(false))
				InternalEndEdit(true);
		}

		private Type m_ValueType;
		private ICell m_EditCell;
		private Position m_EditPosition = Position.Empty;
		private TextBox m_Editor;
	}

	#endregion

	#region Cells

	/// <summary>
	/// Shows a property (Desc) of the list items, or the items themselves when Desc is null.
	/// </summary>
	public class DbTextCell : CellBase
	{
		public DbTextCell(IList List, PropertyDescriptor Desc)
		{
			m_List = List;
			m_Desc = Desc;
			Data = new CellData((Desc != null) ? Desc.PropertyType : typeof(string));
			Data.EnableEdit = Desc != null && !Desc.IsReadOnly;
		}

		public IList List
		{
			get { return m_List; }
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get { return m_Desc; }
		}

		public override object GetValue(Position Position)
		{
			if (m_List == null || Position.Row < 0 || Position.Row >= m_List.Count)
				return null;
			object item = m_List[Position.Row];
			return (m_Desc != null) ? m_Desc.GetValue(item) : item;
		}

		public override void SetValue(Position Position, object Value)
		{
			if (m_Desc != null && m_List != null && Position.Row >= 0 && Position.Row < m_List.Count)
				m_Desc.SetValue(m_List[Position.Row], Value);
		}

		private IList m_List;
		private PropertyDescriptor m_Desc;
	}

	/// <summary>
	/// Shows a bool property as a check box; a click on it switches the value when it may be
	/// edited.
	/// </summary>
	public class DbCheckBoxCell : DbTextCell, ICellCheckBox
	{
		public DbCheckBoxCell(IList List, PropertyDescriptor Desc) : base(List, Desc)
		{
			Visual = new VisualCheckBox();
		}

		public bool GetCheckedValue(Position Position)
		{
			object value = GetValue(Position);
			return value is bool && (bool)value;
		}

		public void SetCheckedValue(Position Position, bool bChecked)
		{
			Data.SetCellValue(this, Position, bChecked);
		}

		public CheckBoxStatus GetCheckBoxStatus(Position Position)
		{
			return new CheckBoxStatus(GetCheckedValue(Position));
		}

		public override void OnClick(PositionEventArgs e)
		{
			base.OnClick(e);
			if (EnableEdit)
				SetCheckedValue(e.Position, !GetCheckedValue(e.Position));
		}
	}

	/// <summary>
	/// Shows an Image property.
	/// </summary>
	public class DbImageCell : DbTextCell
	{
		public DbImageCell(IList List, PropertyDescriptor Desc) : base(List, Desc)
		{
			Visual = new VisualImage();
			Data.EnableEdit = false;
		}

		public override string GetDisplayText(Position Position)
		{
			return null;
		}
	}

	/// <summary>
	/// Fills the header row right of the last column.
	/// </summary>
	public class HeaderFillCell : CellBase
	{
		public HeaderFillCell()
		{
			Visual = new VisualHeader(false);
			Behaviors.Add(new BehaviorUnSelectable());
		}

		public override object GetValue(Position Position) { return null; }
		public override void SetValue(Position Position, object Value) { }
	}

	/// <summary>
	/// Fills the data area right of the last column and below the last row.
	/// </summary>
	public class FillCell : CellBase
	{
		public FillCell()
		{
			Behaviors.Add(new BehaviorUnSelectable());
		}

		public override object GetValue(Position Position) { return null; }
		public override void SetValue(Position Position, object Value) { }
	}

	#endregion
}
