/*
 * Keeps an ordered list of settings pages and a separate list of plugins, raising Added, Removed
 * and Selected events as the page list changes. Language, Apply, Reset and Cancel are forwarded to
 * every entry that implements ISettings, while other entries are stored but skipped. Plugins
 * receive the manager itself in InitializePlugins, so they need to be registered with AddPlugin
 * before that call.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace BraviVia.RALRONOR
{
	public class SettingsManager : SettingsBase, ISettingsManager, IList
	{
		public SettingsManager(SettingsControl sc)
		{
			m_SettingsControl = sc;
			base.Language = CultureInfo.CurrentUICulture;
			MinSize = new Size(640, 480);
		}


		// Plugins


		public void InitializePlugins()
		{
			foreach (ISettingsPlugin sp in m_Plugins)
				sp.Initialize(this);
		}

		public void ShutdownPlugins()
		{
			foreach (ISettingsPlugin sp in m_Plugins)
				sp.Shutdown();
		}

		public void AddPlugin(ISettingsPlugin sp)
		{
			m_Plugins.Add(sp);
		}

		ArrayList m_Plugins = new ArrayList();


		// Selected Index


		public int SelectedIndex
		{
			get { return m_nSelectedIndex; }
			set {
				// Only a change of index raises Selected, and the event carries the page at the
				// new index, so the value must address an existing entry.
				if (value != m_nSelectedIndex) {
					m_nSelectedIndex = value;
					Fire(Selected, this, m_Pages[m_nSelectedIndex]);
				}
			}
		}

		int m_nSelectedIndex = (-1);


		// Events


		public event SettingsEventHandler Added;
		public event SettingsEventHandler Removed;
		public event SettingsEventHandler Selected;


		// IList


		public bool IsReadOnly {
			get { return m_Pages.IsReadOnly; }
		}

		public object this[int index]
		{
			get { return m_Pages[index]; }
			set {
				object old = m_Pages[index];
				// A null slot, or assigning the same object again, changes nothing and raises no
				// event; otherwise Removed fires for the old page before Added fires for the new
				// one.
				if (old != null && old != value) {
					m_Pages[index] = value;
					Fire(Removed, this, old);
					Fire(Added, this, value);
				}
			}
		}

		public void RemoveAt(int index)
		{
			object o = m_Pages[index];
			m_Pages.RemoveAt(index);
			Fire(Removed, this, o);
		}

		public void Insert(int index, object value)
		{
			m_Pages.Insert(index, value);
			Fire(Added, this, value);
		}
				
		public void Remove(object value)
		{
			m_Pages.Remove(value);
			Fire(Removed, this, value);
		}

		public bool Contains(object value)
		{
			return m_Pages.Contains(value);
		}

		public void Clear()
		{
			// Removed fires for each page while it is still in the list, and the list is emptied
			// only afterwards.
			foreach (object o in m_Pages)
				Fire(Removed, this, o);
			
			m_Pages.Clear();
		}

		public int IndexOf(object o)
		{
			return m_Pages.IndexOf(o);
		}

		public int Add(object o)
		{
			// Added fires for the page before its additional items are appended, and the return
			// value is the page's own index: a page added at index 2 with two extras returns 2,
			// while the extras land at 3 and 4.
			int nResult = m_Pages.Add(o);
			Fire(Added, this, o);

			ISettings s = o as ISettings;
			if (s != null) {

				// Additional items go through Add again, so any that are ISettings bring in their
				// own additional items too.
				IList adds = s.AdditionalItems;
				if (adds != null) {
					foreach (object ao in adds)
						Add(ao);
				}
			}

			return nResult;
		}

		ArrayList m_Pages = new ArrayList();


		// ICollection


		public bool IsFixedSize {
			get { return m_Pages.IsFixedSize; }
		}

		public bool IsSynchronized {
			get { return m_Pages.IsSynchronized; }
		}

		public int Count {
			get { return m_Pages.Count; }
		}

		public void CopyTo(Array array, int index)
		{
			m_Pages.CopyTo(array, index);
		}

		public object SyncRoot {
			get { return m_Pages.SyncRoot; }
		}


		// IEnumerable


		public IEnumerator GetEnumerator()
		{
			return m_Pages.GetEnumerator();
		}


		// Language


		public override CultureInfo Language {
			get { return base.Language; }
			set {
				// The culture is stored, then pushed to each page, and only then is the control
				// asked to refresh, so the refresh sees pages that have already switched.
				base.Language = value;

				foreach (object o in this) {
					ISettings s = o as ISettings;
					if (s != null)
						s.Language = value;
				}

				if (m_SettingsControl != null)
					m_SettingsControl.UpdateUiLanguage();
			}
		}


		// Apply


		public override bool HasApply {
			// True as soon as one ISettings page offers Apply; an empty list gives false. HasReset
			// and HasCancel follow the same rule.
			get {
				foreach (object o in this) {
					ISettings s = o as ISettings;
					if (s != null && s.HasApply)
						return true;
				}
				return false;
			}
		}

		public override void Apply()
		{
			foreach (object o in this) {
				ISettings s = o as ISettings;
				if (s != null)
					s.Apply();
			}
		}

		// Reset


		public override bool HasReset {
			get {
				foreach (object o in this) {
					ISettings s = o as ISettings;
					if (s != null && s.HasReset)
						return true;
				}
				return false;
			}
		}

		public override void Reset()
		{
			foreach (object o in this) {
				ISettings s = o as ISettings;
				if (s != null)
					s.Reset();
			}
		}

		// Cancel


		public override bool HasCancel {
			get {
				foreach (object o in this) {
					ISettings s = o as ISettings;
					if (s != null && s.HasCancel)
						return true;
				}
				return false;
			}
		}

		public override void Cancel()
		{
			foreach (object o in this) {
				ISettings s = o as ISettings;
				if (s != null)
					s.Cancel();
			}
		}


		// Pages


		protected override Control CreatePage()
		{
			return null;
		}


		// Helper


		void Fire(SettingsEventHandler handler, object sender, object item)
		{
			// An event with no subscribers is null, so it is invoked only when set.
			if (handler != null)
				handler(sender, item);
		}


		SettingsControl		m_SettingsControl;
	}
}
