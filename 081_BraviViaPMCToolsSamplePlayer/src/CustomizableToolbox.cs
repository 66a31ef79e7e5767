/*
 * Makes a topmost tool window that can be attached to one side of another control. It keeps itself
 * sized and placed against that control as the control moves, resizes or changes visibility. A
 * static registry holds the toolboxes currently shown, so ShowAll and HideAll can toggle them
 * together. SetVisibleCore and the Closed handler update the registry, except while those two
 * methods run. Every visibility change and every event from the attached control ends in
 * AdjustWindowAttachment, which reads the position and flags stored by AttachToWindow.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	public class CustomizableToolbox : CustomizableForm
	{
		#region Constructor
		public CustomizableToolbox()
		{
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			// A manual start position lets the Location computed from the attachment take effect.
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			ControlBox = false;
			Closed += new EventHandler(CustomizableToolbox_Closed);
		}
		#endregion

		protected override void SetVisibleCore(bool value)
		{
			// While ShowAll or HideAll runs, the registry is left unchanged. HideAll therefore
			// keeps hidden toolboxes listed, and a later ShowAll can show them again.
			if (!_allFormsMethod)
			{
				if (value)
				{
					if (!_allForms.Contains(this))
						_allForms.Add(this);
				}
				else
					_allForms.Remove(this);
			}
			base.SetVisibleCore (value);
			AdjustWindowAttachment();
		}

		#region Attachment
		public static void ShowAll()
		{
			_allFormsMethod = true;
			// Forms are shown from a copy of the registry rather than the registry itself.
			ArrayList clone = new ArrayList(_allForms);
			foreach (Control form in clone)
				form.Show();
			_allFormsMethod = false;
		}

		public static void HideAll()
		{
			_allFormsMethod = true;
			ArrayList clone = new ArrayList(_allForms);
			foreach (Control form in clone)
				form.Hide();
			_allFormsMethod = false;
		}

		private static ArrayList _allForms = new ArrayList();
		private static bool _allFormsMethod = false;

		// Attachment
		public Control AttachControl
		{
			get
			{
				return _attachControl;
			}
		}

		public void AttachToWindow(Control parentControl, DockPosition position)
		{
			AttachToWindow(parentControl, position, DockFlags.None);
		}

		public void AttachToWindow(Control parentControl, DockPosition position, DockFlags flags)
		{
			// Re-attaching to the same control is ignored, even if the position or flags differ.
			if (parentControl != _attachControl)
			{
				// If already was attached, then detach!
				if (_attachControl != null)
				{
					_attachControl.SizeChanged -= new EventHandler(parentControl_SizeChanged);
					_attachControl.Move -= new EventHandler(parentControl_Move);
					_attachControl.VisibleChanged -= new EventHandler(parentControl_VisibleChanged);
				}
				_attachPosition = position;
				_attachControl = parentControl;
				_attachFlags = flags;
				if (_attachControl != null)
				{
					// An attached toolbox loses its caption and cannot be resized by the user.
					// Passing null detaches it without restoring either.
					Text = "";
					FormBorderStyle = FormBorderStyle.FixedToolWindow;
					_attachControl.SizeChanged += new EventHandler(parentControl_SizeChanged);
					_attachControl.Move += new EventHandler(parentControl_Move);
					_attachControl.VisibleChanged += new EventHandler(parentControl_VisibleChanged);
				}
				AdjustWindowAttachment();
			}
		}

		private void parentControl_SizeChanged(object sender, System.EventArgs e)
		{
			AdjustWindowAttachment();
		}

		private void parentControl_Move(object sender, System.EventArgs e)
		{
			AdjustWindowAttachment();
		}

		private void parentControl_VisibleChanged(object sender, System.EventArgs e)
		{
			AdjustWindowAttachment();
		}

		private void AdjustWindowAttachment()
		{
			if (_attachControl == null) 
				return;
			try
			{
				if ((_attachFlags & DockFlags.LinkedVisibilty) == DockFlags.LinkedVisibilty)
					Visible = _attachControl.Visible;
				// Calculate size
				int width = base.Width;
				int height = base.Height;
				int sizeDelta = 0;
				if ((_attachFlags & DockFlags.MakeSmaller) == DockFlags.MakeSmaller)
					sizeDelta = 20;
				if ((_attachFlags & DockFlags.SameWidth) == DockFlags.SameWidth)
					width = _attachControl.Width - sizeDelta;
				if ((_attachFlags & DockFlags.SameHeight) == DockFlags.SameHeight)
					height = _attachControl.Height - sizeDelta;
				// Set size
				base.Size = new Size(width, height);
				// Set position
				bool dockInside = false;
				// Docking inside puts the toolbox within the control's bounds along the chosen
				// edge. Otherwise it sits just outside that edge.
				if (_attachControl is CustomizableForm)
					dockInside = (_attachControl as CustomizableForm).DockToInside;
				int left = Left, top = Right;
				Control attachControl = GetAttachControl();
				switch (_attachPosition)
				{
					case DockPosition.Top:
						// The toolbox is centred horizontally. A control at Left 100 that is 300
						// wide, with a toolbox 200 wide, gives left 150.
						left = attachControl.Left + (attachControl.Width - base.Width)/2;
						if (dockInside)
							top = attachControl.Top;
						else top = attachControl.Top - base.Height;
						break;
					case DockPosition.Bottom:
						left = attachControl.Left + (attachControl.Width - base.Width)/2;
						if (dockInside)
							top = attachControl.Bottom - base.Height;
						else top = attachControl.Bottom;
						break;
					case DockPosition.Left:
						if (dockInside)
							left = attachControl.Left;
						else left = attachControl.Left - base.Width;
						top = attachControl.Top + (attachControl.Height - base.Height)/2;
						break;
					case DockPosition.Right:
						if (dockInside)
							left = attachControl.Right - base.Width;
						else left = attachControl.Right;
						top = attachControl.Top + (attachControl.Height - base.Height)/2;
						break;
				}
				Location = new Point(left, top);
			}
			catch 
			{
			}
		}

		private Control GetAttachControl()
		{
			Control test = _attachControl;
			// Walks past hidden toolboxes along the attachment chain. A toolbox attached to a
			// hidden one is then placed against the first visible toolbox or non-toolbox control
			// beyond it.
			while (test is CustomizableToolbox && !test.Visible)
				test = (test as CustomizableToolbox).AttachControl;
			return test;
		}

		private DockPosition _attachPosition;
		private DockFlags _attachFlags;
		private Control _attachControl;

		#endregion

		#region Settings Persistance
		protected override void RestoreSettings()
		{
			// While attached, the position comes from the attachment, so base settings are neither
			// restored nor saved.
			if (_attachControl == null)
				base.RestoreSettings();
		}

		protected override void SaveSettings()
		{
			if (_attachControl == null)
				base.SaveSettings();
		}
		#endregion

		private void CustomizableToolbox_Closed(object sender, System.EventArgs e)
		{
			// A closed toolbox leaves the registry, unless it closes while ShowAll or HideAll
			// runs.
			if (!_allFormsMethod)
				_allForms.Remove(this);
		}
	}
}
