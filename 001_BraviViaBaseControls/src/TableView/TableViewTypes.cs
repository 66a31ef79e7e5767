using System;
using System.Collections;
using System.Windows.Forms;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// A cell of a table: Row -1 is the header row; Row or Column int.MinValue is the fill area
	/// beyond the last row or column. Empty is (int.MinValue, int.MinValue).
	/// </summary>
	public struct Position
	{
		public static readonly Position Empty = new Position(int.MinValue, int.MinValue);

		private int m_Row;
		private int m_Column;

		public Position(int Row, int Column)
		{
			m_Row = Row;
			m_Column = Column;
		}

		public int Row
		{
			get { return m_Row; }
		}

		public int Column
		{
			get { return m_Column; }
		}

		public bool IsEmpty
		{
			get { return m_Row == int.MinValue && m_Column == int.MinValue; }
		}

		public static bool operator ==(Position a, Position b)
		{
			return a.m_Row == b.m_Row && a.m_Column == b.m_Column;
		}

		public static bool operator !=(Position a, Position b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is Position && this == (Position)obj;
		}

		public override int GetHashCode()
		{
			return m_Row ^ (m_Column << 16);
		}

		public override string ToString()
		{
			return m_Row + "," + m_Column;
		}
	}

	/// <summary>
	/// What a check box cell shows at one position.
	/// </summary>
	public class CheckBoxStatus
	{
		private bool m_Checked;

		public CheckBoxStatus(bool Checked)
		{
			m_Checked = Checked;
		}

		public bool Checked
		{
			get { return m_Checked; }
		}
	}

	/// <summary>
	/// Asks for the tooltip text of the cell at Position; handlers set ToolTipText.
	/// </summary>
	public class PositionToolTipEventArgs : PositionEventArgs
	{
		private string m_ToolTipText;

		public PositionToolTipEventArgs(Position Position, ICell Cell, string ToolTipText) : base(Position, Cell)
		{
			m_ToolTipText = ToolTipText;
		}

		public string ToolTipText
		{
			get { return m_ToolTipText; }
			set { m_ToolTipText = value; }
		}
	}

	/// <summary>
	/// Controls a view shows over its cells, such as cell editors; adding one puts it into the
	/// view's controls.
	/// </summary>
	public class AttachedControlsList : CollectionBase
	{
		private Control m_Owner;

		public AttachedControlsList(Control Owner)
		{
			m_Owner = Owner;
		}

		public Control this[int index]
		{
			get { return (Control)List[index]; }
		}

		public int Add(Control c)
		{
			m_Owner.Controls.Add(c);
			return List.Add(c);
		}

		public void Remove(Control c)
		{
			m_Owner.Controls.Remove(c);
			List.Remove(c);
		}
	}

	/// <summary>
	/// The behaviors of a cell, asked in turn for every event the cell gets.
	/// </summary>
	public class BehaviorCollection : CollectionBase
	{
		public IBehavior this[int index]
		{
			get { return (IBehavior)List[index]; }
		}

		public int Add(IBehavior Behavior)
		{
			return List.Add(Behavior);
		}

		public void Remove(IBehavior Behavior)
		{
			List.Remove(Behavior);
		}

		public bool Contains(IBehavior Behavior)
		{
			return List.Contains(Behavior);
		}
	}

	/// <summary>
	/// Type questions of the table view.
	/// </summary>
	public class TypeHelper
	{
		/// <summary>
		/// True for the integral and floating point types and decimal.
		/// </summary>
		public static bool IsNumericType(Type t)
		{
			switch (Type.GetTypeCode(t))
			{
				case TypeCode.Byte: case TypeCode.SByte:
				case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32:
				case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
					return true;
			}
			return false;
		}
	}
}
