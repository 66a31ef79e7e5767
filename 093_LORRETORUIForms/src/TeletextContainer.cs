/*
 * Panel that hosts one TeletextControl filling it and presents that control's input as its own.
 * Key-down, mouse-down and double-click events from the inner control are re-raised as the panel's
 * own events. Its text-mouse events are re-exposed through synchronized add and remove accessors.
 * SetCurrentContent hands a page bitmap to the control. The character metrics divide the control's
 * square page area into 40 columns and 26 rows.
 */
using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for TeletextContainer.
	/// </summary>
	public class TeletextContainer : GalrozaPanel
	{
		private System.ComponentModel.Container	components = null;
		/// <summary>
		/// Backing delegates for the public events, null while nothing is subscribed.
		/// </summary>
		private MouseMoveOnTextHandler			mouseMoveOnText;
		private MouseDownOnTextHandler			mouseDownOnText;
		protected TeletextControl				teletextControl;

		public TeletextContainer()
		{
			InitializeComponent();
			this.teletextControl.MouseMoveOnText += new MouseMoveOnTextHandler(OnMouseMoveOnText);
			this.teletextControl.MouseDownOnText += new MouseDownOnTextHandler(OnMouseDownOnText);
		}

		public event MouseMoveOnTextHandler MouseMoveOnText
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add	{ this.mouseMoveOnText += value; }
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove { this.mouseMoveOnText -= value; }
		}

		public event MouseDownOnTextHandler MouseDownOnText
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add	{ this.mouseDownOnText += value; }
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove { this.mouseDownOnText -= value; }
		}

		public void SetCurrentContent(Bitmap pageBitamp)
		{
			this.teletextControl.DisplayPage(pageBitamp);
		}

		public int TeletextCharHeight
		{
			// Row height from 26 rows with integer division: a 520-pixel page gives 20.
			get { return this.teletextControl.ControlBounds.Height / 26; }
		}

		public int TeletextCharWidth
		{
			// Column width from 40 columns: a 520-pixel page gives 13, and the remainder is
			// dropped.
			get { return this.teletextControl.ControlBounds.Width / 40; }
		}

		public int TeletextOffset
		{
			// Left edge of the square page area, which is non-zero when the control is wider than
			// tall.
			get { return this.teletextControl.ControlBounds.Left; }
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				this.teletextControl.MouseMoveOnText -= new MouseMoveOnTextHandler(OnMouseMoveOnText);
				this.teletextControl.MouseDownOnText -= new MouseDownOnTextHandler(OnMouseDownOnText);

				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.teletextControl = new LORRETOR.UI.Forms.TeletextControl();
			this.SuspendLayout();
			// 
			// teletextControl
			// 
			this.teletextControl.BackColor = Color.Transparent;
			this.teletextControl.DoubleBuffer = true;
			this.teletextControl.Location = new System.Drawing.Point(0, 0);
			this.teletextControl.Dock = DockStyle.Fill;
			this.teletextControl.Name = "teletextControl";
			this.teletextControl.Text = "teletextControl";
			this.teletextControl.TabIndex = 1;

			this.teletextControl.KeyDown += new KeyEventHandler(HandleKeyDown);
			this.teletextControl.MouseDown += new MouseEventHandler(ControlMouseDown);
			this.teletextControl.DoubleClick += new EventHandler(ControlDoubleClick);
			this.Controls.Add(this.teletextControl);

			// 
			// teletextContainer
			// 
			this.Name = "teletextContainer";
			this.Text = "teletextContainer";
			this.BackColor = Color.Black;			
			this.Size = new System.Drawing.Size(300, 456);
			this.Dock = DockStyle.Fill;
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The three relays below let subscribers to the panel see input aimed at the inner
		/// control.
		/// </summary>
		private void HandleKeyDown(object sender, KeyEventArgs e)
		{
			this.OnKeyDown(e);
		}

		private void ControlMouseDown(object sender, MouseEventArgs e)
		{
			this.OnMouseDown(e);
		}

		private void ControlDoubleClick(object sender, System.EventArgs e)
		{
			this.OnDoubleClick(e);
		}

		private bool OnMouseMoveOnText(MouseEventArgs e, Rectangle aCtrlBounds)
		{
			// Returning false with no subscriber makes TeletextControl show the default cursor.
			if (this.mouseMoveOnText == null)
			{
				return false;
			}

			return this.mouseMoveOnText(e, aCtrlBounds);
		}

		private void OnMouseDownOnText(MouseEventArgs e, Rectangle aCtrlBounds)
		{
			if (this.mouseDownOnText == null)
			{
				return;
			}

			this.mouseDownOnText(e, aCtrlBounds);
		}
	}
}
