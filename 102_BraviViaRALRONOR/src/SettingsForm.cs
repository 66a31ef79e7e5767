/*
 * Settings window loaded from an XML resource. Children named "Ok", "Cancel", "Apply", "Reset",
 * "Back", "Next" and "Finish" become its buttons, and the "SettingsControl" child supplies the
 * settings manager. Each Selected event from that manager refreshes which buttons are enabled or
 * visible, so with a Next button the form works as a wizard. Apply, Reset and save act through the
 * manager only when it also implements ISettings.
 */
using System;
using System.Windows.Forms;
using BraviVia.Misc.Windows.Forms;
using BraviVia.Spezi.XmlResource;

namespace BraviVia.RALRONOR
{
	public class SettingsForm : XmlForms.Controls.Form
	{
		#region private fields
		Control				m_btnOk;
		Control				m_btnApply;
		Control				m_btnCancel;
		Control				m_btnReset;
		Control				m_btnBack;
		Control				m_btnNext;
		Control				m_btnFinish;
		SettingsControl		m_SettingsControl;
		CaptionControl		m_CaptionControl;
		#endregion

		#region construction / deconstruction
		public SettingsForm()
		{
			// The caption child carries the fixed name from CaptionId, and setting its Text also
			// sets the window title.
			m_CaptionControl = new CaptionControl(this);
			this.Controls.Add(m_CaptionControl);
		}
		#endregion
		#region public properties
		public SettingsControl SettingsControl
		{
			get { return m_SettingsControl; }
		}
		#endregion
		#region public methods

		static public string CaptionId
		{
			get { return ("PSST.Title"); }
		}

		static public SettingsForm CreateInstance()
		{
			return CreateInstance("Settings");
		}

		static public SettingsForm CreateInstance(string strResourceName)
		{
			string resource = Global.ResourceFileName;
			// The cast throws InvalidCastException when the named entry builds anything other than
			// a SettingsForm.
			return (SettingsForm) XmlResourceManager.GlobalInstance.CreateObject(
				resource, strResourceName);
		}
		#endregion
		#region overrides

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);
			switch(e.Control.Name)
			{
			case "Ok":
					{
						m_btnOk = e.Control;
						m_btnOk.Click += new System.EventHandler(m_btnOk_Click);
						break;
					}
				case "Cancel":
					{
						m_btnCancel = e.Control;
						m_btnCancel.Click += new System.EventHandler(m_btnCancel_Click);
						break;
					}
				case "Apply":
					{
						m_btnApply = e.Control;
						m_btnApply.Click += new System.EventHandler(m_btnApply_Click);
						break;
					}
				case "Reset":
					{
						m_btnReset = e.Control;
						m_btnReset.Click += new System.EventHandler(m_btnReset_Click);
						break;
					}
				case "Back":
					{
						m_btnBack = e.Control;
						m_btnBack.Click += new System.EventHandler(m_btnBack_Click);
						break;
					}
				case "Next":
					{
						m_btnNext = e.Control;
						m_btnNext.Click += new System.EventHandler(m_btnNext_Click);
						break;
					}
				case "Finish":
					{
						m_btnFinish = e.Control;
						m_btnFinish.Click += new System.EventHandler(m_btnFinish_Click);
						break;
					}
				case "SettingsControl":
				{
					// The cast throws if the child named "SettingsControl" is of another type. The
					// form's MouseHandler is passed down so that shown pages get registered with
					// it.
					m_SettingsControl = (SettingsControl) e.Control;
					m_SettingsControl.MouseHandler = this.MouseHandler;
					break;
				}
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			// The "SettingsControl" child must exist by the time the handle is created, because it
			// is used here without a check.
			this.m_SettingsControl.SettingsManager.Selected += new SettingsEventHandler(OnSelected);
		}
		#endregion

		#region event handler
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			// Clicks are ignored while the button is disabled or hidden, so the state set by
			// UpdateButtonStates also gates the action.
			if(m_btnOk == null || !m_btnOk.Enabled || !m_btnOk.Visible)
				return;

