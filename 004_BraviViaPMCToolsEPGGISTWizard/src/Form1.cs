/*
 * Runs a GIST EPG wizard either as a window or as a console download. Main first constructs
 * several channel and EPG object-ID and persistence-manager types and initializes the GIST entry
 * installer, then reads the arguments: "-update" runs DataDownload and exits without showing any
 * window. Otherwise Main stores the "-fastmode" choice on the shared GistWizardDownload singleton
 * before the form is run. The form translates itself, opens on the intro page and, when
 * translation is enabled, writes the translation table to a file as it closes.
 */
#region Imports

using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;
using System.Resources;

using Elreno.Spezi.Controls;

using BraviVia.QUASL;

using PMC = BraviVia.PMC;
using PMCBase = BraviVia.PMC.Base;
using PMCMedia = BraviVia.PMC.Base.MediaItems;
using PMCProcesses = BraviVia.PMC.Base.Processes;
using PMCSettingsMgr = BraviVia.PMC.PMCSettingsManager;
using PMCSettings = BraviVia.PMC.Settings;
using PMCEPG = BraviVia.PMC.Base.EPG;
using PMCEPGDecoder = BraviVia.PMC.Base.EPG;
using PMCGIST = BraviVia.PMC.Plugins.EPG.GIST;
using PMCGISTSettings = BraviVia.PMC.Plugins.EPG.GIST.Settings;

#endregion

namespace BraviVia.PMC.Tools.EPG.GIST.Wizard
{
   public class Form1 : PMC.Plugins.EPG.GIST.WizardForm
   {
      #region -----------------------  Designer Generated Code ------------------------
      private System.Windows.Forms.Panel panelWizardPage;
      private Elreno.Spezi.Controls.GalrozaButton galrozaButtonCancel;
      private Elreno.Spezi.Controls.GalrozaButton galrozaButtonNext;
      private Elreno.Spezi.Controls.GalrozaButton galrozaButtonPrev;
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      #endregion

      #region ------ fields ------
      // fields
      private string closeText = "";
      private string cancelText = "";
      #endregion

      public Form1()
      {
         // The handler is attached in the constructor, so the translation dump happens on every
         // close of the form.
         this.Closed += new EventHandler(Form1_Closed);
         this.Translate();
         this.CurrentPage = PMCGISTSettings.GistWizardIntro.Instance;
      }

