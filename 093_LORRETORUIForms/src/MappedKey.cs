/*
 * Names the UI's keyboard commands as fixed static instances, each holding one or more Windows
 * Forms key combinations that trigger it. A key handler calls IsEqual to ask an instance whether a
 * KeyEventArgs or Keys value is one of its combinations. GetKeyEventArgs builds a synthetic event
 * from the first combination. Combinations are added only in the private constructor, so the
 * commands and their bindings are fixed once the type is initialised.
 */
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
	public class MappedKey
	{
		public static readonly MappedKey HOME     = new MappedKey(Keys.Escape);
		/// <summary>
		/// PARENT and PREVIOUS_TITLE both hold Control+Left, so IsEqual on either returns true for
		/// that key press; which command acts depends on the order in which the caller tests them.
		/// </summary>
		public static readonly MappedKey PARENT   = new MappedKey(Keys.Control | Keys.Left);
		public static readonly MappedKey MOVE_UP  = new MappedKey(Keys.Up);
		public static readonly MappedKey MOVE_DOWN= new MappedKey(Keys.Down);
		public static readonly MappedKey MOVE_LEFT= new MappedKey(Keys.Left);
		public static readonly MappedKey MOVE_RIGHT= new MappedKey(Keys.Right);
		public static readonly MappedKey SELECT=new MappedKey(Keys.Enter);

		/// <summary>
		/// Keys.Add is the numeric keypad plus key. The second binding, Control+PageUp, does not
		/// collide with CHANNEL_UP (PageUp alone) because matching is exact on modifiers.
		/// </summary>
		public static readonly MappedKey VOLUME_UP= new MappedKey(Keys.Add,Keys.Control | Keys.PageUp);
		public static readonly MappedKey VOLUME_DOWN= new MappedKey(Keys.Subtract,Keys.Control| Keys.PageDown);
		public static readonly MappedKey VOLUME_MUTE = new MappedKey(Keys.M);
		public static readonly MappedKey CHANNEL_UP  = new MappedKey(Keys.PageUp);
		public static readonly MappedKey CHANNEL_DOWN= new MappedKey(Keys.PageDown);
		public static readonly MappedKey LAST_CHANNEL= new MappedKey(Keys.Alt | Keys.L );
		public static readonly MappedKey PREVIOUS_TITLE= new MappedKey(Keys.Control | Keys.Left );
		public static readonly MappedKey NEXT_TITLE  = new MappedKey(Keys.Control | Keys.Right);
		public static readonly MappedKey JUMP_BACKWARD=new MappedKey(Keys.Alt | Keys.Left);
		public static readonly MappedKey JUMP_FORWARD=new MappedKey(Keys.Alt | Keys.Right);

		public static readonly MappedKey PLAY = new MappedKey(Keys.P);
		public static readonly MappedKey STOP = new MappedKey(Keys.S);
		public static readonly MappedKey PAUSE= new MappedKey(Keys.Space);
		public static readonly MappedKey RECORD=new MappedKey(Keys.C);
        public static readonly MappedKey FAST_FORWARD = new MappedKey(Keys.F);
        public static readonly MappedKey FAST_BACKWARD = new MappedKey(Keys.R);

		public static readonly MappedKey BEGIN = new MappedKey(Keys.Home);
		public static readonly MappedKey END   = new MappedKey(Keys.End);

		public static readonly MappedKey MENU= new MappedKey(Keys.Alt | Keys.M);
		public static readonly MappedKey INFO= new MappedKey(Keys.Alt | Keys.I, Keys.OemQuestion);
        public static readonly MappedKey ZOOM= new MappedKey(Keys.Alt | Keys.Z);
		/// <summary>
		/// Two bindings, Alt+F and Alt+Enter; Enter without Alt matches SELECT instead, since
		/// modifiers must match exactly.
		/// </summary>
		public static readonly MappedKey FULLSCREEN= new MappedKey(Keys.Alt | Keys.F, Keys.Alt | Keys.Enter);
		public static readonly MappedKey ASPECT_RATIO= new MappedKey(Keys.A);

		public static readonly MappedKey TV = new MappedKey(Keys.F5);
		public static readonly MappedKey TELETEXT = new MappedKey(Keys.F6);
		// radio shortcut
		public static readonly MappedKey RADIO = new MappedKey(Keys.F7);
		public static readonly MappedKey EPG= new MappedKey(Keys.F8);

		public static readonly MappedKey REFRESH= new MappedKey(Keys.Control | Keys.R);
		public static readonly MappedKey SHUFFLE= new MappedKey(Keys.Alt | Keys.A);
		public static readonly MappedKey REPEAT= new MappedKey(Keys.Alt | Keys.B);
		public static readonly MappedKey THUMBNAIL= new MappedKey(Keys.Alt | Keys.C);
		public static readonly MappedKey PLAYLIST= new MappedKey(Keys.Alt | Keys.P);

		/// <summary>
		/// Control plus keypad plus differs from VOLUME_UP, which is the keypad plus with no
		/// modifier, so the two never match the same press.
		/// </summary>
		public static readonly MappedKey INCREASE_WINDOW_SIZE= new MappedKey(Keys.Control | Keys.Add, Keys.Control | Keys.C);
		public static readonly MappedKey DECREASE_WINDOW_SIZE= new MappedKey(Keys.Control | Keys.Subtract, Keys.Control | Keys.D);

		public static readonly MappedKey TRANSPARENT_TELETEXT= new MappedKey(Keys.T);
		public static readonly MappedKey HIDE_TELETEXT= new MappedKey(Keys.V);
		public static readonly MappedKey TOGGLE_TELETEXT_DEBUG= new MappedKey(Keys.Control | Keys.Q);
		public static readonly MappedKey TOGGLE_REMOTE_MODE= new MappedKey(Keys.Control | Keys.M);

		/// <summary>
		/// Only the top-row digit keys are bound here; numpad digits do not match these instances,
		/// although NumericInput accepts both.
		/// </summary>
		public static readonly MappedKey DIGIT_0= new MappedKey(Keys.D0);
		public static readonly MappedKey DIGIT_1= new MappedKey(Keys.D1);
		public static readonly MappedKey DIGIT_2= new MappedKey(Keys.D2);
		public static readonly MappedKey DIGIT_3= new MappedKey(Keys.D3);
		public static readonly MappedKey DIGIT_4= new MappedKey(Keys.D4);
		public static readonly MappedKey DIGIT_5= new MappedKey(Keys.D5);
		public static readonly MappedKey DIGIT_6= new MappedKey(Keys.D6);
		public static readonly MappedKey DIGIT_7= new MappedKey(Keys.D7);
		public static readonly MappedKey DIGIT_8= new MappedKey(Keys.D8);
		public static readonly MappedKey DIGIT_9= new MappedKey(Keys.D9);

		#region member fields
		/// <summary>
		/// Holds boxed Keys values in the order given to the constructor; the first entry is the
		/// one GetKeyEventArgs reports.
		/// </summary>
		System.Collections.ArrayList mappedKeyList;
		#endregion

		#region constructors
		/// <summary>
		/// Every static field passes at least one key, so each instance's list has a first entry
		/// for GetKeyEventArgs.
		/// </summary>
		private MappedKey(params Keys[] someKeys)
		{
			mappedKeyList = new System.Collections.ArrayList();
			foreach (Keys I in someKeys)
			{
				AddMappedKey(I);
			}
		} // end MappedKey
		#endregion

		#region interface
		/// <summary>
		/// Compares KeyData, which includes modifier bits, by exact equality: Control+Shift+Left
		/// matches neither PARENT nor MOVE_LEFT, since neither holds that exact value.
		/// </summary>
		public bool IsEqual(KeyEventArgs e)
		{
			foreach (Keys I in mappedKeyList)
			{
				if (I == e.KeyData)
				{
					return true;
				}
			}
			return false;
		} //end IsEqual

		/// <summary>
		/// Same exact comparison against a raw Keys value, for callers that already hold KeyData or
		/// a combination built by hand.
		/// </summary>
		public bool IsEqual(Keys aKeys)
		{
			foreach (Keys I in mappedKeyList)
			{
				if (I == aKeys)
				{
					return true;
				}
			}
			return false;
		} //end IsEqual

		/// <summary>
		/// Reports only the first binding, e.g. Keys.Add for VOLUME_UP, never the Control+PageUp
		/// alternative.
		/// </summary>
		public KeyEventArgs GetKeyEventArgs()
		{
			return new KeyEventArgs((Keys)mappedKeyList[0]);
		}
		#endregion

		#region private methods
		private void AddMappedKey(Keys aKey)
		{
			mappedKeyList.Add(aKey);
		}
		#endregion
	}
}
