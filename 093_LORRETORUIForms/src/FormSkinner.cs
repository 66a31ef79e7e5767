using System;
using System.Windows.Forms;
using System.Reflection;
using XmlForms;
using LORRETOR.Logging;
using Elreno.Spezi.Controls;
using Elreno.Elrivia.Controls;
using Elreno.Spezi.Controls.Forms;
// using Elreno.Spezi.Controls.PaintingTools; (no such namespace)
using Elreno.Spezi.Controls.Sound;
using Elreno.Elrivia.Controls;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.UI.Palettes;
using System.IO;

namespace LORRETOR.UI.Forms
{
	public class FormSkinner
	{
		private Form skinnedForm;
		private string formSkinName;

		public FormSkinner(Form aForm, string aFormSkinName)
		{
			skinnedForm = aForm;
			formSkinName = aFormSkinName;
		}

		/// <summary>Get the directory path of the currently selected skin in PmcSettingsManager</summary>
		/// <value>string representing full path to currently selected skin folder.
		/// For example: C:\...\Skins\Default
		/// </value>
		public static string CurrentSkinDirPath
		{
			get 
			{
				PmcSettingsManager settings = PmcSettingsManager.GetInstance();
				string skinsFolder = settings.GetProperty("General.SkinPath");
				string skinFolderName = settings.GetProperty("General.CurrentSkin");				
				// If CurrentSkin holds a rooted path, Path.Combine returns it and SkinPath is
				// ignored.
				return Path.Combine(skinsFolder, skinFolderName);
			}
		}


        /// <summary> Return the full path connecting the current skin and the relative image directory for
        /// alt images, those files that are resized to per region. Only queried when CreateAltImage=True.
        /// </summary> 
        public static string AltSkinImageDirPath
        {
            get
            {
                // GetFullPath resolves a relative SkinPath against the process's current
                // directory.
                return Path.GetFullPath(Path.Combine(
                    FormSkinner.CurrentSkinDirPath,
                    @"LORRETOR.UI.Forms.TenFt\DefaultSkin10Foot\Generated"));
            }
        }

        /// <summary>Get the directory path of the currently selected skin's sounds in PmcSettingsManager</summary>
        /// <value>string representing full path to currently selected skin sounds folder.
        /// For example: C:\...\Skins\Default\Sounds
        /// </value>
		public static string CurrentSkinSoundsDirPath
		{
			get 
			{
				return Path.Combine(CurrentSkinDirPath, "Sounds");
			}
		}

		public string FormSkinName
		{
			get {return formSkinName;}
		}

		/// <summary>Get the directory path of the currently selected skin/form in PmcSettingsManager</summary>
		/// <value>string representing full path to currently selected skin/form folder.
		/// For example: C:\...\Skins\Default\Pmc.Ui.Forms.TenFt\HomeScreen10Foot
		/// </value>
		public string FormSkinDirPath
		{
			get
			{				
				// Uses the runtime type's namespace, so a subclass in another namespace reads from
				// a different folder.
				string fileDirName = Path.Combine(CurrentSkinDirPath, skinnedForm.GetType().Namespace); 
				return Path.Combine(fileDirName, FormSkinName);
			}
		}

        /// <summary>Get the directory path of the currently selected skin/form/images/generated in PmcSettingsManager</summary>
        /// <value>string representing full path to currently selected skin/form/image folder.
        /// For example: C:\...\Skins\Default\Pmc.Ui.Forms.TenFt\HomeScreen10Foot\Generated
        /// </value>
		public string FormSkinImageDirPath
		{
			get {return Path.Combine(FormSkinDirPath, "Generated");}
		}

		/// <summary>Skin the sounds and UI of this form using XmlObjectBuilder and XmlFormSkinner.
		/// UI xml file must look like YourFormName.xml for all fonts, properties, and images.
		/// Sounds xml file must look like YourFormName.sounds.xml for all audio objects.
		/// Files must be directly in YourFormName skin folder.
		/// </summary>
		public void Skin()
		{			
			SkinUI();
			// Sounds are skinned unless AudioEffect is explicitly off; a missing setting counts as
			// on.
			if (PmcSettingsManager.GetInstance().GetPropertyAsBool("General.AudioEffect", true))
			{
				SkinSounds();
			}
		}

