/*
 * Starts a settings window from the command line: it picks the form by the "resource" option,
 * shows an optional splash bitmap, sets the form's SettingsControl language, then loads either the
 * listed plugin files (each with its language resources) or every DLL in the Plugins folder. It
 * then applies the title and localized control texts, initializes the control, runs the form, and
 * shuts the control down after the window closes. Errors are reported in message boxes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

using BraviVia.Misc.Util;
using BraviVia.Translation;

namespace BraviVia.RALRONOR {

	/// <summary>
	/// BraviVia System Settings
	/// </summary>
	public class SettingsApplication {
		[STAThread]
		static void Main (string[] args) {

			// Adds the Plugins subfolder to the assembly probing path so plugin dependencies
			// placed there can be resolved.
			AppDomain.CurrentDomain.AppendPrivatePath("Plugins");

			//////////////////////
			// Handle CommandLine

			CommandLineParser cmd = new CommandLineParser(args);
			cmd.ExpandResponseFiles();
			string formName = cmd.GetOptionValue("resource");
			if ( formName == null ) {
				formName = "Settings";
			}
			try {
				SettingsForm form = SettingsForm.CreateInstance(formName);
				// With no form for the requested name, the program exits without showing anything.
				if ( form == null ) {
					return;
				}

				////////////////////
				// Create SplashScreen

				string splashFilename = cmd.GetOptionValue("SplashImage");
				Form splashForm = CreateSplashScreen((splashFilename != null) ? splashFilename : "Splash.bmp");

				////////////////////////
				// Load SettingsControl

				SettingsControl c = form.SettingsControl;
				if ( c != null ) {
					// The language must be set before plugins load, because each plugin's
					// resources are registered for this culture.
					c.Language = GetLanguageFromCommandLine(cmd);

					string[] plugins = cmd.GetParameters();
					if ( plugins.Length > 0 ) {
						foreach ( string dllfname in plugins ) {
							LoadLanguageResource(dllfname, c.Language);
							c.LoadFile(dllfname);
						}
					} else {
						// Load all Plugin DLLs.
						c.LoadFile(@".\Plugins\*.dll");		
					}
				}

				///////////////////
				// Initialize Form

				LanguageManager lm = LanguageManager.GetInstance();

				string title = null;
				if ( title == null ) {
					title = cmd.GetOptionValue("title");
				}
				if ( title != null ) {
					form.Text = title;
				}

				lm.SetControlText(form);

				//////////////
				// Execute

				try {
					if ( c != null ) {
						c.Initialize();
					}

					if ( splashForm != null ) {
						form.Visible = true;
						splashForm.Visible = false;
					}

					Application.Run(form);

				} catch ( Exception ex ) {
					// A failure in Initialize or the message loop is reported here, and Shutdown
					// below still runs.
					MessageBox.Show(ex.Message, lm.GetString("Cannot initialize Plugin"));
				}
				if ( c != null ) {
					c.Shutdown();
				}
			} catch ( Exception ex ) {
				// This catches failures earlier in startup, such as form creation, splash loading
				// or plugin loading.
				MessageBox.Show(ex.Message, "Fatal Error");
			}
		}
//USAGE: RALRONOR -language:ja -title:xxx Ralronor.dll
		static void LoadLanguageResource(string fname, CultureInfo ci) {
			LanguageManager lm = LanguageManager.GetInstance();

			// A relative plugin path is resolved against the current directory; "Ralronor.dll"
			// gives the current directory itself.
			string dir = Path.IsPathRooted(fname) ? Path.GetDirectoryName(fname) : Path.Combine(Directory.GetCurrentDirectory(), Path.GetDirectoryName(fname));
			// Overwritten for every plugin, so the last plugin's directory stays as the base path.
			lm.BasePath = dir;

			lm.AddResource(dir, Path.GetFileNameWithoutExtension(fname), ci);
		}

		static CultureInfo GetLanguageFromCommandLine(CommandLineParser cmd) {
			CultureInfo ci;
			try {
				string lang = cmd.GetOptionValue("language");
				// With no option this gives English; an unknown culture name throws and also falls
				// back to English.
				ci = new CultureInfo((lang != null) ? lang : "en");
			} catch ( Exception ex ) {
				MessageBox.Show(ex.Message, "Language Initialization");
				ci = new CultureInfo("en");
			}
			return ci;
		}

		static Form CreateSplashScreen(string fname) {

			// Create SplashScreen

			Global.MakeAbsolutePath(ref fname);

			// A missing splash file returns null, so Main skips the splash swap.
			if ( !File.Exists(fname) ) {
				return null;
			}

			Form f = new Form();
			f.ShowInTaskbar = false;
			f.BackgroundImage = System.Drawing.Image.FromFile(fname);
			f.Size = f.BackgroundImage.Size;
			f.StartPosition = FormStartPosition.CenterScreen;
			f.FormBorderStyle = FormBorderStyle.None;
			f.MaximizeBox	= false;
			f.MinimizeBox	= false;
			f.ControlBox	= false;
			
			// Shown at once so it stays visible while plugins load, until Main hides it.
			f.Visible		= true;

			return f;
		}
	}
}
