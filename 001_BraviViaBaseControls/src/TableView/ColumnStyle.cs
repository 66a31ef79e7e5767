/*
 * A designer-visible component holding the settings for one table column. These cover which
 * property to show, the header text, width and minimum width, cell alignment, format string,
 * initial visibility, and whether the user may edit, resize, move or hide the column. Each
 * property is a plain field with no checks and no change events. The DefaultValue attributes match
 * the field initializers, so the designer writes out only values that differ. The two constructors
 * differ only in whether the style registers with a container. Both create an empty components
 * container, which Dispose releases.
 */
using System.Drawing;
using System.ComponentModel;


namespace BraviVia.BaseControls.TableView
{
	[System.ComponentModel.ToolboxItem(false)]
	[System.ComponentModel.DesignTimeVisible(false)]
	public class ColumnStyle : System.ComponentModel.Component
	{
		/// <summary>
		/// Created by InitializeComponent and disposed in Dispose.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool m_AllowEdit = true;
		private string m_MappingName;
		private string m_DisplayName;
		/// <summary>
		/// Nothing here keeps Width at or above MinWidth; each is stored as given.
		/// </summary>
		private int m_Width = 100;
		private int m_MinWidth = 50;
		private ContentAlignment m_CellAlignment = ContentAlignment.MiddleLeft;
		private object m_Tag;
		private bool m_Visible = true;
		private string m_Format;
		private bool m_IsResizeable = true;
		private bool m_IsHideable = true;
		private bool m_IsMoveable = true;
		private AutoSizeMode m_AutoSizeMode = AutoSizeMode.Off;
		/// <summary>
		/// Default true, matching its DefaultValue attribute, so by default the header text follows
		/// the list's property description.
		/// </summary>
		private bool m_UseListDisplayName = true;
		/// <summary>
		///	Constructor for DesignMode
		/// </summary>
		public ColumnStyle()
		{
			InitializeComponent();
		}
		
		#region Properties
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Description("Determines if the data could be edited.")]
		[System.ComponentModel.Category("Behavior")]
		public bool AllowEdit							{ get{ return m_AllowEdit; } set{ m_AllowEdit = value; } }

		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("Determines if the column can be resized with the mouse.")]
		public bool IsResizeable						{ get{ return m_IsResizeable; } set{ m_IsResizeable = value; } }
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Description("Determines if the column can be moved with the mouse.")]
		public bool IsMoveable							{ get{ return m_IsMoveable; } set{ m_IsMoveable = value; } }
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Description("Determines if the column can be hidden.")]
		public bool IsHideable							{ get{ return m_IsHideable; } set{ m_IsHideable = value; } }
		/// <summary>
		/// AutoSizeMode here is a type in this namespace; the file does not import the Windows
		/// Forms namespace.
		/// </summary>
		[System.ComponentModel.DefaultValue(AutoSizeMode.Off)]
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("Determines if the column automatically size to fit if datasource changes ( Do not use with big lists !).")]
		public AutoSizeMode AutoSizeMode				{ get{ return m_AutoSizeMode; } set{ m_AutoSizeMode = value; } }
		
		[System.ComponentModel.Category("Data")]		
		[System.ComponentModel.Description("The name of a property to show in this column.")]
		public string MappingName						{ get{ return m_MappingName; } set{ m_MappingName = value; } }

		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.Category("Display")]		
		[System.ComponentModel.Description("The text displayed in the header.")]
		public string DisplayName						{ get{ return m_DisplayName; } set{ m_DisplayName = value; } }

		[System.ComponentModel.Category("Display")]		
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Description("If true the header text is set to the displayname of the ITypedList description.")]		
		public bool UseListDisplayName					{ get{ return m_UseListDisplayName; } set{ m_UseListDisplayName = value; } }
		
		[System.ComponentModel.DefaultValue(100)]
		[System.ComponentModel.Category("Display")]		
		[System.ComponentModel.Description("The width of the column.")]
		public int Width								{ get{ return m_Width; } set{ m_Width = value; } }

		[System.ComponentModel.Description("The minimum width of the column.")]
		[System.ComponentModel.DefaultValue(50)]
		[System.ComponentModel.Category("Display")]		
		public int MinWidth								{ get{ return m_MinWidth; } set{ m_MinWidth = value; } }
		
		[System.ComponentModel.Category("Display")]		
		[System.ComponentModel.DefaultValue(ContentAlignment.MiddleLeft)]
		[System.ComponentModel.Description("The alignment within datacells.")]
		public ContentAlignment CellAlignment			{ get{ return m_CellAlignment; } set{ m_CellAlignment = value; } }
		
		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.Category("Display")]		
		[System.ComponentModel.Description("The display format ( Date, Time, Numeric, ... format strings.")]
		public string Format							{ get{ return m_Format; } set{ m_Format = value; } }

		/// <summary>
		/// Only the starting visibility; the setter stores the value and raises nothing.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Category("Display")]
		[System.ComponentModel.Description("Determines if column is initially visible.")]		
		public bool Visible								{ get{ return m_Visible; } set{ m_Visible = value; } }

		/// <summary>
		/// Hidden from the property grid and left out of designer serialization, so it holds only
		/// values assigned at run time.
		/// </summary>
		[System.ComponentModel.BrowsableAttribute(false)]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag								{ get{ return m_Tag; } set{ m_Tag = value; } }
		#endregion
		
		#region Disposable Pattern
		/// <summary>
		/// Constructor for Runtime
		/// </summary>
		/// <param name="container"></param>
		public ColumnStyle(System.ComponentModel.IContainer container)
		{
			container.Add( this );
			InitializeComponent();
		}
			
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
