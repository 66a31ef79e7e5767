/*
 * Registers forms by window handle in a table of entries, each holding the form's id, docking
 * type, arranging and bounding rules, aspect ratio and docked flag. Initialize must run first: it
 * loads the saved history, registers the owner and starts listening to the owner's moves, resizes
 * and closing. Each Add restores saved bounds and ratio by id, then lets a docked child's
 * arranging rule place it. When the owner moves, docked children are placed again through the same
 * rule or, lacking one, through the bounding rule given the old and new owner bounds. Closing a
 * child or the owner saves states into the history, which is written whole to a per-user file on
 * every save.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace LORRETOR.UI.Docking
{
	/// <summary>
	/// Keeps the palette and picture-in-picture windows placed around the main (owner) form: docked
	/// windows follow the owner through their arranging or bounding rule, and each window's bounds
	/// and aspect ratio are kept by its id from one start to the next (with the FormStateSaving and
	/// FormStateRestoring events letting the owners of the windows add their own state).
	/// </summary>
	public class DockingManager
	{
		/// <summary>
		/// One registered window, keyed in the table by its form's handle; public methods given a
		/// handle that was never added, or whose window has closed, return quietly or a neutral
		/// value.
		/// </summary>
		private class Entry
		{
			public Form Form;
			public string Id;
			public DockingType Type;
			public IArrangingRule ArrangingRule;
			public IBoundingRule BoundingRule;
			/// <summary>
			/// Client width over client height, as ApplyAspectRatio divides by it; zero or below
			/// means no ratio is kept.
			/// </summary>
			public double AspectRatio;
			/// <summary>
			/// True exactly when Type carries the Owner flag, as set by Add and SetDocked; only
			/// docked windows follow the owner.
			/// </summary>
			public bool IsDocked;
		}

		private static DockingManager instance;

		private Form owner;
		/// <summary>
		/// Owner bounds as of the last move or resize, handed to bounding rules as the old bounds
		/// before being replaced.
		/// </summary>
		private Rectangle ownerBounds;
		private IBoundingRule defaultBoundingRule;
		private IBoundingRule forcedBoundingRule;
		private IBoundingRule configBoundingRule;
		private IArrangingRule defaultArrangingRule;
		private IArrangingRule configArrangingRule;
		private Hashtable entries = new Hashtable();
		/// <summary>
		/// Id to FormState, read lazily from the history file; null until LoadHistory or GetHistory
		/// runs.
		/// </summary>
		private Hashtable history;

		public event FormDockedStateEventHandler DockedStateChanged;
		public event FormStateEventHandler FormStateRestoring;
		public event FormStateEventHandler FormStateSaving;

		/// <summary>
		/// Creates the shared manager on first call; after SetInstance every caller gets the
		/// replacement instead.
		/// </summary>
		public static DockingManager GetInstance()
		{
			if (instance == null)
			{
				instance = new DockingManager();
			}

			return instance;
		}

		public static void SetInstance(DockingManager aDockingManager)
		{
			instance = aDockingManager;
		}

		public bool Initialize(Form anOwner, IBoundingRule aDefaultBoundingRule, IBoundingRule aForcedBoundingRule, IBoundingRule aConfigBoundingRule, IArrangingRule aDefaultArrangingRule, IArrangingRule aConfigArrangingRule)
		{
			owner = anOwner;
			defaultBoundingRule = aDefaultBoundingRule;
			forcedBoundingRule = aForcedBoundingRule;
			configBoundingRule = aConfigBoundingRule;
			defaultArrangingRule = aDefaultArrangingRule;
			configArrangingRule = aConfigArrangingRule;

			// History is loaded before the owner's Add, so the owner gets its saved bounds too.
			LoadHistory();
			Add(owner, owner.Name, DockingType.None, null, null);

			// Read after the owner's Add because Add may have moved the owner to its saved bounds;
			// the first move event then compares against those.
			ownerBounds = owner.Bounds;
			owner.LocationChanged += new EventHandler(OnOwnerBoundsChanged);
			owner.SizeChanged += new EventHandler(OnOwnerBoundsChanged);
			owner.Closing += new System.ComponentModel.CancelEventHandler(OnOwnerClosing);

			return true;
		}

		/// <summary>
		/// Forgets every saved window state.
		/// </summary>
		public void ClearHistory()
		{
			// The empty table is written to the file at once, so the next start restores nothing
			// either.
			history = new Hashtable();
			SaveHistory();
		}

		public bool HasBoundsSaved(string aFormId)
		{
			// Looks only at the history, so a window registered this session but never closed
			// still counts as unsaved.
			return GetHistory()[aFormId] != null;
		}

		public void AddPaletteForm(Form aForm, string aFormId, DockingType aDockingType, IArrangingRule anArrangingRule, IBoundingRule aBoundingRule)
		{
			// A null bounding rule falls back to the config bounding rule given to Initialize.
			Add(aForm, aFormId, aDockingType, anArrangingRule, aBoundingRule != null ? aBoundingRule : configBoundingRule);
		}

		public void AddPipForm(Form aForm, string aFormId, DockingType aDockingType)
		{
			// No arranging rule is passed, so the Arrange inside Add leaves the window where the
			// history put it.
			Add(aForm, aFormId, aDockingType, null, defaultBoundingRule);

			// A new window without saved bounds gets a free cell of the default arrangement.
			if (!HasBoundsSaved(aFormId) && defaultArrangingRule != null && owner != null)
			{
				// GetChildBounds leaves this form out, so its own current bounds do not count as
				// taken.
				aForm.Bounds = defaultArrangingRule.GetBounds(owner.Bounds, aForm.Bounds, GetChildBounds(aForm), owner.WindowState);
			}
		}

		public bool IsDocked(IntPtr aHandle)
		{
			Entry entry = (Entry)entries[aHandle];
			return entry != null && entry.IsDocked;
		}

		public void SetDockingType(IntPtr aHandle, DockingType aDockingType)
		{
			Entry entry = (Entry)entries[aHandle];
			if (entry == null)
			{
				return;
			}

			entry.Type = aDockingType;
			// SetDocked raises DockedStateChanged only when the docked state actually flips;
			// Arrange then moves the window only if it is now docked and has an arranging rule.
			SetDocked(entry, (aDockingType & DockingType.Owner) != 0);
			Arrange(entry);
		}

		/// <summary>
		/// The other registered windows whose bounds overlap the given window.
		/// </summary>
		public ArrayList GetOverlappedForms(IntPtr aHandle)
		{
			ArrayList forms = new ArrayList();
			Entry entry = (Entry)entries[aHandle];
			if (entry == null)
			{
				return forms;
			}

			foreach (Entry other in entries.Values)
			{
				// Skips the owner, the window itself and hidden windows; Rectangle.IntersectsWith
				// needs a shared area, so windows that only touch edges do not count.
				if (other != entry && other.Form != owner && other.Form.Visible && other.Form.Bounds.IntersectsWith(entry.Form.Bounds))
				{
					forms.Add(other.Form);
				}
			}

			return forms;
		}

		/// <summary>
		/// Moves a docked window (or any window when forced) up or down.
		/// </summary>
		public void TranslateVertically(IntPtr aHandle, int anOffsetY, bool force)
		{
			Entry entry = (Entry)entries[aHandle];
			if (entry != null && (entry.IsDocked || force))
			{
				// Only Top changes, so size and horizontal place are kept.
				entry.Form.Top += anOffsetY;
			}
		}

		public void SetAspectRatio(IntPtr aHandle, double anAspectRatio)
		{
			Entry entry = (Entry)entries[aHandle];
			if (entry != null)
			{
				entry.AspectRatio = anAspectRatio;
			}
		}

		public double GetAspectRatio(IntPtr aHandle)
		{
			Entry entry = (Entry)entries[aHandle];
			// Zero both for an unknown handle and for a window without a ratio.
			return (entry != null) ? entry.AspectRatio : 0;
		}

		/// <summary>
		/// Fits the window's height to its width and aspect ratio (none set: nothing changes).
		/// </summary>
		public void ApplyAspectRatio(IntPtr aHandle)
		{
			Entry entry = (Entry)entries[aHandle];
			if (entry == null || entry.AspectRatio <= 0)
			{
				return;
			}

			Form form = entry.Form;
			// The border height is added back so that only the client area keeps the ratio: a 320
			// wide client at ratio 1.6 gets a 200 high client plus the frame.
			int borderHeight = form.Height - form.ClientSize.Height;
			form.Height = (int)(form.ClientSize.Width / entry.AspectRatio) + borderHeight;
		}

		public Size GetSize(IntPtr aHandle)
		{
			Entry entry = (Entry)entries[aHandle];
			return (entry != null) ? entry.Form.Size : Size.Empty;
		}

		/// <summary>
		/// Gives every picture-in-picture window the same aspect ratio and size.
		/// </summary>
		public void MakeAllSameSize(double anAspectRatio, Size aSize)
		{
			foreach (Entry entry in entries.Values)
			{
				// Only entries whose type carries the FreeDock flag change; the owner and the
				// other windows keep their size.
				if ((entry.Type & DockingType.FreeDock) != 0)
				{
					entry.AspectRatio = anAspectRatio;
					entry.Form.Size = aSize;
				}
			}
		}

		#region Private methods
		private Entry Add(Form aForm, string aFormId, DockingType aDockingType, IArrangingRule anArrangingRule, IBoundingRule aBoundingRule)
		{
			Entry entry = new Entry();
			entry.Form = aForm;
			entry.Id = aFormId;
			entry.Type = aDockingType;
			entry.ArrangingRule = anArrangingRule;
			entry.BoundingRule = aBoundingRule;
			entry.IsDocked = (aDockingType & DockingType.Owner) != 0;
			// Reading Handle creates the window handle if it does not exist yet; adding the same
			// form again replaces its entry.
			entries[aForm.Handle] = entry;

			FormState state = (FormState)GetHistory()[aFormId];
			if (state != null)
			{
				// Saved bounds are applied only when HasBoundsInVisibleArea allows; the ratio and
				// the restoring event apply either way.
				if (state.HasBoundsInVisibleArea())
				{
					aForm.Bounds = state.Bounds;
				}
				entry.AspectRatio = state.AspectRatio;
				if (FormStateRestoring != null)
				{
					FormStateRestoring(aForm, aFormId, state);
				}
			}

			if (aForm != owner)
			{
				aForm.Closing += new System.ComponentModel.CancelEventHandler(OnChildClosing);
				aForm.Closed += new EventHandler(OnChildClosed);
				// Runs after the restore, so a docked child with an arranging rule ends at the
				// rule's place, not its saved one.
				Arrange(entry);
			}

			return entry;
		}

		private void SetDocked(Entry anEntry, bool isDocked)
		{
			if (anEntry.IsDocked == isDocked)
			{
				return;
			}

			anEntry.IsDocked = isDocked;
			if (DockedStateChanged != null)
			{
				// Reports the window's and the owner's bounds at the moment of the change; an
				// empty rectangle stands for no owner.
				DockingState state = new DockingState(anEntry.Form.Bounds, owner != null ? owner.Bounds : Rectangle.Empty);
				state.IsDocked = isDocked;
				DockedStateChanged(anEntry.Form, state);
			}
		}

		/// <summary>
		/// Places a docked window by its arranging rule at the owner's current bounds.
		/// </summary>
		private void Arrange(Entry anEntry)
		{
			if (owner == null || !anEntry.IsDocked || anEntry.ArrangingRule == null)
			{
				return;
			}

			// The rule receives the owner bounds, the window's current bounds, the other
			// children's bounds and the owner's window state.
			anEntry.Form.Bounds = anEntry.ArrangingRule.GetBounds(owner.Bounds, anEntry.Form.Bounds, GetChildBounds(anEntry.Form), owner.WindowState);
		}

		private ArrayList GetChildBounds(Form anExcludedForm)
		{
			ArrayList list = new ArrayList();
			foreach (Entry entry in entries.Values)
			{
				if (entry.Form != owner && entry.Form != anExcludedForm)
				{
					list.Add(entry.Form.Bounds);
				}
			}
			return list;
		}

		private void OnOwnerBoundsChanged(object sender, EventArgs e)
		{
			Rectangle newOwnerBounds = owner.Bounds;

			// Walks a copy of the values, so the table may change during the pass without breaking
			// the enumeration.
			foreach (Entry entry in new ArrayList(entries.Values))
			{
				if (entry.Form == owner || !entry.IsDocked)
				{
					continue;
				}

				// An arranging rule wins over a bounding rule; a docked window with neither stays
				// where it is.
				if (entry.ArrangingRule != null)
				{
					Arrange(entry);
				}
				else if (entry.BoundingRule != null)
				{
					// ownerBounds still holds the previous owner bounds here, so the rule sees
					// both the old and the new owner bounds.
					entry.Form.Bounds = entry.BoundingRule.GetBounds(ownerBounds, entry.Form.Bounds, newOwnerBounds, owner.WindowState);
				}
			}

			// Updated only after every window is placed, so all rules in one pass see the same old
			// bounds.
			ownerBounds = newOwnerBounds;
		}

		private void OnChildClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Form form = (Form)sender;
			Entry entry = (Entry)entries[form.Handle];
			if (entry != null)
			{
				// Saved at Closing, while the form still has its bounds and window state.
				Save(entry);
			}
		}

		private void OnChildClosed(object sender, EventArgs e)
		{
			Form form = (Form)sender;
			// A fresh delegate for the same method and target removes the earlier subscription,
			// since delegate equality compares both.
			form.Closing -= new System.ComponentModel.CancelEventHandler(OnChildClosing);
			form.Closed -= new EventHandler(OnChildClosed);

			// Matched by form and removed while walking a copy, because a Hashtable may not change
			// under its own enumeration.
			foreach (DictionaryEntry item in new Hashtable(entries))
			{
				if (((Entry)item.Value).Form == form)
				{
					entries.Remove(item.Key);
				}
			}
		}

		private void OnOwnerClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A close already cancelled by an earlier handler saves nothing.
			if (e.Cancel)
			{
				return;
			}

			// Every entry is saved, the owner included, and the history file is rewritten once per
			// entry.
			foreach (Entry entry in entries.Values)
			{
				Save(entry);
			}
		}

		private void Save(Entry anEntry)
		{
			Form form = anEntry.Form;
			// A minimized or maximized window stores its RestoreBounds, its normal-state bounds,
			// so the next start reopens it at normal size; the window state is stored alongside.
			Rectangle bounds = (form.WindowState == FormWindowState.Normal) ? form.Bounds : form.RestoreBounds;
			FormState state = new FormState(bounds, form.WindowState, anEntry.AspectRatio);

			if (FormStateSaving != null)
			{
				// Handlers may add their own data to the state before it is stored.
				FormStateSaving(form, anEntry.Id, state);
			}

			// A later save under the same id overwrites the earlier one, so windows sharing an id
			// share one state.
			GetHistory()[anEntry.Id] = state;
			SaveHistory();
		}

		private Hashtable GetHistory()
		{
			if (history == null)
			{
				// Loaded on first use when Initialize has not run.
				LoadHistory();
			}
			return history;
		}

		private static string GetHistoryPath()
		{
			// LocalUserAppDataPath is a per-user folder that WinForms derives from the
			// application's company, product and version attributes.
			return Path.Combine(Application.LocalUserAppDataPath, "DockingHistory.dat");
		}

		private void LoadHistory()
		{
			// Set before the try, so any failure, a failing cast to Hashtable included, leaves an
			// empty table rather than null.
			history = new Hashtable();

			try
			{
				if (File.Exists(GetHistoryPath()))
				{
					using (FileStream stream = File.OpenRead(GetHistoryPath()))
					{
						history = (Hashtable)new BinaryFormatter().Deserialize(stream);
					}
				}
			}
			catch (Exception)
			{
				// an unreadable history starts empty
			}
		}

		private void SaveHistory()
		{
			// File.Create truncates an existing file, so the whole table is written each time;
			// failures here are not caught and reach the caller.
			using (FileStream stream = File.Create(GetHistoryPath()))
			{
				new BinaryFormatter().Serialize(stream, history);
			}
		}
		#endregion
	}
}
