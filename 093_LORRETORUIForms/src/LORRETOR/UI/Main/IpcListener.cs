/*
 * Receives IPC notifications through a filter on EventManager. It splits each message's text at
 * the first ';' into a key and an optional payload, and queues the message only if the key has a
 * handler in messageHandlerTable. A WinForms timer started by Register dequeues at most one queued
 * message per one-second tick and invokes its handler. The handlers show or hide skinned popups
 * for priming, burner waits, finalizing and started recordings, or tell in-use TV and radio
 * controllers that recording started or stopped. The receive callback and the tick share the queue
 * under its SyncRoot lock, and the priming and finalizing popups live in two fields that Dispose
 * releases.
 */
using System;
using System.Collections;
using System.IO;
using LORRETOR.Logging;
using LORRETOR.Controller;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller.Radio;

using BraviVia.PMC;
using BraviVia.PMC.Base;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base.IPC;
using BraviVia.Translation;

using LORRETOR.UI.Controls;
using System.Threading;

namespace LORRETOR.UI.Main
{
    public class IpcListener
    {

        #region private members

        /// <summary>
        /// Holds Message items waiting for the timer; every Enqueue and Dequeue happens inside a
        /// lock on its SyncRoot, because receiving and processing are separate callbacks.
        /// </summary>
        private Queue messageQueue;
        /// <summary>
        /// Ticks every 1000 ms and each tick handles at most one message, so a burst is spread out:
        /// three notifications queued at once are handled on the first, second and third tick,
        /// roughly three seconds in all.
        /// </summary>
        private System.Windows.Forms.Timer processingTimer;
        private Hashtable messageHandlerTable;
        /// <summary>
        /// Set from the in-use TV or radio controller in OnTaskStartedRecording and compared there
        /// with the recorded channel id; it keeps the last name read.
        /// </summary>
        private string channelName = "";
        /// <summary>
        /// Created in the constructor for the "Command.Notification" topic with OnMessageReceived
        /// as callback; Register adds it to EventManager and Unregister removes it.
        /// </summary>
        private IPCMessageFilter messageFilter;
    /// <summary>
    /// Popup for image or DVD finalizing. A new finalizing notification hides and disposes the
    /// previous popup before storing the new one; the stop notification only hides it, and Dispose
    /// releases it.
    /// </summary>
    private LORRETOR.UI.Forms.MessageBox mFinalizeBox = null;
    /// <summary>
    /// Popup for disc priming and for waiting on the burner. OnStartWaitforDVDBurnerReady hides and
    /// disposes the current one before replacing it, while OnFinishedPrimingDisc and
    /// OnStopWaitforDVDBurnerReady only hide it.
    /// </summary>
    private LORRETOR.UI.Forms.MessageBox mPrimBox = null;

        /// <summary>
        /// Read-only pair of the key before the first ';' and the rest of the text, which is null
        /// when the message had no ';'.
        /// </summary>
        private class Message
        {
            private string id;
            private string data;

            public Message( string anId, string aData )
            {
                id = anId;
                data = aData;
            }


            public string Id
            {
                get { return id; }
            }


            public string Data
            {
                get { return data; }
            }
        }

        #endregion
    #region pseudo-static Members

    // Log
    static LORRETOR.Logging.ILogger logger = LORRETOR.Logging.Logger.GetLogger(typeof(LORRETOR.UI.Main.IpcListener));
      #endregion
        #region constructors and dispose