			// Applies before closing; the window still closes if the settings have no apply step.
			this.Save();
			this.CloseApplication();
		}

		private void m_btnFinish_Click(object sender, System.EventArgs e)
		{
			if(m_btnFinish == null || !m_btnFinish.Enabled || !m_btnFinish.Visible)
				return;

			this.Save();
			this.CloseApplication();
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			if(m_btnCancel == null || !m_btnCancel.Enabled || !m_btnCancel.Visible)
				return;

			this.CloseApplication();
		}

		private void m_btnApply_Click(object sender, System.EventArgs e)
		{
			if(m_btnApply == null || !m_btnApply.Enabled || !m_btnApply.Visible)
				return;

			this.Save();
		}

		private void m_btnReset_Click(object sender, System.EventArgs e)
		{
			if(m_btnReset == null || !m_btnReset.Enabled || !m_btnReset.Visible)
				return;
			
			// Reset runs only when the manager itself implements ISettings and reports HasReset;
			// otherwise the click does nothing.
			ISettings settings = m_SettingsControl.SettingsManager as ISettings;
			if(settings != null)
			{
				if(settings.HasReset)
					settings.Reset();
			}
		}

		private void m_btnBack_Click(object sender, System.EventArgs e)
		{
			if(m_btnBack == null || !m_btnBack.Enabled || !m_btnBack.Visible)
				return;
			
			ISettingsManager manager = m_SettingsControl.SettingsManager;
			if(manager != null)
			{
				int index = manager.SelectedIndex;
				// On the first page, at index 0, the click does nothing.
				if(index > 0)
					manager.SelectedIndex = index - 1;
			}
		}

		private void m_btnNext_Click(object sender, System.EventArgs e)
		{
			if(m_btnNext == null || !m_btnNext.Enabled || !m_btnNext.Visible)
				return;
			
			ISettingsManager manager = m_SettingsControl.SettingsManager;
			if(manager != null)
			{
				int index = manager.SelectedIndex;
				// With a Count of 3 the last index is 2, so Next from index 2 does nothing.
				if(index < manager.Count - 1)
					manager.SelectedIndex = index + 1;
			}
		}

		private void OnSelected(object sender, object SelectedObject)
		{
			UpdateButtonStates();
		}
		#endregion

		#region private methods
		private void Save()
		{
			// A manager that does not implement ISettings makes Save do nothing.
			ISettings settings = m_SettingsControl.SettingsManager as ISettings;
			
			if(settings != null)
			{
				if(settings.HasApply)
					settings.Apply();
			}
		}

		private void CloseApplication()
		{
			try
			{
				// If the top-level control is not a Form, the cast throws and the close is skipped
				// silently.
				System.Windows.Forms.Form form = (System.Windows.Forms.Form) this.TopLevelControl;
				form.Close();
			}
			catch
			{
			}
		}

		private void UpdateButtonStates()
		{
			bool hasApply = false;
			// These defaults apply when the manager is not ISettings: Cancel is enabled, and Apply
			// and Reset are disabled.
			bool hasCancel = true;
			bool hasReset = false;

			bool hasBack = false;
			bool hasNext = false;

			
			if(m_SettingsControl != null)
			{
				ISettingsManager manager = m_SettingsControl.SettingsManager;
				if(manager != null)
				{
					int index = manager.SelectedIndex;
					if(index > 0)
						hasBack = true;
					// For a Count of 3, index 0 turns Back off and Next on, and index 2 turns Back
					// on and Next off. An empty manager with index -1 turns both off.
					if(index < manager.Count - 1)
						hasNext = true;

					ISettings settings = manager as ISettings;
					if(settings != null)
					{
						hasApply = settings.HasApply;
						hasCancel = settings.HasCancel;
						hasReset = settings.HasReset;
					}
				}

				if(m_btnApply != null)
					m_btnApply.Enabled = hasApply;

				if(m_btnCancel != null)
					m_btnCancel.Enabled = hasCancel;

				if(m_btnReset != null)
					m_btnReset.Enabled = hasReset;

				if(m_btnBack != null)
					m_btnBack.Enabled = hasBack;

				// Ok and Finish are shown only while Next is hidden, which is on the last page,
				// and only if a Next button exists; without one, their visibility stays as loaded.
				if(m_btnNext != null)
				{
					m_btnNext.Visible = hasNext;
					if(m_btnOk != null)
						m_btnOk.Visible = !hasNext;

					if(m_btnFinish != null)
						m_btnFinish.Visible = !hasNext;
				}

			}
		}
		#endregion
		#region helper calss
		/// <summary>
		/// summary description for CaptionControl.
		/// </summary>
		internal class CaptionControl : Control
		{
			#region private properties
			/// <summary>
			/// The owning form, whose Text mirrors this control's Text.
			/// </summary>
			SettingsForm	m_Form;
			#endregion
			#region construction / deconstruction
			public CaptionControl(SettingsForm form)
			{
				m_Form = form;
				Name = SettingsForm.CaptionId;
				Visible = true;
			}
			#endregion
			#region overrides

			protected override void OnTextChanged(System.EventArgs e)
			{
				// Copies each text change to the owning form's title.
				m_Form.Text = this.Text;
			}
			#endregion
		}
		#endregion
	}
}
