/*
 * Hosts a themed, data-bound table control that builds its columns from the properties of the
 * bound list and redraws or rebuilds itself when that list changes. Setting DataSource,
 * TableStyles, UseListBoxMode or ListBoxModeDisplayName, and calling EndInit, all run
 * InitTableScheme, which creates one header cell, one data cell and one ColumnInfo per column and
 * then applies the chosen TableStyle. The table-wide look lives in m_StandardTableStyle, and each
 * appearance property writes into it and resyncs the cells through CheckStandardStyleUpdate and
 * SyncTableStyle. A CurrencyManager keeps the focused row and the binding position in step in both
 * directions, and IBindingList.ListChanged drives row count, repaint and sort-glyph updates.
 * Column settings are saved under the control's dotted name path when the form closes and restored
 * when the control first becomes visible.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Text;

using BraviVia.Misc.App;

using BraviVia.BaseControls.Themes;
using BraviVia.BaseControls.TableView;

using AutoSizeMode = BraviVia.BaseControls.TableView.AutoSizeMode;
using ColumnStyle = BraviVia.BaseControls.TableView.ColumnStyle;

namespace BraviVia.BaseControls {
	[ToolboxItem(true)]
	public class GalrozaTableView : TableViewBase, ISupportInitialize {

		/// <summary>
		/// Header and data cells per column, indexed by column index in GetCell; both are rebuilt
		/// by InitTableScheme and left null until it runs.
		/// </summary>
		protected ICell[] m_HeaderCells;
		/// <summary>
		/// Fill cells, returned by GetCell when the column (or, for data, the row) is int.MinValue;
		/// they are created once in the constructor and resynced with every style change.
		/// </summary>
		protected ICell m_HeaderFillCell;
		protected ICell[] m_DataCells;
		protected ICell m_DataFillCell;


		#region Events

		/// <summary>
		/// Raised for each candidate column before it is built, so a handler can skip it or supply
		/// its own cells and ColumnInfo.
		/// </summary>
		public event ColumnCreatingHandler ColumnCreating;
		/// <summary>
		/// Raised after a column's cells and info are complete, just before they are bound to the
		/// view.
		/// </summary>
		public event ColumnCreatedHandler ColumnCreated;
		#endregion Events


		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True between BeginInit and EndInit; while set, InitTableScheme and
		/// CheckStandardStyleUpdate return without doing anything.
		/// </summary>
		private bool m_IsInit = false;

		private bool m_AutomaticSettings = true;
		/// <summary>
		/// Dotted control path used as the settings key; it stays null until AutoLoadSettings runs,
		/// and a non-null value both blocks a second load and enables saving.
		/// </summary>
		private string m_SettingsEntryName = null;

		private bool m_AllowSorting = true;

		private object m_DataSource;
		private CurrencyManager m_CurrencyManager;

		private string m_ListBoxModeHeader;
		private bool m_UseListBoxMode = false;

		/// <summary>
		/// Name of the bound list (the ITypedList list name or the first item's full type name),
		/// used to pick a matching TableStyle and to key remembered column settings.
		/// </summary>
		private string m_CurrentTableName;
		/// <summary>
		/// Either m_StandardTableStyle or the TableStyle whose MappingName matched
		/// m_CurrentTableName during the last InitTableScheme.
		/// </summary>
		private TableStyle m_CurrentTableStyle;

		private VisualStyle m_VisualStyle = new VisualStyle();

		/// <summary>
		/// Holds every table-wide appearance value that the public properties below read and write.
		/// </summary>
		private TableStyle m_StandardTableStyle = new TableStyle();
		private TableStyleCollection m_TableStyles = new TableStyleCollection();

		/// <summary>
		/// Creates the fill cells, applies the standard style and then loads the current theme, so
		/// the cells exist before any style or theme values are pushed into them.
		/// </summary>
		public GalrozaTableView() : base() {

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Sets the CornerMode of the scroll container to FillWithHScrollBar.
			CornerMode = ScrollContainerCornermode.FillWithHScrollBar;


			// init fill cells
			m_HeaderFillCell = new HeaderFillCell();
			// Fill cells are bound to this view once here; they are never recreated.
			m_HeaderFillCell.BindToView(this);

			m_DataFillCell = new FillCell();
			m_DataFillCell.BindToView(this);


			// init table styles

			m_StandardTableStyle.UseDefaultTableStyle=false;
			// The standard style is marked not to defer to a default, so SyncTableStyle applies
			// its own values instead of substituting another style.
			m_CurrentTableStyle = m_StandardTableStyle;
			SyncTableStyle(m_CurrentTableStyle);


			// theme
			ThemeItemID = "TableView";	
			// The handler is removed again in Dispose; without that the global theme instance
			// would keep this control reachable.
			Theme.GlobalInstance.ThemeChanged += new ThemeChangedHandler(OnThemeChanged);
			// ThemeItemID must be set first, because ResetRenderer does nothing while it is null.
			ResetRenderer();
		}

		#region Dispose
		/// <summary>
		/// Besides the designer container, clearing DataSource detaches the CurrencyManager and
		/// ListChanged handlers from the bound list.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)
					components.Dispose();

				DataSource = null;

				Theme.GlobalInstance.ThemeChanged -= new ThemeChangedHandler(OnThemeChanged);
			}
			base.Dispose( disposing );
		}

		#endregion Dispose

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
		#endregion


		#region ISupportInitialize
		///////////////////////////////////////////////////////////////////////////////////
		// ISupportInitialize
		///////////////////////////////////////////////////////////////////////////////////
		public void BeginInit() {
			// Suppresses column rebuilding while the designer assigns several properties in a row.
			m_IsInit = true;
		}
		/// <summary>
		/// Clears the flag first so the single InitTableScheme call that was deferred during
		/// initialisation can actually run.
		/// </summary>
		public void EndInit() {
			m_IsInit = false;
			InitTableScheme();
		}
		#endregion ISupportInitialize

		protected bool IsInit {
			get { return m_IsInit; }
		}




		#region Theme
		/// <summary>
		/// The setter copies each colour of the theme into the matching property, and each of those
		/// writes the standard style and resyncs the cells.
		/// </summary>
		public VisualStyle VisualStyle {
			get {
				return m_VisualStyle;
			}
			set {
				m_VisualStyle = value;

				// base
				CellBackColor = m_VisualStyle.BackColor;
				CellAlternatingBackColor = m_VisualStyle.BackColorAlt;
				CellForeColor = m_VisualStyle.ForeColor;
				FocusBackColor = m_VisualStyle.BackColorFocused;
				FocusForeColor = m_VisualStyle.ForeColorFocused;
				SelectionBackColor = m_VisualStyle.BackColorSelected;
				SelectionForeColor = m_VisualStyle.ForeColorSelected;
				InactiveSelectionBackColor = m_VisualStyle.BackColorSelectedInactive;
				InactiveSelectionForeColor = m_VisualStyle.ForeColorSelectedInactive;

				// table
				TableGridLineColor = m_VisualStyle.GridLineColor;

				// header
				HeaderBackColor = m_VisualStyle.HeaderBackColor;
				HeaderVariationBackColor = m_VisualStyle.HeaderBackColorAlt;
				HeaderForeColor = m_VisualStyle.HeaderForeColor;

				// Reassigning the fonts to themselves runs their setters once more, which resync
				// the cells with the standard style.
				CellFont = CellFont;
				HeaderFont = HeaderFont;
				
				Invalidate();
			}
		}
		/// <summary>
		/// Tells the theme system which object type to look up for this control's ThemeItemID.
		/// </summary>
		public override System.Type RendererType {
			get {
				return typeof(VisualStyle);
			}
		}
		/// <summary>
		/// Replaces VisualStyle with the global theme's object for ThemeItemID; when the theme has
		/// none, the current style is kept.
		/// </summary>
		public override void ResetRenderer() {
			// load a default theme
			if (ThemeItemID != null) {				
				VisualStyle visualstyle = (VisualStyle)Theme.GlobalInstance.GetObject(RendererType, ThemeItemID);
				if (visualstyle != null) {
					VisualStyle = visualstyle;
				}
			}
		}
		/// <summary>
		/// A null event type counts as a change to all types; any other type that is not
		/// VisualStyle is ignored.
		/// </summary>
		private void OnThemeChanged(object sender, ThemeChangedEventArgs e) {
			if ((e.Type != null)&&(e.Type != RendererType)) return;			
			ResetRenderer();
		}
		#endregion Theme

		///////////////////////////////////////////////////////////////////////////////////
		// DataSource
		///////////////////////////////////////////////////////////////////////////////////

		#region DataSource
		[Category("Data")]
		[Description("Indicates the source of data for the Table.")]
		[DefaultValue(null)]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		[RefreshProperties(RefreshProperties.All)]
		public object DataSource {
			get {
				return m_DataSource;
			}
			// Detaching happens before m_DataSource is cleared because both Disconnect methods
			// find the old list through DataSource.
			set {
				DisconnectCurrencyMgr();
				DisconnectBindingListEvent();

				// The selection refers to rows of the old list, so it is emptied before the source
				// changes.
				Selection.Clear();	
				m_DataSource = null;

				// A null source still rebuilds the scheme, which clears all columns and rows.
				if (value == null) {
					InitTableScheme();
					return;
				}

				// Only an IList or an IListSource that yields a single list is accepted; anything
				// else throws.
				if ((!(value is IList)) && (!(value is IListSource))){					
					throw new Exception("Invalid DataSource");
				}
				if (value is IListSource) {
					IListSource ilsrc = (IListSource)value;
					if (ilsrc.ContainsListCollection) {
						throw new Exception("Invalid DataSource");
					}
				}
				
				// The source is stored before connecting because ConnectCurrencyMgr and
				// ConnectBindingListEvent read it through List.
				m_DataSource = value;
				ConnectCurrencyMgr();
				ConnectBindingListEvent();

				InitTableScheme();
			}
		}

		#region Columns /  TableStyles
		[Category("Data")]
		[Description("A collection of styles to customize Table/columns for a given table/list.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public TableStyleCollection TableStyles {
			get {
				return m_TableStyles;
			}
			// Replacing the collection rebuilds the columns so a newly matching TableStyle takes
			// effect immediately.
			set {
				m_TableStyles = value;
				InitTableScheme();
			}
		}
		#endregion Columns

		#region ListBoxMode
		[Category("Data")]
		[DefaultValue(false)]
		[Description("TableView behaves like a ListBox if set to true ( One column, displays objects ToString() output ).")]
		public bool UseListBoxMode {
			get {
				return m_UseListBoxMode;
			}
			set {
				// The rebuild runs only when the value really changes.
				if (m_UseListBoxMode != value) {
					m_UseListBoxMode = value;
					InitTableScheme();
				}
			}
		}
		#endregion ListBoxMode

		#region AllowSorting
		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Determines if the control will allow sorting the data (if supported by the datasource).")]
		public bool AllowSorting {
			get {
				return m_AllowSorting;
			}
			set {
				m_AllowSorting = value;
			}
		}
		#endregion AllowSorting

		#region AutomaticSettings
		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Determines if the control will store and restore it settings automatically.")]
		public bool AutomaticSettings {
			get {
				return m_AutomaticSettings;
			}
			set {
				m_AutomaticSettings = value;
			}
		}
		#endregion AutomaticSettings

		#region AllowEdit
		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Determines if the control will allow data editing.")]
		public bool AllowEdit {
			get {
				return m_StandardTableStyle.AllowEdit;
			}
			// Edit permission lives in the standard style; InitTableScheme combines it with each
			// cell's own flag when columns are built without a matching TableStyle.
			set {
				m_StandardTableStyle.AllowEdit = value;
				CheckStandardStyleUpdate();
			}
		}
		#endregion AllowEdit

		#region Multiselection
		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Determines if the control will allow data multiple selected items.")]
		public bool AllowMultipleSelections {
			// Forwarded straight to the selection object, which enforces single or multiple
			// selection.
			get {
				return Selection.AllowMultipleSelection;
			}
			set {
				Selection.AllowMultipleSelection = value;
			}
		}		
		#endregion Multiselection
		#endregion DataSource


		#region Properties inherited from VisualBase
		[Category("Table")]
		[DefaultValue(false)]
		[Description("Use a different style for the focuscell.")]
		public override bool DrawFocusCellStyle {
			get {
				return base.DrawFocusCellStyle;
			}
			set {
				base.DrawFocusCellStyle = value;
			}
		}		

		[Category("Table")]
		[DefaultValue(typeof(Color), "Control")]
		[Description("The Table grid line color.")]
		public Color TableGridLineColor {
			get {
				return m_StandardTableStyle.TableGridLineColor;
			}
			set {
				m_StandardTableStyle.TableGridLineColor = value;
				CheckStandardStyleUpdate();
			}
		}
		[Category("Table")]
		[DefaultValue(TableGridLineStyle.Grid)]
		[Description("The Table grid line style.")]
		public TableGridLineStyle TableGridLineStyle {
			get {
				return m_StandardTableStyle.TableGridLineStyle;
			}
			set {
				m_StandardTableStyle.TableGridLineStyle = value;
				CheckStandardStyleUpdate();
			}
		}
		

		[Category("Table")]
		[DefaultValue(typeof(Color), "Highlight")]
		[Description("The background color of a selection.")]
		public Color SelectionBackColor {
			get {
				return m_StandardTableStyle.SelectionBackColor;
			}
			set {
				m_StandardTableStyle.SelectionBackColor = value;
				CheckStandardStyleUpdate();
			}
		}	

		[Category("Table")]
		[DefaultValue(typeof(Color), "HighlightText")]
		[Description("The foreground color of a selection.")]
		public Color SelectionForeColor {
			get {
				return m_StandardTableStyle.SelectionForeColor;
			}
			set {
				m_StandardTableStyle.SelectionForeColor = value;
				CheckStandardStyleUpdate();
			}
		}
		[Category("Table")]
		[DefaultValue(typeof(Color), "GrayText")]
		[Description("The background color of an inactive selection.")]
		public Color InactiveSelectionBackColor {
			get {
				return m_StandardTableStyle.InactiveSelectionBackColor;
			}
			set {
				m_StandardTableStyle.InactiveSelectionBackColor = value;
				CheckStandardStyleUpdate();
			}
		}

		[Category("Table")]
		[DefaultValue(typeof(Color), "WindowText")]
		[Description("The foreground color of an inactive selection.")]
		public Color InactiveSelectionForeColor {
			get {
				return m_StandardTableStyle.InactiveSelectionForeColor;
			}
			set {
				m_StandardTableStyle.InactiveSelectionForeColor = value;
				CheckStandardStyleUpdate();
			}
		}

		[Category("Table")]
		[DefaultValue(typeof(Color), "Highlight")]
		[Description("The background color of a focused cell.")]
		public Color FocusBackColor {
			get {
				return m_StandardTableStyle.FocusBackColor;
			}
			set {
				m_StandardTableStyle.FocusBackColor = value;
				CheckStandardStyleUpdate();
			}
		}

		[Category("Table")]
		[DefaultValue(typeof(Color), "HighlightText")]
		[Description("The foreground color of a focused cell.")]
		public Color FocusForeColor {
			get {
				return m_StandardTableStyle.FocusForeColor;
			}
			set {
				m_StandardTableStyle.FocusForeColor = value;
				CheckStandardStyleUpdate();
			}
		}
		#endregion Properties inherited from VisualBase

		#region Header properties
		[Category("Header")]
		[Description("Display a header or not.")]
		[DefaultValue(true)]
		public bool ShowHeader {
			get {
				return m_StandardTableStyle.ShowHeader;
			}
			set {
				if (m_StandardTableStyle.ShowHeader != value) {
					m_StandardTableStyle.ShowHeader = value;
					CheckStandardStyleUpdate();
				}
			}
		}
		[Category("Header")]
		[DefaultValue(20)]
		[Description("The height of the header row.")]
		public int HeaderHeight {
			get {
				return m_StandardTableStyle.HeaderHeight;
			}
			// Values of zero or less are ignored, but the resync still runs.
			set {
				if (value > 0) {
					m_StandardTableStyle.HeaderHeight = value;
				}
				CheckStandardStyleUpdate();
			}
		}
		[Category("Header")]
		[Description("The font of the header row.")]
		public Font HeaderFont {
			get {
				return m_StandardTableStyle.HeaderFont;
			}
			set {
				m_StandardTableStyle.HeaderFont = value;
				CheckStandardStyleUpdate();
			}
		}
		/// <summary>
		/// Designer serialisation hook: the font is written only when it differs from the 8-point
		/// default that ResetHeaderFont restores.
		/// </summary>
		protected virtual bool ShouldSerializeHeaderFont() {
			return !HeaderFont.Equals(new Font("Microsoft Sans Serif", 8.0f));
		}
		public void ResetHeaderFont() {
			HeaderFont = new Font("Microsoft Sans Serif", 8.0f);
		}

		[Category("Header")]
		[DefaultValue(TextRenderingHint.SystemDefault)]
		[Description("The antialias mode of the header text.")]
		public TextRenderingHint HeaderTextAntialias {
			get {
				return m_StandardTableStyle.HeaderTextAntialias;
			}
			set {
				m_StandardTableStyle.HeaderTextAntialias = value;
				CheckStandardStyleUpdate();
			}
		}
		[Category("Header")]
		[DefaultValue(ContentAlignment.MiddleLeft)]
		[Description("The alignment of the header text.")]
		public ContentAlignment HeaderAlignment {
			get {
				return m_StandardTableStyle.HeaderAlignment;
			}
			set {
				m_StandardTableStyle.HeaderAlignment = value;
				CheckStandardStyleUpdate();
			}
		}
		[Category("Header")]
		[DefaultValue(typeof(Color), "ActiveCaption")]
		[Description("The background color of the header row.")]
		public Color HeaderBackColor {
			get {
				return m_StandardTableStyle.HeaderBackColor;
			}
			set {
				m_StandardTableStyle.HeaderBackColor = value;
				CheckStandardStyleUpdate();
			}
		}
		[Category("Header")]
		[DefaultValue(typeof(Color), "ActiveCaption")]
		[Description("Second background color of the header row used for gradients and highlights.")]
		public Color HeaderVariationBackColor {
			get {
				return m_StandardTableStyle.HeaderVariationBackColor;
			}
			set {
				m_StandardTableStyle.HeaderVariationBackColor = value;
				CheckStandardStyleUpdate();
			}
		}
		[Category("Header")]
		[DefaultValue(typeof(Color), "ActiveCaptionText")]
		[Description("The foreground color of the header row.")]
		public Color HeaderForeColor {
			get {
				return m_StandardTableStyle.HeaderForeColor;
			}
			set {
				m_StandardTableStyle.HeaderForeColor = value;
				CheckStandardStyleUpdate();
			}
		}
		[Category("Header")]
		[DefaultValue(CellVisualStyle.Flat)]
		[Description("The look of the header.")]
		public CellVisualStyle HeaderVisualStyle {
			get {
				return m_StandardTableStyle.HeaderVisualStyle;
			}
			set {
				m_StandardTableStyle.HeaderVisualStyle = value;
				CheckStandardStyleUpdate();
			}
		}
		[Category("Header")]
		[DefaultValue(false)]
		[Description("Draw the vertical grid line also on the header.")]
		public bool HeaderDrawGridLine {
			get {
				return m_StandardTableStyle.HeaderDrawGridLine;
			}
			set {
				m_StandardTableStyle.HeaderDrawGridLine = value;
				CheckStandardStyleUpdate();
			}
		}
		[Category("Header")]
		[Description("The column header text which is displayed when in ListBoxMode.")]
		public string ListBoxModeDisplayName {
			get {
				return m_ListBoxModeHeader;
			}
			// Unlike UseListBoxMode, this always rebuilds the scheme, even when the text is
			// unchanged.
			set {
				m_ListBoxModeHeader = value;
				InitTableScheme();
			}
		}
		#endregion Header properties

		#region CellStyle properties
		[Category("Cell")]
		[DefaultValue(16)]
		[Description("The height of a data cell.")]
		public int CellHeight {
			get {
				return m_StandardTableStyle.CellHeight;
			}
			// Like HeaderHeight, values of zero or less are ignored while the resync still runs.
			set {
				if (value > 0) {
					m_StandardTableStyle.CellHeight = value;
				}
				CheckStandardStyleUpdate();
			}
		}
		[Category("Cell")]
		[Description("The font of a data cell.")]
		[RefreshProperties(RefreshProperties.All)]
		public Font CellFont {
			get {
				return m_StandardTableStyle.CellFont;
			}
			set {
				m_StandardTableStyle.CellFont = value;
				CheckStandardStyleUpdate();
			}
		}
		/// <summary>
		/// Designer serialisation hook paired with ResetCellFont, comparing against the same
		/// 8-point default.
		/// </summary>
		protected virtual bool ShouldSerializeCellFont() {
			return !CellFont.Equals(new Font("Microsoft Sans Serif", 8.0f));
		}
		public void ResetCellFont() {
			CellFont = new Font("Microsoft Sans Serif", 8.0f);
		}

		[Category("Cell")]
		[DefaultValue(TextRenderingHint.SystemDefault)]
		[Description("The antialias mode of the cell text.")]
		public TextRenderingHint CellTextAntialias {
			get {
				return m_StandardTableStyle.CellTextAntialias;
			}
			set {
				m_StandardTableStyle.CellTextAntialias = value;
				CheckStandardStyleUpdate();
			}
		}	
		[Category("Cell")]
		[DefaultValue(typeof(Color), "Window")]
		[Description("The background color of a data cell.")]
		public Color CellBackColor {
			get {
				return m_StandardTableStyle.CellBackColor;
			}
			set {
				m_StandardTableStyle.CellBackColor = value;
				CheckStandardStyleUpdate();
			}
		}
		[Category("Cell")]
		[DefaultValue(typeof(Color), "Window")]
		[Description("The background color a of alternating row of a data cell.")]
		public Color CellAlternatingBackColor {
			get {
				return m_StandardTableStyle.CellAlternatingBackColor;
			}
			set {
				m_StandardTableStyle.CellAlternatingBackColor = value;
				CheckStandardStyleUpdate();
			}
		}
		[Category("Cell")]
		[DefaultValue(typeof(Color), "WindowText")]
		[Description("The foreground color of a data cell.")]
		public Color CellForeColor {
			get {
				return m_StandardTableStyle.CellForeColor;
			}
			set {
				m_StandardTableStyle.CellForeColor = value;
				CheckStandardStyleUpdate();
			}
		}
		#endregion CellStyle properties

		#region TableStyle properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		protected TableStyle CurrentTableStyle {
			get {
				return m_CurrentTableStyle;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		protected TableStyle StandardTableStyle {
			get {
				return m_StandardTableStyle;
			}
		}
		#endregion TableStyle properties

		#region CurrencyManager
		/// <summary>
		/// Resolves the actual list: an IListSource is asked for its list (null if it holds a list
		/// collection), otherwise DataSource itself is used if it is an IList.
		/// </summary>
		protected IList List {
			get {
				IListSource ilsrc = DataSource as IListSource;
				if (ilsrc != null) {
					if (ilsrc.ContainsListCollection) {
						return null;
					} else {
						return ilsrc.GetList();
					}
				}
				return DataSource as IList;
			}
		}

		/// <summary>
		/// Same resolution as List, but the result is an IBindingList, or null when the list does
		/// not implement it.
		/// </summary>
		private IBindingList BindingList {
			get {
				IListSource ilsrc = DataSource as IListSource;
				if (ilsrc != null) {
					if (ilsrc.ContainsListCollection) {
						return null;
					} else {
						return ilsrc.GetList() as IBindingList;
					}
				}
				return DataSource as IBindingList;
			}
		}

		/// <summary>
		/// The old manager is detached before the base class applies the new binding context, and a
		/// manager from the new context is attached afterwards.
		/// </summary>
		protected override void OnBindingContextChanged(EventArgs e) {
			DisconnectCurrencyMgr();
			base.OnBindingContextChanged(e);
			ConnectCurrencyMgr();
		}

		/// <summary>
		/// Needs both a binding context and a resolvable list; after hooking PositionChanged it
		/// moves the focus to the current position at once.
		/// </summary>
		private void ConnectCurrencyMgr() {
			if ((BindingContext != null)&&(List != null)) {
				m_CurrencyManager = (CurrencyManager)BindingContext[DataSource];
				if (m_CurrencyManager != null) {
					m_CurrencyManager.PositionChanged += new EventHandler(PositionChanged);
					SyncPosition();
				}
			}
		}
		private void DisconnectCurrencyMgr() {
			if (m_CurrencyManager != null) {
				m_CurrencyManager.PositionChanged -= new EventHandler(PositionChanged);
				m_CurrencyManager = null;
			}
		}
		/// <summary>
		/// Position changes may arrive off the UI thread; they are re-posted to the control's
		/// thread with BeginInvoke before touching focus.
		/// </summary>
		private void PositionChanged(object sender, EventArgs e) {
			if (this.InvokeRequired) {
				BeginInvoke(new EventHandler(PositionChanged), new object[] {sender, e});
			} else {
				SyncPosition();
			}
		}

		/// <summary>
		/// Moves the focused cell to the manager's row and keeps the current column; when no column
		/// is focused (int.MinValue) it uses column 0, and only if at least one column exists. A
		/// position of -1 leaves the focus untouched.
		/// </summary>
		private void SyncPosition() {
			if (m_CurrencyManager != null) {
				int pos = m_CurrencyManager.Position;
				if (pos == -1) return;
				// The row check stops a loop: SetFocusCell raises OnCellGotFocus, which sets the
				// position, which raises PositionChanged and returns here with an equal row.
				if (FocusCellPosition.Row != pos) {
					if (FocusCellPosition.Column != int.MinValue) {
						SetFocusCell(new Position(pos, FocusCellPosition.Column), true);
					} else if (Columns.Count > 0) {
						SetFocusCell(new Position(pos, 0), true);
					}
				}
			}
		}

		/// <summary>
		/// Writes the focused row back to the CurrencyManager, the reverse of SyncPosition.
		/// </summary>
		protected override void OnCellGotFocus(PositionEventArgs e) {
			base.OnCellGotFocus (e);

			int row = e.Position.Row;

			if (row == int.MinValue) {
				return; // do not set the currencymanager position to the header ...
			}
			// Assigning only on a difference keeps the PositionChanged and SyncPosition round trip
			// from repeating.
			if ((m_CurrencyManager != null) &&(m_CurrencyManager.Position != row)) {
				m_CurrencyManager.Position =row;
			}
		}

		/// <summary>
		/// Both methods resolve the list through List, so they must run while DataSource still
		/// holds the list being connected or disconnected.
		/// </summary>
		private void ConnectBindingListEvent() {
			IBindingList ibl = List as IBindingList;
			if (ibl != null) {
				ibl.ListChanged += new ListChangedEventHandler(OnListChanged);
			}
		}
		private void DisconnectBindingListEvent() {
			IBindingList ibl = List as IBindingList;
			if (ibl != null) {
				ibl.ListChanged -= new ListChangedEventHandler(OnListChanged);
			}
		}

		/// <summary>
		/// Reacts to edits of the bound list; a call from another thread is re-posted to the UI
		/// thread with BeginInvoke and handled there.
		/// </summary>
		protected virtual void OnListChanged(object sender, ListChangedEventArgs e) {
			if (this.InvokeRequired) {
				BeginInvoke(new ListChangedEventHandler(OnListChanged), new object[] {sender, e});
				return;
			}

			// Events from any object other than the currently bound list are ignored.
			if ((sender!=null)&&(sender == List)) {
				switch(e.ListChangedType) {
					// A reset may change the number of items, so the row count is refreshed before
					// the repaint.
					case ListChangedType.Reset:
					RowCount = List.Count;
					InvalidateDataRows();
					break;

					case ListChangedType.ItemChanged:
					InvalidateDataRows();
					break;

					// Added or removed items change the row count and may change the widths needed
					// by auto-sized columns.
					case ListChangedType.ItemAdded:
					case ListChangedType.ItemDeleted:
					RowCount = List.Count;
					AutoSizeDisplayColumns();
					break;

					// Schema changes and moved items rebuild every column from scratch.
					case ListChangedType.PropertyDescriptorAdded:
					case ListChangedType.PropertyDescriptorChanged:
					case ListChangedType.PropertyDescriptorDeleted:
					case ListChangedType.ItemMoved:
					InitTableScheme();
					AutoSizeDisplayColumns();
					break;
				}
				// Runs for every event from the bound list, so a sort applied or removed on the
				// list updates the header glyph.
				SyncSorting();
			}
		}
		#endregion CurrencyManager


		#region Theming/Init/Sync
		/// <summary>
		/// Pushes a change of the standard style to the cells unless the control is inside
		/// BeginInit/EndInit; the change shows only when the current style is the standard one or
		/// defers to it through UseDefaultTableStyle.
		/// </summary>
		protected void CheckStandardStyleUpdate() {
			if (!IsInit) {
				SyncTableStyle(CurrentTableStyle);
			}
		}

		/// <summary>
		/// When the given style defers to the default, its cell colours, fonts and sizes come from
		/// the standard style, but ShowHeader is still read from the given style.
		/// </summary>
		protected void SyncTableStyle(TableStyle Style) {
			TableStyle style = Style;

			if (Style.UseDefaultTableStyle) {
				style = StandardTableStyle;
			}

			// sync cells
			if (m_HeaderCells != null) {
				foreach (ICell headercell in m_HeaderCells) {
					SyncHeaderCellWithTableStyle(headercell, style);
				}
			}
			// Fill cells are synced in every case, even before any columns exist.
			SyncHeaderCellWithTableStyle(m_HeaderFillCell, style);

			if (m_DataCells != null) {
				foreach (ICell datacell in m_DataCells) {
					SyncDataCellWithTableStyle(datacell, style);
				}
			}
			SyncDataCellWithTableStyle(m_DataFillCell, style);

			// header visible and height
			if (Style.ShowHeader) {
				CurrentHeaderHeight = style.HeaderHeight;
			} else {
				CurrentHeaderHeight = 0;
			}

			// sync other properties
			CurrentCellHeight = style.CellHeight;
			CurrentTableGridLineColor = style.TableGridLineColor;
			CurrentTableGridLineStyle = style.TableGridLineStyle;
			CurrentDrawHeaderGridLine = style.HeaderDrawGridLine;
		}

		/// <summary>
		/// Copies the header colours, look, alignment, font and antialias mode into one cell's
		/// visual; a null cell or a cell without a visual is skipped.
		/// </summary>
		protected void SyncHeaderCellWithTableStyle(ICell HeaderCell, TableStyle Style) {
			if ((HeaderCell == null)||(HeaderCell.Visual == null)) return;
			IVisual visual = HeaderCell.Visual;

			visual.BackColor = Style.HeaderBackColor;
			visual.AlternateBackColor = Style.HeaderVariationBackColor;
			visual.ForeColor = Style.HeaderForeColor;
			visual.Style = Style.HeaderVisualStyle;
			visual.TextAlignment = Style.HeaderAlignment;
			visual.Font = Style.HeaderFont;
			visual.TextAntialias = Style.HeaderTextAntialias;
		}

		/// <summary>
		/// Data cells always use the flat look; focus and selection colours are applied only to
		/// visuals derived from VisualBase.
		/// </summary>
		protected void SyncDataCellWithTableStyle(ICell DataCell, TableStyle Style) {
			if ((DataCell == null)||(DataCell.Visual == null)) return;
			IVisual visual = DataCell.Visual;

			// table sync
			visual.BackColor = Style.CellBackColor;
			visual.AlternateBackColor = Style.CellAlternatingBackColor;
			visual.ForeColor = Style.CellForeColor;
			visual.Style = CellVisualStyle.Flat;
			visual.Font = Style.CellFont;
			visual.TextAntialias = Style.CellTextAntialias;

			if (visual is VisualBase) {
				VisualBase visualbase = (VisualBase)visual;
				visualbase.FocusBackColor = Style.FocusBackColor;
				visualbase.FocusForeColor = Style.FocusForeColor;
				visualbase.SelectionBackColor = Style.SelectionBackColor;
				visualbase.InactiveSelectionBackColor = Style.InactiveSelectionBackColor;
				visualbase.SelectionForeColor = Style.SelectionForeColor;
				visualbase.InactiveSelectionForeColor = Style.InactiveSelectionForeColor;
			}
		}


		/// <summary>
		/// Rebuilds every column from the current data source and style: it saves the old columns'
		/// settings, clears cells, columns, rows, focus and selection, creates new cells for
		/// list-box mode, a matching TableStyle or the plain property list, then applies the style,
		/// restores settings, position, sort and row count.
		/// </summary>
		protected virtual void InitTableScheme() {
			if (IsInit) return;
			SuspendLayout();
			// Settings of the outgoing columns are saved under the previous table name before the
			// columns are cleared.
			RememberListSetting(m_CurrentTableName, Columns);

			// An active edit would refer to a cell that is about to be discarded, so it is
			// cancelled first.
			CancelEdit();
			RowCount = 0;

			SetFocusCell(Position.Empty);
			Selection.Clear();

			m_CurrentTableName = null;
			m_HeaderCells = null;
			m_DataCells = null;
			Columns.Clear();

			// create cell arrays
			TableStyle tablestyle = null;

			IList list = List;
			IBindingList ibl = list as IBindingList;

			bool allowsorting = false;

			ArrayList columninfos = new ArrayList();
			ArrayList headercells = new ArrayList();
			ArrayList datacells = new ArrayList();

			// List-box mode builds a single fixed column whose text cell is created with a null
			// property descriptor.
			if (UseListBoxMode) {
				ICell headercell;
				ICell datacell;
				ColumnInfo columninfo;

				headercell = new HeaderCell(m_ListBoxModeHeader, false);
				headercell.BindToView(this);
				headercells.Add(headercell);

				datacell = new DbTextCell(List, null);
				datacell.BindToView(this);
				datacells.Add(datacell);

				columninfo = new ColumnInfo(this);
				columninfo.MinWidth = 50;
				columninfo.Width = 50;
				columninfo.Moveable = false;
				columninfo.Hideable = false;
				columninfo.Resizeable = false;
				columninfo.Sortable = false;
				columninfo.AutoSizeMode = AutoSizeMode.HeaderAndCell;
				columninfos.Add(columninfo);
			} else {
				ICell headercell;
				ColumnInfo columninfo;

				PropertyDescriptorCollection props = null;
                
				if (list != null) {
					if (ibl!=null) {
						// Header sorting is offered only when the bound list reports
						// SupportsSorting; AllowSorting narrows this further below.
						allowsorting = ibl.SupportsSorting;
					}
					ITypedList typelist = list as ITypedList;
					// An ITypedList describes its own columns; otherwise the first item's type is
					// used, so an empty plain list produces no descriptors and no table name.
					if (typelist != null) {
						props = typelist.GetItemProperties(null);
						m_CurrentTableName = typelist.GetListName(null);
					} else if (list.Count > 0) {
						m_CurrentTableName = list[0].GetType().FullName;
						props = TypeDescriptor.GetProperties(list[0].GetType());
					}

					if (m_CurrentTableName != null) {
						// find a matching tablestyle
						foreach(TableStyle tstyle in TableStyles) {
							// The first TableStyle whose MappingName equals the table name exactly
							// (ordinal string comparison) is used.
							if ((tstyle.MappingName != null)&&(tstyle.MappingName.CompareTo(m_CurrentTableName) == 0)) {
								tablestyle = tstyle;
								break;
							}
						}
					}
				}

				// At runtime, without property descriptors, the rebuild stops here, leaving no
				// columns and no rows after the clearing above.
				if ((!DesignMode) && (props == null)) {
					ResumeLayout();
					return; // quit
				}

				allowsorting &= AllowSorting;

				if (props != null) {
					if (tablestyle != null) {
						// With a matching TableStyle, only the columns listed in its ColumnStyles
						// are built, in that order.
						foreach(ColumnStyle colstyle in tablestyle.ColumnStyles) {
							// for every defined column style
							string propname = colstyle.MappingName;
							if (propname != null) {
								// find matching PropertyDescriptor
								ColumnCreatingEventArgs creatingargs = null;
								PropertyDescriptor matchedPropDesc = null;

								foreach(PropertyDescriptor propdesc in props) {
									if (propname.CompareTo(propdesc.Name) == 0) {
										creatingargs = new ColumnCreatingEventArgs(propdesc.Name, propdesc, list, colstyle);
										matchedPropDesc = propdesc;
										break;
									}
								}
								// A ColumnStyle that names no existing property is still offered
								// to ColumnCreating with a null descriptor, so a handler can
								// supply the column itself.
								if (creatingargs == null) {
									creatingargs = new ColumnCreatingEventArgs(propname, null, list, colstyle);
								}

								OnColumnCreating(creatingargs);
								// Skip drops the column; NotHandled means this code builds it; any
								// other flag means the handler has filled in the cells and
								// ColumnInfo.
								if (creatingargs.CreatingFlag != ColumnCreatingEventArgs.CreatingFlags.Skip) {
									if (creatingargs.CreatingFlag == ColumnCreatingEventArgs.CreatingFlags.NotHandled) {
										// Without a matching property there is nothing to bind, so
										// an unhandled column of this kind is dropped.
										if (matchedPropDesc == null) continue;

										// create header
										if (colstyle.UseListDisplayName) {
											creatingargs.HeaderCell = new HeaderCell(matchedPropDesc.DisplayName, allowsorting);
										} else {
											creatingargs.HeaderCell = new HeaderCell(colstyle.DisplayName, allowsorting);
										}

										// create cell
										creatingargs.DataCell = CreateCell(list, matchedPropDesc, colstyle);
	
										// create info			
										columninfo = new ColumnInfo(this);
										columninfo.Width = colstyle.Width;
										columninfo.MinWidth = colstyle.MinWidth;
										columninfo.Hideable = colstyle.IsHideable;
										columninfo.Moveable = colstyle.IsMoveable;
										columninfo.Resizeable = colstyle.IsResizeable;
										columninfo.AutoSizeMode = colstyle.AutoSizeMode;
										columninfo.Visible = colstyle.Visible;
										creatingargs.ColumnInfo = columninfo;
									}


									// A column is added only when it has a data cell and a
									// ColumnInfo, and also a header cell unless HeaderHeight is 0.
									if (((creatingargs.HeaderCell!=null)||(HeaderHeight == 0))
										&&(creatingargs.DataCell!=null)&&(creatingargs.ColumnInfo!=null)) {

										ColumnCreatedEventArgs createdargs = new ColumnCreatedEventArgs(creatingargs);
										OnColumnCreated(createdargs);
										
										// allow or disallow cell edit according to view style
										createdargs.DataCell.EnableEdit &= tablestyle.AllowEdit;

										// bind to view
										createdargs.ColumnInfo.TableView = this;
										// The ID is the mapping name and PrivateTag keeps the
										// descriptor; SyncSorting, OnSortingChanged and
										// GetColumnIndexFromMappingName read these back.
										createdargs.ColumnInfo.ID = propname;
										createdargs.ColumnInfo.PrivateTag = createdargs.PropertyDescriptor;

										// add cells
										if (createdargs.HeaderCell!=null) {
											createdargs.HeaderCell.BindToView(this);
											headercells.Add(createdargs.HeaderCell);
										}
										createdargs.DataCell.BindToView(this);
										datacells.Add(createdargs.DataCell);
										columninfos.Add(createdargs.ColumnInfo);
									}
								}
							}
						}
					} else {
						// no tablestyle, no colstyles, default
						foreach(PropertyDescriptor desc in props) {
							// Without a TableStyle, every property becomes a column, in descriptor
							// order.
							ColumnCreatingEventArgs creatingargs = new ColumnCreatingEventArgs(desc.Name, desc, list, null);
							OnColumnCreating(creatingargs);
							if (creatingargs.CreatingFlag != ColumnCreatingEventArgs.CreatingFlags.Skip) {
								if (creatingargs.CreatingFlag == ColumnCreatingEventArgs.CreatingFlags.NotHandled) {
									// create header
									creatingargs.HeaderCell = new HeaderCell(desc.DisplayName, allowsorting);

									// create cell
									headercell = CreateCell(list, desc, null);
									// The variable named headercell holds the data cell here;
									// numeric properties are right-aligned and all others
									// left-aligned.
									if (TypeHelper.IsNumericType(desc.PropertyType)) {
										headercell.Visual.TextAlignment = ContentAlignment.MiddleRight;
									} else {
										headercell.Visual.TextAlignment = ContentAlignment.MiddleLeft;
									}
									creatingargs.DataCell = headercell;

									// create info			
									columninfo = new ColumnInfo(this);
									// Default columns start 150 pixels wide and are not
									// auto-sized.
									columninfo.Width = 150;
									columninfo.AutoSizeMode = AutoSizeMode.Off;
									creatingargs.ColumnInfo = columninfo;
								}

								if (((creatingargs.HeaderCell!=null)||(HeaderHeight == 0))
									&&(creatingargs.DataCell!=null)&&(creatingargs.ColumnInfo!=null)) {

									ColumnCreatedEventArgs createdargs = new ColumnCreatedEventArgs(creatingargs);
									OnColumnCreated(createdargs);
										
									// allow or disallow cell edit according to view style
									createdargs.DataCell.EnableEdit &= AllowEdit;

									// bind to view
									createdargs.ColumnInfo.TableView = this;
									// This branch reads the name from the descriptor of the
									// created-event arguments.
									createdargs.ColumnInfo.ID = createdargs.PropertyDescriptor.Name;
									createdargs.ColumnInfo.PrivateTag = createdargs.PropertyDescriptor;

									// add cells
									if (createdargs.HeaderCell!=null) {
										createdargs.HeaderCell.BindToView(this);
										headercells.Add(createdargs.HeaderCell);
									}
									createdargs.DataCell.BindToView(this);
									datacells.Add(createdargs.DataCell);
									columninfos.Add(createdargs.ColumnInfo);
								}
							}
						}
					} // end else no tablestyle
				} else {
					// no info
					headercell = new HeaderCell("Column 0");
					headercell.BindToView(this);
					headercells.Add(headercell);

					columninfo = new ColumnInfo(this);
					columninfo.Width = 150;
					columninfos.Add(columninfo);
				}
			}

			// The cell arrays are built in the same order as the ColumnInfos, so index i in each
			// refers to the same column.
			m_HeaderCells = (ICell[])headercells.ToArray(typeof(ICell));
			m_DataCells = (ICell[])datacells.ToArray(typeof(ICell));
			Columns.Insert(0, (ColumnInfo[])columninfos.ToArray(typeof(ColumnInfo)));

			// use specific tablestyle
			if (tablestyle != null) {
				m_CurrentTableStyle = tablestyle;
			} else {
				m_CurrentTableStyle = m_StandardTableStyle;
			}

			// init style
			SyncTableStyle(CurrentTableStyle);

			// settings
			RestoreListSetting(m_CurrentTableName, Columns);

			// sync position
			SyncPosition();
			SyncSorting();

			// row
			RowCount = (List != null) ?List.Count : 0;

			AutoSizeDisplayColumns();

			ResumeLayout();
		}

		/// <summary>
		/// Reads the bound list's sort state and maps its sort property back to a column by
		/// descriptor name; the header is invalidated only when the column or direction changed. An
		/// unsorted list, or one sorted by a property with no column, gives column -1.
		/// </summary>
		protected void SyncSorting() {
			int newSortingColumn = -1;
			ListSortDirection newdirection = ListSortDirection.Ascending;

			IBindingList ibl = BindingList;
			if ((ibl != null)&&(ibl.IsSorted)) {
				newdirection = BindingList.SortDirection;
				PropertyDescriptor desc = ibl.SortProperty;
				if (desc != null) {
					// find column
					foreach(ColumnInfo col in Columns) {
						// match propdesc.name
						PropertyDescriptor coldesc = col.PrivateTag as PropertyDescriptor;
						// The loop does not stop at a match, so if several columns share the name,
						// the last one wins.
						if ((coldesc != null)&&(coldesc.Name == desc.Name)) {
							// match found
							newSortingColumn = col.Index;
						}
					}
				}
			}
			if ((m_SortingColumn != newSortingColumn) || (m_SortDirection != newdirection)) {
				m_SortingColumn = newSortingColumn;
				m_SortDirection = newdirection;
				InvalidateHeader();
			}
		}

		/// <summary>
		/// Picks a check-box cell for bool, an image cell for Image and a text cell for everything
		/// else; the ColumnStyle, when given, sets the alignment and, for text, the format.
		/// </summary>
		protected virtual ICell CreateCell(IList List, PropertyDescriptor Desc, ColumnStyle Style) {
			ICell cell = null;

			if (Desc.PropertyType == typeof(bool)) {
				cell = new DbCheckBoxCell(List, Desc);
			} else if (Desc.PropertyType == typeof(Image)) {
				cell = new DbImageCell(List, Desc);

				if (Style != null) {
					cell.Visual.ImageAlignment = Style.CellAlignment;
				}
			} else {
				cell = new DbTextCell(List, Desc);

				if (Style != null) {
					cell.Visual.TextAlignment = Style.CellAlignment;
					cell.Data.Format = Style.Format;
				}
			}

			if (cell != null) {
				IData celldata = cell.Data;
				if (celldata != null) {
					// Editing starts enabled exactly when the property is writable;
					// InitTableScheme then ANDs this with the style's AllowEdit.
					celldata.EnableEdit = !Desc.IsReadOnly;
				}
			}

			return cell;
		}

		protected virtual void OnColumnCreating(ColumnCreatingEventArgs Args) {
			if (ColumnCreating!=null) ColumnCreating(this, Args);
		}
		protected virtual void OnColumnCreated(ColumnCreatedEventArgs Args) {
			if (ColumnCreated!=null) ColumnCreated(this, Args);
		}

		/// <summary>
		/// A header click with a valid column sorts the bound list by that column's stored
		/// descriptor; an out-of-range column (such as -1) removes the sort. The base handler runs
		/// afterwards in every case.
		/// </summary>
		protected override void OnSortingChanged(SortingEventArgs e) {
			IBindingList ibl = List as IBindingList;
			if (ibl!=null) {
				if ((e.Column>=0)&&(e.Column< Columns.Count)) {					
					ColumnInfo colinfo = Columns[e.Column];
					PropertyDescriptor propdesc = colinfo.PrivateTag as PropertyDescriptor;
					if (propdesc!=null) {
						ibl.ApplySort(propdesc, e.SortDirection);
					}
				} else {
					ibl.RemoveSort();
				}
			}
			base.OnSortingChanged (e);
		}
		#endregion Theming/Init/Sync

		#region AutoSettings/Load/Save
		/// <summary>
		/// The current columns are written into the per-table store first, so the returned string
		/// includes the latest layout.
		/// </summary>
		public override string GetSettings() {
			RememberListSetting(m_CurrentTableName, Columns);
			return base.GetSettings (); 
		}
		/// <summary>
		/// Runs in the opposite order from GetSettings: the base class loads the string, and then
		/// the entry for the current table is applied to the columns.
		/// </summary>
		public override void RestoreSettings(string Settings) {
			base.RestoreSettings (Settings); 
			RestoreListSetting(m_CurrentTableName, Columns);
		}


		/// <summary>
		/// Runs once per control, on the first time it is visible inside a form with
		/// AutomaticSettings on; it hooks Form.Closing for saving and loads settings stored under
		/// the control type's name and the dotted path.
		/// </summary>
		private void AutoLoadSettings() {
			Form form = FindForm();
			if (m_AutomaticSettings &&(m_SettingsEntryName == null)&&(form != null)) {
				form.Closing += new CancelEventHandler(FormClosing);
				// Setting the key to empty instead of null marks the load as done, even if no
				// control in the chain has a name.
				m_SettingsEntryName = "";

				Control ctrl = this;
				// Builds the path from this control up to the top. For a table "grid" in panel
				// "pnl" on form "Main", it goes "grid", ".grid", "pnl.grid", ".pnl.grid",
				// "Main.pnl.grid"; an unnamed parent still adds its dot, giving "Main..grid".
				while (ctrl != null) {
					if ((ctrl.Name != null)&&(ctrl.Name.Length > 0)) {
						m_SettingsEntryName = ctrl.Name + m_SettingsEntryName;
					}
					ctrl = ctrl.Parent;
					// add a dot between hierarchy names
					if (ctrl != null) m_SettingsEntryName = "." + m_SettingsEntryName;
				}

				RestoreSettings(UserSettings.Global.GetValue(GetType().Name, m_SettingsEntryName, null));
			}
		}
		/// <summary>
		/// Saves only after AutoLoadSettings has set the key, under the same type name and path it
		/// loaded from.
		/// </summary>
		private void AutoSaveSettings() {
			if (m_AutomaticSettings &&(m_SettingsEntryName != null)) {
				UserSettings.Global.SetValue(GetType().Name, m_SettingsEntryName, GetSettings());
			}
		}
		private void FormClosing(object sender, CancelEventArgs e) {
			AutoSaveSettings();
		}
		#endregion AutoSettings/Load/Save

		/// <summary>
		/// Linear search for the first column whose ID equals the given mapping name; returns -1 if
		/// none matches.
		/// </summary>
		public virtual int GetColumnIndexFromMappingName(string ColumnMappingName) {
			int retval = -1;
			for (int i = 0; i < Columns.Count; i++) {
				if (Columns[i].ID == ColumnMappingName) {
					retval = i;
					break;
				}
			}
			return retval;
		}

		/// <summary>
		/// Renders the given rows of one column into a bitmap, one cell height per row, for use
		/// while dragging. An out-of-range column index returns null.
		/// </summary>
		public virtual Image GetDragImage(int[] Rows, int ColumnIndex) {
			if ((ColumnIndex <0) || (ColumnIndex >= Columns.Count)) {
				return null;
			}
			// At most 25 rows are drawn; with 30 rows, rowcount is 25 and toomuch is true.
			int rowcount = Math.Min(25, Rows.Length);
			bool toomuch = rowcount < Rows.Length;

			ColumnInfo column = Columns[ColumnIndex];
			if (column != null) {
				Bitmap bitmap = new Bitmap(column.Width, rowcount * CurrentCellHeight);
				Graphics graphics = Graphics.FromImage(bitmap);
				int colindx = column.Index;

				Rectangle cellrect = new Rectangle(0, 0, column.Width, CurrentCellHeight);
				for (int i = 0; i < rowcount; i++) {
					ImageAttributes imgattr = null;
					if (toomuch) {
						// When rows were cut off, the last two drawn rows are faded, scaling alpha
						// by 0.4 and then by 0.2 for the very last; with 25 drawn rows these are
						// indices 23 and 24.
						if ((i == rowcount -1) || (i == rowcount -2)) {
							imgattr =new ImageAttributes();
							ColorMatrix colormatrix = new ColorMatrix();
							colormatrix.Matrix33 = 0.4f;
							if (i == rowcount -1) {
								colormatrix.Matrix33 =  0.2f;
							}
							imgattr.SetColorMatrix(colormatrix);
						}
					}

					int rowindx = Rows[i];
					Image img = GetCellImage(new Position(rowindx, colindx));
					if (imgattr==null) {
						graphics.DrawImage(img, cellrect);
					} else {
						graphics.DrawImage(img, cellrect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imgattr);
					}
					// Each row image is drawn one cell height below the previous one.
					cellrect.Offset(0, CurrentCellHeight);
				}
				graphics.Dispose();
				
				return bitmap;
			}
			return null;
		}

		/// <summary>
		/// Row -1 addresses the header (the fill cell for column int.MinValue, otherwise the
		/// column's header cell); int.MinValue in either coordinate addresses the data fill cell;
		/// any other row shares the column's single data cell.
		/// </summary>
		public override ICell GetCell(int Row, int Column) {
			if (Row == -1) {
				if (Column == int.MinValue) {
					return m_HeaderFillCell;
				} else {
					return m_HeaderCells[Column];
				}
			}
			if ((Row == int.MinValue)||(Column == int.MinValue)) {
				return m_DataFillCell;
			}
			return m_DataCells[Column];
		}

		/// <summary>
		/// Settings are loaded on becoming visible, when FindForm can reach the parent form;
		/// AutoLoadSettings ignores every call after the first.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged (e);
			if (Visible) {
				AutoLoadSettings();
			}
		}
	}
}
