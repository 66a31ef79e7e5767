/*
 * Draws and handles a group header cell: each row index maps to a GroupInfo entry whose
 * DisplayName becomes the text and whose Collapsed flag picks a triangle marker drawn to the left
 * of that text. The marker is either a caller-supplied image or an internal bitmap built lazily by
 * CreateMarkerImages from MarkerColor. GetMarkerRect supplies the marker's cell-relative rectangle
 * for both painting (after offsetting by the draw rectangle) and click hit-testing. Clicking the
 * marker or double-clicking anywhere asks the owning GalrozaGroupCellView to expand or collapse
 * the group, or every group when a modifier key is held.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using BraviVia.Misc.Util;

namespace BraviVia.BaseControls.GCellView
{   
    public class GHeaderCell : GCellBase, IGHeaderCell
    {
        #region GGridHeaderCell

        /// <summary>
        /// Source of the per-index GroupInfo lookups; every paint, text and click path reads it by
        /// row index.
        /// </summary>
        private GroupInfoList m_GroupInfoList;
        private bool m_CanCollapse;

        private Color m_MarkerColor;
        private Image m_MarkerCollapsed;
        private Image m_MarkerExpanded;
        private bool m_ShowMarker = true;
        private int m_MarkerOffset = 5;

        /// <summary>
        /// Lazily built fallback images used only while the matching user marker image is null;
        /// this class disposes and recreates them.
        /// </summary>
        private Image m_InternalMarkerCollapsed;
        private Image m_InternalMarkerExpanded;

        public GHeaderCell() : base()
        {
            this.Size = new Size(100, 20);
            this.TextAlignment = ContentAlignment.MiddleLeft;
            this.m_MarkerColor = SystemColors.Control;
        }
        /// <summary>
        /// Copies settings and shares the marker image references; GroupInfoList and the internal
        /// bitmaps are not copied, so the clone rebuilds its internal markers on first use.
        /// </summary>
        public GHeaderCell(GHeaderCell ACell) : base(ACell)
        {
            this.m_CanCollapse = ACell.m_CanCollapse;
            this.m_MarkerColor = ACell.m_MarkerColor;
            this.m_MarkerCollapsed = ACell.m_MarkerCollapsed;
            this.m_MarkerExpanded = ACell.m_MarkerExpanded;
            this.m_ShowMarker = ACell.m_ShowMarker;
            this.m_MarkerOffset = ACell.m_MarkerOffset;
        }
        public override Object Clone()
        {
            return new GHeaderCell(this);
        }

        public Color MarkerColor
        {
            get { return m_MarkerColor; }
            set {
                if (this.m_MarkerColor != value)
                {
                    m_MarkerColor = value;
                    OnVisualChanged();
                }
            }
        }
        public int MarkerOffset
        {
            get { return m_MarkerOffset; }
            set {
                if (this.m_MarkerOffset != value)
                {
                    m_MarkerOffset = value;
                    OnVisualChanged();
                }
            }
        }
        /// <summary>
        /// Assigning always raises OnVisualChanged, even when the same image is set again; null
        /// falls back to the internal marker.
        /// </summary>
        public Image MarkerCollapsed
        {
            get { return m_MarkerCollapsed; }
            set
            {
                m_MarkerCollapsed = value;
                OnVisualChanged();
            }
        }
        public Image MarkerExpanded
        {
            get { return m_MarkerExpanded; }
            set
            {
                m_MarkerExpanded = value;
                OnVisualChanged();
            }
        }

        public bool ShowExpandMarker
        {
            get { return m_ShowMarker; }
            set
            {
                if (this.m_ShowMarker != value)
                {
                    m_ShowMarker = value;
                    OnVisualChanged();
                }
            }
        }

        /// <summary>
        /// Toggles only when the click lands inside the marker for the group's current state, using
        /// the cell-relative rectangle from GetMarkerRect; holding any modifier key (Shift, Ctrl or
        /// Alt) applies the toggle to all groups.
        /// </summary>
        public override void OnClick(IndexMouseEventArgs e)
        {
            base.OnClick(e);

            GroupInfo groupInfo = m_GroupInfoList[e.Index];
            if (groupInfo != null && this.CanCollapse)
            {
                if (GetMarkerRect(groupInfo.Collapsed).Contains(e.MouseEventArgs.X, e.MouseEventArgs.Y))
                {
                    OnToggleExpand(e.Index, Control.ModifierKeys != Keys.None);
                }
            }
        }
        /// <summary>
        /// Unlike a single click, a double click toggles without checking the marker position or
        /// whether a GroupInfo exists for the index.
        /// </summary>
        public override void OnDoubleClick(IndexMouseEventArgs e)
        {
            base.OnDoubleClick(e);

            OnToggleExpand(e.Index, Control.ModifierKeys != Keys.None);
        }

        public GroupInfoList GroupInfoList
        {
            get { return m_GroupInfoList; }
            set { m_GroupInfoList = value; }
        }
        public bool CanCollapse
        {
            get { return m_CanCollapse; }
            set { m_CanCollapse = value; }
        }
        /// <summary>
        /// The expand-or-collapse choice comes from the clicked group's state even when bAll is
        /// set, so a collapsed clicked group expands all groups and an expanded one collapses all.
        /// Nothing happens if the owning view is not a GalrozaGroupCellView.
        /// </summary>
        protected virtual void OnToggleExpand(int Index, bool bAll)
        {
            if (this.CanCollapse)
            {
                GalrozaGroupCellView cellView = this.GCellView as GalrozaGroupCellView;
                if (cellView != null)
                {
                    int nIndex = Index;
                    if (bAll)
                    {
                        // -1 is passed to ExpandGroup and CollapseGroup to mean every group.
                        nIndex = -1;
                    }
                    if (cellView.IsGroupCollapsed(Index))
                    {
                        cellView.ExpandGroup(nIndex);
                    }
                    else
                    {
                        cellView.CollapseGroup(nIndex);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null when the list has no entry for the index.
        /// </summary>
        protected override string GetDisplayText(int Index)
        {
            GroupInfo groupInfo = m_GroupInfoList[Index];
            if (groupInfo != null)
            {
                return groupInfo.DisplayName;
            }
            return null;
        }

        /// <summary>
        /// When a marker is drawn, the text rectangle is narrowed to start 5 pixels past the
        /// marker. Example with Rect = (0,0,100,20), height 20 and an 8 pixel marker: marker rect
        /// (5,6,8,8), Right 13, so text gets X 18 and width 100 - 18 = 82. Width is computed before
        /// X is moved because it uses the old Right.
        /// </summary>
        protected override void OnDrawForeground(PaintEventArgs E, int Index, DrawState DrawState, Rectangle Rect)
        {

            GroupInfo groupInfo = m_GroupInfoList[Index];
            if (groupInfo != null && this.CanCollapse && this.ShowExpandMarker)
            {
                Rectangle rect2 = OnDrawExpandMarker(E.Graphics, Rect, groupInfo.Collapsed);
                Rect.Width = Rect.Right - (rect2.Right + 5);
                Rect.X = rect2.Right + 5;
            }

            base.OnDrawForeground(E, Index, DrawState, Rect);
        }

        /// <summary>
        /// Returns the drawn marker rectangle in the caller's coordinates, or Rectangle.Empty when
        /// no image is available; an empty result has Right 0, so the caller starts the text at X
        /// 5.
        /// </summary>
        protected virtual Rectangle OnDrawExpandMarker(Graphics G, Rectangle Rect, bool bCollapsed)
        {
            Image marker = GetMarker(bCollapsed);
            if (marker != null)
            {
                Rectangle rectMark = GetMarkerRect(bCollapsed);
                rectMark.Offset(Rect.X, Rect.Y);
                G.DrawImage(marker, rectMark);
                return rectMark;
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// The rectangle sits MarkerOffset pixels from the left and is vertically centred in the
        /// cell: for height 20 and an 8 pixel image, Y = (20 - 8) / 2 = 6.
        /// </summary>
        protected virtual Rectangle GetMarkerRect(bool bCollapsed)
        {
            Rectangle rectMark = Rectangle.Empty;

            Image marker = GetMarker(bCollapsed);
            if (marker != null)
            {
                rectMark = new Rectangle(m_MarkerOffset, (Size.Height - marker.Height) / 2, marker.Width, marker.Height);
            }
            return rectMark;
        }

        /// <summary>
        /// A user-supplied image for the requested state wins; otherwise the internal image is
        /// created on demand. Creating one state rebuilds both internal images.
        /// </summary>
        private Image GetMarker(bool bCollapsed)
        {
            Image marker = null;
            if (bCollapsed == true)
            {
                if (m_MarkerCollapsed == null)
                {
                    //fetch internal bitmap
                    if (m_InternalMarkerCollapsed == null)
                    {
                        // Capped at 8 pixels so the marker never exceeds a short cell; a cell 6
                        // pixels high gets a 6 by 6 marker.
                        int nDim = Math.Min(8, this.Size.Height);
                        CreateMarkerImages(nDim, nDim, this.MarkerColor);
                    }
                    marker = m_InternalMarkerCollapsed;
                }
                else
                {
                    marker = m_MarkerCollapsed;
                }
            }
            else
            {
                if (m_MarkerExpanded == null)
                {
                    //fetch internal bitmap
                    if (m_InternalMarkerExpanded == null)
                    {
                        int nDim = Math.Min(8, this.Size.Height);
                        CreateMarkerImages(nDim, nDim, this.MarkerColor);
                    }
                    marker = m_InternalMarkerExpanded;
                }
                else
                {
                    marker = m_MarkerExpanded;;
                }
            }
            return marker;
        }

        /// <summary>
        /// Disposes any previous internal images before building new ones. Exceptions are
        /// swallowed, which can leave either image null, so GetMarker returns null and no marker is
        /// drawn.
        /// </summary>
        protected virtual void CreateMarkerImages(int width, int height, Color BaseColor)
        {
            if (m_InternalMarkerCollapsed != null)
            {
                m_InternalMarkerCollapsed.Dispose();
                m_InternalMarkerCollapsed = null;
            }
            if (m_InternalMarkerExpanded != null)
            {
                m_InternalMarkerExpanded.Dispose();
                m_InternalMarkerExpanded = null;
            }

            //create mark
            try
            {
                //create collapsed markup
                m_InternalMarkerCollapsed = new Bitmap(width, height);
                m_InternalMarkerExpanded = new Bitmap(width, height);
                

                // With width 8 the last pixel column is 7, so points use 7 as the far edge.
                width--;//do this due to off one issues here
                height--;

                Pen DarkPen = new Pen(ControlPaint.Dark(BaseColor));
                Pen LightPen = new Pen(ControlPaint.Light(BaseColor));
                Brush brush = new SolidBrush(BaseColor);


                Graphics g = Graphics.FromImage(m_InternalMarkerCollapsed);
                g.SmoothingMode = SmoothingMode.HighQuality;
                // Right-pointing triangle for the collapsed state: with the 7 edge the points are
                // (0,0), (7,3), (0,7).
                Point[] Pts = new Point[]{new Point(0,0), new Point(width, height/2), new Point(0, height)};
                GraphicsPath path = new GraphicsPath(Pts,new byte[]{(byte)PathPointType.Start, (byte)PathPointType.Line, (byte)PathPointType.Line});
                g.FillPath(brush, path);
                
                // Dark edges on the top and left sides and a light edge on the lower right give
                // the filled triangle a raised look.
                g.DrawLine(DarkPen, Pts[0], Pts[1]);
                g.DrawLine(LightPen, Pts[1], Pts[2]);
                g.DrawLine(DarkPen, Pts[2], Pts[0]);
                path.Dispose();
                g.Dispose();

                g = Graphics.FromImage(m_InternalMarkerExpanded);
                g.SmoothingMode = SmoothingMode.HighQuality;
                // Downward-pointing triangle for the expanded state: (0,0), (7,0), (3,7) when the
                // edge is 7.
                Pts = new Point[] { new Point(0, 0), new Point(width, 0), new Point(width/2, height) };
                path = new GraphicsPath(Pts, new byte[] { (byte)PathPointType.Start, (byte)PathPointType.Line, (byte)PathPointType.Line });
                g.FillPath(brush, path);

                g.DrawLine(DarkPen, Pts[0], Pts[1]);
                g.DrawLine(LightPen, Pts[1], Pts[2]);
                g.DrawLine(DarkPen, Pts[2], Pts[0]);
                path.Dispose();
                g.Dispose();
                // The brush is shared by both drawings and is disposed only after the second one.
                brush.Dispose();
            }
            catch
            {
            }

        }

        #endregion
    }
}
