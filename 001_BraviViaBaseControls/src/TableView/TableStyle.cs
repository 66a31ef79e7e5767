/*
 * Holds the design-time settings of one table view style and the typed collection that lists them.
 * The style is a Component hidden from the toolbox and design surface, and its DefaultValue
 * attributes tell the designer which values need not be serialized. The default header and cell
 * heights of 20 and 16 match the view's own starting heights.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;

namespace BraviVia.BaseControls.TableView
{
	/// <summary>
	/// Look and columns of a table view for the list whose name is MappingName. With
	/// UseDefaultTableStyle the view's standard style gives the look and only ColumnStyles count.
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class TableStyle : Component
	{
		/// <summary>
		/// Created once and exposed read-only, so callers and the designer fill this instance
		/// instead of replacing the collection.
		/// </summary>
		private ColumnStyleCollection m_ColumnStyles = new ColumnStyleCollection();

		[DefaultValue(null)]
		public string MappingName { get; set; }

		/// <summary>
		/// Content visibility makes the designer write out the column styles contained in the
		/// collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ColumnStyleCollection ColumnStyles
		{
			get { return m_ColumnStyles; }
		}

		[DefaultValue(true)]
		public bool UseDefaultTableStyle { get; set; } = true;
		[DefaultValue(false)]
		public bool AllowEdit { get; set; }

		/// <summary>
		/// The colour properties carry no DefaultValue attribute, so the designer writes them out
		/// even at their initial system colour.
		/// </summary>
		public Color TableGridLineColor { get; set; } = SystemColors.Control;
		[DefaultValue(TableGridLineStyle.Grid)]
		public TableGridLineStyle TableGridLineStyle { get; set; } = TableGridLineStyle.Grid;
		public Color SelectionBackColor { get; set; } = SystemColors.Highlight;
		public Color SelectionForeColor { get; set; } = SystemColors.HighlightText;
		public Color InactiveSelectionBackColor { get; set; } = SystemColors.GrayText;
		public Color InactiveSelectionForeColor { get; set; } = SystemColors.WindowText;
		public Color FocusBackColor { get; set; } = SystemColors.Highlight;
		public Color FocusForeColor { get; set; } = SystemColors.HighlightText;

		[DefaultValue(true)]
		public bool ShowHeader { get; set; } = true;
		[DefaultValue(20)]
		public int HeaderHeight { get; set; } = 20;
		/// <summary>
		/// Each style gets its own Font instance. There is no DefaultValue here, so the designer
		/// always writes the font.
		/// </summary>
		public Font HeaderFont { get; set; } = new Font("Microsoft Sans Serif", 8.0f);
		[DefaultValue(TextRenderingHint.SystemDefault)]
		public TextRenderingHint HeaderTextAntialias { get; set; } = TextRenderingHint.SystemDefault;
		[DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment HeaderAlignment { get; set; } = ContentAlignment.MiddleLeft;
		public Color HeaderBackColor { get; set; } = SystemColors.ActiveCaption;
		public Color HeaderVariationBackColor { get; set; } = SystemColors.ActiveCaption;
		public Color HeaderForeColor { get; set; } = SystemColors.ActiveCaptionText;
		[DefaultValue(CellVisualStyle.Flat)]
		public CellVisualStyle HeaderVisualStyle { get; set; } = CellVisualStyle.Flat;
		[DefaultValue(false)]
		public bool HeaderDrawGridLine { get; set; }

		[DefaultValue(16)]
		public int CellHeight { get; set; } = 16;
		public Font CellFont { get; set; } = new Font("Microsoft Sans Serif", 8.0f);
		[DefaultValue(TextRenderingHint.SystemDefault)]
		public TextRenderingHint CellTextAntialias { get; set; } = TextRenderingHint.SystemDefault;
		public Color CellBackColor { get; set; } = SystemColors.Window;
		public Color CellAlternatingBackColor { get; set; } = SystemColors.Window;
		public Color CellForeColor { get; set; } = SystemColors.WindowText;
	}

	/// <summary>
	/// The table styles of a table view.
	/// </summary>
	[DesignTimeVisible(false)]
	public class TableStyleCollection : CollectionBase
	{
		/// <summary>
		/// Typed access over CollectionBase.List; the getter casts each stored item back to
		/// TableStyle.
		/// </summary>
		public TableStyle this[int index]
		{
			get { return (TableStyle)List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Returns the index at which the style was added.
		/// </summary>
		public int Add(TableStyle obj)
		{
			return List.Add(obj);
		}

		public void Remove(TableStyle obj)
		{
			// CollectionBase throws ArgumentException when obj is not in the collection.
			List.Remove(obj);
		}

		public bool Contains(TableStyle obj)
		{
			return List.Contains(obj);
		}
	}
}