      private void Form1_Closed(object sender, EventArgs e)
      {
        if (PMC.Settings.Translator.TranslationEnable)
        {
          string file = PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().
                                                 GetProperty("General.LanguagePath");
          // The debug-folder check ignores case because the path is lowercased first; e.g. a
          // working directory of C:\proj\bin\Debug makes the target C:\proj\language, two levels
          // up.
          if (Environment.CurrentDirectory.ToLower().IndexOf("bin\\debug") >= 0)
          {
             file = @"..\..\language";
            }

           // The English table name is used whatever the configured language.
           file = Path.Combine(file, "WizardStringTable_en.xml");
           PMC.Settings.Translator.DumpTranslation(file);
        
        }
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            // The container stays null unless something assigns it, so it is checked before
            // disposing.
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      [STAThread]
      static void Main(string[] args)
      {
         PMC.Base.MediaItems.ChannelObjectID channeloid =
            new PMC.Base.MediaItems.ChannelObjectID();
         
         PMC.Base.MediaItems.ChannelPersistenceManager channelpm=
            new PMC.Base.MediaItems.ChannelPersistenceManager();
         
         PMC.Plugins.EPG.GIST.GistChannelObjectID gsoid =
            new PMC.Plugins.EPG.GIST.GistChannelObjectID();
         
         PMC.Plugins.EPG.GIST.GistChannelPersistenceManager gistcpm=
            new PMC.Plugins.EPG.GIST.GistChannelPersistenceManager();

         PMC.Plugins.EPG.GIST.GistEPGEntryObjectID epgEOID =
            new PMC.Plugins.EPG.GIST.GistEPGEntryObjectID();
         
         PMC.Base.EPG.EPGEntryPersistenceManager epgEpm =
            new PMC.Base.EPG.EPGEntryPersistenceManager();
         
         PMC.Base.EPG.EPGEntryDescriptionPersistenceManager epgEntryDescMgr=
            new PMC.Base.EPG.EPGEntryDescriptionPersistenceManager();
         
         PMC.Plugins.EPG.GIST.GistEPGEntryPersistenceManagerInstaller 
            gistEPgEntryMgrInstaller = new 
            PMC.Plugins.EPG.GIST.GistEPGEntryPersistenceManagerInstaller();

         // Make sure all the MediaIemObjectID derivatives get created
         // so that the MediaItesmIDMapping can properly register all the types.
         gistEPgEntryMgrInstaller.InitializePMCComponent();

         bool bDescription = true;
         // Arguments are matched exactly and case-sensitively in order; "-update" returns at once,
         // so "-fastmode -update" sets the flag but still goes straight to the console download.
         foreach (string arg in args)
         {
            if (arg == "-update")
            {
               DataDownload();
               return;
            }
            else if (arg == "-fastmode")
            {
               bDescription = false;
            }
         }
         // Descriptions stay enabled unless "-fastmode" was given.
         PMCGISTSettings.GistWizardDownload.Instance.EnableDescription = 
            bDescription;
      
         Form1 downloadForm = new Form1();
         Application.Run(downloadForm );
      }

      static private void DataDownload()
      {
         try
         {
            // A failure to lower the priority is only printed, and the download still goes ahead.
            System.Diagnostics.Process.GetCurrentProcess().PriorityClass = 
               System.Diagnostics.ProcessPriorityClass.BelowNormal;
         }
         catch(Exception ex)
         {
            Console.Error.WriteLine(ex);
         }

         ArrayList decoders = 
            PMCBase.PluginManager.Instance.FindComponents(
            typeof(PMCGIST.EPGDecoder));

        // A null or empty plugin search is replaced by one default EPGDecoder, so a decoder is
        // always tried.
        if (decoders == null)
            decoders = new ArrayList();

         if (decoders.Count == 0)
         {
            decoders.Add(new PMCGIST.EPGDecoder());
         }
      
         if (decoders != null && decoders.Count > 0)
         {
            PTrace.D2(PMCEPG.PTraceConfig.DefaultTraceModule, 
               "cleanup");
            // Only the first decoder found is used; if it does not implement IEPGDecoder,
            // "NoDecoderError" is printed instead.
            PMCEPG.IEPGDecoder decoder = decoders[0] as PMCEPG.IEPGDecoder;
            if (decoder != null)
            {
               PMCProcesses.DefaultProgress progress = 
                  new PMCProcesses.DefaultProgress();
               // Progress reports go to the console through progress_ProgressChange, since this
               // path has no window.
               progress.ProgressChange += 
                  new PMCBase.ProgressChangeEventHandler(
                  progress_ProgressChange);
               (decoder as PMCGIST.EPGDecoder).Progress = progress;

               try
               {
                  PTrace.D2(PMCEPG.PTraceConfig.DefaultTraceModule, 
                     "decode all channels");
                  // The call runs inside try, so a decode failure prints only the exception
                  // message, unlike the priority failure above, which prints the whole exception.
                  decoder.StartEPGDecodeAllChannels(
                     PMCEPGDecoder.EPGDecoderMode.Normal);
                  PTrace.D2(PMCEPG.PTraceConfig.DefaultTraceModule, 
                     "download finished");
                  // The process waits 20000 ms, i.e. 20 seconds, after the decode call returns
                  // before DataDownload ends.
                  System.Threading.Thread.Sleep(20000);
               }
               catch(Exception ex)
               {
                  Console.Error.WriteLine(ex.Message);
               }
            }
            else
            {
               Console.Error.WriteLine("NoDecoderError");
            }
         }
         else
         {
            Console.Error.WriteLine("NoDecoderError");
          }
      }

      static private void progress_ProgressChange(object sender, 
                                 PMCBase.ProgressChangeEventArgs args)
      {
         // Each report prints one line such as "Loading channels (45%)", built from the large
         // description and the percentage.
         Console.WriteLine(args.Progress.LargeDescription + 
            " (" + args.Progress.Progress + "%)");
      }
   } 
}