        /// <summary>
        /// Builds the queue, timer and handler table but starts nothing; the timer stays stopped
        /// and the filter unregistered until Register is called.
        /// </summary>
        public IpcListener()
        {
            messageQueue = new Queue();
            processingTimer = new System.Windows.Forms.Timer();
            processingTimer.Interval = 1000;
            processingTimer.Tick += new EventHandler( this.OnTickProcessingTimer );
            messageHandlerTable = new Hashtable();

            // Add message handlers
            messageHandlerTable.Add( "Information:@StartPrimingDisc", new IpcMessageHandler( OnStartPrimingDisc ) );
            // Keys match by exact, case-sensitive string equality, so "startFinalizingDVD" and
            // "StartPrimingDisc" must arrive with exactly this casing. Adding the same key twice
            // makes Hashtable.Add throw an ArgumentException in the constructor.
            messageHandlerTable.Add( "Information:@FinishedPrimingDisc", new IpcMessageHandler( OnFinishedPrimingDisc ) );
      messageHandlerTable.Add("Information:@noDVDInserted", new IpcMessageHandler(OnNoDVDInserted));
      messageHandlerTable.Add("Information:@StartWaitforDVDBurnerReady", new IpcMessageHandler(OnStartWaitforDVDBurnerReady));
      messageHandlerTable.Add("Information:@StopWaitforDVDBurnerReady", new IpcMessageHandler(OnStopWaitforDVDBurnerReady));
      messageHandlerTable.Add("Information:@DVDNotBlank", new IpcMessageHandler(OnDVDNotBlank));
      messageHandlerTable.Add("Information:@NoBurner", new IpcMessageHandler(OnNoBurner));
      
      
      messageHandlerTable.Add( "Information:@startFinalizingDVD", new IpcMessageHandler( OnStartFinalizingDVD ) );
            messageHandlerTable.Add( "Information:@stopFinalizingDVD", new IpcMessageHandler( OnStopFinalizingDVD ) );
            messageHandlerTable.Add( "Information:@fileRecordingFinished", new IpcMessageHandler( OnfileRecordingFinished ) );


            messageHandlerTable.Add("Information:@startFinalizingImage", new IpcMessageHandler(OnStartFinalizingImage));

      // The payload of this notification is expected to start with the channel id, which
      // OnTaskStartedRecording splits off.
      messageHandlerTable.Add( "Information:@taskstarted.recording", new IpcMessageHandler( OnTaskStartedRecording ) );

            IPCMessageEventHandler aHandler = new IPCMessageEventHandler( this.OnMessageReceived );
            messageFilter = new IPCMessageFilter( "Command.Notification", null, DateTime.Now, aHandler );
        }


        /// <summary>
        /// The filter is added before the timer starts; a message arriving in between just waits in
        /// the queue for the first tick.
        /// </summary>
        public void Register()
        {
            EventManager.Instance.AddFilter( messageFilter );
            processingTimer.Start();
        }


        /// <summary>
        /// The queue is not cleared, so messages still waiting are handled after a later Register.
        /// </summary>
        public void Unregister()
        {
            EventManager.Instance.RemoveFilter( messageFilter );
            processingTimer.Stop();
        }


        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
      // Releases only the two stored popups and nulls the fields; the timer and the filter are
      // left to Unregister.
      if (mFinalizeBox != null)
      {
        mFinalizeBox.Dispose();
        mFinalizeBox = null;
      }
      if (mPrimBox != null)
      {
        mPrimBox.Dispose();
        mPrimBox = null;
      }
    }

        #endregion

        #region Message Handling

        /// <summary>
        /// Handle messages
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="message"></param>
        private void OnMessageReceived( object sender, IPCMessage message )
        {

            String msg = message.Data;
              logger.Debug("--->ReceivedIPCMessage: " + message.Data);

            // A count of 2 cuts only at the first ';'. For example,
            // "Information:@taskstarted.recording;Ch1;x" gives key
            // "Information:@taskstarted.recording" and value "Ch1;x", while
            // "Information:@NoBurner" gives value null.
            String[] split = msg.Split( new char[] { ';' }, 2 );
            String key = split[ 0 ];
              logger.Debug("--->ID OF IPCMessage: "+ key);
            String value = ( split.Length > 1 ? split[ 1 ] : null );
            // Hashtable returns null for a missing key, so notifications without a handler are
            // dropped here and never queued.
            if ( messageHandlerTable[ key ] == null )
            {
                return;
            }
            lock ( messageQueue.SyncRoot )
            {
                messageQueue.Enqueue( new Message( key, value ) );
            }

        }

