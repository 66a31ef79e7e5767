using System;
using System.Windows.Forms;
using System.Collections;
using System.Threading;

using BraviVia.OOF;

using LORRETOR.Logging;

namespace LORRETOR.PVR.Facade
{
    /// <summary>
    /// Sink for windows events
    /// </summary>
    public class EventsSink : Control
    {
        [System.Runtime.InteropServices.DllImport("user32", SetLastError = true)]
        public static extern IntPtr SetParent ( IntPtr hWndChild , IntPtr hWndNewParent );

        /// <summary>
        /// HWND_MESSAGE as the new parent turns this into a message-only window that receives
        /// posted messages but is never shown.
        /// </summary>
        private readonly int HWND_MESSAGE = -3;

        /// <summary>
        /// List of object ids whose recording schedules have changed
        /// </summary>
        public ArrayList idsList;

        /// <summary>
        /// Constructor
        /// </summary>
        public EventsSink()
        {
            this.idsList = new ArrayList();

            // Reading Handle creates the native window here, so the thread that constructs this
            // object is the thread whose message loop runs WndProc.
            SetParent(base.Handle, new IntPtr(HWND_MESSAGE));
        }

        /// <summary>
        /// Adds an id to the list
        /// </summary>
        /// <param name="id">id to add</param>
        public void AddId(IObjectID id)
        {
            // Locks on this, the same monitor as WndProc and the event accessors, so adding ids
            // cannot interleave with dispatch and clearing.
            Monitor.Enter(this);
            try
            {
                this.idsList.Add(id);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        #region Event management
        /// <summary>
        /// Window message sent by the native code when a recording state has changed
        /// </summary>
        public const int WM_RELOAD_REC_TASKS = 0x0800;
        
        /// <summary>
        /// Window message sent by the native code when OSD should be re-attached
        /// to the screen.
        /// </summary>
        public const int WM_REATTACH_OSD     = 0x0801;
        
        /// <summary>
        /// Window message sent by the native code when OSD should be unloaded
        /// to the screen.
        /// </summary>
        public const int WM_DETACH_OSD       = 0x0802;

        /// <summary>
        /// Window message sent by the native code when object changed on keeper station.
        /// </summary>
        public const int WM_CURRENT_OBJECT_CHANGED = 0x0803;

        private RecordingSchedulesChangedHandler recordingSchedulesChangedHandler = null;
        private EventHandler reattachOSDHandler = null;
        private EventHandler detachOSDHandler = null;
        private CurrentObjectChangedHandler currentObjectChangedHandler = null;

        /// <summary>
        /// Occurs when OOF notifies that a recording schedule has changed.
        /// </summary>
        public event RecordingSchedulesChangedHandler RecordingSchedulesChanged
        {
            add 
            { 
                lock(this)
                    this.recordingSchedulesChangedHandler += value;
            }
            remove
            {
                lock(this)
                    this.recordingSchedulesChangedHandler -= value;
            }
        }

        /// <summary>
        /// Occurs when the player should re-attach the OSD to the screen.
        /// </summary>
        public event EventHandler ReattachOSD
        {
            add 
            { 
                lock(this)
                    this.reattachOSDHandler += value;
            }
            remove
            {
                lock(this)
                    this.reattachOSDHandler -= value;
            }
        }

        /// <summary>
        /// Occurs when the player should unload the OSD from the screen.
        /// </summary>
        public event EventHandler DetachOSD
        {
            add 
            { 
                lock(this)
                    this.detachOSDHandler += value;
            }
            remove
            {
                lock(this)
                    this.detachOSDHandler -= value;
            }
        }

        /// <summary>
        /// Occurs when object changed on slave station.
        /// </summary>
        public event CurrentObjectChangedHandler CurrentObjectChanged
        {
            add 
            { 
                lock(this)
                    this.currentObjectChangedHandler += value;
            }
            remove
            {
                lock(this)
                    this.currentObjectChangedHandler -= value;
            }
        }

        #endregion

        /// <summary>
        /// Window proc
        /// </summary>
        /// <param name="m">The message received</param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_REATTACH_OSD:
                    if(this.reattachOSDHandler != null)
                        reattachOSDHandler(this, EventArgs.Empty);
                    break;
                case WM_DETACH_OSD:
                    if(this.detachOSDHandler != null)
                        detachOSDHandler(this, EventArgs.Empty);
                    break;
                case WM_RELOAD_REC_TASKS:
                    if(this.recordingSchedulesChangedHandler != null)
                    {
                        // Count is read outside the lock; an empty list raises one notification
                        // with null, meaning no specific id.
                        if (this.idsList.Count == 0)
                        {
                            this.recordingSchedulesChangedHandler(null);
                        }
                        else
                        {
                            Monitor.Enter(this);
                            try
                            {
                                // Handlers run while the lock is held; a handler that calls AddId
                                // from another thread will block until dispatch ends.
                                foreach(IObjectID id in this.idsList)
                                    this.recordingSchedulesChangedHandler(id);
                            }
                            catch (System.InvalidOperationException)
                            {
                                this.recordingSchedulesChangedHandler(null);
                            }
                            catch (Exception e)
                            {
                                Logger.GetLogger().Error("Failed to iterate through the ids list: " + e.Message);
                            }
                            finally
                            {
                                this.idsList.Clear();
                                // In a finally: a throw from the null notification in the catch
                                // cannot leave the monitor held.
                                Monitor.Exit(this);
                            }
                        }
                    }
                    break;
                case WM_CURRENT_OBJECT_CHANGED:
                    if(this.currentObjectChangedHandler != null)
                        this.currentObjectChangedHandler(m.WParam != IntPtr.Zero, m.LParam != IntPtr.Zero);
                    break;
            }
            // Every message, handled or not, still goes to the base window procedure.
            base.WndProc(ref m);
        }

    }
}
