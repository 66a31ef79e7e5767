/*
 * A list box that draws the rows of a list model through a pluggable renderer, keeps a sorted
 * selection of model indices, and handles mouse, keyboard and scrollbar input. Rows are laid out
 * by asking the renderer for each row's size from TopIndex down until EffectiveHeight is used up;
 * the same walk is repeated for painting, hit testing and counting MaxItems. Model changes arrive
 * through ModelChanged and shift the selection to follow its items. Selection changes go through
 * SelectedIndex or SelectByMouse, which repaint and raise SelectedIndexChanged. The scroll
 * position goes out through SynchronizeScroll as a fraction from 0 to 1 and comes back through
 * OnScroll.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.ListBox.CompoundItem;
using Elreno.Spezi.Controls.ScrollBar;
using Elreno.Spezi.Controls.Text;
using SelectionMode = Elreno.Spezi.Controls.ListBox.SelectionMode;

namespace Elreno.Spezi.Controls
{
	/// <summary>
	/// List box that shows the items of an IListModel through an IListItemRenderer, one row per
	/// item from TopIndex down, MaxItems rows to a page. A row is drawn with the look of its state
	/// (normal, mouse over, down, disabled), and selected rows with the checked variant of it.
	/// As an IScrollable it can be driven by a GalrozaScrollBar.
	/// </summary>
	[DefaultEvent("SelectedIndexChanged")]
	public class GalrozaListBox : GalrozaControlBase, IGalrozaListBox, IScrollable
	{
		public event SelectedIndexChangedHandler SelectedIndexChanged;
		public event EventHandler DoubleClickItem;
		public event SynchronizeScrollHandler SynchronizeScroll;

		private IListModel model;
		/// <summary>
		/// The renderer decides every row's size as well as its drawing, so replacing it changes
		/// the layout, the page size and hit testing.
		/// </summary>
		private IListItemRenderer renderer = new DefaultListItemRenderer();
		private TextManager textManager = new TextManager();
		// Selected indices in ascending order; at most one in SingleSelection.
		private ArrayList selected = new ArrayList();
		private int topIndex;
		// 0 until set: the rows that fit into EffectiveHeight are counted instead.
		private int maxItems;
		/// <summary>
		/// anchorIndex is the fixed end of Shift-click ranges. overIndex and downIndex are the rows
		/// under the mouse and being pressed, and -1 means none.
		/// </summary>
		private int anchorIndex = -1;
		private int overIndex = -1;
		private int downIndex = -1;
		private SelectionMode selectionMode = SelectionMode.SingleSelection;
		private SelectedItemDisplay selectedItemDisplay = SelectedItemDisplay.KeepVisible;
		private float foregroundTransparency = 1f;
		private int smallStepSize = 1;
		private int largeStepSize = 5;
		private string selectedIndexChangedSound = string.Empty;

		/// <summary>
		/// One StateContext per row look; GetItemState chooses among these eight.
		/// </summary>
		private StateContext normal = new StateContext(null, Color.Black, Point.Empty, ControlState.Normal);
		private StateContext over = new StateContext(null, Color.Black, Point.Empty, ControlState.Over);
		private StateContext down = new StateContext(null, Color.Black, Point.Empty, ControlState.Down);
		private StateContext disabled = new StateContext(null, Color.Black, Point.Empty, ControlState.Disabled);
		private StateContext normalChecked = new StateContext(null, Color.Black, Point.Empty, ControlState.Checked);
		private StateContext overChecked = new StateContext(null, Color.Black, Point.Empty, ControlState.Checked | ControlState.Over);
		private StateContext downChecked = new StateContext(null, Color.Black, Point.Empty, ControlState.Checked | ControlState.Down);
		private StateContext disabledChecked = new StateContext(null, Color.Black, Point.Empty, ControlState.Checked | ControlState.Disabled);

		public GalrozaListBox()
		{
			// Selectable lets the list take focus so key presses reach it. DoubleBuffer reduces
			// flicker from the frequent Invalidate calls.
			SetStyle(ControlStyles.Selectable | ControlStyles.DoubleBuffer, true);
			textManager.CaptionHorizontalAlign = StringAlignment.Center;
			textManager.CaptionVerticalAlign = StringAlignment.Center;
			// These match the DefaultValue attributes of CaptionHorizontalAlign,
			// CaptionVerticalAlign and CaptionScale, so the designer treats them as unchanged.
			textManager.CaptionScale = new Size(1000, 1000);
			textManager.MinWidthShrink = 0.3;
			// an empty model until another is set: forms fill Model without setting one
			Model = new DefaultListModel();
		}

		protected override void Dispose(bool disposing)
		{
			// Unsubscribing removes the model's reference to this control, so a model that
			// outlives the list no longer calls into it.
			if (disposing && model != null)
			{
				model.ModelChanged -= new ModelChangedHandler(OnModelChanged);
				model = null;
			}
			base.Dispose(disposing);
		}

		#region Model and rendering

		[Browsable(false)]
		public IListModel Model
		{
			get { return model; }
			set
			{
				// The old model is unhooked before the new one is hooked, so only the current
				// model's changes arrive.
				if (model != null)
					model.ModelChanged -= new ModelChangedHandler(OnModelChanged);
				model = value;
				if (model != null)
					model.ModelChanged += new ModelChangedHandler(OnModelChanged);
				// Indices from the old model mean nothing in the new one, so the selection, mouse
				// rows and scroll position are reset. No SelectedIndexChanged is raised here.
				selected.Clear();
				anchorIndex = overIndex = downIndex = -1;
				topIndex = 0;
				Invalidate();
				OnSynchronizeScroll();
			}
		}

		[Browsable(false)]
		public virtual IListItemRenderer ListItemRenderer
		{
			get { return renderer; }
			set
			{
				renderer = value;
				Invalidate();
			}
		}

		[Browsable(false)]
		public TextManager TextManager
		{
			get { return textManager; }
			set
			{
				textManager = value;
				Invalidate();
			}
		}

		[Browsable(false)]
		public int ItemCount
		{
			get { return model == null ? 0 : model.Count; }
		}

		/// <summary>
		/// Height of the list rows area; subclasses with buttons beside the rows leave them out.
		/// </summary>
		[Category("Elreno")]
		public virtual int EffectiveHeight
		{
			get { return Height; }
			set { Height = value; }
		}

		[Category("Elreno")]
		public virtual int EffectiveWidth
		{
			get { return Width; }
			set { Width = value; }
		}

		/// <summary>
		/// Rows to a page. Setting it sizes the list to that many rows.
		/// </summary>
		[Category("Elreno")]
		public int MaxItems
		{
			get
			{
				// An explicit MaxItems wins; otherwise the rows that fit are counted on every
				// read.
				if (maxItems > 0)
					return maxItems;
				int rows = 0;
				for (int y = 0; ; rows++)
				{
					// Uses row positions, not model indices, and stops at a height of 0 or less or
					// when the next row would cross the bottom. A partly visible row does not
					// count. Example: rows 20 high in an EffectiveHeight of 70 give 3.
					int h = renderer.GetItemSize(this, new ItemSizeArgs(rows)).Height;
					if (h <= 0 || y + h > EffectiveHeight)
						break;
					y += h;
				}
				return rows;
			}
			set
			{
				int height = 0;
				// Sums the renderer's heights for rows 0 to value-1. A value of 0 or less gives
				// height 0, and since maxItems is then not positive, the getter counts rows again,
				// which also gives 0.
				for (int row = 0; row < value; row++)
					height += renderer.GetItemSize(this, new ItemSizeArgs(row)).Height;
				maxItems = value;
				EffectiveHeight = height;
				OnSynchronizeScroll();
			}
		}

		/// <summary>
		/// The model index shown in the first row.
		/// </summary>
		[Category("Elreno"), DefaultValue(0)]
		public virtual int TopIndex
		{
			get { return topIndex; }
			set
			{
				// Negative values clamp to 0. Setting the current value returns early, so there is
				// no repaint and no scroll event.
				value = Math.Max(0, value);
				if (value == topIndex)
					return;
				topIndex = value;
				Invalidate();
				OnSynchronizeScroll();
			}
		}

		/// <summary>
		/// Scrolls as little as needed to show the item at index.
		/// </summary>
		public void EnsureVisible(int index)
		{
			if (index < 0)
				return;
			// Example: with TopIndex 10 and MaxItems 5, index 17 makes TopIndex 13, so rows 13 to
			// 17 show; index 8 makes TopIndex 8.
			if (index < TopIndex)
				TopIndex = index;
			else if (index >= TopIndex + MaxItems)
				TopIndex = index - MaxItems + 1;
		}

		/// <summary>
		/// The model index of the row at the point, or -1.
		/// </summary>
		private int IndexFromPoint(Point pt)
		{
			int y = 0;
			// The same walk as OnPaint. A point to the right of a row's width, or below the last
			// row drawn, gives -1.
			for (int row = 0; topIndex + row < ItemCount && y < EffectiveHeight; row++)
			{
				Size size = renderer.GetItemSize(this, new ItemSizeArgs(row));
				if (size.Height <= 0)
					break;
				if (pt.Y >= y && pt.Y < y + size.Height && pt.X >= 0 && pt.X < size.Width)
					return topIndex + row;
				y += size.Height;
			}
			return -1;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// If PrePaint returns null, nothing is drawn; otherwise its result replaces e for the
			// rest of painting.
			if (null == (e = PrePaint(e)))
				return;
			DrawBackground(e);
			ICompoundItemListRenderer compound = renderer as ICompoundItemListRenderer;
			// Compound renderers are called once before the first row and once after the last,
			// around the row loop.
			if (compound != null)
				compound.BeforeRendering(this);
			int y = 0;
			for (int row = 0; topIndex + row < ItemCount && y < EffectiveHeight; row++)
			{
				Size size = renderer.GetItemSize(this, new ItemSizeArgs(row));
				if (size.Height <= 0)
					break;
				int index = topIndex + row;
				// Rows are stacked from y 0 at the renderer's width. The loop only checks that a
				// row starts above EffectiveHeight, so the last row may be drawn partly past it.
				renderer.RenderItem(this, new RenderItemArgs(e.Graphics, index, GetItemState(index), new Rectangle(0, y, size.Width, size.Height)));
				y += size.Height;
			}
			if (compound != null)
				compound.AfterRendering(this);
			PostPaint(e);
		}

		/// <summary>
		/// Disabled before down before over before normal, each in its checked variant for a
		/// selected row.
		/// </summary>
		private StateContext GetItemState(int index)
		{
			bool isSelected = selected.Contains(index);
			if (!Enabled)
				return isSelected ? disabledChecked : disabled;
			if (index == downIndex)
				return isSelected ? downChecked : down;
			if (index == overIndex)
				return isSelected ? overChecked : over;
			return isSelected ? normalChecked : normal;
		}

		/// <summary>
		/// Keeps the selection on the same items when rows are added or removed before them.
		/// </summary>
		protected virtual void OnModelChanged(object sender, ModelChangedArgs args)
		{
			// Kept so SelectedIndexChanged is raised only if the lowest selected index actually
			// moves.
			int oldIndex = SelectedIndex;
			// StartIndex and StopIndex are inclusive. Example: an Add at 2..4 has count 3, so a
			// selected 5 becomes 8 and a selected 1 stays.
			int count = args.StopIndex - args.StartIndex + 1;
			if (args.OperationType != ModelOperation.Update && count > 0)
			{
				ArrayList kept = new ArrayList();
				foreach (int i in selected)
				{
					// Any operation other than Add or Update is handled as a removal. Example:
					// removing 2..4 drops selected indices inside the range, keeps 1 and turns 7
					// into 4.
					if (args.OperationType == ModelOperation.Add)
						kept.Add(i >= args.StartIndex ? i + count : i);
					else if (i < args.StartIndex)
						kept.Add(i);
					else if (i > args.StopIndex)
						kept.Add(i - count);
				}
				selected = kept;
			}
			// When rows were removed past TopIndex, the list jumps to the last full page. Example:
			// with 12 items left, MaxItems 5 and TopIndex 15, TopIndex becomes 7.
			if (topIndex > 0 && topIndex >= ItemCount)
				topIndex = Math.Max(0, ItemCount - MaxItems);
			Invalidate();
			OnSynchronizeScroll();
			if (oldIndex != SelectedIndex)
				OnSelectedIndexChanged(EventArgs.Empty);
		}

		#endregion

		#region Selection

		[Category("Elreno"), DefaultValue(-1)]
		public int SelectedIndex
		{
			// The lowest selected index, because selected is kept ascending.
			get { return selected.Count == 0 ? -1 : (int)selected[0]; }
			set
			{
				// -1 clears the selection; any other value outside 0..ItemCount-1 throws.
				if (value < -1 || value >= ItemCount)
					throw new ArgumentOutOfRangeException(value.ToString());
				int oldIndex = SelectedIndex;
				// Reselecting the only selected item does nothing. With several items selected,
				// the selection collapses to this one and the event is raised.
				if (selected.Count == 1 && oldIndex == value)
					return;
				selected.Clear();
				if (value != -1)
					selected.Add(value);
				anchorIndex = value;
				// Runs while the old index is still known, so HoldStill can scroll by the distance
				// the selection moved.
				ShowSelected(oldIndex, value);
				Invalidate();
				OnSelectedIndexChanged(EventArgs.Empty);
			}
		}

		[Browsable(false)]
		public object SelectedItem
		{
			get { return SelectedIndex == -1 ? null : model[SelectedIndex]; }
		}

		[Browsable(false)]
		public object[] SelectedItems
		{
			get
			{
				object[] items = new object[selected.Count];
				for (int i = 0; i < items.Length; i++)
					items[i] = model[(int)selected[i]];
				return items;
			}
		}

		[Category("Elreno"), DefaultValue(SelectionMode.SingleSelection)]
		public SelectionMode SelectionMode
		{
			get { return selectionMode; }
			set
			{
				selectionMode = value;
				// Keeps the lowest index, which leaves SelectedIndex unchanged, so no event is
				// raised.
				if (value == SelectionMode.SingleSelection && selected.Count > 1)
					selected.RemoveRange(1, selected.Count - 1);
				Invalidate();
			}
		}

		[Category("Elreno"), DefaultValue(SelectedItemDisplay.KeepVisible)]
		public SelectedItemDisplay SelectedItemDisplay
		{
			get { return selectedItemDisplay; }
			set { selectedItemDisplay = value; }
		}

		/// <summary>
		/// Unselects every item without raising SelectedIndexChanged.
		/// </summary>
		public void ClearSelected()
		{
			selected.Clear();
			anchorIndex = -1;
			Invalidate();
		}

		/// <summary>
		/// KeepVisible scrolls just enough to show the new item; HoldStill scrolls by the same
		/// amount the selection moved, so the selected row stays where it was on the screen.
		/// </summary>
		private void ShowSelected(int oldIndex, int newIndex)
		{
			if (newIndex == -1)
				return;
			// HoldStill example: moving from 4 to 6 with TopIndex 2 sets TopIndex to 4, so the
			// selected row stays third on screen. EnsureVisible then corrects the result if
			// clamping or the page edge pushed the row out of view.
			if (selectedItemDisplay == SelectedItemDisplay.HoldStill && oldIndex != -1)
				TopIndex = TopIndex + newIndex - oldIndex;
			EnsureVisible(newIndex);
		}

		/// <summary>
		/// Plain click selects one item; in MultipleSelection Ctrl toggles the item and Shift
		/// selects the range from the last clicked item.
		/// </summary>
		private void SelectByMouse(int index)
		{
			// In single mode, or with neither Ctrl nor Shift held, a click goes through
			// SelectedIndex, which scrolls to the item and moves the anchor.
			if (selectionMode == SelectionMode.SingleSelection || (ModifierKeys & (Keys.Control | Keys.Shift)) == Keys.None)
			{
				SelectedIndex = index;
				return;
			}
			// Shift replaces the selection with the inclusive range from the anchor to the clicked
			// index, ascending, and keeps the anchor so further Shift-clicks extend from the same
			// item. Without an anchor, Shift acts like Ctrl.
			if ((ModifierKeys & Keys.Shift) == Keys.Shift && anchorIndex != -1)
			{
				selected.Clear();
				for (int i = Math.Min(anchorIndex, index); i <= Math.Max(anchorIndex, index); i++)
					selected.Add(i);
			}
			else
			{
				// Ctrl toggles the clicked index. Sort restores ascending order after the append,
				// which SelectedIndex and OnModelChanged rely on.
				if (selected.Contains(index))
					selected.Remove(index);
				else
				{
					selected.Add(index);
					selected.Sort();
				}
				anchorIndex = index;
			}
			// These paths raise the event even when a Shift range reproduces the selection already
			// present.
			Invalidate();
			OnSelectedIndexChanged(EventArgs.Empty);
		}

		protected virtual void OnSelectedIndexChanged(EventArgs args)
		{
			// The sound plays only when at least one handler is attached.
			if (SelectedIndexChanged != null)
			{
				SelectedIndexChanged(this, args);
				PlaySound(selectedIndexChangedSound);
			}
		}

		protected virtual void OnDoubleClickItem(EventArgs args)
		{
			if (DoubleClickItem != null)
				DoubleClickItem(this, args);
		}

		[Category("Elreno")]
		public string SelectedIndexChangedSound
		{
			get { return selectedIndexChangedSound; }
			set { selectedIndexChangedSound = value; }
		}

		#endregion

		#region Mouse and keyboard

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Clicking focuses the list so that arrow keys reach OnKeyDown.
			Focus();
			int index = IndexFromPoint(new Point(e.X, e.Y));
			if (index == -1)
				return;
			// downIndex is set before selecting so the repaint shows the pressed look on that row.
			downIndex = index;
			SelectByMouse(index);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			downIndex = -1;
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int index = IndexFromPoint(new Point(e.X, e.Y));
			if (index != overIndex)
			{
				overIndex = index;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Leaving the control clears both hover and pressed rows, so no row keeps those looks
			// after the mouse is gone.
			overIndex = downIndex = -1;
			Invalidate();
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			// DoubleClick carries no position, so the cursor's current screen position is mapped
			// to client coordinates.
			Point pt = PointToClient(MousePosition);
			if (IndexFromPoint(pt) != -1)
				OnDoubleClickItem(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Claiming these keys as input keys stops the form from using them for focus
			// navigation before OnKeyDown sees them.
			switch (keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Up and Down move the selection by SmallStepSize, PageUp and PageDown by
		/// LargeStepSize; a step below 1 leaves those keys to the form.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Nothing happens if a KeyDown subscriber already handled the key or the list is
			// empty.
			if (e.Handled || ItemCount == 0)
				return;
			int step;
			// KeyData includes modifiers, so combinations such as Shift+Down fall to default and
			// are ignored.
			switch (e.KeyData)
			{
				case Keys.Up:
				case Keys.Down: step = smallStepSize; break;
				case Keys.PageUp:
				case Keys.PageDown: step = largeStepSize; break;
				default: return;
			}
			if (step < 1)
				return;
			if (e.KeyData == Keys.Up || e.KeyData == Keys.PageUp)
				step = -step;
			// With nothing selected, the first key selects the top row in either direction.
			// Otherwise the step is added and the result clamped; for example, selected 3 with
			// PageUp step 5 gives -2, clamped to 0.
			int index = SelectedIndex == -1 ? TopIndex : SelectedIndex + step;
			SelectedIndex = Math.Max(0, Math.Min(ItemCount - 1, index));
			e.Handled = true;
		}

		[Category("Elreno"), DefaultValue(1)]
		public int SmallStepSize
		{
			get { return smallStepSize; }
			set { smallStepSize = value; }
		}

		[Category("Elreno"), DefaultValue(5)]
		public int LargeStepSize
		{
			get { return largeStepSize; }
			set { largeStepSize = value; }
		}

		#endregion

		#region IScrollable

		/// <summary>
		/// Scrolls to the fraction (0 top .. 1 last page) of the list.
		/// </summary>
		public void OnScroll(float percentage)
		{
			// Maps 0..1 onto 0..ItemCount-MaxItems. Example: 50 items with MaxItems 10 and 0.5
			// give TopIndex 20. A list that fits on one page always goes to 0.
			TopIndex = (int)Math.Round(percentage * Math.Max(0, ItemCount - MaxItems));
		}

		/// <summary>
		/// The share of the items one page shows, at most 1.
		/// </summary>
		public float GetVisibleFraction()
		{
			if (ItemCount == 0)
				return 1f;
			// Example: 10 rows per page with 40 items gives 0.25; 40 rows per page with 10 items
			// gives 1.
			return Math.Min(1f, (float)MaxItems / ItemCount);
		}

		private void OnSynchronizeScroll()
		{
			if (SynchronizeScroll == null)
				return;
			// The inverse of OnScroll: topIndex divided by the scroll range, capped at 1, and 0
			// when everything fits. Example: topIndex 20 in a range of 40 sends 0.5.
			int range = ItemCount == 0 ? 0 : ItemCount - MaxItems;
			SynchronizeScroll(this, new ScrollArgs(range > 0 ? Math.Min(1f, (float)topIndex / range) : 0f));
		}

		#endregion

		#region Looks (I8StateControl, ITextConfig, IGalrozaControl)

		/// <summary>
		/// Images of the eight row looks. Each setter stores into its StateContext and repaints.
		/// </summary>
		[Category("Elreno")]
		public Image ImageNormal { get { return normal.Image; } set { normal.Image = value; Invalidate(); } }
		[Category("Elreno")]
		public Image ImageMouseOver { get { return over.Image; } set { over.Image = value; Invalidate(); } }
		[Category("Elreno")]
		public Image ImageDown { get { return down.Image; } set { down.Image = value; Invalidate(); } }
		[Category("Elreno")]
		public Image ImageDisabled { get { return disabled.Image; } set { disabled.Image = value; Invalidate(); } }
		[Category("Elreno")]
		public Image ImageChecked { get { return normalChecked.Image; } set { normalChecked.Image = value; Invalidate(); } }
		[Category("Elreno")]
		public Image ImageCheckedMouseOver { get { return overChecked.Image; } set { overChecked.Image = value; Invalidate(); } }
		[Category("Elreno")]
		public Image ImageCheckedDown { get { return downChecked.Image; } set { downChecked.Image = value; Invalidate(); } }
		[Category("Elreno")]
		public Image ImageCheckedDisabled { get { return disabledChecked.Image; } set { disabledChecked.Image = value; Invalidate(); } }

		[Category("Elreno"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorMouseOver { get { return over.TextColor; } set { over.TextColor = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorDown { get { return down.TextColor; } set { down.TextColor = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorDisabled { get { return disabled.TextColor; } set { disabled.TextColor = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorChecked { get { return normalChecked.TextColor; } set { normalChecked.TextColor = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorMouseOverChecked { get { return overChecked.TextColor; } set { overChecked.TextColor = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorDownChecked { get { return downChecked.TextColor; } set { downChecked.TextColor = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorDisabledChecked { get { return disabledChecked.TextColor; } set { disabledChecked.TextColor = value; Invalidate(); } }

		/// <summary>
		/// The caption offset of a row; the other states' offsets are added to it.
		/// </summary>
		[Category("Elreno"), DefaultValue(typeof(Point), "0,0")]
		public Point Offset { get { return normal.Offset; } set { normal.Offset = value; textManager.Offset = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Point), "0,0")]
		public Point OffsetOver { get { return over.Offset; } set { over.Offset = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Point), "0,0")]
		public Point OffsetDown { get { return down.Offset; } set { down.Offset = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Point), "0,0")]
		public Point OffsetDisabled { get { return disabled.Offset; } set { disabled.Offset = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Point), "0,0")]
		public Point OffsetChecked { get { return normalChecked.Offset; } set { normalChecked.Offset = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Point), "0,0")]
		public Point OffsetOverChecked { get { return overChecked.Offset; } set { overChecked.Offset = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Point), "0,0")]
		public Point OffsetDownChecked { get { return downChecked.Offset; } set { downChecked.Offset = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Point), "0,0")]
		public Point OffsetDisabledChecked { get { return disabledChecked.Offset; } set { disabledChecked.Offset = value; Invalidate(); } }

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			// ForeColor feeds only the normal row look; the other looks keep their own colors.
			normal.TextColor = ForeColor;
		}

		[Category("Elreno"), DefaultValue(StringTrimming.None)]
		public StringTrimming Trimming { get { return textManager.Trimming; } set { textManager.Trimming = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(GalrozaTextStretchModes.Normal)]
		public GalrozaTextStretchModes CaptionStretchMode { get { return textManager.CaptionStretchMode; } set { textManager.CaptionStretchMode = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(StringAlignment.Center)]
		public StringAlignment CaptionHorizontalAlign { get { return textManager.CaptionHorizontalAlign; } set { textManager.CaptionHorizontalAlign = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(StringAlignment.Center)]
		public StringAlignment CaptionVerticalAlign { get { return textManager.CaptionVerticalAlign; } set { textManager.CaptionVerticalAlign = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(GalrozaTextAntiAlias.None)]
		public GalrozaTextAntiAlias CaptionAntiAlias { get { return textManager.CaptionAntiAlias; } set { textManager.CaptionAntiAlias = value; Invalidate(); } }
		[Category("Elreno"), DefaultValue(typeof(Size), "1000, 1000")]
		public Size CaptionScale { get { return textManager.CaptionScale; } set { textManager.CaptionScale = value; Invalidate(); } }

		[Category("Elreno"), DefaultValue(1f)]
		public float ForegroundTransparency
		{
			get { return foregroundTransparency; }
			set
			{
				foregroundTransparency = value;
				Invalidate();
			}
		}

		#endregion
	}
}
