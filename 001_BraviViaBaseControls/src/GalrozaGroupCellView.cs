/*
 * Lays out the items of a bound list as groups, each a header cell above a grid of data cells, and
 * converts between view coordinates and list indices for drawing, hit tests, drag-drop, rectangle
 * selection and keyboard moves. OnCalcGroups builds m_GroupInfos from one identifier per item,
 * taken from the GetGroupObject event or a reflected property, and every later lookup goes through
 * FindGroupIndex and each group's IndexToPosition and PositionToIndex. Points are made
 * group-relative by subtracting the group's bounds, and then grid-relative by removing the
 * data-area margins and dividing by m_DCellFinalOverAllSize. Data, cell-count and grouping changes
 * rebuild the groups, always before any layout recalculation in the same call, and each rebuild
 * clears m_LayoutValid, which stops drawing. Collapse state lives on each group: collapsing
 * restacks group bounds and the scroll area, and collapsed identifiers can be carried across
 * rebuilds or saved as XML.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using BraviVia.BaseControls.GCellView;

namespace BraviVia.BaseControls
{
	[ToolboxItem(true)]
	public partial class GalrozaGroupCellView : GalrozaGCellView
	{
		/// <summary>
		/// Consulted by OnGetGroupObject for each list index. A non-null return becomes that item's
		/// group identifier, and a null return falls back to the reflected property value.
		/// </summary>
		public event GetGroupObjectEventHandler GetGroupObject;

		/// <summary>
		/// The base is disposed first, then the data and header cells held by this view. On the
		/// finalizer path (disposing false) only the base runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{								
			base.Dispose(disposing);
			
			if (disposing)
			{				
				if (DataCell != null)
					DataCell.Dispose();
										
				if (HeaderCell != null)
					HeaderCell.Dispose();
			}
		}
		
		#region Internal Data Cell Properties

		private GCellView.IGCell m_DataCell;
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public GCellView.IGCell DataCell
		{
			get
			{
				return m_DataCell;
			}
			// Swapping cells detaches the old one (unhooks both change events and clears its List
			// and GCellView) before the new one is attached, so a removed cell no longer triggers
			// relayouts or repaints here. Assigning the same instance does nothing.
			set
			{
				if (m_DataCell != value)
				{
					if (m_DataCell != null)
					{
						m_DataCell.VisualChanged -= new GCellView.CellChangedHandler(OnCellVisualChanged);
						m_DataCell.LayoutChanged -= new GCellView.CellChangedHandler(OnCellLayoutChanged);
						m_DataCell.List = null;
						m_DataCell.GCellView = null;
					}
					
					m_DataCell = value;
					
					if (m_DataCell != null)
					{						
						m_DataCell.List = List;
						m_DataCell.GCellView = this;
						m_DataCell.VisualChanged += new GCellView.CellChangedHandler(OnCellVisualChanged);
						m_DataCell.LayoutChanged += new GCellView.CellChangedHandler(OnCellLayoutChanged);
					}
					
					// Runs for a null value too, so clearing the cell also requests a relayout.
					OnDataCellChanged();
				}
			}
		}
		GCellView.IGHeaderCell m_HeaderCell;
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GCellView.IGHeaderCell HeaderCell
		{
			get
			{
				return m_HeaderCell;
			}
			// Follows the same detach-then-attach pattern as DataCell. The new header also
			// receives the shared group list, and OnLayoutDrawCells calls its Draw with group
			// indices rather than list indices.
			set
			{
				if (m_HeaderCell != value)
				{
					if (m_HeaderCell != null)
					{
						m_HeaderCell.VisualChanged -= new GCellView.CellChangedHandler(OnCellVisualChanged);
						m_HeaderCell.LayoutChanged -= new GCellView.CellChangedHandler(OnCellLayoutChanged);
						m_HeaderCell.List = null;
						m_HeaderCell.GCellView = null;
					}
					
					m_HeaderCell = value;
					
					if (m_HeaderCell != null)
					{						
						m_HeaderCell.List = List;
						m_HeaderCell.GCellView = this;
						m_HeaderCell.GroupInfoList = m_GroupInfos;
						m_HeaderCell.VisualChanged += new GCellView.CellChangedHandler(OnCellVisualChanged);
						m_HeaderCell.LayoutChanged += new GCellView.CellChangedHandler(OnCellLayoutChanged);
					}
					
					OnHeaderCellChanged();
				}
			}
		}
		#endregion

		#region Public Layout Properties

		int m_FixedColumns;

		public int FixedColumns
		{
			get
			{
				return m_FixedColumns;
			}
			// Like DynamicCellWidth, a real change only requests a relayout through
			// OnViewLayoutChanged.
			set
			{
				if (m_FixedColumns != value)
				{
					m_FixedColumns = value;
					OnViewLayoutChanged();
				}
			}
		}

		bool m_DynamicWidth;

		public bool DynamicCellWidth
		{
			get
			{
				return m_DynamicWidth;
			}
			set
			{
				if (m_DynamicWidth != value)
				{
					m_DynamicWidth = value;
					OnViewLayoutChanged();
				}
			}
		}

		string m_GroupPropertyName;

		public string GroupPropertyName
		{
			get
			{
				return m_GroupPropertyName;
			}
			// Holds the name of a public property that is read by reflection from the first item's
			// runtime type. Changing it rebuilds the groups but does not itself recalculate the
			// layout.
			set
			{
				if (m_GroupPropertyName != value)
				{
					m_GroupPropertyName = value;
					OnCalcGroups();
				}
			}
		}

		bool m_EnableGrouping;

		public virtual bool EnableGrouping
		{
			get
			{
				return m_EnableGrouping;
			}
			// Groups are rebuilt and then laid out. Grouping also needs a HeaderCell; without one,
			// OnCalcGroups produces a single ungrouped group.
			set
			{
				if (m_EnableGrouping != value)
				{
					m_EnableGrouping = value;
					OnCalcGroups();
					OnCalcLayout();
				}
			}
		}

		Margins m_ViewMargins;

		public Margins ViewMargins
		{
			get
			{
				return m_ViewMargins;
			}
			// Unlike the setters above, this setter and the following ones recalculate layout on
			// every assignment, including an unchanged value.
			set
			{
				m_ViewMargins = value;
				OnCalcLayout();
			}
		}		
		
		Margins m_DataCellAreaMargins;

		public Margins DataCellAreaMargins
		{
			get
			{
				return m_DataCellAreaMargins;
			}
			// Offsets the cell grid inside each group's data area. Hit testing, drag-drop and
			// GetDataCellRect all subtract or add its Left and Top.
			set
			{
				m_DataCellAreaMargins = value;
				OnCalcLayout();
			}
		}	
	
		Size m_CellDistance;
		
		public Size DataCellDistance
		{
			get
			{
				return m_CellDistance;
			}
			set
			{
				m_CellDistance = value;
				OnCalcLayout();
			}
		}

		int m_GroupDistance;
		
		public int GroupDistance
		{
			get
			{
				return m_GroupDistance;
			}
			set
			{
				m_GroupDistance = value;
				OnCalcLayout();
			}
		}		
		
		#endregion

		#region Group Layout Properties

		/// <summary>
		/// Identifiers of collapsed groups. CoreRememberCollapseState fills it,
		/// CoreRestoreCollapseState reapplies it, and it is the list that is serialized to and from
		/// XML.
		/// </summary>
		ArrayList m_CollapsedGroups;
		/// <summary>
		/// Decides the initial Collapsed value of groups built by OnCalcGroups, and RememberedState
		/// also carries collapsed identifiers across a rebuild. Setting it does not rebuild
		/// existing groups.
		/// </summary>
		GroupViewCollapseMode m_CollapseMode;

		public GroupViewCollapseMode CollapseMode
		{
			get
			{
				return m_CollapseMode;
			}
			set
			{
				m_CollapseMode = value;
			}
		}
		
		/// <summary>
		/// Index is a group index, and a negative value expands every group.
		/// </summary>
		public void ExpandGroup(int Index)
		{
			OnSetGroupCollapse(Index, false);
		}
		
		/// <summary>
		/// Does nothing unless a HeaderCell exists and its CanCollapse is true. A negative Index
		/// collapses every group.
		/// </summary>
		public void CollapseGroup(int Index)
		{
			OnSetGroupCollapse(Index, true);
		}
		
		public bool IsGroupCollapsed(int Index)
		{
			return m_GroupInfos[Index].Collapsed;
		}

		/// <summary>
		/// Returns the collapsed identifiers as an XML document string. Returns null when not
		/// grouping, or when the first group has no identifier, as with the single ungrouped group.
		/// The first group's identifier type is passed to the serializer as an extra type so it can
		/// write the ArrayList's object elements. Exceptions are swallowed.
		/// </summary>
		public string RememberGroupCollapseState()
		{
			if (!EnableGrouping)
				return null;
			
			if (m_GroupInfos.Count == 0 || m_GroupInfos[0].GroupIdentifier == null)
				return null;

			CoreRememberCollapseState();
			string state = null;
			
			StringWriter stringWriter = null;
		    XmlSerializer serializer = null;
			XmlTextWriter xmlWriter = null;
		    
		    try
		    {
		    	stringWriter = new System.IO.StringWriter();
				serializer = new XmlSerializer(typeof(ArrayList), new Type[] { 
					m_GroupInfos[0].GroupIdentifier.GetType() } );

				xmlWriter = new XmlTextWriter(stringWriter);
				serializer.Serialize (xmlWriter, m_CollapsedGroups);
		    }
		    catch (Exception) 
		    {}
		    finally
		    {
		    	// The writer is flushed before the StringWriter is read, so the string holds
		    	// everything written, up to any exception.
		    	if (xmlWriter != null)
		    	{
			    	xmlWriter.Flush();
					xmlWriter.Close();
		    	}
		    	
		    	if (stringWriter != null)
		    	{
			    	state = stringWriter.ToString();
		    	}
		    }
		    
		    return state;
		}
		
		/// <summary>
		/// Deserializes with the current first group's identifier type as the extra type. Does
		/// nothing when not grouping, when the state is empty, or when the first group has no
		/// identifier.
		/// </summary>
		public void RestoreGroupCollapseState(string State)
		{
			if (!EnableGrouping)
				return;
			
			if (State == null || State.Length == 0)
				return;
			
			if (m_GroupInfos.Count == 0 || m_GroupInfos[0].GroupIdentifier == null)
				return;
			
			XmlSerializer serializer = null;
			XmlTextReader reader = null;
		    
		    try
		    {
				serializer = new XmlSerializer(typeof(ArrayList), new Type[] {
					m_GroupInfos[0].GroupIdentifier.GetType() } );
				
				reader = new XmlTextReader(new StringReader(State));
				// DTD processing is prohibited and no resolver is set, so the reader processes no
				// DTD and resolves no external resources.
				reader.DtdProcessing = DtdProcessing.Prohibit;
				reader.XmlResolver = null;
				// m_CollapsedGroups is replaced only if deserializing succeeds. Any exception,
				// such as malformed XML, leaves the groups as they were up to that point.
				m_CollapsedGroups = (ArrayList)serializer.Deserialize(reader);
				
				// Every group is expanded first because CoreRestoreCollapseState only sets
				// Collapsed to true. The bounds are then restacked from group 0.
				foreach (GroupInfo group in m_GroupInfos)
				{
					group.Collapsed = false;
				}
				
				CoreRestoreCollapseState();
				AdjustGroupBoundsForCollapse(0);
		    }
		    catch (Exception) 
		    {}
		    finally
		    {
		    	if (reader != null)
			    	reader.Close();
		    }
		}
		#endregion
		
		#region Layout Implementation

		#region View Layout

		/// <summary>
		/// Cleared on every group rebuild. Drawing and drag-drop feedback return early while it is
		/// false.
		/// </summary>
		bool m_LayoutValid;

		#endregion //View Layout

		#region HitTest/DragDrop

		/// <summary>
		/// Scans the groups in order for the first whose Bounds contain the point. A header hit
		/// reports the group index as both index and position, with the point relative to the
		/// group's top-left. Outside all groups, an empty HitTestInfo is returned.
		/// </summary>
		protected override GCellView.HitTestInfo OnLayoutHitTest(Point APoint)
		{
			for(int i=0; i<m_GroupInfos.Count; ++i)
			{
				GroupInfo group = m_GroupInfos[i];
				Rectangle b = group.Bounds;
				
				if (b.Contains(APoint))
				{
					if (group.HeaderRectangle.Contains(APoint))
					{
						Point p = new Point(APoint.X-b.Left, APoint.Y-b.Top);
						return new GCellView.HitTestInfo(i, i, HeaderCell, p, false);
					}
					else
					{
						// The point becomes relative to the group's left edge and its
						// DataRectangle top. For example, with Left 10 and data top 130, a click
						// at (50, 150) becomes (40, 20).
						APoint.X -= group.Bounds.Left;
						APoint.Y -= group.DataRectangle.Top;
						return HitTestDataCell(APoint, group);
					}
				}
			}
			
			return new GCellView.HitTestInfo();			
		}

		/// <summary>
		/// Uses the same group scan as hit testing. A drop on a header reports DropCellHit with the
		/// group index and the header cell.
		/// </summary>
		protected override GCellView.DragDropTestInfo OnLayoutDragDropTest(Point APoint)
		{
			for(int i=0; i<m_GroupInfos.Count; ++i)
			{
				GroupInfo group = m_GroupInfos[i];
				
				if (group.Bounds.Contains(APoint))
				{
					if (group.HeaderRectangle.Contains(APoint))
					{
						return new GCellView.DragDropTestInfo(i, HeaderCell, DragDropFeedback.DropCellHit);
					}
					else
					{
						APoint.X -= group.Bounds.Left;
						APoint.Y -= group.DataRectangle.Top;
						return DragDropTestDataCell(APoint, group);
					}
				}
			}
			
			return new GCellView.DragDropTestInfo();			
		}
		#endregion //HitTest/DragDrop

		#region GInfo/Draw
		
		/// <summary>
		/// Every list index is drawn by the single DataCell.
		/// </summary>
		protected override GCellView.IGCell OnLayoutGetCell(int Index)
		{
			return DataCell;
		}

		/// <summary>
		/// Moves the clip rectangle into layout coordinates. GetNearestGroupIndex then finds the
		/// group at its top-left and, searching on from there, the group at its bottom-right, and
		/// only that range of groups is drawn.
		/// </summary>
		protected override void OnLayoutDrawCells(PaintEventArgs e, Point Offset)
		{
			if (!m_LayoutValid)
				return;

			Rectangle ClipRect = e.ClipRectangle;
			ClipRect.Offset(-Offset.X, -Offset.Y);			

			int start = GetNearestGroupIndex(ClipRect.Location, 0);
			int end = GetNearestGroupIndex(new Point(ClipRect.Right, ClipRect.Bottom) , start); 
			
			if (start < 0 || end < 0 || CellCount == 0)
				return;			
							
			for(int i=start; i<=end; ++i)
			{
				GroupInfo group = m_GroupInfos[i];
				
				// An expanded group's header is the top HeaderHeight strip of Bounds, while a
				// collapsed group keeps its full Bounds height. A hidden header then subtracts
				// HeaderHeight, leaving height 0 for an expanded group, so nothing is drawn.
				Rectangle gRect = group.Bounds;
				
				if (!group.Collapsed)
				{
					gRect.Height = group.HeaderHeight;					
				}
				
				if (!group.HeaderVisible)
				{
					gRect.Height -= group.HeaderHeight;
				}
				
				gRect.X += Offset.X;
				gRect.Y += Offset.Y;
				
				if (gRect.Height > 0)
				{
					HeaderCell.Draw(e, i, DrawState.Normal, gRect);
				}
				
				if (!group.Collapsed)
				{
					// Data cells receive the group's top-left as the offset. OnDrawDataCells and
					// GetDataCellRect account for HeaderHeight themselves.
					Point pOffset = new Point(Offset.X+group.Bounds.Left, Offset.Y+group.Bounds.Top);
					OnDrawDataCells(e, pOffset, group);
				}
			}
		}

		/// <summary>
		/// Header targets draw nothing. Hit feedback covers the whole cell. Left or right feedback
		/// is a strip one final gap wide, placed right of the cell or left of it and clipped to
		/// DisplayRectangle. For example, a cell at X 100 with width 80 and gap 10 gives a right
		/// strip at 180 and a left strip at 90.
		/// </summary>
		protected override void OnLayoutDragDropDrawFeedback(PaintEventArgs e, Point Offset, GCellView.DragDropTestInfo Info)
		{
			if (!m_LayoutValid)
				return;
			
			if (Info.Cell is GCellView.IGHeaderCell)
				return;
			
			Rectangle drawRect;
			
			drawRect = OnLayoutGetDataCellRect(Info.Index);
			
			// An index equal to List.Count with DropCellLeft means after the last item, so the
			// last item's rectangle is used, and the strip then goes to its right.
			if (Info.Index == List.Count && ((Info.DragDropFeedback & DragDropFeedback.DropCellLeft) != 0))
				drawRect = OnLayoutGetDataCellRect(Info.Index-1);

			if (drawRect.IsEmpty)
				return;
			
			drawRect.Offset(Offset);
			
			if ((Info.DragDropFeedback & DragDropFeedback.DropCellHit) != 0)
			{
				DataCell.DrawDragDropFeedback(e, Info.Index, Info.DragDropFeedback, drawRect);
			}
			else 
			if ((Info.DragDropFeedback & (DragDropFeedback.DropCellLeft | DragDropFeedback.DropCellRight)) != 0)
			{
				if ((Info.DragDropFeedback & DragDropFeedback.DropCellRight)!= 0 || Info.Index == List.Count)
				{
					drawRect.Offset(m_DCellFinalSize.Width, 0);
				}
				else
				{ 
					drawRect.Offset(-m_DCellFinalDistance.Width, 0);					
				}
				
				drawRect.Width = m_DCellFinalDistance.Width;
				drawRect.Intersect(DisplayRectangle);
			
				DataCell.DrawDragDropFeedback(e, Info.Index, Info.DragDropFeedback, drawRect);
			}
		}

		/// <summary>
		/// Renders the data cell into a new bitmap of the cell's size, with the rectangle moved to
		/// the origin. The bitmap is returned to the caller and not disposed here. Returns null
		/// without a DataCell or when the cell rectangle is empty.
		/// </summary>
		protected override Image OnLayoutGetCellImage(int Index)
		{
			Rectangle ARect;
			
			if (DataCell != null)
			{
				ARect = OnLayoutGetDataCellRect(Index);
				
				if (!ARect.IsEmpty)
				{
					ARect.Offset(-ARect.X, -ARect.Y);
					Bitmap bmp = new Bitmap(ARect.Width, ARect.Height);
					Graphics g = System.Drawing.Graphics.FromImage(bmp);

					DataCell.Draw(new PaintEventArgs(g, ARect), Index, DrawState.Normal, ARect);

					g.Dispose();
					return bmp;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Only sizes the image from the cell rectangle; the image itself comes from
		/// DataCell.GetDragImage.
		/// </summary>
		protected override Image OnLayoutGetDragImage(int Index)
		{
			Rectangle ARect;
			
			if (DataCell != null)
			{
				ARect = OnLayoutGetDataCellRect(Index);
				
				if (!ARect.IsEmpty)
				{
					ARect.Offset(-ARect.X, -ARect.Y);
					return DataCell.GetDragImage(Index, ARect);
				}
			}
			
			return null;			
		}
		#endregion //GInfo/Draw

		#region Movement/Get Next
		
		protected override Rectangle OnLayoutShowCell(int Index)
		{
			return OnLayoutGetDataCellRect(Index);
		}		
		
		/// <summary>
		/// Maps the list index to its group and then to a position inside it. The group's Bounds
		/// origin is added to the group-relative rectangle from GetDataCellRect. The result is
		/// empty for an unknown index or a collapsed group.
		/// </summary>
		protected override Rectangle OnLayoutGetDataCellRect(int Index)
		{
			int gIndex = FindGroupIndex(Index);
			
			if (gIndex < 0)
				return Rectangle.Empty;
			
			GroupInfo group = m_GroupInfos[gIndex];
			
			if (group.Collapsed)
				return Rectangle.Empty;
			
			Rectangle CellRect = GetDataCellRect(group.IndexToPosition(Index), group);
			
			if (CellRect != Rectangle.Empty)
			{
				CellRect.X += group.Bounds.X;
				CellRect.Y += group.Bounds.Y;
			}
			
			return CellRect;
		}
		
		/// <summary>
		/// Moves in position space within the group: left and right step 1, up and down step
		/// CellsX, and paging steps by a screenful of rows. The index is returned unchanged when
		/// its group is unknown or collapsed.
		/// </summary>
		protected override int OnLayoutGetNext(int Index, Movement Move)
		{
			int gIndex = FindGroupIndex(Index);
			
			if (gIndex < 0)
				return Index;
			
			GroupInfo group = m_GroupInfos[gIndex];
			
			if (group.Collapsed)
				return Index;

			int position = group.IndexToPosition(Index);
			int pos = -1;

			switch(Move)
			{
				case Movement.Left:
					pos = position - 1; break;
				case Movement.Right:
					pos = position + 1; break;
				case Movement.Up:
					pos = position - group.CellsX; break;
				case Movement.Down:
					pos = position + group.CellsX; break;
				case Movement.PageUp:
					// Rows per page are the display height divided by the grid step. For example,
					// 400 / 100 gives 4 rows, and with CellsX 4 that is 16 positions.
					pos = position - (DisplayRectangle.Height/m_DCellFinalOverAllSize.Height)*group.CellsX; break;
				case Movement.PageDown:
					pos = position + (DisplayRectangle.Height/m_DCellFinalOverAllSize.Height)*group.CellsX; break;
				case Movement.First:
					pos = 0; break;
				case Movement.Last:
					// This uses the group's own count, so the last cell of the current group is reached.
					pos = group.CellCount-1; break;
			}
			
			// Overflow lands on position 0 of the next expanded group. For example, with CellsX 4
			// and 9 cells, Down from position 6 gives 10, which moves to the next group. Underflow
			// below lands on the previous expanded group's last cell.
			if (pos >= group.CellCount)
			{
				while((++gIndex) < m_GroupInfos.Count)
				{
					GroupInfo g = m_GroupInfos[gIndex];
					
					if (!g.Collapsed)
					{
						group = g;
						pos = 0;
						break;
					}
				}
			}
			else
			if (pos < 0)
			{
				while((--gIndex) >= 0)
				{
					GroupInfo g = m_GroupInfos[gIndex];
					
					if (!g.Collapsed)
					{
						group = g;
						pos = g.CellCount-1;
						break;
					}
				}					
			}
			
			// Clamps into the current group when no neighbouring expanded group took the move.
			if (pos >= group.CellCount)
				pos = group.CellCount-1;
			else
			if (pos < 0)
				pos = 0;

			int result = group.PositionToIndex(pos);
			
			// Negative results are replaced by index 0.
			if (result < 0)
				result = 0;
			
			return result;
		}

		/// <summary>
		/// Collects indices from the group holding StartIndex through the group holding EndIndex.
		/// The ends are swapped when needed so the earlier group comes first. In each expanded
		/// group, positions run between the two indices' positions, in position order. Collapsed
		/// groups contribute nothing. Either index being in no group yields an empty array.
		/// </summary>
		protected override int[] OnLayoutGetIndexRange(int StartIndex, int EndIndex)
		{
			int gStart = FindGroupIndex(StartIndex);
			int gEnd = FindGroupIndex(EndIndex);
			
			if (gStart < 0 || gEnd < 0)
				return new int[] {};
			
			if (gStart > gEnd)
			{
				int itmp = gStart;
				gStart = gEnd;
				gEnd = itmp;

				itmp = StartIndex;
				StartIndex = EndIndex;
				EndIndex = itmp;
			}
			
			ArrayList result = new ArrayList();
			
			for(int j=gStart; j<=gEnd; ++j)
			{
				GroupInfo group = m_GroupInfos[j];
				
				if (!group.Collapsed)
				{
					int end = -1;
					int start = -1;

					if (StartIndex < 0)
						start = 0;
					else
						start = group.IndexToPosition(StartIndex);
					
					if (EndIndex < 0)
						end = CellCount-1;
					else
						end = group.IndexToPosition(EndIndex);
					
					if (start > end)
					{
						int itmp = start;
						start = end;
						end = itmp;
					}
					
					for(int i=start; i<=end; ++i)
					{
						result.Add(group.PositionToIndex(i));
					}
				}
			}
			
			return (int[])result.ToArray(typeof(int));
		}
		
		/// <summary>
		/// Intersects the rectangle with each expanded group's DataRectangle, turns the overlap
		/// into group-relative positions with GetPositions, and maps them back to list indices.
		/// After the first overlapping group, the first non-overlapping one ends the scan.
		/// </summary>
		protected override int[] OnLayoutGetIndices(Rectangle EnclosingRect)
		{
			bool found = false;
			ArrayList result = new ArrayList();
			
			for(int i=0; i<m_GroupInfos.Count; ++i)
			{
				GroupInfo group = m_GroupInfos[i];
				
				if (group.Collapsed)
					continue;
				
				Rectangle b = group.DataRectangle;
				Rectangle ERect = b;

				ERect.Intersect(EnclosingRect);
				
				if (ERect.IsEmpty)
				{
					if (found)
					{
						break;
					}
				}
				else
				{
					found = true;
					ERect.Offset(-b.X, -b.Y);
					
					int[] positions = GetPositions(ERect, group);
					
					for(int j=0; j<positions.Length; ++j)
					{
						result.Add(group.PositionToIndex(positions[j]));
					}
				}
			}
				
			return (int[])result.ToArray(typeof(int));
		}
		#endregion //Movement/Get Next

		#region Paint

		#region Virtual Layout Events

		/// <summary>
		/// Groups are rebuilt before layout is recalculated, the same order used by
		/// OnCellCountChanged and OnDataSourceChanged.
		/// </summary>
		protected override void InternalSetup()
		{
			base.InternalSetup ();
			
			OnCalcGroups();
			OnCalcLayout();
		}	
		
		protected override void OnCellCountChanged()
		{
			base.OnCellCountChanged ();
			OnCalcGroups();
			OnCalcLayout();
		}
		#endregion //Virtual Layout Events
		
		#region Event Handling

		/// <summary>
		/// These hooks are virtual; by default both request a relayout.
		/// </summary>
		protected virtual void OnDataCellChanged()
		{
			OnViewLayoutChanged();
		}
		
		protected virtual void OnHeaderCellChanged()
		{
			OnViewLayoutChanged();
		}
		
		/// <summary>
		/// A layout change in either cell triggers a relayout, while a visual change only repaints.
		/// </summary>
		private void OnCellLayoutChanged(object sender)
		{
			OnViewLayoutChanged();
		}

		private void OnCellVisualChanged(object sender)
		{
			Invalidate();
		}
		#endregion //Event Handling

		#region Layout Calculations			
		
		/// <summary>
		/// Passes the new list to both cells. When the list is null, the cells keep whatever list
		/// they had.
		/// </summary>
		protected override void OnDataSourceChanged()
		{
			base.OnDataSourceChanged ();
			
			IList List = this.List;
			
			if (List != null)
			{
				if (DataCell != null)
					DataCell.List = List;
				
				if (HeaderCell != null)
					HeaderCell.List = List;
			}
			
			OnCalcGroups();
			OnCalcLayout();
		}

		/// <summary>
		/// PerformLayout raises the Layout event, which arrives in OnLayout below.
		/// </summary>
		protected virtual void OnViewLayoutChanged()
		{
			PerformLayout(this, null);
		}		

		/// <summary>
		/// Layout is recalculated both before and after the base layout runs, and the control then
		/// repaints.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			OnCalcLayout();
			base.OnLayout (levent);
			OnCalcLayout();
			Invalidate();
		}
		#endregion //Layout Calculations

		#region Group Calculations

		/// <summary>
		/// Expanding is always allowed. A negative Index sets every group and restacks from group
		/// 0. A single group already in the requested state returns without restacking.
		/// </summary>
		void OnSetGroupCollapse(int Index, bool Collapse)
		{			
			//Not allowed to collapse
			if (Collapse)
			{
				if (HeaderCell == null || HeaderCell.CanCollapse == false)
					return;
			}
			
			if (Index < 0)
			{
				for(int i=0; i<m_GroupInfos.Count; ++i)
				{
					GroupInfo group = m_GroupInfos[i];
					group.Collapsed = Collapse;
				}
			}
			else
			{
				GroupInfo group = m_GroupInfos[Index];
				
				if (group.Collapsed == Collapse)
					return;
				
				group.Collapsed = Collapse;
			}
			
			AdjustGroupBoundsForCollapse(Index);
		}
		
		/// <summary>
		/// Restacks the groups from FirstGroupIndex onward, keeping that group's current top. Each
		/// height becomes HeaderHeight plus DataHeight, and the next group starts at its bottom.
		/// For example, from top 0 with 30+200 and then 30+0, the second group starts at 230 and
		/// the scroll area ends at 260. OnCalcGroups always leaves at least one group to index.
		/// </summary>
		void AdjustGroupBoundsForCollapse(int FirstGroupIndex)
		{
			int g = Math.Max(0, FirstGroupIndex);
			int top = m_GroupInfos[g].Bounds.Top;
			
			for(int i=g; i<m_GroupInfos.Count; ++i)
			{
				GroupInfo group = m_GroupInfos[i];
				Rectangle r = group.Bounds;
				r.Height = group.HeaderHeight + group.DataHeight;
				r.Y = top;
				group.Bounds = r;
				top += r.Height;
			}
			
			Rectangle lastGroupRect = m_GroupInfos[m_GroupInfos.Count-1].Bounds;
			ScrollAreaSize = new Size(lastGroupRect.Width, lastGroupRect.Bottom); 
			Invalidate();
		}

		/// <summary>
		/// Rebuilds m_GroupInfos and marks the layout invalid. With no list, no items, grouping off
		/// or no header, one identifier-less group is built and m_IsGrouping is false. Grouping
		/// without GroupPropertyName gives one group with a visible header. Otherwise items are
		/// bucketed by identifier; for example, values A, B, A give group A with indices 0 and 2
		/// and group B with index 1.
		/// </summary>
		protected virtual void OnCalcGroups()
		{
			// Group indices are about to change, so the cached lookup goes back to 0, which stays
			// valid because at least one group is always added.
			m_LastFindGroup = 0;
			m_LayoutValid = false;
			
			//We are not grouping!
			if (List == null || List.Count == 0 ||
				(EnableGrouping == true) == false || 
				((EnableGrouping == true) && (HeaderCell == null)))
			{
				m_GroupInfos.Clear();
				GroupInfo g = new GroupInfo(List, null, null, false);
				m_GroupInfos.Add(g);
				m_IsGrouping = false;
				return;
			}
			
			m_IsGrouping = true;

			if (GroupPropertyName == null)
			{
				m_GroupInfos.Clear();
				GroupInfo g = new GroupInfo(List, null, null, false);
				g.HeaderVisible = true;
				m_GroupInfos.Add(g);
				return;
			}

			// Captures the collapsed identifiers from the old groups before they are replaced;
			// they are reapplied after sorting.
			if (CollapseMode == GroupViewCollapseMode.RememberedState)
			{
				CoreRememberCollapseState();			
			}
			
			Hashtable dictionary = new Hashtable();
			
			// Any failure while reading group values leaves whatever groups were built so far.
			// This includes an unknown property name, where GetProperty returns null, and a null
			// group value, which fails as a Hashtable key or in ToString. If no group was built,
			// one ungrouped group is added instead.
			try
			{
				// The property is looked up once on the first item's runtime type and then applied
				// to every item.
				PropertyInfo infoProp = List[0].GetType().GetProperty(GroupPropertyName);
				int lCount = List.Count;

				for(int i=0; i<lCount; ++i)
				{
					object grpIdentifier = OnGetGroupObject(i, infoProp); 
					
					if (!dictionary.ContainsKey(grpIdentifier))
					{
						MappedGroupInfo other = new MappedGroupInfo(List, grpIdentifier, grpIdentifier.ToString(), true);
	
						// RememberedState starts each group expanded so that only remembered
						// identifiers end up collapsed. Any other mode leaves the constructor's
						// value.
						switch(CollapseMode)
						{
							case GroupViewCollapseMode.ExpandAll:
							case GroupViewCollapseMode.RememberedState:
								other.Collapsed = false;
								break;
							case GroupViewCollapseMode.CollapseAll:
								other.Collapsed = true;
								break;
						}					
	
						other.AddMapIndex(i);
						dictionary.Add(grpIdentifier, other);					
					}
					else
					{
						((MappedGroupInfo)dictionary[grpIdentifier]).AddMapIndex(i);
					}				
				}
			}
			catch (Exception) {}
			
			//Recreate the list...
			this.m_GroupInfos.Clear();

			foreach (MappedGroupInfo g in dictionary.Values)
			{
				// UpdateMapping runs only after a group's indices are complete.
				g.UpdateMapping();
				m_GroupInfos.Add(g);
				}
			
			if (m_GroupInfos.Count == 0)
				m_GroupInfos.Add(new GroupInfo(List, null, null, false));
			
			// Hashtable order is arbitrary, so display order comes entirely from this sort using
			// GroupInfo's own ordering.
			m_GroupInfos.Sort();
			
			if (CollapseMode == GroupViewCollapseMode.RememberedState)
			{
				CoreRestoreCollapseState();
			}
		}
		
		/// <summary>
		/// The event handler takes precedence. When the handler returns non-null for every index,
		/// PInfo is never read.
		/// </summary>
		protected virtual object OnGetGroupObject(int Index, PropertyInfo PInfo)
		{
			object result = null;
			
			if (GetGroupObject != null)
			{
				result = GetGroupObject(this, Index);
			}	
			
			if (result == null)
			{
				result = PInfo.GetValue(List[Index], null);
			}
			
			return result;
		}
		#endregion //Group Calculations
		#region Drawing Layout

		/// <summary>
		/// Groups in display order. Drawing, hit tests and navigation index into it, and the header
		/// cell holds the same instance.
		/// </summary>
		GroupInfoList m_GroupInfos;
		protected Size m_DCellFinalSize;
		protected Size m_DCellFinalDistance;
		/// <summary>
		/// The overall size is the grid step for every divide and modulo below, and the arithmetic
		/// treats it as cell size plus gap. For example, width 80 and gap 10 give a step of 90.
		/// </summary>
		protected Size m_DCellFinalOverAllSize;
		
		/// <summary>
		/// Shifts the clip into the group's data-area coordinates below the header to find visible
		/// positions. Focus takes precedence over selection, and Marked is added in every case.
		/// Selection is drawn as Selected or InactiveSelected depending on whether the control has
		/// focus.
		/// </summary>
		protected virtual void OnDrawDataCells(PaintEventArgs e, Point Offset, GroupInfo Group)
		{
			if (!m_LayoutValid)
				return;
			
			Rectangle ClipRect = e.ClipRectangle;
			ClipRect.Offset(-Offset.X, -Offset.Y-Group.HeaderHeight);

			int	FocusIndex = this.FocusIndex;
			bool drawFocus = HighlightFocusCell;
			int Index = -1;
	
			int[] positions = GetPositions(ClipRect, Group);
			
			for(int i=0; i<positions.Length; ++i)
			{
				Index = Group.PositionToIndex(positions[i]);
				
				if (Index >= 0)
				{
					Rectangle CellRect = GetDataCellRect(positions[i], Group);
					
					// Skips cells whose rectangle has no width, including the empty rectangle
					// returned for an out-of-range position.
					if (CellRect.Width == 0)
						continue;
					
					CellRect.Offset(Offset);
					
					DrawState ds = Marks != null && Marks.Contains(Index) ? DrawState.Marked : DrawState.Normal;

					if (drawFocus && Index == FocusIndex)
					{					
						DataCell.Draw(e, Index, DrawState.Focused | ds, CellRect);
				}
				else
				if (Selection != null && Selection.Contains(Index))
				{
					DrawState sstate = Focused ? DrawState.Selected : DrawState.InactiveSelected;
					DataCell.Draw(e, Index, sstate | ds, CellRect);
							
				}
				else
				{
					DataCell.Draw(e, Index, ds, CellRect);
				}
			}
		}
		}
		#endregion //Drawing Layout

		#region HitTest/DragDrop

		/// <summary>
		/// Removes the area margins, then divides by the grid step to get the column and row.
		/// Points in the gap right of or below a cell, past the last column or past the last cell
		/// are rejected. For example, with step 90 and width 80, X 175 gives column 1 with
		/// remainder 85, which is a gap.
		/// </summary>
		private GCellView.HitTestInfo HitTestDataCell(Point APoint, GroupInfo Group)
		{
			GCellView.HitTestInfo htInfo = new GCellView.HitTestInfo();
			
			int X = APoint.X-m_DataCellAreaMargins.Left;
			int Y = APoint.Y-m_DataCellAreaMargins.Top;
			
			if (X < 0 || Y < 0)
				return htInfo;
			
			if (X%m_DCellFinalOverAllSize.Width > m_DCellFinalSize.Width)
				return htInfo;

			if (Y%m_DCellFinalOverAllSize.Height > m_DCellFinalSize.Height)
				return htInfo;
			
			int px = X/m_DCellFinalOverAllSize.Width; 
			int py = Y/m_DCellFinalOverAllSize.Height;
			
			if (px >= Group.CellsX)
				return htInfo;
			
			int position = py*Group.CellsX + px;
			
			if (position > (Group.CellCount-1))
				return htInfo;
			
			// The returned point is relative to the hit cell's top-left.
			APoint = new Point(X-px*m_DCellFinalOverAllSize.Width, Y-py*m_DCellFinalOverAllSize.Height);
			return new GCellView.HitTestInfo(Group.PositionToIndex(position), position, DataCell, APoint, true);
		}	
		
		/// <summary>
		/// Picks the row as hit testing does, rejecting vertical gaps. Left of the margin gives
		/// DropCellLeft at column 0. Beyond the last column gives DropCellRight with px left at 0,
		/// which is the row's first position. A horizontal gap gives DropCellRight of that column,
		/// and anything else is DropCellHit.
		/// </summary>
		private GCellView.DragDropTestInfo DragDropTestDataCell(Point APoint, GroupInfo Group)
		{
			DragDropFeedback feedback = DragDropFeedback.DropCellHit;
			GCellView.DragDropTestInfo result = new GCellView.DragDropTestInfo();
			
			int X = APoint.X-m_DataCellAreaMargins.Left;
			int Y = APoint.Y-m_DataCellAreaMargins.Top;
			
			if (Y < 0)
				return result;
			
			if (Y%m_DCellFinalOverAllSize.Height > m_DCellFinalSize.Height)
				return result;

			int px = 0;
			int py = Y/m_DCellFinalOverAllSize.Height;
			
			if (X < 0)
			{
				feedback = DragDropFeedback.DropCellLeft;
			}	
			else
			if (X > (m_DCellFinalOverAllSize.Width*Group.CellsX - m_DCellFinalDistance.Width))
			{
				feedback = DragDropFeedback.DropCellRight;
			}						
			else
			{
				px = X/m_DCellFinalOverAllSize.Width;
			
				if (X%m_DCellFinalOverAllSize.Width > m_DCellFinalSize.Width)
				{
					feedback = DragDropFeedback.DropCellRight;
				}
			}
			
			int position = py*Group.CellsX + px;
			
			// Left drops may target position CellCount, one past the last cell, while the other
			// feedbacks must fall on an existing cell.
			if (feedback == DragDropFeedback.DropCellLeft)
			{
				if ((position) > (Group.CellCount))
				{
					return result;				
					}
			}
			else
			{
				if (position >= Group.CellCount)
				{
					return result;				
					}
				}
			
			result = new GCellView.DragDropTestInfo(Group.PositionToIndex(position), DataCell, feedback); 
			
			if ((feedback & DragDropFeedback.DropCellHit) == 0)
				return result;

			// Only a cell hit is refined by DataCell, using a point with the column and row
			// offsets and the area margins removed.
			APoint.Offset(-px*m_DCellFinalOverAllSize.Width-m_DataCellAreaMargins.Left, -py*m_DCellFinalOverAllSize.Height-m_DataCellAreaMargins.Top);
			return DataCell.DragDropTest(APoint, result);
		}

		#endregion //HitTest/DragDrop

		#region Move/GetNext
		
		/// <summary>
		/// Column is Position modulo CellsX and row is Position divided by CellsX, in
		/// group-relative coordinates below the header. For example, with CellsX 4, position 6 is
		/// column 2, row 1; with step 90x110, margins 5 and header 30, the rectangle starts at
		/// (185, 145).
		/// </summary>
		protected virtual Rectangle GetDataCellRect(int Position, GroupInfo Group)
		{
			if (Position < 0 || Position >= Group.CellCount)
				return Rectangle.Empty;
			
			int px = Position%Group.CellsX; 
			int py = Position/Group.CellsX;
			
			Rectangle result = new Rectangle(px*m_DCellFinalOverAllSize.Width + m_DataCellAreaMargins.Left,
							py*m_DCellFinalOverAllSize.Height + m_DataCellAreaMargins.Top + Group.HeaderHeight,
							m_DCellFinalSize.Width, m_DCellFinalSize.Height);
			
			return result;
		}
		
		/// <summary>
		/// Expands the column and row ranges into row-major positions, dropping any past the last
		/// cell of a partial final row.
		/// </summary>
		protected int[] GetPositions(Rectangle EnclosingRect, GroupInfo Group)
		{
			int left;
			int right;
			int top;
			int bottom;
			
			if (!GetPositionValues(EnclosingRect, Group, out left, out right, out top, out bottom))
				return new int[] {};
			
			int Count = Group.CellCount;
			
			ArrayList result = new ArrayList();
			
			for(int j=top; j<=bottom; ++j)
			{
				for(int i=left; i<=right; ++i)
				{
					int pos = j*Group.CellsX + i;
					if (pos < Count)
						result.Add(pos);
				}
			}						
			
			return (int[])result.ToArray(typeof(int));
		}
		
		/// <summary>
		/// ValidRect spans CellsX steps minus one trailing gap across, and the Bounds height less
		/// the top and bottom margins down. Edges before it clamp to 0 or fail, and edges beyond it
		/// clamp to the last column or row or fail. Returns false for empty or inverted ranges.
		/// </summary>
		protected bool GetPositionValues(Rectangle EnclosingRect, GroupInfo Group, out int Left, out int Right, out int Top, out int Bottom)
		{
			Left = -1; 
			Right = -1;
			Top = -1;
			Bottom = -1;
			
			//a rectangle of valid x or y values (for top, left) that will be able to hit a cell)
			Rectangle ValidRect = new Rectangle(m_DataCellAreaMargins.Left, m_DataCellAreaMargins.Top, 
				Group.CellsX*m_DCellFinalOverAllSize.Width-m_DCellFinalDistance.Width,
				Math.Max(0, Group.Bounds.Height - m_DataCellAreaMargins.Top - m_DataCellAreaMargins.Bottom)
				);
			
			if (EnclosingRect.Left < ValidRect.Left)
			{
				Left = 0;
			}
			else
			if (EnclosingRect.Left > ValidRect.Right)
			{
				Left = -1;
			}
			else
			{
				// One gap is added before dividing so an edge in the gap before a cell maps to
				// that cell. For example, with margin 5, step 90 and gap 10, Left 92 gives 97 / 90
				// = 1.
				Left = (EnclosingRect.Left - ValidRect.Left + m_DCellFinalDistance.Width)/m_DCellFinalOverAllSize.Width;
			}
			
			if (EnclosingRect.Right < ValidRect.Left)
			{
				Right = -1;
			}
			else
			if (EnclosingRect.Right > ValidRect.Right)
			{
				Right = Group.CellsX-1;
			}
			else
			{
				Right = Math.Min((EnclosingRect.Right - ValidRect.Left)/m_DCellFinalOverAllSize.Width, Group.CellsX-1);					
			}
			
			if (EnclosingRect.Top < ValidRect.Top)
			{
				Top = 0;
			}
			else
			if (EnclosingRect.Top > ValidRect.Bottom)
			{
				Top = -1;
			}
			else
			{
				Top = (EnclosingRect.Top - ValidRect.Top + m_DCellFinalDistance.Height)/m_DCellFinalOverAllSize.Height;						
			}

			if (EnclosingRect.Bottom < ValidRect.Top)
			{
				Bottom = -1;
			}
			else
			if (EnclosingRect.Bottom > ValidRect.Bottom)
			{
				Bottom = Group.CellsY-1;
			}
			else
			{
				Bottom = (EnclosingRect.Bottom - ValidRect.Top)/m_DCellFinalOverAllSize.Height; 	
			}
			
			if (Left < 0 || Right < 0 || Top < 0 || Bottom < 0 || Left > Right || Top > Bottom)
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Clamps the point inside the last group's horizontal span and between ViewMargins.Top and
		/// the last group's bottom. It then scans from startIndex for the group containing the
		/// point. A point above a scanned group returns the previous index, which can be -1.
		/// </summary>
		protected int GetNearestGroupIndex(Point APoint, int startIndex)
		{
			Rectangle ar = m_GroupInfos[m_GroupInfos.Count-1].Bounds;
			
			if (APoint.X <= ar.Left)
			{
				APoint.X = ar.Left+1;
			}
			else
			if (APoint.X >= ar.Right)
			{
				APoint.X = ar.Right-1;
			}
			
			int Top = ViewMargins.Top;			
			
			if (APoint.Y <= Top)
			{
				APoint.Y = Top+1;
			}
			else
			if (APoint.Y >= ar.Bottom)
			{
				APoint.Y = ar.Bottom-1;
			}

			for(int i=Math.Max(0, startIndex); i<m_GroupInfos.Count; ++i)
			{
				GroupInfo pGroup = m_GroupInfos[i];
				
				if (pGroup.Bounds.Contains(APoint))
				{
					return i;
				}
				else
				if (APoint.Y < pGroup.Bounds.Top)
				{
					return i-1;
				}
			}
			
			return -1;
		}	
		
		int m_LastFindGroup;
		bool m_IsGrouping;
		
		/// <summary>
		/// Checks the most recently found group before scanning all groups, so repeated lookups
		/// within one group skip the scan.
		/// </summary>
		private int FindGroupIndex(int Index)
		{
			if (m_GroupInfos[m_LastFindGroup].ContainsIndex(Index))
				return m_LastFindGroup;
			
			for(int i=0; i<m_GroupInfos.Count; ++i)
			{
				if (m_GroupInfos[i].ContainsIndex(Index))
				{
					m_LastFindGroup = i;
					return i;
				}
			}
			
			return -1;
		}

		#endregion //Move/GetNext

		/// <summary>
		/// Replaces the remembered list with the identifiers of the groups that are currently
		/// collapsed.
		/// </summary>
		private void CoreRememberCollapseState()
		{
			m_CollapsedGroups.Clear();
			
			foreach (GroupInfo group in m_GroupInfos)
			{
				if (group.Collapsed)
					m_CollapsedGroups.Add(group.GroupIdentifier);
			}
		}
		
		/// <summary>
		/// Only sets Collapsed to true, so callers expand the groups first. Identifiers that are
		/// not IComparable are skipped, and each remembered identifier collapses at most the first
		/// group that compares equal to it. Bounds are not restacked here.
		/// </summary>
		private void CoreRestoreCollapseState()
		{
			IComparable comparer;
			
			foreach (object obj in m_CollapsedGroups)
			{
				comparer = obj as IComparable;
				
				if (comparer != null)
				{
					foreach (GroupInfo group in m_GroupInfos)
					{
						if (comparer.CompareTo(group.GroupIdentifier) == 0)
						{
							group.Collapsed = true;
							break;
						}
					}
				}
			}
		}

		#endregion //Paint
		#endregion //Layout Implementation
	}
}
