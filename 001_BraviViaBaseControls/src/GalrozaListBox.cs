/*
 * An owner-drawn, themable list box built on ListControl, in which each entry is an ItemInfo that
 * pairs the item with its own selected flag in one event-raising list. ObjectCollection edits that
 * list directly, and the two selection views rebuild their answers on every call by scanning those
 * flags. Painting, hit-testing and item geometry are delegated to an IListBoxRenderer fetched from
 * the global theme by RendererType and ThemeItemID. Because that renderer can be shared, border
 * margins are lent to it around each call. ScrollManager positions the items, and its scroll area
 * height follows the item count through the ListChanged handler.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using BraviVia.BaseControls.Themes;
using BraviVia.BaseControls.Themes.DesignerSupport;
using BraviVia.Misc.Util;
using BraviVia.Misc.Windows;

namespace BraviVia.BaseControls
{
	[DefaultProperty("Items")]
	[DefaultEvent("SelectedIndexChanged")]
	public class GalrozaListBox
		: ListControl
		, IPcleControl
		, IRendererClient
	{
		/// <summary>
		/// Public item list that wraps the owner's m_ItemInfos directly, so edits here are edits to
		/// the owner's storage. Callers see the bare items while selection flags stay hidden in
		/// ItemInfo. Its public mutators refuse to work while a DataSource is bound, and the
		/// Internal methods bypass that check.
		/// </summary>
		public class ObjectCollection
			: IList
		{			
			private class Enumerator
				: IEnumerator
			{
				private ObjectCollection m_Items;
				private int m_nIndex = -1;

				public Enumerator( ObjectCollection c )
				{
					m_Items = c;
				}

				public void Reset()
				{
					m_nIndex = -1;
				}

				public object Current
				{
					get { return m_Items[ m_nIndex ]; }
				}

				public bool MoveNext()
				{
					// The index is advanced before the comparison, so the first call moves from -1
					// to 0, and an empty list returns false at once.
					return ++m_nIndex < m_Items.Count;
				}
			}

			private GalrozaListBox m_Owner;
			private ArrayList m_Items;

			public ObjectCollection( GalrozaListBox owner )
			{
				m_Owner = owner;
				// The owner's field initializer has already created m_ItemInfos before its
				// constructor body runs, so this shares the same list rather than copying it.
				m_Items = m_Owner.m_ItemInfos;
			}
			
			public bool GetSelected( int nIndex )
			{
				return ((ItemInfo) m_Items[ nIndex ]).m_bSelected;
			}

			/// <summary>
			/// Sets only the flag: no event is raised and nothing is repainted, so callers such as
			/// GalrozaListBox.SetSelected and SelectRange do that themselves.
			/// </summary>
			public void SetSelected( int nIndex, bool bValue )
			{
				ItemInfo info = (ItemInfo) m_Items[ nIndex ];
				if ( info.m_bSelected != bValue )
				{
					info.m_bSelected = bValue;
				}
			}
			
			public void AddRange( ICollection items )
			{
				m_Owner.CheckNoDataSource();
				AddRangeInternal( items );
			}
			
			public bool IsReadOnly
			{
				get { return false; }
			}

			public object this[int nIndex]
			{
				get { return ((ItemInfo) m_Items[ nIndex ]).m_Item; }
				// Replacing the ItemInfo drops the old selected flag, so the new item starts
				// unselected. This setter skips the DataSource check.
				set { m_Items[ nIndex ] = new ItemInfo( value ); }
			}

			public void RemoveAt(int nIndex)
			{
				m_Owner.CheckNoDataSource();
				
				// The flag is read before removal because afterwards nIndex refers to the next
				// item. SelectedIndexChanged is raised only if the removed item had been selected.
				bool bSelectionChange = m_Owner.GetSelected( nIndex );
				m_Items.RemoveAt( nIndex );
				
				if ( bSelectionChange )
				{
					m_Owner.OnSelectedIndexChanged( EventArgs.Empty );
				}
			}

			public void Insert(int nIndex, object value)
			{
				m_Owner.CheckNoDataSource();
				m_Items.Insert( nIndex, new ItemInfo( value ) );
			}

			public void Remove(object value)
			{
				m_Owner.CheckNoDataSource();

				int nIndex = IndexOf( value );
				if ( nIndex >= 0 )
				{
					RemoveAt( nIndex );
				}
			}

			public bool Contains(object value)
			{
				return IndexOf( value ) >= 0;
			}

			public void Clear()
			{
				m_Owner.CheckNoDataSource();
				// The selection state is captured before clearing, since after ClearInternal
				// SelectedIndex is -1 whatever it was before.
				bool bIndicesChanged = m_Owner.SelectedIndex >= 0;
				ClearInternal();
				if ( bIndicesChanged )
				{
					m_Owner.OnSelectedIndexChanged( EventArgs.Empty );
				}
			}

			public int IndexOf(object value)
			{
				for ( int i = 0, n = m_Items.Count; i < n; i++ )
				{
					// Compares with the stored item's Equals, so this is value equality.
					// SelectedCollection.IndexOf compares references instead.
					if ( this[ i ].Equals( value ) )
					{
						return i;
					}
				}
				return -1;
			}

			public int Add(object value)
			{
				m_Owner.CheckNoDataSource();
				// ArrayList.Add returns the position of the new element, which is the new last
				// index.
				return m_Items.Add( new ItemInfo( value ) );
			}

			public bool IsFixedSize
			{
				get { return false; }
			}

			public bool IsSynchronized
			{
				get { return m_Items.IsSynchronized; }
			}

			public int Count
			{
				get { return m_Items.Count; }
			}

			public void CopyTo(Array array, int nIndex)
			{
				// Copies the bare items, not their ItemInfo wrappers, into consecutive slots
				// starting at nIndex.
				foreach ( object o in this )
				{
					array.SetValue( o, nIndex++ );
				}
			}

			public object SyncRoot
			{
				get { return m_Items.SyncRoot; }
			}

			public IEnumerator GetEnumerator()
			{
				return new Enumerator( this );
			}
			
			/// <summary>
			/// The Internal members skip CheckNoDataSource so that the data-source code
			/// (SetItemsCore, RefreshItems) can fill the list while a DataSource is bound.
			/// </summary>
			internal void ClearInternal()
			{
				m_Items.Clear();
			}

			internal void AddRangeInternal( ICollection items )
			{
				foreach ( object o in items )
				{
					m_Items.Add( new ItemInfo( o ) );
				}
			}

			internal void AddInternal( object obj )
			{
				m_Items.Add( new ItemInfo( obj ) );
			}
		}

		/// <summary>
		/// Read-only view over the selected entries of an ObjectCollection. It stores no state of
		/// its own: Count, the indexer and IndexOf each scan the selection flags again, so every
		/// access costs time proportional to the item count.
		/// </summary>
		public abstract class SelectedCollection
			: IList
		{
			protected ObjectCollection m_Items;

			public SelectedCollection( ObjectCollection Items )
			{
				m_Items = Items;
			}

			public object this[ int nIndex ]
			{
				// Maps the nth selected entry to its item position, then returns that item.
				get { return m_Items[ GetSelectedItemIndex( nIndex ) ]; }
				set { throw new NotSupportedException(); }
			}

			public void RemoveAt( int nIndex )
			{
				throw new NotSupportedException();
			}

			public void Insert( int nIndex, object value )
			{
				throw new NotSupportedException();
			}

			public void Remove( object value )
			{
				throw new NotSupportedException();
			}

			public bool Contains( object value )
			{
				return IndexOf( value ) >= 0;
			}

			public int IndexOf( object o )
			{
				for ( int i = 0, n = Count; i < n; i++ )
				{
					// Reference comparison (==), unlike ObjectCollection.IndexOf, which uses
					// Equals.
					if ( o == this[ i ] )
					{
						return i;
					}
				}
				return -1;
			}

			public void Clear()
			{
				throw new NotSupportedException();
			}

			public int Add( object o )
			{
				throw new NotSupportedException();
			}

			public bool IsFixedSize
			{
				get { return false; }
			}

			public bool IsReadOnly
			{
				get { return true; }
			}

			public int Count
			{
				get
				{
					int count = 0;
					for ( int i = m_Items.Count - 1; i >= 0; i-- )
					{
						if ( m_Items.GetSelected( i ) )
						{
							count++;
						}
					}
					return count;
				}
			}

			public void CopyTo( Array array, int nIndex )
			{
				foreach ( object o in this )
				{
					array.SetValue( o, nIndex++ );
				}
			}

			public bool IsSynchronized
			{
				get { return false; }
			}

			public object SyncRoot
			{
				get { return this; }
			}

			public abstract IEnumerator GetEnumerator();

			/// <summary>
			/// Walks the items counting down nSelIndex on each selected one. With selected items 1,
			/// 4 and 6 and nSelIndex 2, it reaches 1 at i=1, 0 at i=4, and returns 6 at i=6. It
			/// returns -1 when fewer than nSelIndex+1 items are selected.
			/// </summary>
			protected int GetSelectedItemIndex( int nSelIndex )
			{
				for ( int i = 0, n = m_Items.Count; i < n; i++ )
				{
					if ( m_Items.GetSelected( i ) )
					{
						if ( nSelIndex == 0 )
						{
							return i;
						}
						nSelIndex--;
					}
				}

				return -1;
			}
		}

		/// <summary>
		/// View whose elements are the positions of the selected items rather than the items
		/// themselves.
		/// </summary>
		public class SelectedIndexCollection
			: SelectedCollection
		{
			private class Enumerator
				: IEnumerator
			{
				private ObjectCollection m_Items;
				private int m_nIndex = -1;
				private int m_nSelIndex = -1;

				public Enumerator( ObjectCollection items )
				{
					m_Items = items;
				}

				public void Reset()
				{
					m_nIndex = m_nSelIndex = -1;
				}

				public object Current
				{
					// Yields the item position, boxed as an object, of the current selected entry.
					get { return m_nIndex; }
				}

				public bool MoveNext()
				{
					while ( ++m_nIndex < m_Items.Count )
					{
						if ( m_Items.GetSelected( m_nIndex ) )
						{
							m_nSelIndex++;
							return true;
						}
					}
					return false;
				}
			}

			public SelectedIndexCollection( ObjectCollection Items )
				: base( Items )
			{}

			/// <summary>
			/// Declared with new, so it hides the base indexer rather than overriding it. Access
			/// through a SelectedCollection or IList reference still reaches the base indexer,
			/// which returns the item.
			/// </summary>
			public new int this[ int nIndex ]
			{
				get { return GetSelectedItemIndex( nIndex ); }
				set { throw new NotSupportedException(); }
			}

			public override IEnumerator GetEnumerator()
			{
				return new Enumerator( m_Items );
			}
		}

		/// <summary>
		/// View whose enumerator yields the selected items themselves, in item order.
		/// </summary>
		public class SelectedObjectCollection
			: SelectedCollection
		{
			private class Enumerator
				: IEnumerator
			{
				private ObjectCollection m_Items;
				private int m_nIndex = -1;

				public Enumerator( ObjectCollection items )
				{
					m_Items = items;
				}

				public void Reset()
				{
					m_nIndex = -1;
				}

				public object Current
				{
					get { return m_Items[ m_nIndex ]; }
				}

				public bool MoveNext()
				{
					// Skips unselected entries. The loop ends once m_nIndex reaches Count, so
					// after the last selected entry MoveNext returns false.
					while ( ++m_nIndex < m_Items.Count )
					{
						if ( m_Items.GetSelected( m_nIndex ) )
						{
							return true;
						}
					}
					return false;
				}
			}

			public SelectedObjectCollection( ObjectCollection Items )
				: base( Items )
			{}

			public override IEnumerator GetEnumerator()
			{
				return new Enumerator( m_Items );
			}
		}

		///////////////////////////////////////////////////////////////////////

		#region Private Members

		private class ItemInfo
		{
			/// <summary>
			/// Selection lives per entry here, so no separate index list has to be kept in step
			/// when items are inserted or removed.
			/// </summary>
			public object m_Item;
			public bool m_bSelected;

			public ItemInfo( object Item )
			{
				m_Item = Item;
			}
		}

		private double m_Opacity = 1.0;
		private double m_OpacityForeground = 1.0;
		private string m_ThemeItemID = "Default";

		private ScrollManager m_ScrollManager;
		private string m_ControlID = null;
		private IListBoxRenderer m_Renderer;
		private SelectionMode m_SelectionMode = SelectionMode.One;
		private DrawMode m_DrawMode = DrawMode.OwnerDrawFixed;
		private BorderStyle m_BorderStyle = BorderStyle.None;
		private Margins m_BorderMargins = null;
		private int m_ItemHeight = 13;
		private bool m_bIntegralHeight = true;
		private ObjectCollection m_ListItems;
		private SelectedObjectCollection m_SelectedItems;
		private SelectedIndexCollection m_SelectedIndices;
		/// <summary>
		/// Shared backing store for ObjectCollection. Its ListChanged event drives ItemsChanged,
		/// which resizes the scroll area.
		/// </summary>
		private ArrayListWithEvents m_ItemInfos = new ArrayListWithEvents();
		/// <summary>
		/// Item drawn with the HotLight state. Mouse movement over an item moves it, and so does a
		/// selecting call to SetSelected. It stays put when the pointer leaves all items.
		/// </summary>
		internal int m_nHighlightedIndex = -1;

		#endregion
		
		///////////////////////////////////////////////////////////////////////

		public GalrozaListBox()
		{
			m_ListItems = new ObjectCollection( this );
			m_SelectedItems = new SelectedObjectCollection( m_ListItems );
			m_SelectedIndices = new SelectedIndexCollection( m_ListItems );

			// The control paints everything itself, double-buffered and without erasing the
			// background, and may be transparent, so Opaque is switched off.
			SetStyle(   
				ControlStyles.UserPaint |
					ControlStyles.AllPaintingInWmPaint |
					ControlStyles.DoubleBuffer |
					ControlStyles.Selectable |
					ControlStyles.SupportsTransparentBackColor, 
				true );
			SetStyle( ControlStyles.Opaque, false );

			BackColor = Color.Transparent;
			
			m_ScrollManager = new ScrollManager( this );
			m_ScrollManager.HScrollBarMode = ScrollBarMode.Never;

			// Automatic small-change calculation is turned off so that one line scroll equals one
			// item height. ResetRenderer keeps that value in step with ItemHeight.
			m_ScrollManager.AutoCalcSmallChange = false;
			m_ScrollManager.VScrollBar.SmallChange = ItemHeight;
			
			m_ScrollManager.ScrollPositionChanged +=
				new ScrollPositionChangedEventHandler( OnScrollPositionChanged );

			MouseWheel +=
				new MouseEventHandler( this.m_ScrollManager.HandleMouseWheel );
			
			KeyDown +=
				new KeyEventHandler( HandleKeyDown );
			
			m_ItemInfos.ListChanged +=
				new ListChangedEventHandler( ItemsChanged );

			// Subscribes to a global, long-lived object, so Dispose must remove the handler.
			// Otherwise the theme would keep this control reachable and keep calling it after
			// disposal.
			Theme.GlobalInstance.ThemeChanged +=
				new ThemeChangedHandler( this.OnThemeChanged );
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				// Removing a new delegate with the same target and method removes the one added in
				// the constructor, because delegates compare equal on target and method.
				Theme.GlobalInstance.ThemeChanged -=
					new ThemeChangedHandler( this.OnThemeChanged );
			}
			base.Dispose( disposing );
		}

		///////////////////////////////////////////////////////////////////////

		[
		DefaultValue( 1.0 ),
		TypeConverter( typeof( OpacityConverter ) ),
		Category( "Brightline" )
		]
		public virtual double Opacity
		{
			get
			{
				return m_Opacity;
			}
			set
			{
				m_Opacity = value;
				// The scroll bars receive the same opacity, and the renderer is then looked up
				// again and the control repainted.
				m_ScrollManager.SetOpacity( value );
				
				ResetRenderer();
			}
		}

		[
		DefaultValue( 1.0 ),
		TypeConverter( typeof( OpacityConverter )),
		Category( "Brightline" )
		]
		public double OpacityForeground
		{
			get
			{
				return m_OpacityForeground;
			}
			set
			{
				m_OpacityForeground = value;
				Invalidate();
			}
		}

		[ DefaultValue( null ) ]
		public string ControlID
		{
			get { return m_ControlID; }
			set { m_ControlID = value; }
		}
		
		[
		DefaultValue( "Default" ),
		Description( "Identifies the theme of the control." ),
		Category( "Appearance" ),
		Editor( typeof( ThemeItemIDEditor ), typeof( UITypeEditor ) )
		]
		public string ThemeItemID
		{
			get { return m_ThemeItemID; }
			set
			{
				m_ThemeItemID = value;
				ResetRenderer();
			}
		}

		public virtual Type RendererType
		{
			get { return typeof( IListBoxRenderer ); }
		}

		/// <summary>
		/// Looks up the renderer for RendererType under ThemeItemID and falls back to the shared
		/// "Default" entry. It then pushes margins and scroll steps to the scroll manager and
		/// repaints synchronously. Every layout-affecting setter calls it, so it must not depend on
		/// the setter's own state still being half-applied.
		/// </summary>
		public virtual void ResetRenderer()
		{
			m_Renderer = (IListBoxRenderer) Theme.GlobalInstance.GetObject(
				RendererType, ThemeItemID );

			if ( m_Renderer == null )
			{
				InitializeDefaultRenderer();
			}

			m_ScrollManager.DisplayMargin = Margins;

			int cy = ClientRectangle.Height;
			// The scroll steps are set only when there is a client area, because a zero-height
			// page would make LargeChange meaningless.
			if ( cy > 0 )
			{
				int nItemHeight = ItemHeight;
				m_ScrollManager.VScrollBar.LargeChange = cy;
				m_ScrollManager.VScrollBar.SmallChange = nItemHeight;
				// With fixed-height rows, scroll positions snap to whole items, so 13-pixel rows
				// scroll in multiples of 13. Variable-height rows snap per pixel.
				m_ScrollManager.VSnap = (m_DrawMode == DrawMode.OwnerDrawVariable)
					? 1 : nItemHeight;
			}
			Refresh();
		}

		public SelectionMode SelectionMode
		{
			get
			{
				return m_SelectionMode;
			}
			set
			{
				m_SelectionMode = value;
				switch ( m_SelectionMode )
				{
				case SelectionMode.One:
					// SelectedIndex is the lowest selected position, so switching to One keeps
					// that item and clears everything after it. For example, with 2, 5 and 7
					// selected, items 3 to the end are cleared, leaving only 2. The multi-select
					// modes keep the selection unchanged.
					int nIndex = SelectedIndex;
					if ( nIndex >= 0 )
					{
						SelectRange( nIndex + 1, m_ItemInfos.Count - 1, false );
					}
					break;
				
				case SelectionMode.None:
					// With no items, SelectRange(0, -1) does nothing and raises no event.
					SelectRange( 0, m_ItemInfos.Count - 1, false );
					break;
				}
			}
		}

		public int TopIndex
		{
			get
			{
				// Returns the item under the client origin, or -1 when no item is there.
				return IndexFromPoint( 0, 0 );
			}
			set
			{
				if ( value >= 0 && value < Items.Count )
				{
					Rectangle rcItem = GetItemRectangle( value );
					Point ptPos = m_ScrollManager.ScrollPosition;
					// GetItemRectangle already includes the current scroll offset, so subtracting
					// the item's left and top moves that item to the origin. Out-of-range values
					// are ignored.
					ptPos.Offset( -rcItem.Left, -rcItem.Top );
					m_ScrollManager.ScrollPosition = ptPos;
				}
			}
		}

		public bool ScrollAlwaysVisible
		{
			get
			{
				return m_ScrollManager.VScrollBarMode == ScrollBarMode.Always;
			}
			set
			{
				m_ScrollManager.VScrollBarMode = (value) ? ScrollBarMode.Always : ScrollBarMode.Automatic;
			}
		}

		[DefaultValue( BorderStyle.None )]
		public BorderStyle BorderStyle
		{
			get
			{
				return m_BorderStyle;
			}
			set
			{
				if ( value == BorderStyle.Fixed3D )
				{
					throw new NotSupportedException(
						"GalrozaListBox does not support BorderStyle.Fixed3D" );
				}
				m_BorderStyle = value;
				// A single border is drawn as a one-pixel margin on each side. The renderer may be
				// shared with other list boxes, so these margins are kept here and lent to it only
				// while it lays out or draws this one. They also feed SetBoundsCore and the scroll
				// display margin.
				m_BorderMargins = ( m_BorderStyle == BorderStyle.None ) ?
					new Margins( 0, 0, 0, 0 ) : new Margins( 1, 1, 1, 1 );
				ResetRenderer();
			}
		}

		[DefaultValue( DrawMode.OwnerDrawFixed )]
		public DrawMode DrawMode
		{
			get
			{
				return m_DrawMode;
			}
			set
			{
				m_DrawMode = value;
				ResetRenderer();
			}
		}

		[DefaultValue( 13 )]
		public virtual int ItemHeight
		{
			get
			{
				return m_ItemHeight;
			}
			set
			{
				m_ItemHeight = value;
				ResetRenderer();
			}
		}

		[DefaultValue( true )]
		public bool IntegralHeight
		{
			get
			{
				return m_bIntegralHeight;
			}
			set
			{
				m_bIntegralHeight = value;
				ResetRenderer();
			}
		}

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false ) ]
		public int PreferredHeight
		{
			get
			{
				// Assumes every row is as tall as item 0, which holds for fixed-height drawing.
				// For example, 10 rows of 13 pixels give 130. ItemsChanged uses this as the scroll
				// area height.
				return GetItemHeight( 0 ) * Items.Count;
			}
		}

		[
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content ),
		Localizable( true ),
		Editor( "System.Windows.Forms.Design.ListControlStringCollectionEditor",
			typeof( UITypeEditor ) )
		]
		public ObjectCollection Items
		{
			get
			{
				return m_ListItems;
			}
		}

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false ) ]
		public SelectedObjectCollection SelectedItems
		{
			get
			{
				return m_SelectedItems;
			}
		}

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false ) ]
		public SelectedIndexCollection SelectedIndices
		{
			get
			{
				return m_SelectedIndices;
			}
		}

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false ) ]
		public override int SelectedIndex
		{
			get
			{
				// The first selected flag found is returned, so in multi-select modes this is the
				// lowest selected position.
				for ( int i = 0, n = m_ListItems.Count; i < n; i++ )
				{
					if ( m_ListItems.GetSelected( i ) )
					{
						return i;
					}
				}
				return -1;
			}
			set
			{
				// A non-negative value goes through SetSelected, which in One mode deselects the
				// previous item but in multi-select modes only adds to the selection. A negative
				// value clears every selection.
				if ( value >= 0 )
				{
					SetSelected( value, true );
				}
				else
				{
					SelectRange( 0, m_ItemInfos.Count - 1, false );
				}
			}
		}

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false ) ]
		public virtual object SelectedItem
		{
			get
			{
				int nIndex = SelectedIndex;
				if ( nIndex < 0 )
				{
					return null;
				}
				return Items[ nIndex ];
			}
		}

		[ DefaultValue( false ) ]
		public bool MultiColumn // GalrozaListBox does not support multicolumn
		{
			get { return false; }
			set { }
		}

		public bool Sorted // GalrozaListBox does not support sorting
		{
			get { return false; }
			set { }
		}

		///////////////////////////////////////////////////////////////////////

		public event EventHandler SelectedIndexChanged;

		public void BeginUpdate()
		{
			// WM_SETREDRAW with wParam 0 suspends redrawing until EndUpdate sends 1, so the two
			// calls must be paired. Reading Handle creates the window handle if it does not exist
			// yet.
			Messages.SendMessage( Handle, (int) Msgs.WM_SETREDRAW,
				IntPtr.Zero, IntPtr.Zero );
		}

		public void EndUpdate()
		{
			Messages.SendMessage( Handle, (int) Msgs.WM_SETREDRAW,
				(IntPtr) 1, IntPtr.Zero );
			// Painting was suppressed meanwhile, so an explicit Refresh shows everything changed
			// since BeginUpdate.
			Refresh();
		}
			
		public string GetItemText( int nIndex )
		{
			object obj = Items[ nIndex ];

			// If we have a property binding...

			string sProperty = DisplayMember;
			if ( sProperty != null )
			{
				// ...see if it provides text item

				object objProperty = Misc.Util.Properties.GetProperty(
					obj, sProperty );
				if ( objProperty != null )
				{
					return objProperty.ToString();
				}
			}
			
			// Used when there is no DisplayMember property value, or when that value is null.
			return obj.ToString();
		}

		public int FindString( string s )
		{
			return FindString( s, -1 );
		}
		
		/// <summary>
		/// Case-insensitive prefix search starting just after nIndexBeforeStart, with no
		/// wrap-around. For example, with "Apple", "apricot" and "Banana", FindString("AP", 0)
		/// begins at 1 and returns 1. It returns -1 when nothing matches.
		/// </summary>
		public int FindString( string s, int nIndexBeforeStart  )
		{
			s = s.ToLower();
			for (  int i = nIndexBeforeStart + 1, n = Items.Count; i < n; i++ )
			{
				if ( GetItemText( i ).ToLower().StartsWith( s ) )
				{
					return i;
				}
			}
			return -1;
		}
		
		public int FindStringExact( string s )
		{
			return FindStringExact( s, -1 );
		}
		
		/// <summary>
		/// Same scan as FindString, but the whole lower-cased item text must equal the lower-cased
		/// s.
		/// </summary>
		public int FindStringExact( string s, int nIndexBeforeStart )
		{
			s = s.ToLower();
			for (  int i = nIndexBeforeStart + 1, n = Items.Count; i < n; i++ )
			{
				if ( GetItemText( i ).ToLower() == s )
				{
					return i;
				}
			}
			return -1;
		}

		public virtual int GetItemHeight( int i )
		{
			// Heights come from the renderer's rectangle for the item, so they follow the current
			// DrawMode and margins.
			return GetItemRectangle( i ).Height;
		}

		public void SetSelected( int nIndex, bool bValue )
		{
			if ( nIndex < 0 || nIndex >= Items.Count )
			{
				throw new ArgumentOutOfRangeException(
					"nIndex", nIndex,
					"Specified argument was out of the range of valid values." );
			}

			// Deselecting is still allowed in None mode, which is how the SelectionMode setter
			// clears items.
			if ( bValue && m_SelectionMode == SelectionMode.None )
			{
				throw new InvalidOperationException( "ListBoxInvalidSelectionMode" );
			}

			// Nothing is raised or repainted when the flag already has the requested value.
			if ( m_ListItems.GetSelected( nIndex ) != bValue )
			{
				// If this is a single-selection list box, ensure that only the one
				// item is selected at any time.

				if ( bValue && m_SelectionMode == SelectionMode.One )
				{
					int nCurSel = SelectedIndex;
					if ( nCurSel >= 0 )
					{
						m_ListItems.SetSelected( nCurSel, false );
					}
				}

				// Update this item

				m_ListItems.SetSelected( nIndex, bValue );

				// Event notifications


				OnSelectedIndexChanged( EventArgs.Empty );
				// Exactly one SelectedIndexChanged is raised per change, even when One mode also
				// cleared the previous item.
				Invalidate();
			}

			// Update highlight

			if ( bValue )
			{
				// This runs even when nothing changed. In multi-select modes it points to the
				// lowest selected item, which need not be nIndex.
				m_nHighlightedIndex = SelectedIndex;
			}
		}

		public bool GetSelected( int nItem )
		{
			return m_ListItems.GetSelected( nItem );
		}

		public Rectangle GetItemRectangle( int nItem )
		{
			IListBoxRenderer renderer = Renderer;
			// The renderer may be shared by other list boxes, so this control's border margins are
			// set on it only for this call and the previous margins restored afterwards.
			Margins mShared = renderer.Margins;
			if ( m_BorderMargins != null )
			{
				renderer.Margins = m_BorderMargins;
			}
			Rectangle rcItem = renderer.GetItemRectangle(
				DisplayRectangle, Items, nItem );
			if ( m_BorderMargins != null )
			{
				renderer.Margins = mShared;
			}

			// The renderer lays items out as if unscrolled, and the scroll position shifts them to
			// where they currently appear.
			rcItem.Offset( m_ScrollManager.ScrollPosition );
			
			if ( m_ScrollManager.HasVScrollBar )
			{
				// Rows are narrowed by the scroll bar's width so they are not drawn underneath it.
				rcItem.Width -= m_ScrollManager.VScrollBar.Width;
			}

			return rcItem;
		}

		public virtual int IndexFromPoint( Point pt )
		{
			if ( Items.Count == 0 )
			{
				return -1;
			}

			Rectangle rcDisplay = m_ScrollManager.DisplayRectangle;
			if ( !rcDisplay.Contains( pt ) )
			{
				return -1;
			}
			
			// Item 0's top starts at the scroll position, and item heights are then added one by
			// one. Example with 13-pixel rows, scroll Y of -26, display top 0 and pt.Y 5: rows 0
			// and 1 end at or above the display top and are skipped, and row 2 spans 0 to 13 and
			// contains 5, so 2 is returned.
			int y1 = m_ScrollManager.ScrollPosition.Y;
			int dy = pt.Y;
			int l = rcDisplay.Top;

			int i, n, cy;
			for ( i = 0, n = Items.Count; i < n; y1 += cy, i++ )
			{
				cy = GetItemHeight( i );
				if ( y1 + cy > l )
				{
					if ( dy >= y1 && dy < y1 + cy )
					{
						return i;
					}
				}
			}
			return -1;
		}

		public virtual int IndexFromPoint( int x, int y )
		{
			return IndexFromPoint( new Point( x, y ) );
		}

		///////////////////////////////////////////////////////////////////////
		
		protected override void OnPaint( PaintEventArgs e )
		{
			IListBoxRenderer renderer = Renderer;

			Margins mShared = renderer.Margins;
			if ( m_BorderMargins != null )
			{
				renderer.Margins = m_BorderMargins;
			}
			// The background is drawn with this control's border margins, and the shared margins
			// are restored afterwards, as in GetItemRectangle.
			renderer.Draw( e, ClientRectangle, State, Opacity );
			if ( m_BorderMargins != null )
			{
				renderer.Margins = mShared;
			}
			
			Rectangle vp = m_ScrollManager.DisplayRectangle;
			int t = vp.Top;
			int b = vp.Bottom;
			int x = vp.Left;
			int y = t + m_ScrollManager.ScrollPosition.Y;
			int w = vp.Width;
			int h = m_ItemHeight;
			Rectangle rcItem = new Rectangle( x, y, w, h );

			// Draw list-box items
			int i = 0;

			for ( int n = Items.Count; i < n; ++i )
			{
				rcItem = GetItemRectangle( i );
				h = rcItem.Height;
				x = rcItem.Left;
				w = rcItem.Width;

				// Rows whose bottom is still above the display top are skipped but their height is
				// still added, so y stays in step with the rows' positions.
				if ( y + h > t )
				{
					DrawItemEventArgs deia = new DrawItemEventArgs(
						e.Graphics,
						Font,
						rcItem,
						i,
						GetDrawItemState( rcItem, i ) );

					renderer.DrawItem( deia, rcItem, State, Opacity,
						GetItemText( deia.Index ) );
				}
				y += h;
				// Painting stops at the first row that reaches the display bottom. Rows below it
				// are never drawn.
				if ( y >= b )
				{
					break;
				}
			}

			// Draw empty space at end of list

			while ( y < b )
			{
				rcItem.Y = y;
				renderer.DrawItem( new DrawItemEventArgs(
					e.Graphics, Font, rcItem, i++, 0 ),
					rcItem, State, Opacity, null );
				y += h;
			}
		}

		protected override void OnSelectedIndexChanged( EventArgs e )
		{
			base.OnSelectedIndexChanged( e );

			if ( SelectedIndexChanged != null )
			{
				SelectedIndexChanged( this, e );
			}

			if ( DataManager != null )
			{
				// Moves the binding's current position to the selection, so controls bound to the
				// same source follow this list.
				DataManager.Position = SelectedIndex;
			}
		}

		protected override void OnClick( EventArgs e )
		{
			if ( m_SelectionMode != SelectionMode.None )
			{
				// EventArgs carries no coordinates, so the cursor's screen position is converted
				// to client coordinates.
				int i = IndexFromPoint( PointToClient( Cursor.Position ) );
				if ( i >= 0 )
				{
					// Set value based on whether the clicked item is already
					// selected.

					bool bValue = (SelectionMode == SelectionMode.One)
						|| (!GetSelected( i )) ;

					SetSelected( i, bValue );
				}
			}

			base.OnClick( e );
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// Taking focus lets KeyDown, and so HandleKeyDown, receive the navigation keys.
			Focus();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			int i = IndexFromPoint( new Point( e.X, e.Y ) );
			// Repaints only when the pointer moves onto a different item. Moving off all items
			// leaves the last highlight in place.
			if ( i >= 0 && i != m_nHighlightedIndex )
			{
				m_nHighlightedIndex = i;
				Invalidate();
			}
		}

		internal void HandleKeyDown( object sender, KeyEventArgs e )
		{
			if ( Items.Count == 0 )
			{
				return;
			}
			// Only single-selection mode handles keys. In multi-select modes the keys are ignored.
			// KeyData includes modifiers, so for example Shift+Down matches no case.
			switch ( SelectionMode )
			{
			case SelectionMode.One:
				switch ( e.KeyData )
				{
				case Keys.Right:
				case Keys.Down:
				{
					// With no selection the source is -1, so Down selects item 0, while Up
					// computes -2 and does nothing.
					int i = GetSourceIndex() + 1;
					if ( i < m_ItemInfos.Count )
					{
						SetSelected( i, true );
						EnsureVisible( i );
					}
					break;
				}

				case Keys.Left:
				case Keys.Up:
				{
					int i = GetSourceIndex() - 1;
					if ( i >= 0 )
					{
						SetSelected( i, true );
						EnsureVisible( i );
					}
					break;
				}

				case Keys.PageDown:
				{
					// Moves one page down and clamps to the list. Example: source 3, 5 visible
					// rows, 6 items gives min(5, 8), so 5 is selected.
					int i = Math.Max( 0,
						Math.Min( Items.Count - 1, GetSourceIndex() + GetVisibleItemCount() ) );
						
					SetSelected( i, true );
					EnsureVisible( i );
					break;
				}

				case Keys.PageUp:
				{
					int i = Math.Max( 0, GetSourceIndex() - GetVisibleItemCount() );
					SetSelected( i, true );
					EnsureVisible( i );
					break;
				}

				case Keys.End:
					if ( Items.Count > 0 )
					{
						SelectedIndex = Items.Count - 1;
					}
					m_ScrollManager.ScrollBottom();
					break;

				case Keys.Home:
					if ( Items.Count > 0 )
					{
						SelectedIndex = 0;
					}
					m_ScrollManager.ScrollTop();
					break;
				}
				break;
			}
		}

		/// <summary>
		/// Starting point for relative keyboard moves. Subclasses can override it to navigate from
		/// another index.
		/// </summary>
		protected virtual int GetSourceIndex()
		{
			return SelectedIndex;
		}

		protected override bool IsInputKey(Keys k)
		{
			// Marks the navigation keys as input keys so they reach KeyDown instead of moving
			// focus to another control.
			switch ( k )
			{
			case Keys.Up:
			case Keys.Down:
			case Keys.Left:
			case Keys.Right:
			case Keys.Home:
			case Keys.End:
			case Keys.PageDown:
			case Keys.PageUp:
				return true;
			}
			return base.IsInputKey (k);
		}
		
		protected virtual void EnsureVisible( int i )
		{
			Rectangle rcDisplay = m_ScrollManager.DisplayRectangle;
			Rectangle rcItem = GetItemRectangle( i );
			// An item below the view is scrolled so that its bottom meets the display bottom, with
			// a horizontal shift that lines up its right edge. An item above the view is scrolled
			// so that its top reaches the origin, as TopIndex does. An item already inside the
			// view causes no scroll.
			if ( rcItem.Bottom > rcDisplay.Bottom )
			{
				Point ptPos = m_ScrollManager.ScrollPosition;
				ptPos.Offset( rcDisplay.Right - rcItem.Right,
					rcDisplay.Bottom - rcItem.Bottom );
				m_ScrollManager.ScrollPosition = ptPos;
			}
			else if ( rcItem.Top < rcDisplay.Top )
			{
				Point ptPos = m_ScrollManager.ScrollPosition;
				ptPos.Offset( -rcItem.Left, -rcItem.Top );
				m_ScrollManager.ScrollPosition = ptPos;
			}
		}

		protected override void RefreshItem( int nIndex )
		{}

		protected override void SetItemCore( int nIndex, object value )
		{
			// Goes through the ObjectCollection indexer, which wraps the value in a new ItemInfo,
			// so the item at nIndex ends up unselected.
			m_ListItems[ nIndex ] = value;
			Invalidate();
		}

		protected override void SetBoundsCore(
			int x, int y, int width, int height, BoundsSpecified specified)
		{
			if ( m_bIntegralHeight && m_DrawMode != DrawMode.OwnerDrawVariable )
			{
				// Trims the height to a whole number of rows, then adds the margins back. Example:
				// 100 pixels with 13-pixel rows loses 9, giving 91, and a single border adds 1+1,
				// giving 93. Variable-height rows are never trimmed.
				height -= height % ItemHeight;
				Margins m = Margins;
				height += m.Top + m.Bottom;
			}
			base.SetBoundsCore(x, y, width, height, specified);
		}

		protected override void SetItemsCore( IList value )
		{
			// Whether a selection existed is read first, because replacing the items drops every
			// selected flag.
			bool bIndicesChanged = SelectedIndex >= 0;
			m_ListItems.ClearInternal();
			if ( value != null )
			{
				m_ListItems.AddRangeInternal( value );
			}
			if ( bIndicesChanged )
			{
				OnSelectedIndexChanged( EventArgs.Empty );
				Invalidate();
			}
		}

		protected override void OnFontChanged( EventArgs e )
		{
			base.OnFontChanged( e );
			// Row height follows the font. Through the ItemHeight setter this also refreshes the
			// renderer and the scroll steps.
			ItemHeight = Font.Height;
		}

		protected virtual int GetVisibleItemCount()
		{
			// Integer division, so a partly visible row is not counted. For example, 100 / 13
			// gives 7.
			return m_ScrollManager.DisplayRectangle.Height / GetItemHeight( 0 );
		}

		protected override void OnDataSourceChanged( EventArgs e )
		{
			// Items are rebuilt before the base method raises DataSourceChanged, so handlers
			// already see the new contents.
			RefreshItems();
			base.OnDataSourceChanged (e);
		}

		protected override void OnDisplayMemberChanged( EventArgs e )
		{
			base.OnDisplayMemberChanged( e );
			if ( DataManager != null && IsHandleCreated )
			{
				// The rebuild runs only when bound and the handle exists. Afterwards the selection
				// is restored from the binding's current position.
				RefreshItems();
				if ( SelectionMode != SelectionMode.None )
				{
					SelectedIndex = DataManager.Position;
				}
			}
		}

		protected override void OnSelectedValueChanged( EventArgs e )
		{
			base.OnSelectedValueChanged (e);
		}

		///////////////////////////////////////////////////////////////////////

		protected virtual void InitializeDefaultRenderer()
		{
			// One default renderer per RendererType is registered in the global theme and reused
			// by every instance. That sharing is why the border margins are only lent to it.
			const string sKey = "Default";
			ITheme theme = Theme.GlobalInstance;

			m_Renderer = (IListBoxRenderer) theme.GetObject( RendererType, sKey );
			if ( m_Renderer == null )
			{
				m_Renderer = OnCreateDefaultRenderer();
				theme.SetObject( RendererType, sKey, m_Renderer );
			}
		}

		protected virtual IListBoxRenderer OnCreateDefaultRenderer()
		{
			// Frame-style background and item colours taken from system colours, with the
			// Highlight colours for the Down state. Subclasses can override this to supply another
			// default.
			ListBoxRenderer renderer = new ListBoxRenderer();

			renderer.Background.Style = AreaRendererStyle.Frame;
			renderer.Background.SetColor( ControlState.Normal, Color.FromKnownColor( KnownColor.WindowFrame ) );
			renderer.Background.SetAlternateColor( ControlState.Normal, Color.FromKnownColor( KnownColor.Window ) );
			
			renderer.ItemBackground.Style = AreaRendererStyle.SolidColor;
			renderer.ItemBackground.SetColor( ControlState.Normal, Color.FromArgb( 240, 240, 240 ) );
			renderer.ItemBackground.SetColor( ControlState.Down, Color.FromKnownColor( KnownColor.Highlight ) );
			
			renderer.TextRenderer.SetTextColor( ControlState.Normal, Color.FromKnownColor( KnownColor.WindowText ) );
			renderer.TextRenderer.SetTextColor( ControlState.Down, Color.FromKnownColor( KnownColor.HighlightText ) );
			
			return renderer;
		}

		protected IListBoxRenderer Renderer
		{
			get
			{
				// Created lazily on first use, so painting or layout before any theme setter still
				// gets a renderer.
				if ( m_Renderer == null )
				{
					InitializeDefaultRenderer();
				}

				return m_Renderer;
			}
		}

		protected ControlState State
		{
			get
			{
				// Only two states are produced: Disabled when the control is disabled, otherwise
				// Normal.
				if ( !Enabled )
				{
					return ControlState.Disabled;
				}
				
				return ControlState.Normal;
			}
		}

		///////////////////////////////////////////////////////////////////////

		private void OnThemeChanged( object sender, ThemeChangedEventArgs e )
		{
			// A null type means the change applies to every type. Changes for other renderer types
			// are ignored.
			if ( e.Type != null && e.Type != RendererType )
			{
				return;
			}

			ResetRenderer();
		}

		private DrawItemState GetDrawItemState( Rectangle rc, int i )
		{
			// Combines the Selected and HotLight flags. A selected item under the highlight gets
			// both.
			DrawItemState state = 0;
			if ( GetSelected( i ) )
			{
				state |= DrawItemState.Selected;
			}
			if ( i == m_nHighlightedIndex )
			{
				state |= DrawItemState.HotLight;
			}

			return state;
		}
		
		private void SelectedIndicesChanged( object sender, ListChangedEventArgs e )
		{
			OnSelectedIndexChanged( EventArgs.Empty );
			Invalidate();
		}

		private void ItemsChanged( object sender, ListChangedEventArgs e )
		{
			// Keeps the current width and sets the height to PreferredHeight, so the vertical
			// scroll range follows the item count.
			m_ScrollManager.ScrollAreaSize = new Size(
				m_ScrollManager.ScrollAreaSize.Width, PreferredHeight );
			Invalidate();
		}

		/// <summary>
		/// Sets flags over the inclusive range iFirst..iLast and counts how many actually changed.
		/// It raises one SelectedIndexChanged only if that count is non-zero. Example: range 0..3
		/// with items 1 and 2 selected, set to false, returns 2.
		/// </summary>
		private int SelectRange( int iFirst, int iLast, bool bVal )
		{
			int n = 0;
			while ( iFirst <= iLast )
			{
				if ( m_ListItems.GetSelected( iFirst ) != bVal )
				{
					m_ListItems.SetSelected( iFirst, bVal );
					++n;
				}
				++iFirst;
			}
			if ( n > 0 )
			{
				OnSelectedIndexChanged( EventArgs.Empty );
				Invalidate();
			}
			return n;
		}

		private void OnScrollPositionChanged( object sender, ScrollPositionChangedEventArgs e )
		{
			// Refresh rather than Invalidate, so the newly scrolled rows are painted immediately.
			Refresh();
		}

		private void RefreshItems()
		{
			Items.ClearInternal();

			// Only an IList source is copied. Any other DataSource leaves the list empty.
			if ( DataSource is IList )
			{
				IList list = (IList) DataSource;
				for( int i = 0, n = list.Count; i < n; i++ )
				{
					Items.AddInternal( list[ i ] );
				}
			}
		}

		private void CheckNoDataSource()
		{
			// Every public mutator of ObjectCollection calls this, so while a DataSource is bound,
			// items can only change through the data-source path.
			if ( DataSource != null )
			{
				throw new ArgumentException(
					"Write access to items denied: DataSource locks items" );
			}
		}

		///////////////////////////////////////////////////////////////////////
		
		internal Margins Margins
		{
			get
			{
				// Uses the border margins once BorderStyle has been assigned, otherwise the
				// renderer's own margins. SetBoundsCore and the scroll display margin both read
				// this.
				return ( m_BorderMargins != null ) ? m_BorderMargins : Renderer.Margins;
			}
		}

		///////////////////////////////////////////////////////////////////////
	}
}
