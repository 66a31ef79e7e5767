/*
 * Adds a language caption and two signal meters, strength and quality, each built from a slider, a
 * title and a numeric value, to a channel-player OSD container. The constructor passes all seven
 * designer-created controls to AddControl and AddHiddenControl and puts each in the channel-info
 * group. The Update methods then set text and slider values and show the controls. The signal
 * meters show only when InfoVisible is set or the caller forces them.
 */
using System;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using BraviVia.Translation;
using BraviVia.PMC.Base.IPC;
using LORRETOR.Logging;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for TvOsdContainer.
	/// </summary>
	public partial class TvOsdContainer : ChannelPlayerOsdContainer
	{
		public TvOsdContainer()
		{
			CorrectionFactor = 12.5f / 1000.0f;

			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			InitializeControls();

			AddControl(languageNameTextControl);
			AddControl(signalStrength);
			AddControl(signalQuality);
			AddControl(signalStrengthTitle);
			AddControl(signalStrengthValue);
			AddControl(signalQualityTitle);
			AddControl(signalQualityValue);

			AddHiddenControl(languageNameTextControl);
			AddHiddenControl(signalStrength);
			AddHiddenControl(signalQuality);
			AddHiddenControl(signalStrengthTitle);
			AddHiddenControl(signalStrengthValue);
			AddHiddenControl(signalQualityTitle);
			AddHiddenControl(signalQualityValue);

			languageNameTextControl.OsdGroup = CHANNEL_INFO_GROUP;
			signalStrength.OsdGroup = CHANNEL_INFO_GROUP;
			signalQuality.OsdGroup = CHANNEL_INFO_GROUP;
			signalStrengthTitle.OsdGroup = CHANNEL_INFO_GROUP;
			signalStrengthValue.OsdGroup = CHANNEL_INFO_GROUP;
			signalQualityTitle.OsdGroup = CHANNEL_INFO_GROUP;
			signalQualityValue.OsdGroup = CHANNEL_INFO_GROUP;
		}

		public void UpdateLanguage(string aLanguage)
		{
			languageNameTextControl.Text = aLanguage;

			ShowControl(languageNameTextControl);
		}

		public void UpdateSignalStrength(int aStrength, bool forceShow)
		{
			try
			{
				// Maps a percentage onto the slider range. With the designer's Min 0 and Max 6, an
				// input of 75 gives 4.5, which Math.Round takes to the even value 4, and 50 gives
				// 3.
				signalStrength.Value = (int)Math.Round(((double)aStrength) * ((double)(signalStrength.Max - signalStrength.Min)) / 100.0);
				signalStrengthValue.Text = aStrength.ToString();
				signalStrengthTitle.Text = LanguageManager.GetInstance().GetString("SIGNAL_STRENGTH");
			}
			catch
			{
				// Any exception in the try block resets the meter to Min and clears both texts.
				signalStrength.Value = signalStrength.Min;
				signalStrengthValue.Text = string.Empty;
				signalStrengthTitle.Text = string.Empty;
			}

			// The values are updated even while hidden, so a later show displays current data.
			if (InfoVisible || forceShow)
			{
				ShowControl(signalStrength, false);
				ShowControl(signalStrengthTitle, false);
				ShowControl(signalStrengthValue, false);
			}
		}

		public void UpdateSignalQuality(int aQuality, bool forceShow)
		{
			try
			{
				// Same percentage-to-range scaling as the strength meter, e.g. 100 maps to 6.
				signalQuality.Value = (int)Math.Round(((double)aQuality) * ((double)(signalQuality.Max - signalQuality.Min)) / 100.0);
				signalQualityValue.Text = aQuality.ToString();
				signalQualityTitle.Text = LanguageManager.GetInstance().GetString("SIGNAL_QUALITY");
			}
			catch
			{
				signalQuality.Value = signalQuality.Min;
				signalQualityValue.Text = string.Empty;
				signalQualityTitle.Text = string.Empty;
			}

			if (InfoVisible || forceShow)
			{
				ShowControl(signalQuality, false);
				ShowControl(signalQualityTitle, false);
				ShowControl(signalQualityValue, false);
			}
		}
    }
}
