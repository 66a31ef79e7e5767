/*
 * Turns Ctrl+Shift keyboard chords into remote-control messages and broadcasts them. The single
 * IRCManager, built on first use of Instance, fills a key-to-message table and installs itself as
 * an application message filter. PreFilterMessage tracks whether Ctrl and Shift are held, and a
 * further key-down while both are held goes to HandleKey. HandleKey looks the key up and either
 * raises IRCKeyPressed to every subscriber or, when a translator is registered for that message,
 * rewrites the keystroke and lets it pass on. RaiseIRCEvent also lets other code inject a message
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.Remote {
    public delegate void IRCEventHandler(object sender,IRCEventArgs args);
    /// <summary>
    /// Members take values from zero in declaration order, so inserting one renumbers all that
    /// follow; messages without a key-table entry, such as ChapterNext and ChapterPrev, only arrive
    /// through RaiseIRCEvent.
    /// </summary>
    public enum IRCMessage : int {
        // --- general ---
        Power,
        Menu,
        LiveTV,
        JumpBack,
        JumpForward,
        BrowserBack,

        // --- color keys ---
        P,
        L,
        I,
        A,
        B,
        C,
        Help,
        AV,
        Zoom,
        Fullscreen,

        // --- volume keys ---
        VolUp,
        VolDown,
        Mute,

        // --- channel keys ---
        ChannelUp,
        ChannelDown,
        ChannelLast,

        // --- navigation ---
        Left,
        Right,
        Up,
        Down,
        Select,

        // --- control keys ---
        Del,
        Record,
        Pause,
        Play,
        Stop,
        Rewind,
        Forward,

        // --- quicklaunch ---
        TV,
        Teletext,
        Radio,
        EPG,
        AlphaNumSwitch,

        // --- numeric pad ---
        Num_1,
        Num_2,
        Num_3,
        Num_4,
        Num_5,
        Num_6,
        Num_7,
        Num_8,
        Num_9,
        Num_0,
        ChapterNext,
        ChapterPrev,
    }

    public class IRCManager : IMessageFilter {
        /// <summary>
        /// Returns the same object as Instance; each call also writes a deprecation trace line.
        /// </summary>
        public static IRCManager CreateIRCManager() {
            PTrace.D2("PMC.Base.Remote",
                "Using deprecated method. use Instance property instead");
            return Instance;
        }

        /// <summary>
        /// Created lazily on first read; the constructor runs Initialize, so the first access also
        /// installs the message filter.
        /// </summary>
        public static IRCManager Instance {
            get {
                if (_manager == null) {
                    _manager = new IRCManager();
                }
                return _manager;
            }
        }
        private static IRCManager _manager	= null;

        public event IRCEventHandler IRCKeyPressed;

        /// <summary>
        /// Set and cleared by key-down and key-up of Ctrl and Shift; both must be true for a key to
        /// be handled.
        /// </summary>
        bool pressedShift						=	false;
        bool pressedCtrl						=	false;
        /// <summary>
        /// Maps the virtual-key code of the chord's third key to an IRCMessage.
        /// </summary>
        Hashtable keyMsgTable					=	null;
        /// <summary>
        /// Maps an IRCMessage to the Keys value its chord is rewritten to instead of being raised.
        /// </summary>
        Hashtable translators					=	null;

        // using singleton pattern
        protected IRCManager() {
            System.Console.WriteLine("IRCManager " + Guid.NewGuid().ToString() + " created");
            Initialize();
        }

        /// <summary>
        /// Calls each subscriber on its own with a fresh IRCEventArgs, so an exception from one is
        /// swallowed and the rest are still called.
        /// </summary>
        public void RaiseIRCEvent(IRCMessage message) {
            if(IRCKeyPressed != null) {
                try {
                    // --- raise IRC key event to all registered delegates ---
                    foreach(Delegate d in IRCKeyPressed.GetInvocationList()) {
                        object[] arg = new object[]{this,new IRCEventArgs(message)};
                        try {
                            d.DynamicInvoke(arg);
                        }
                        catch {}
                    }
                }
                catch {}
            }
        }

        /// <summary>
        /// Replaces the translator and key tables with fresh ones, then registers this object as a
        /// filter on the application's message loop.
        /// </summary>
        public void Initialize() {
            translators=new Hashtable();
            InitializeKeyMessageTable();
            StartRemoteUtil();
            LinkToApplicationKeyboardEvents();
        }

        private void StartRemoteUtil() {
        }

        /// <summary>
        /// Keeps the first translator for a message; a later call for the same message is ignored
        /// until RemoveTranslator clears it.
        /// </summary>
        public void AddTranslator(IRCMessage message, Keys key) {
            if(!translators.ContainsKey(message)) {
                translators.Add(message, key);
            }
        }

        public void RemoveTranslator(IRCMessage message) {
            if(translators.ContainsKey(message))	{
                translators.Remove(message);
            }
        }

        /// <summary>
        /// Keys are virtual-key codes, which for uppercase letters and digits equal their character
        /// codes. Lowercase letters land on function keys: 'p' is 0x70, Keys.F1, so 'p' to 's' are
        /// F1 to F4, 't' to 'w' are F5 to F8, and 'x', 'z', '{' are F9, F11, F12; '.' is 0x2E,
        /// Keys.Delete. Hashtable.Add throws on a repeated key, so each key may appear only once.
        /// </summary>
        private void InitializeKeyMessageTable() {
            keyMsgTable=new Hashtable();
            keyMsgTable.Add((Keys)'Q', IRCMessage.Power);
            keyMsgTable.Add((Keys)'W', IRCMessage.Menu);
            keyMsgTable.Add((Keys)'E', IRCMessage.LiveTV);
            keyMsgTable.Add((Keys)'R', IRCMessage.JumpBack);
            keyMsgTable.Add((Keys)'T', IRCMessage.JumpForward);

            keyMsgTable.Add((Keys)'Z', IRCMessage.P);
            keyMsgTable.Add((Keys)'U', IRCMessage.L);
            keyMsgTable.Add((Keys)'I', IRCMessage.I);
            keyMsgTable.Add((Keys)'O', IRCMessage.AV);
            keyMsgTable.Add((Keys)'P', IRCMessage.Zoom);
            keyMsgTable.Add((Keys)'A', IRCMessage.Fullscreen);

            keyMsgTable.Add((Keys)'S', IRCMessage.VolUp);
            keyMsgTable.Add((Keys)'D', IRCMessage.VolDown);
            keyMsgTable.Add((Keys)'F', IRCMessage.Mute);

            keyMsgTable.Add((Keys)'G', IRCMessage.ChannelUp);
            keyMsgTable.Add((Keys)'H', IRCMessage.ChannelDown);
            keyMsgTable.Add((Keys)'J', IRCMessage.ChannelLast);

            keyMsgTable.Add((Keys)'t', IRCMessage.Left);
            keyMsgTable.Add((Keys)'u', IRCMessage.Right);
            keyMsgTable.Add((Keys)'v', IRCMessage.Up);
            keyMsgTable.Add((Keys)'w', IRCMessage.Down);
            keyMsgTable.Add((Keys)'C', IRCMessage.Select);

            keyMsgTable.Add((Keys)'V', IRCMessage.Record);
            keyMsgTable.Add((Keys)'B', IRCMessage.Pause);
            keyMsgTable.Add((Keys)'N', IRCMessage.Play);
            keyMsgTable.Add((Keys)'M', IRCMessage.Stop);
            keyMsgTable.Add((Keys)'K', IRCMessage.Rewind);
            keyMsgTable.Add((Keys)'L', IRCMessage.Forward);

            keyMsgTable.Add((Keys)'p', IRCMessage.TV);
            keyMsgTable.Add((Keys)'q', IRCMessage.Teletext);
            keyMsgTable.Add((Keys)'r', IRCMessage.Radio);
            keyMsgTable.Add((Keys)'s', IRCMessage.EPG);

            keyMsgTable.Add((Keys)'1', IRCMessage.Num_1);
            keyMsgTable.Add((Keys)'2', IRCMessage.Num_2);
            keyMsgTable.Add((Keys)'3', IRCMessage.Num_3);
            keyMsgTable.Add((Keys)'4', IRCMessage.Num_4);
            keyMsgTable.Add((Keys)'5', IRCMessage.Num_5);
            keyMsgTable.Add((Keys)'6', IRCMessage.Num_6);
            keyMsgTable.Add((Keys)'7', IRCMessage.Num_7);
            keyMsgTable.Add((Keys)'8', IRCMessage.Num_8);
            keyMsgTable.Add((Keys)'9', IRCMessage.Num_9);
            keyMsgTable.Add((Keys)'0', IRCMessage.Num_0);

            keyMsgTable.Add(Keys.Escape, IRCMessage.BrowserBack);
            keyMsgTable.Add((Keys)'.', IRCMessage.Del);

            keyMsgTable.Add((Keys)'x', IRCMessage.A);
            keyMsgTable.Add((Keys)'Y', IRCMessage.B);
            keyMsgTable.Add((Keys)'z', IRCMessage.C);
            keyMsgTable.Add((Keys)'{', IRCMessage.Help);
            keyMsgTable.Add((Keys)'X', IRCMessage.AlphaNumSwitch);
        }

        private void LinkToApplicationKeyboardEvents() {
            Application.AddMessageFilter(this);
        }

        /// <summary>
        /// Returning true swallows the key-down. With a translator, WParam is replaced by the
        /// translated key and false is returned, so the window receives that key instead and no
        /// event is raised. Unknown keys are traced and passed on unchanged.
        /// </summary>
        private bool HandleKey(ref Message m,Keys key) {
            if(keyMsgTable.ContainsKey(key)) {
                IRCMessage message=(IRCMessage)keyMsgTable[key];
                PTrace.D2("PMC.Base.Remote", "IRCMessage: " + message);
                if(translators.ContainsKey(message)) {
                    Keys translateKey		=	(Keys)translators[message];
                    m.WParam					=	new System.IntPtr((int)translateKey);
                    return false;
                }				
                RaiseIRCEvent(message);
                return true;
            }
            else {
                PTrace.D2("PMC.Base.Remote", "Unknown Key: " + key);
            }
            return false;
        }

        private const int WM_KEYDOWN			=	0x100;
        private const int WM_KEYUP				=	0x101;
        /// <summary>
        /// Example: holding Ctrl, then Shift, then pressing Q sends key-downs for ControlKey,
        /// ShiftKey and 'Q'; the first two set the flags and the third raises Power. Only a handled
        /// chord key is filtered; key-ups and all other messages return false.
        /// </summary>
        public bool PreFilterMessage(ref Message m) {
            Keys	key;
            // ==== WM_KEYDOWN ==== PREFILTER ========================================================
            if(m.Msg==WM_KEYDOWN) {
                key=(Keys)(m.WParam.ToInt32());
                // check if the key ctrl or shift has been pressed
                if(key==Keys.ControlKey) {
                    pressedCtrl=true;
                }
                else if(key==Keys.ShiftKey) {
                    pressedShift=true;
                }
                    // otherwise if both keys are already pressed
                else if(pressedShift==true && pressedCtrl==true) {
                    return HandleKey(ref m, key); // encapsulate the rest inside a method call
                }
            }
            // ==== WM_KEYUP ==== PREFILTER ========================================================
            if(m.Msg==WM_KEYUP) {
                key=(Keys)(m.WParam.ToInt32());
                // check if the key ctrl or shift has been released
                if(key==Keys.ControlKey) {
                    pressedCtrl=false;
                }
                else if(key==Keys.ShiftKey) {
                    pressedShift=false;
                }
            }
            return false; // don't filter any messages
        }
    }
}