        /// <summary>
        /// Process messages in queue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTickProcessingTimer( object sender, EventArgs e )
        {
            Message message = null;
            try
            {
                // Only the dequeue runs under the lock; the handler runs after the lock is
                // released, so a slow handler does not hold up OnMessageReceived.
                lock ( messageQueue.SyncRoot )
                {
                    if ( messageQueue.Count == 0 )
                    {
                        return;
                    }

                    message = (Message) messageQueue.Dequeue();
                    if ( message == null )
                    {
                        return;
                    }
                }


                 IpcMessageHandler handler = (IpcMessageHandler) messageHandlerTable[ message.Id ];
                 // DynamicInvoke wraps any exception from the handler in a
                 // TargetInvocationException, so the log below records that type and the handler's
                 // own exception is its InnerException.
                 handler.DynamicInvoke( new object[] { message.Data } );
            }
            catch ( Exception ex )
            {
                // The exception is logged instead of leaving the tick handler; the failed message
                // is already dequeued and is not retried.
                logger.Error( "Exception " + ex.GetType().ToString() + " in OnTickProcessingTimer: " + ex.Message + ex.StackTrace );
            }
        }


        /// <summary>
        /// OnStartPrimingDisc
        /// </summary>
        /// <param name="aData"></param>
        private void OnStartPrimingDisc( String aData )
        {
      // aData is ignored; the popup is kept in mPrimBox so the finish or burner-wait notifications
      // can hide it.
      mPrimBox = LORRETOR.UI.Forms.SkinedMessageBox.ShowPopup(BraviVia.Translation.LanguageManager.GetInstance().GetString("START_PRIMING_DVD"));
    }

        /// <summary>
        /// OnFinishedPrimingDisc
        /// </summary>
        /// <param name="aData"></param>
        private void OnFinishedPrimingDisc( String aData )
        {
      // Only hides; the popup stays in mPrimBox until it is replaced or released in Dispose.
      LORRETOR.UI.Forms.SkinedMessageBox.HidePopup(mPrimBox);
        }

    /// <summary>
    /// OnStartWaitforDVDBurnerReady
    /// </summary>
    /// <param name="aData"></param>
    private void OnStartWaitforDVDBurnerReady(String aData)
    {
      logger.Debug("OnStartWaitforDVDBurnerReady");
      string sPath = PmcSettingsManager.GetInstance().GetProperty("General.DVDBurner.Path");
      // The burner path from the settings fills the {0} placeholder of the translated
      // "WAIT_FOR_DVD" text.
      String sMsg = System.String.Format(BraviVia.Translation.LanguageManager.GetInstance().GetString("WAIT_FOR_DVD"), sPath);
      // Hides, disposes and then stores the new popup, so only one priming-or-waiting popup stays
      // referenced.
      LORRETOR.UI.Forms.SkinedMessageBox.HidePopup(mPrimBox);
      if (mPrimBox != null) mPrimBox.Dispose();
      mPrimBox = LORRETOR.UI.Forms.SkinedMessageBox.ShowPopup(sMsg);
    }

    /// <summary>
    /// OnStopWaitforDVDBurnerReady
    /// </summary>
    /// <param name="aData"></param>
    private void OnStopWaitforDVDBurnerReady(String aData)
    {
      logger.Debug("OnStopWaitforDVDBurnerReady");
      LORRETOR.UI.Forms.SkinedMessageBox.HidePopup(mPrimBox);
    }

    /// <summary>
    /// OnDVDNotBlank
    /// </summary>
    /// <param name="aData"></param>
    private void OnDVDNotBlank(String aData)
    {
      logger.Debug("OnDVDNotBlank");
      string sPath = PmcSettingsManager.GetInstance().GetProperty("General.DVDBurner.Path");
      String sMsg = System.String.Format(BraviVia.Translation.LanguageManager.GetInstance().GetString("NO_BLANK_DVD"), sPath);
      // The popup is a local, not mPrimBox, so it never replaces the priming popup;
      // OnTickHidePopup disposes it.
      LORRETOR.UI.Forms.MessageBox aPopUp = LORRETOR.UI.Forms.SkinedMessageBox.ShowPopup(sMsg);
      // The popup stays visible for 8 seconds and is then hidden by a one-shot timer, so the
      // rest of the queue keeps being processed meanwhile.
      HidePopupLater(aPopUp, 8000);
    }