		/// <summary>Skin the UI of this form using XmlFormSkinner.
		/// Xml file must look like YourFormName.xml for all fonts, properties, and images.
		/// File must be directly inside YourFormName skin folder.
		/// </summary>		
		private void SkinUI()
		{
			string skinFilePath = Path.Combine(FormSkinDirPath, FormSkinName + ".xml");
			XmlFormSkinner skinner = new XmlFormSkinner(skinnedForm, skinFilePath);
			skinner.ImageDirectory = FormSkinImageDirPath;
            skinner.AltImageDirectory = FormSkinner.AltSkinImageDirPath;
			skinner.IgnoreMissingObject = true;
			skinner.IgnoreUnknownAttribute = true;
			skinner.CreateForm(FormSkinName, FormSkinName);

			// Requires at least one control on the form after skinning; the first one is taken as
			// the parent of the skinned controls.
			Control baseControl = skinnedForm.Controls[0];
			if (baseControl == null) 
			{
				return;
			}

			// Only direct children are adjusted. Copying the normal image and colour into the
			// mouse-over state makes hovering show no change.
			foreach(Control control in baseControl.Controls)
			{				
				GalrozaRadioButton btn = control as GalrozaRadioButton;
				if (btn != null)
				{
					btn.ImageMouseOver = btn.ImageNormal;
					btn.ForeColorMouseOver = btn.ForeColor;
				}
				else
				{					
					GalrozaNavigator nav = control as GalrozaNavigator;
					if (nav != null)
					{
						nav.BgImageMouseOver = nav.BgImageNormal;
					}
					else
					{
                        GalrozaListBox lbox = control as GalrozaListBox;
                        if (lbox != null)
                        {
                            lbox.ImageMouseOver = lbox.ImageNormal;
                            lbox.ForeColorMouseOver = lbox.ForeColor;
                        }
                    }
				}
			}
		}

		/// <summary>Skin the sounds of this form using XmlFormSkinner.
		/// Xml file must look like YourFormName.sounds.xml for all audio objects.
		/// File must be directly inside YourFormName skin folder.
		/// </summary>
		private void SkinSounds()
		{
			string skinFilePath = Path.Combine(FormSkinDirPath, FormSkinName + ".sounds.xml");
			// The sounds file is optional; without it this step is skipped with only a debug log.
			if (!File.Exists(skinFilePath)) 
			{
				Logger.GetLogger().Debug("Form Sound Skinning file not found. SkinFilePath=" + skinFilePath);
				return;
			}

			XmlFormSkinner skinner = new XmlFormSkinner(skinnedForm, skinFilePath);
			skinner.ImageDirectory = String.Empty;
            skinner.AltImageDirectory = String.Empty;
			skinner.IgnoreMissingObject = true;
			skinner.IgnoreUnknownAttribute = true;
			try
			{
				// If CreateForm throws, the cursor folder has already switched but the player's
				// folder and volume keep their previous values.
				CursorConfig.Instance.LookupFolder = CurrentSkinSoundsDirPath;
				skinner.CreateForm(FormSkinName, FormSkinName);
				WavPlayer.Instance.LookupFolder = CurrentSkinSoundsDirPath;
				// Default is full volume, 65535; an int setting outside 0 to 65535 wraps in the
				// ushort cast, e.g. 70000 becomes 4464 in an unchecked context.
				WavPlayer.Instance.Volume = (ushort)PmcSettingsManager.GetInstance().GetPropertyAsInt(
					"General.SoundEffectsVolume", ushort.MaxValue);
			}
			catch (Exception ex)
			{
				Logger.GetLogger().Error("Form Sound Skinning failed. SkinSoundsFilePath=" + skinFilePath, ex);
			}
		}
	}
}
