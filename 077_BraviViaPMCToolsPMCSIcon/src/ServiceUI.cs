/*
 * Tray-side IServiceUI. Initialize may show a splash screen and loads the theme. Loop checks the
 * hardware, creates MainForm, closes the splash, installs the device filter and runs the message
 * loop until the form closes. StopLoop ends that loop, and ConnectToIPC and DisconnectFromIPC
 * manage a NotificationManager. Shutdown checks go through ShutdownRequested, whose handlers veto
 * by throwing ShutdownDeniedException.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;

using BraviVia.BaseControls;
using BraviVia.BaseControls.Themes;
using BraviVia.PMC.Base;
using BraviVia.PMC.Service.Base;
using BraviVia.PMC.Service.Notification;
using BraviVia.PMC.Base.IPC;
using BraviVia.Misc.IO;
using LORRETOR.UI.Main;
namespace BraviVia.PMC.Tools.PMCSIcon
{
	/// <summary>
	/// Summary description for ServiceUI.
	/// </summary>
    public class ServiceUI : Component, IServiceUI
	{
        private SplashForm splash;
        private MainForm form = null;
        private NotificationManager notificationManager;

        public ServiceUI()
        {
        }

        #region IServiceUI Member

        public void Initialize(string[] args)
        {
            // any arguments coming in?
            foreach (string param in args)
            {
                // optional splashscreen
                if (param == "-splash" && splash == null)
                {
                    // Only the first "-splash" creates a splash form; repeats are ignored because
                    // splash is no longer null.
                    splash = new SplashForm();
                    splash.Show();
                    splash.Update();
                }
            }

            SetupTheme();
        }

        public void Shutdown()
        {
        }

        public void Loop()
        {
            // If the check fails, no form or message loop is created, and form stays null for
            // StopLoop.
            if (!HardwareVerification.ContinueApplication())
            {
                return;
            }

            form = new MainForm(false);
            form.ShutdownVerification = new ShutdownVerificationMethod(pmcsicon_ShutdownVerification);


            if (splash != null)
                splash.Close();

            // The filter's constructor scans devices immediately, and it must be added before Run
            // so the loop passes device-change messages through it.
            System.Windows.Forms.Application.AddMessageFilter(new DeviceManagerMessageFilter());

            // Blocks until the main form closes.
            System.Windows.Forms.Application.Run(form);
        }

        public void StopLoop()
        {
            // Without a form, Application.Exit ends whatever loop is running. Otherwise MainForm's
            // ForceExit is set before Close.
            if (form != null)
            {
                if (form != null)
                    form.ForceExit = true;
                form.Close();
            }
            else
                System.Windows.Forms.Application.Exit();
        }

        public void ConnectToIPC()
        {
             // Each call creates a fresh manager; DisconnectFromIPC disables it, detaches it from
             // the same EventManager and drops it, and a second disconnect does nothing.
             notificationManager = new NotificationManager();
             notificationManager.ConnectToIPC(EventManager.Instance);
             notificationManager.Enable = true;      
        }
        
        public void DisconnectFromIPC()
        {
            if (notificationManager != null)
            {
                notificationManager.Enable = false;
                notificationManager.DisconnectFromIPC(EventManager.Instance);
                notificationManager = null;
            }
        }

        public event EventHandler ShutdownRequested;

        /// <summary>
        /// Returns true when there are no subscribers or every handler returns normally. Only
        /// ShutdownDeniedException gives false; any other exception is swallowed and shutdown
        /// proceeds. A throwing handler also stops later handlers from running.
        /// </summary>
        private bool pmcsicon_ShutdownVerification()
        {
            if (ShutdownRequested != null)
            {
                try
                {
                    ShutdownRequested(this, System.EventArgs.Empty);
                }
                catch (System.Exception e)
                {
                    if (e is ShutdownDeniedException)
                        return false;
                }
            }
            return true;
        }
        #endregion
        #region Miscellaneous
        private static void SetupTheme()
		{
			try
			{
				// An empty path skips loading, and a load error is swallowed, leaving the theme as
				// it was.
				if (ThemePath != string.Empty)
					XmlThemeManager.Load(Theme.GlobalInstance, ThemePath, true);
			}
			catch
			{
			}
		}

        private static string _themePath = null;

		private static string ThemePath
		{
			get
			{
				// Reads the registry once per process; "" marks a lookup that found nothing, so
				// later calls return at once. A "UI.Theme" value of "X" becomes "X\App.xml".
				if (_themePath == null)	// slow process only for the first time
				{
					_themePath = "";
					RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\Elreno Systems\MediaCenter");
					if (regKey != null)
					{
						object themePath = regKey.GetValue("UI.Theme");
						regKey.Close();
						if (themePath != null)
						{
							_themePath = themePath.ToString() + @"\App.xml";
						}
					}
				}
				return _themePath;
			}
        }

        #endregion

    }
}