    /// <summary>
    /// OnNoBurner
    /// </summary>
    /// <param name="aData"></param>
    private void OnNoBurner(String aData)
    {
      logger.Debug("OnNoBurner");
      string sPath = PmcSettingsManager.GetInstance().GetProperty("General.DVDBurner.Path");
      String sMsg = System.String.Format(BraviVia.Translation.LanguageManager.GetInstance().GetString("NO_BURNER"), sPath);
      LORRETOR.UI.Forms.MessageBox aPopUp = LORRETOR.UI.Forms.SkinedMessageBox.ShowPopup(sMsg);
      // Each burner error popup gets its own timer, so several of them can be on screen at once
      // and close independently.
      HidePopupLater(aPopUp, 8000);
    }

    /// <summary>
    /// OnNoDVDInserted
    /// </summary>
    /// <param name="aData"></param>
    private void OnNoDVDInserted(String aData)
    {
      logger.Debug("OnNoDVDInserted");
      string sPath = PmcSettingsManager.GetInstance().GetProperty("General.DVDBurner.Path");
      // The "NO_DVD_INSERTED" text also receives the burner path as {0}.
      String sMsg = System.String.Format(BraviVia.Translation.LanguageManager.GetInstance().GetString("NO_DVD_INSERTED"), sPath);
      LORRETOR.UI.Forms.MessageBox aPopUp = LORRETOR.UI.Forms.SkinedMessageBox.ShowPopup(sMsg);
      HidePopupLater(aPopUp, 8000);
    }

    /// <summary>
    /// Hides and disposes the popup after the given delay without blocking the UI thread.
    /// </summary>
    private void HidePopupLater(LORRETOR.UI.Forms.MessageBox aPopUp, int aDelay)
    {
      // A new timer per call, with the popup carried in Tag, lets several pending popups each
      // close on their own schedule without any shared field.
      System.Windows.Forms.Timer aTimer = new System.Windows.Forms.Timer();
      aTimer.Interval = aDelay;
      aTimer.Tag = aPopUp;
      aTimer.Tick += new EventHandler(this.OnTickHidePopup);
      aTimer.Start();
    }

    private void OnTickHidePopup(object sender, EventArgs e)
    {
      System.Windows.Forms.Timer aTimer = (System.Windows.Forms.Timer) sender;
      // Stopping first makes the timer fire only once; the popup is hidden before it is disposed,
      // and the timer is disposed last.
      aTimer.Stop();
      LORRETOR.UI.Forms.MessageBox aPopUp = (LORRETOR.UI.Forms.MessageBox) aTimer.Tag;
      LORRETOR.UI.Forms.SkinedMessageBox.HidePopup(aPopUp);
      aPopUp.Dispose();
      aTimer.Dispose();
    }
    
    /// <summary>
        /// OnStartFinalizingImage
    /// </summary>
    /// <param name="aData"></param>
        private void OnStartFinalizingImage( String aData )
        {
      logger.Debug("OnStartFinalizingImage");
      // Same replace pattern as the priming popup: hide, dispose, then show a new one with the
      // "PREP_STOP_IMAGE_RECORDING" text.
      LORRETOR.UI.Forms.SkinedMessageBox.HidePopup(mFinalizeBox);
      if (mFinalizeBox != null) mFinalizeBox.Dispose();
      mFinalizeBox = LORRETOR.UI.Forms.SkinedMessageBox.ShowPopup(LanguageManager.GetInstance().GetString("PREP_STOP_IMAGE_RECORDING"));
    }
    
    /// <summary>
    /// OnStartFinalizingDVD
    /// </summary>
    /// <param name="aData"></param>
    private void OnStartFinalizingDVD( String aData )
    {
      logger.Debug("OnStartFinalizingDVD");
      // DVD finalizing shares mFinalizeBox with image finalizing, so starting one replaces the
      // other's popup; the text key here is "PREP_STOP_RECORDING".
      LORRETOR.UI.Forms.SkinedMessageBox.HidePopup(mFinalizeBox);
      if (mFinalizeBox != null) mFinalizeBox.Dispose();
      mFinalizeBox = LORRETOR.UI.Forms.SkinedMessageBox.ShowPopup(LanguageManager.GetInstance().GetString("PREP_STOP_RECORDING"));
    }
    
