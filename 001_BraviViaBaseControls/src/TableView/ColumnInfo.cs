using System;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// One column of a table view: its width and limits, its place in the display order, what the
	/// user may do with it, and the data it shows (ID, PrivateTag).
	/// </summary>
	public class ColumnInfo
	{
		public event ColumnInfoEventHandler ColumnWidthChanged;
		public event ColumnInfoEventHandler ColumnVisibleChanged;

		public ColumnInfo(ITableView TableView)
		{
			m_TableView = TableView;
		}

		public ITableView TableView
		{
			get { return m_TableView; }
			set { m_TableView = value; }
		}

		/// <summary>
		/// The column's index in its view's Columns, -1 outside a view.
		/// </summary>
		public int Index
		{
			get { return (m_TableView != null) ? m_TableView.Columns.IndexOf(this) : -1; }
		}

		/// <summary>
		/// Never below MinWidth.
		/// </summary>
		public int Width
		{
			get { return m_Width; }
			set
			{
				int width = Math.Max(value, m_MinWidth);
				if (width != m_Width)
				{
					m_Width = width;
					if (ColumnWidthChanged != null)
						ColumnWidthChanged(this, new ColumnInfoEventArgs(this));
				}
			}
		}

		public int MinWidth
		{
			get { return m_MinWidth; }
			set
			{
				m_MinWidth = value;
				Width = m_Width;
			}
		}

		public bool Visible
		{
			get { return m_Visible; }
			set
			{
				if (value != m_Visible)
				{
					m_Visible = value;
					if (ColumnVisibleChanged != null)
						ColumnVisibleChanged(this, new ColumnInfoEventArgs(this));
				}
			}
		}

		/// <summary>
		/// Place in the display order; the columns keep these a gap-free sequence.
		/// </summary>
		public int DisplayIndex
		{
			get { return m_DisplayIndex; }
			set { m_DisplayIndex = value; }
		}

		/// <summary>
		/// Left edge in the table, set by the column collection.
		/// </summary>
		public int Left
		{
			get { return m_Left; }
			set { m_Left = value; }
		}

		public int Right
		{
			get { return m_Left + m_Width; }
		}

		public bool Moveable
		{
			get { return m_Moveable; }
			set { m_Moveable = value; }
		}

		public bool Hideable
		{
			get { return m_Hideable; }
			set { m_Hideable = value; }
		}

		public bool Resizeable
		{
			get { return m_Resizeable; }
			set { m_Resizeable = value; }
		}

		public bool Sortable
		{
			get { return m_Sortable; }
			set { m_Sortable = value; }
		}

		public AutoSizeMode AutoSizeMode
		{
			get { return m_AutoSizeMode; }
			set { m_AutoSizeMode = value; }
		}

		/// <summary>
		/// Identifies the column in stored settings, e.g. the mapping name of its data.
		/// </summary>
		public string ID
		{
			get { return m_ID; }
			set { m_ID = value; }
		}

		/// <summary>
		/// Whatever the view keeps with the column, e.g. its property descriptor.
		/// </summary>
		public object PrivateTag
		{
			get { return m_PrivateTag; }
			set { m_PrivateTag = value; }
		}

		private ITableView m_TableView;
		private int m_Width = 100;
		private int m_MinWidth = 10;
		private bool m_Visible = true;
		private int m_DisplayIndex;
		private int m_Left;
		private bool m_Moveable = true;
		private bool m_Hideable = true;
		private bool m_Resizeable = true;
		private bool m_Sortable = true;
		private AutoSizeMode m_AutoSizeMode = AutoSizeMode.Off;
		private string m_ID;
		private object m_PrivateTag;
	}
}
