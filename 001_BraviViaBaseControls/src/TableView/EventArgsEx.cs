/*
 * Event argument types for the table view: a column, an index range, a cell position with mouse,
 * key, drag or context-menu data, cancellable variants, value validation, column creation, sorting
 * and row dragging. Most types only hold what they were given. Several expose setters so a handler
 * can write results back, such as Cancel, SkipDeselect, CreatingFlag, the cells and ColumnInfo,
 * drag effects, data, image, opacity, feedback and NewValue. ColumnCreatedEventArgs is built from
 * a ColumnCreatingEventArgs, so the creating arguments must exist first.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing;

namespace BraviVia.BaseControls.TableView
{
	public class ColumnInfoEventArgs : EventArgs
	{
		ColumnInfo m_ColumnInfo;
		
		public ColumnInfoEventArgs(ColumnInfo columnInfo)
		{
			m_ColumnInfo = columnInfo;
		}
		
		public ColumnInfo ColumnInfo
		{
			get { return m_ColumnInfo; }
		}
	}
	
	
	/// <summary>
	/// Holds the start and length of a run of indices; neither value is checked.
	/// </summary>
	public class IndexRangeEventArgs : EventArgs
	{
		int m_Start;
		int m_Count;
		
		public IndexRangeEventArgs( int startIndex, int count )
		{
			m_Start = startIndex;
			m_Count = count;
		}
		
		public int StartIndex
		{
			get { return m_Start; }
		}

		public int Count
		{
			get { return m_Count; }
		}
	}

	public class PositionEventArgs : EventArgs
	{
		Position m_Position;
		ICell m_Cell;

		public PositionEventArgs(Position Position, ICell Cell)
		{
			m_Position = Position;
			m_Cell = Cell;
		}

		/// <summary>
		/// Reads through the cell, so it throws NullReferenceException when Cell is null.
		/// </summary>
		public IDataView DataView { get => m_Cell.DataView; }

		public ICell Cell
		{
			get { return m_Cell; } 
			// Settable, so a handler can swap the cell that later code sees.
			set { m_Cell = value; } 
		}
		
		public Position Position { get => m_Position; }
	}

	public class PositionContextMenuEventArgs : PositionEventArgs
	{
		/// <summary>
		/// The item list is settable, so a handler can add to it or replace it outright.
		/// </summary>
		private GalrozaMenuItemList m_ContextMenu;
		public PositionContextMenuEventArgs(Position Position, ICell Cell, GalrozaMenuItemList ContextMenu) : base(Position, Cell)
		{
			m_ContextMenu = ContextMenu;
		}
		
		public GalrozaMenuItemList ContextMenu
		{
			get { return m_ContextMenu; }
			set { m_ContextMenu = value; }
		}
	}

	public class PositionMouseEventArgs : PositionEventArgs
	{
		MouseEventArgs m_MouseArgs;
		/// <summary>
		/// False unless a handler sets it.
		/// </summary>
		bool m_SkipDeselect = false;
		public PositionMouseEventArgs(Position Position, ICell Cell, MouseEventArgs MouseArgs) : base(Position, Cell)
		{
			m_MouseArgs = MouseArgs;
		}

		public MouseEventArgs MouseEventArgs
		{
			get { return m_MouseArgs; }
			set { m_MouseArgs = value; }
		}
		public bool SkipDeselect
		{
			get { return m_SkipDeselect; }
			set { m_SkipDeselect = value; }
		}
	}

	public class PositionKeyEventArgs : PositionEventArgs
	{
		KeyEventArgs m_KeyArgs;
		public PositionKeyEventArgs(Position Position, ICell Cell, KeyEventArgs KeyArgs) : base(Position, Cell)
		{
			m_KeyArgs = KeyArgs;
		}

		public KeyEventArgs KeyEventArgs
		{
			get { return m_KeyArgs; }
			set { m_KeyArgs = value; }
		}
	}
	
	public class PositionKeyPressEventArgs : PositionEventArgs
	{
		KeyPressEventArgs m_KeyPressArgs;
		public PositionKeyPressEventArgs(Position Position, ICell Cell, KeyPressEventArgs KeyPressArgs) : base(Position, Cell)
		{
			m_KeyPressArgs = KeyPressArgs;
		}

		public KeyPressEventArgs KeyPressEventArgs
		{
			get { return m_KeyPressArgs; }
			set { m_KeyPressArgs = value; }
		}
	}
	/// <summary>
	/// Adds a Cancel flag, false at first, to the key-press arguments.
	/// </summary>
	public class PositionKeyPressCancelEventArgs : PositionKeyPressEventArgs
	{
		bool m_bCancel=false;
		public PositionKeyPressCancelEventArgs(Position Position, ICell Cell, KeyPressEventArgs KeyPressArgs) : base(Position, Cell, KeyPressArgs)
		{
		}
				
		public bool Cancel
		{
			get { return m_bCancel; }
			set { m_bCancel = value; }
		}
	}
	
	
	/// <summary>
	/// The plain position arguments plus a Cancel flag that starts false.
	/// </summary>
	public class PositionCancelEventArgs : PositionEventArgs
	{
		bool m_bCancel=false;
		public PositionCancelEventArgs(Position Position, ICell Cell) : base(Position, Cell)
		{
		}
		
		
		public bool Cancel
		{
			get { return m_bCancel; }
			set { m_bCancel = value; }
		}
	}
	
	/// <summary>
	/// Starts with Cancel false. NewValue has a setter, so a handler can replace the value being
	/// validated as well as reject it.
	/// </summary>
	public class ValidatingEventArgs : CancelEventArgs 
	{
		object m_NewValue;

		public ValidatingEventArgs(object NewValue) : base(false)
		{
			m_NewValue = NewValue;
		}

		public object NewValue
		{
			get { return m_NewValue; }
			set { m_NewValue = value; }
		}
	}
	
	/// <summary>
	/// Adds the cell being validated; the cell cannot be changed after construction.
	/// </summary>
	public class ValidatingCellEventArgs : ValidatingEventArgs 
	{
		ICell m_Cell;

		public ValidatingCellEventArgs(ICell Cell, object NewValue) : base(NewValue)
		{
			m_Cell = Cell;
		}

		public ICell Cell
		{
			get { return m_Cell; }
		}
	}

	public class CellEventArgs : EventArgs
	{
		ICell m_Cell;

		public CellEventArgs(ICell Cell)
		{
			m_Cell = Cell;
		}

		public ICell Cell
		{
			get { return m_Cell; }
			set { m_Cell = value; }
		}
	}

	/// <summary>
	/// A read-only record of the mapping name, the property descriptor, the source list and the
	/// column style shared by both column-creation stages.
	/// </summary>
	public class ColumnCreationEventArgsBase : EventArgs
	{
		string m_MappingName;
		PropertyDescriptor m_Desc;
		IList m_List;
		ColumnStyle m_Style;
		
		public ColumnCreationEventArgsBase(string MappingName, PropertyDescriptor Desc, IList List, ColumnStyle Style)
		{
			m_MappingName = MappingName;
			m_Desc = Desc;
			m_List = List;
			m_Style = Style;
		}
		
		public string MappingName
		{
			get { return m_MappingName; }
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get { return m_Desc; }
		}

		public IList List
		{
			get { return m_List; }
		}

		public ColumnStyle ColumnStyle
		{
			get { return m_Style; }
		}
	}
	
	public class ColumnCreatedEventArgs : ColumnCreationEventArgsBase
	{
		ICell m_HeaderCell;
		ICell m_DataCell;
		ColumnInfo m_ColumnInfo;
		
		/// <summary>
		/// Copies the creating arguments' values at construction, so later changes to those
		/// arguments do not show up here.
		/// </summary>
		public ColumnCreatedEventArgs(ColumnCreatingEventArgs CreatingArgs) : 
			base(CreatingArgs.MappingName, CreatingArgs.PropertyDescriptor, CreatingArgs.List, CreatingArgs.ColumnStyle)
		{
			m_HeaderCell = CreatingArgs.HeaderCell;
			m_DataCell = CreatingArgs.DataCell;
			m_ColumnInfo = CreatingArgs.ColumnInfo;
		}
		
		public ICell HeaderCell
		{
			get { return m_HeaderCell; }
		}

		public ICell DataCell
		{
			get { return m_DataCell; }
		}
		public ColumnInfo ColumnInfo
		{
			get { return m_ColumnInfo; }
		}
	}
	
	public class ColumnCreatingEventArgs : ColumnCreationEventArgsBase
	{
		/// <summary>
		/// The values are 0, 1 and 2, not powers of two, and NotHandled (0) is the default for new
		/// arguments.
		/// </summary>
		public enum CreatingFlags{
			NotHandled = 0,
			Handled = 1,
			Skip = 2,
		};
		
		ICell m_HeaderCell;
		ICell m_DataCell;
		ColumnInfo m_ColumnInfo;

		/// <summary>
		/// Starts as NotHandled; the cells and ColumnInfo start null until a handler sets them.
		/// </summary>
		CreatingFlags m_Flags = CreatingFlags.NotHandled;
		
		public ColumnCreatingEventArgs(string MappingName, PropertyDescriptor Desc, IList List, ColumnStyle Style) : 
			base(MappingName, Desc, List, Style)
		{
		}
		
		public ICell HeaderCell
		{
			get { return m_HeaderCell; }
			set { m_HeaderCell = value; }
		}

		public ICell DataCell
		{
			get { return m_DataCell; }
			set { m_DataCell = value; }
		}

		public ColumnInfo ColumnInfo
		{
			get { return m_ColumnInfo; }
			set { m_ColumnInfo = value; }
		}

		public CreatingFlags CreatingFlag
		{
			get { return m_Flags; }
			set { m_Flags = value; }
		}
	}

	/// <summary>
	/// A column number and a direction, both fixed at construction.
	/// </summary>
	public class SortingEventArgs : EventArgs
	{
		int m_Column;
		ListSortDirection m_SortDirection;
		
		public SortingEventArgs(int Column, ListSortDirection SortDirection) : base()
		{
			m_Column = Column;
			m_SortDirection = SortDirection;
		}
		
		public int Column
		{
			get { return m_Column; }
		}

		public ListSortDirection SortDirection
		{
			get { return m_SortDirection; }
		}
	}
	

	public class RowDragEventArgs : System.EventArgs 
	{
		/// <summary>
		/// Stores the caller's array itself, so later changes to that array show through Rows.
		/// </summary>
		int[] m_Rows;
		
		/// <summary>
		/// Starts as None, with opacity 0.5 and no data or image, until a handler fills them in.
		/// </summary>
		DragDropEffects m_AllowedEffects = DragDropEffects.None;
		object m_DragData;
		Image m_DragImage;
		double m_Opacity = 0.5;

		public RowDragEventArgs(int[] DragRows)
		{
			m_Rows = DragRows;
		}

		public int[] Rows
		{
			get { return m_Rows; }
		}

		public DragDropEffects AllowedEffects
		{
			get { return m_AllowedEffects; }
			set { m_AllowedEffects = value; }
		}
		public Object Data
		{
			get { return m_DragData; }
			set { m_DragData = value; }
		}
		public Image Image
		{
			get { return m_DragImage; }
			set { m_DragImage = value; }
		}
		public double Opacity
		{
			get { return m_Opacity; }
			set { m_Opacity = value; }
		}
	}

	public class PositionDragEventArgs : PositionEventArgs 
	{
		DragEventArgs m_DragArgs;
		/// <summary>
		/// Starts as None; a handler may set it along with replacing the wrapped DragEventArgs.
		/// </summary>
		DragDropFeedback m_DragDropFeedback = DragDropFeedback.None;
		public PositionDragEventArgs(Position Position, ICell Cell, DragEventArgs DragArgs) : base(Position, Cell)
		{
			m_DragArgs = DragArgs;
		}

		public DragEventArgs DragEventArgs
		{
			get { return m_DragArgs; }
			set { m_DragArgs = value; }
		}
		public DragDropFeedback DragDropFeedback
		{
			get { return m_DragDropFeedback; }
			set { m_DragDropFeedback = value; }
		}
	}
}