    /// <summary>
        /// OnStopFinalizingDVD
    /// </summary>
    /// <param name="aData"></param>
        private void OnStopFinalizingDVD( String aData )
        {
      // Hides the finalizing popup, then notifies the in-use controllers exactly as a finished
      // file recording does.
      LORRETOR.UI.Forms.SkinedMessageBox.HidePopup(mFinalizeBox);
      OnfileRecordingFinished(aData);
    }

    /// <summary>
        /// OnTaskStartedRecording
    /// </summary>
    /// <param name="aData"></param>
        private void OnTaskStartedRecording( String aData )
        {
      logger.Debug("OnTaskStartedRecording");
      // For example, aData "Channel 5;20" gives sChannelId "Channel 5". When the notification had
      // no ';', aData is null, Split throws, and the tick handler logs the exception.
      String[] args = aData.Split(new char[] { ';' }, 2);
            String sChannelId = args[ 0 ];

      // if the channel is the same currently playing then return
      if (ControllerManager.GetInstance().GetReferences( typeof( TvController ) ) > 0)
      {
        TvController tvController = ControllerManager.GetInstance().CreateTvController();
        try
        {
          tvController.OnStartRecording(this, EventArgs.Empty);
          channelName = tvController.CurrentChannelName;
          logger.Debug("CurrentChanel " + channelName + " new channel " + sChannelId);
          // Exact, case-sensitive comparison of the controller's channel name with the id from the
          // notification; a match ends the method without a popup.
          if (channelName.Equals(sChannelId))
          {
            return;
          }
        }
        finally
        {
          ControllerManager.GetInstance().ReleaseController(typeof(TvController));
        }

      }

      // Checked separately from TV, so a radio controller is told and compared even when a TV
      // controller existed but showed another channel.
      if (ControllerManager.GetInstance().GetReferences(typeof(RadioController)) > 0)
      {
        RadioController radioController = ControllerManager.GetInstance().CreateRadioController();
        try
        {
          radioController.OnStartRecording(this, EventArgs.Empty);
          channelName = radioController.CurrentChannelName;
          logger.Debug("CurrentChanel " + channelName + " new channel " + sChannelId);
          if (channelName.Equals(sChannelId))
          {
            return;
          }
        }
        finally
        {
          ControllerManager.GetInstance().ReleaseController(typeof(RadioController));
        }

      }

      // Reached only when neither a playing TV nor a playing radio channel matches the recorded
      // one; the popup then shows for 6 seconds.
      LORRETOR.UI.Forms.SkinedMessageBox.HidePopup(mFinalizeBox);
      // The recorded channel id fills {0} of the "RECORDING_ACTIVED" text; the popup is local and
      // closed by HidePopupLater.
      String message = String.Format(LanguageManager.GetInstance().GetString("RECORDING_ACTIVED"), sChannelId);
      LORRETOR.UI.Forms.MessageBox m_Popup = LORRETOR.UI.Forms.SkinedMessageBox.ShowPopup(message);
      HidePopupLater(m_Popup, 6000);


    }
        /// <summary>
        /// Runs for fileRecordingFinished and from OnStopFinalizingDVD, and ignores aData. An
        /// in-use TV controller and an in-use radio controller are each told, so one message can
        /// notify both.
        /// </summary>
        private void OnfileRecordingFinished(String aData)
        {
            // Restart listening to changes in priviosly selected channel (TV if any)
            if (ControllerManager.GetInstance().GetReferences(typeof(TvController)) > 0)
            {
                TvController tvController = ControllerManager.GetInstance().CreateTvController();
                logger.Info("Restarting TV");

                tvController.OnStoppedRecording(this, EventArgs.Empty);

                ControllerManager.GetInstance().ReleaseController(typeof(TvController));
            }

            // Radio
            if (ControllerManager.GetInstance().GetReferences(typeof(RadioController)) > 0)
            {
                RadioController radioController = ControllerManager.GetInstance().CreateRadioController();
                logger.Info("Restarting radio");
                radioController.OnStoppedRecording(this, EventArgs.Empty);

                ControllerManager.GetInstance().ReleaseController(typeof(RadioController));

            }
        }

        #endregion
    }
}
