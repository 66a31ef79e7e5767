/*
 * Lets the user choose a recording format and quality for a recording destination, filling the
 * format list from the destination and the quality list from the chosen format. A caller sets
 * Destination, MediaType, the optional settings keys and IgnoreRAW, then calls Initialize, which
 * fills formats, then qualities, then writes both choices to the settings store. Later format
 * changes rebuild the quality list, save both values and raise FormatSelected, while a quality
 * change saves and raises QualitySelected.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.PMCSettingsManager;

namespace BraviVia.PMC.Settings.Capture
{
	/// <summary>
	/// Summary description for DestinationFormatControl.
	/// </summary>
	public class DestinationFormatControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label labelFormat;
		private System.Windows.Forms.ComboBox comboBoxFormat;
		private System.Windows.Forms.Label labelQuality;
		private System.Windows.Forms.ComboBox comboBoxQuality;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Source of the supported formats; with null both lists stay empty and both combo boxes
		/// are disabled.
		/// </summary>
		private IRecordingDeviceDestination _destination = null;
		private MediaItemType _mediaType = MediaItemType.Unknown;

		/// <summary>
		/// Settings key for the chosen format name; when null the format is neither read from nor
		/// written to the settings store.
		/// </summary>
		private string _formatSettingsID = null;
		/// <summary>
		/// Settings key for the chosen quality; the quality is also saved under this key plus a dot
		/// and the format name, so each format keeps its own quality.
		/// </summary>
		private string _qualitySettingsID = null;
		/// <summary>
		/// When true, a format named exactly RAW is left out of the list.
		/// </summary>
		private bool _ignoreRAW = false;

		public event EventHandler FormatSelected;
		public event EventHandler QualitySelected;

		private class RecordingFormatListItem 
		{	
			public RecordingFormatListItem(IRecordingFormat format)
			{
				_format = format;
			}

			public override string ToString()
			{
				return Global.Translated(_format.Name);
			}
			
			public IRecordingFormat Format
			{
				get 
				{
					return _format;
				}
			}
			
			private IRecordingFormat _format;
		}

		private class RecordingQualityListItem 
		{	
			public RecordingQualityListItem(RecordingQuality quality)
			{
				_quality = quality;
			}

			public override string ToString()
			{
				return Global.Translated(_quality.ToString());
			}
			
			public RecordingQuality Quality
			{
				get 
				{
					return _quality;
				}
			}
			
			private RecordingQuality _quality;
		}

		public DestinationFormatControl()
		{
			InitializeComponent();
		}

		public IRecordingDeviceDestination Destination
		{
			get { return _destination; }
			set { _destination = value; }
		}

		public MediaItemType MediaType
		{
			get { return _mediaType; }
			set { _mediaType = value; }
		}

		public string FormatSettingsID
		{
			get { return _formatSettingsID; }
			set { _formatSettingsID = value; }
		}

		public string QualitySettingsID
		{
			get { return _qualitySettingsID; }
			set { _qualitySettingsID = value; }
		}

		public bool IgnoreRAW
		{
			get { return _ignoreRAW; }
			set { _ignoreRAW = value; }
		}

		public IRecordingFormat Format
		{
			get
			{
				if (comboBoxFormat.SelectedItem != null)
					return (comboBoxFormat.SelectedItem as RecordingFormatListItem).Format;
				else
					return null;
			}
		}
		/// <summary>
		/// Yields Auto when nothing is chosen; Auto is never put in the list, so here it marks the
		/// empty case.
		/// </summary>
		public RecordingQuality Quality
		{
			get
			{
				if (comboBoxQuality.SelectedItem != null)
					return (comboBoxQuality.SelectedItem as RecordingQualityListItem).Quality;
				else
					return RecordingQuality.Auto;
			}
		}

		/// <summary>
		/// Order matters: qualities come from the selected format, and the saved settings come from
		/// both selections.
		/// </summary>
		public void Initialize()
		{
			UpdateFormats();
			UpdateQuality();
			UpdateSettings();
		}

		private void UpdateFormats()
		{
			// Read before Clear, because without a settings key the name comes from the current
			// selection, which Clear removes.
			string savedFormatName = GetSelectedFormatName();
			RecordingFormatListItem selectedFormatItem = null;

			comboBoxFormat.Items.Clear();

			if (_destination != null)
			{
				try
				{
					IRecordingFormat[] formats = _destination.GetSupportedFormats(null, this.MediaType);
					if (formats != null)
					{
						RecordingFormatListItem newItem = null;
						foreach (IRecordingFormat format in formats)
							if (!_ignoreRAW || (format.Name != "RAW") )
							{
								newItem = new RecordingFormatListItem(format);
								// With no saved name every item matches, so the last one added is
								// kept; e.g. formats MPEG2, RAW, WMV with IgnoreRAW give the list
								// MPEG2, WMV and select WMV.
								if (savedFormatName == null || savedFormatName == format.Name)
									selectedFormatItem = newItem;
								comboBoxFormat.Items.Add(newItem);
							}
					}
				}
				catch
				{
				}
			}

			// A saved name that is not in the list falls back to the first item.
			if (selectedFormatItem == null && comboBoxFormat.Items.Count > 0)
				selectedFormatItem = comboBoxFormat.Items[0] as RecordingFormatListItem;
			// Assigning the selection can raise SelectedIndexChanged, which rebuilds qualities and
			// saves settings before Initialize does so again.
			comboBoxFormat.SelectedItem = selectedFormatItem;
			comboBoxFormat.Enabled = (comboBoxFormat.Items.Count > 0);
		}

		private void UpdateQuality()
		{
			// Read before Clear; the per-format key uses the format just selected, and the
			// fallback reads the old quality selection.
			RecordingQuality savedQuality = GetSelectedQuality();
			RecordingQualityListItem selectedItem = null;

			comboBoxQuality.Items.Clear();

			if (comboBoxFormat.SelectedItem != null)
			{
				try
				{
					IRecordingFormat format = (comboBoxFormat.SelectedItem as RecordingFormatListItem).Format;
					RecordingQuality[] qualities = format.SupportedQualities;
					if (qualities != null)
					{
						RecordingQualityListItem newItem = null;
						foreach (RecordingQuality quality in qualities)
							if (quality != RecordingQuality.Auto)
							{
								newItem = new RecordingQualityListItem(quality);
								// Same rule as formats: a saved Auto selects the last quality
								// added.
								if (savedQuality == RecordingQuality.Auto || savedQuality == quality)
									selectedItem = newItem;
								comboBoxQuality.Items.Add(newItem);
							}
					}
				}
				catch
				{
				}
			}

			if (selectedItem == null && comboBoxQuality.Items.Count > 0)
				selectedItem = comboBoxQuality.Items[0] as RecordingQualityListItem;
			comboBoxQuality.SelectedItem = selectedItem;
			comboBoxQuality.Enabled = (comboBoxQuality.Items.Count > 0);
		}

		/// <summary>
		/// Writes an empty name when no format is chosen, and Auto as the quality when none is
		/// chosen.
		/// </summary>
		private void UpdateSettings()
		{
			if (FormatSettingsID != null)
			{
				IRecordingFormat selectedFormat = Format;
				if (selectedFormat != null)
					Global.SM.SetProperty(FormatSettingsID, selectedFormat.Name);
				else
					Global.SM.SetProperty(FormatSettingsID, "");
			}

			if (QualitySettingsID != null)
			{
				Global.SM.SetProperty(QualitySettingsID, Quality.ToString() );
				
				IRecordingFormat selectedFormat = Format;
				if (selectedFormat != null)
					Global.SM.SetProperty(QualitySettingsID + "." + selectedFormat.Name, Quality.ToString() );
			}
		}

		private string GetSelectedFormatName()
		{
			if (FormatSettingsID != null)
				return PmcSettingsManager.GetInstance().GetProperty(FormatSettingsID);
			else if (Format != null)
				return Format.Name;
			else
				return null;
		}

		/// <summary>
		/// Tries the per-format key, then the plain key, both case-insensitively; a missing or
		/// unparsable value falls through to the current selection, or Auto.
		/// </summary>
		private RecordingQuality GetSelectedQuality()
		{
			if (QualitySettingsID != null)
			{
				try
				{
					IRecordingFormat selectedFormat = Format;
					if (selectedFormat != null)
						return (RecordingQuality)Enum.Parse(typeof(RecordingQuality), PmcSettingsManager.GetInstance().GetProperty(QualitySettingsID + "." + selectedFormat.Name), true);
				}
				catch
				{
				}

				try
				{
					return (RecordingQuality)Enum.Parse(typeof(RecordingQuality), PmcSettingsManager.GetInstance().GetProperty(QualitySettingsID), true);
				}
				catch
				{
				}
			}

			return Quality;
		}				

#region Component Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.labelFormat = new Label();
			this.comboBoxFormat = new ComboBox();
			this.labelQuality = new Label();
			this.comboBoxQuality = new ComboBox();
			this.SuspendLayout();
			// 
			// labelFormat
			// 
			this.labelFormat.Location = new Point(0, 0);
			this.labelFormat.Name = "labelFormat";
			this.labelFormat.Size = new Size(100, 16);
			this.labelFormat.TabIndex = 0;
			this.labelFormat.Text = "Format:";
			// 
			// comboBoxFormat
			// 
			this.comboBoxFormat.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
			this.comboBoxFormat.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxFormat.Location = new Point(0, 16);
			this.comboBoxFormat.Name = "comboBoxFormat";
			this.comboBoxFormat.Size = new Size(176, 21);
			this.comboBoxFormat.TabIndex = 1;
			this.comboBoxFormat.SelectedIndexChanged += new EventHandler(comboBoxFormat_SelectedIndexChanged);
			// 
			// labelQuality
			// 
			this.labelQuality.Location = new Point(0, 48);
			this.labelQuality.Name = "labelQuality";
			this.labelQuality.Size = new Size(100, 16);
			this.labelQuality.TabIndex = 2;
			this.labelQuality.Text = "Quality:";
			// 
			// comboBoxQuality
			// 
			this.comboBoxQuality.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
			this.comboBoxQuality.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxQuality.Location = new Point(0, 64);
			this.comboBoxQuality.Name = "comboBoxQuality";
			this.comboBoxQuality.Size = new Size(176, 21);
			this.comboBoxQuality.TabIndex = 3;
			this.comboBoxQuality.SelectedIndexChanged += new EventHandler(comboBoxQuality_SelectedIndexChanged);
			// 
			// DestinationFormatControl
			// 
			this.Controls.Add(this.comboBoxQuality);
			this.Controls.Add(this.labelQuality);
			this.Controls.Add(this.comboBoxFormat);
			this.Controls.Add(this.labelFormat);
			this.Name = "DestinationFormatControl";
			this.Size = new Size(176, 88);
			this.ResumeLayout(false);

		}
#endregion

		/// <summary>
		/// The quality list is rebuilt for the new format before saving, so the saved quality
		/// belongs to that format.
		/// </summary>
		private void comboBoxFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateQuality();
			UpdateSettings();

			if (FormatSelected != null)
			{
				// Exceptions thrown by subscribers are swallowed and do not reach the combo box.
				try
				{
					FormatSelected(this, EventArgs.Empty);
				}
				catch
				{
				}
			}
		}

		private void comboBoxQuality_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateSettings();

			if (QualitySelected != null)
			{
				try
				{
					QualitySelected(this, EventArgs.Empty);
				}
				catch
				{
				}
			}
		}
	}
}
