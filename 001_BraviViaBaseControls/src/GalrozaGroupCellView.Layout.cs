using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using BraviVia.BaseControls.GCellView;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Construction and the layout pass of the group cell view: groups are stacked top to bottom
	/// inside ViewMargins, each as its header followed by its data cells in rows of CellsX.
	/// </summary>
	public partial class GalrozaGroupCellView
	{
		public GalrozaGroupCellView()
		{
			m_GroupInfos = new GroupInfoList();
			m_CollapsedGroups = new ArrayList();
			m_ViewMargins = new Margins(0, 0, 0, 0);
			m_DataCellAreaMargins = new Margins(0, 0, 0, 0);
			m_CellDistance = new Size(2, 2);
			m_CollapseMode = GroupViewCollapseMode.ExpandAll;
			m_GroupInfos.Add(new GroupInfo(null, null, null, false));
		}

		/// <summary>
		/// Sizes the data cells (with DynamicCellWidth the FixedColumns share the view's width),
		/// gives every group its columns, rows, heights and bounds, and sets the scroll area to
		/// hold them all.
		/// </summary>
		protected virtual void OnCalcLayout()
		{
			if (m_GroupInfos == null || m_GroupInfos.Count == 0 || DataCell == null)
			{
				m_LayoutValid = false;
				return;
			}

			Rectangle display = DisplayRectangle;
			int width = Math.Max(0, display.Width - m_ViewMargins.Left - m_ViewMargins.Right);
			int areaWidth = Math.Max(0, width - m_DataCellAreaMargins.Left - m_DataCellAreaMargins.Right);

			Size cell = DataCell.Size;
			if (m_DynamicWidth && m_FixedColumns > 0)
				cell.Width = Math.Max(1, (areaWidth + m_CellDistance.Width) / m_FixedColumns - m_CellDistance.Width);
			cell.Width = Math.Max(cell.Width, DataCell.MinimumSize.Width);
			cell.Height = Math.Max(cell.Height, DataCell.MinimumSize.Height);
			m_DCellFinalSize = cell;
			m_DCellFinalDistance = m_CellDistance;
			m_DCellFinalOverAllSize = new Size(cell.Width + m_CellDistance.Width, cell.Height + m_CellDistance.Height);
			DataCell.FinalSize = cell;

			int cellsX = (m_FixedColumns > 0) ? m_FixedColumns
				: Math.Max(1, (areaWidth + m_CellDistance.Width) / m_DCellFinalOverAllSize.Width);
			int headerHeight = (HeaderCell != null) ? HeaderCell.Size.Height : 0;

			int top = m_ViewMargins.Top;
			foreach (GroupInfo group in m_GroupInfos)
			{
				group.CellsX = cellsX;
				group.CellsY = (group.CellCount + cellsX - 1) / cellsX;
				group.HeaderHeight = headerHeight;
				group.DataHeight = group.Collapsed ? 0 : m_DataCellAreaMargins.Top + m_DataCellAreaMargins.Bottom
					+ Math.Max(0, group.CellsY * m_DCellFinalOverAllSize.Height - m_CellDistance.Height);
				group.Bounds = new Rectangle(m_ViewMargins.Left, top, width, group.HeaderHeight + group.DataHeight);
				top = group.Bounds.Bottom + m_GroupDistance;
			}

			m_LayoutValid = true;
			Rectangle last = m_GroupInfos[m_GroupInfos.Count - 1].Bounds;
			Size area = new Size(last.Right + m_ViewMargins.Right, last.Bottom + m_ViewMargins.Bottom);
			if (ScrollAreaSize != area)
				ScrollAreaSize = area;
		}
	}
}
