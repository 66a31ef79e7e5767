using System;
using System.Collections;
using System.Windows.Forms;

using LORRETOR.Logging;

using LORRETOR.UI.Palettes;

namespace LORRETOR.UI.Forms
{
	/// <summary>Shows and manages floating containers. Typically other objects ask the floating container 
	/// manager to show a form of a certain type. It then creates a floating container and puts the 
	/// form into this container. It then shows the desired form. </summary>
	public class FloatingContainerManager : IDisposable, IPaletteVisibilitySemaphor
	{
		/// <summary>
		/// Keyed by the form type's simple Name, so only one container per form type name can be
		/// open, even across namespaces.
		/// </summary>
		private Hashtable floatingContainersTable;

		/// <summary>Initializes the container manager.</summary>
		public FloatingContainerManager()
		{
			floatingContainersTable = new Hashtable();
		}

		/// <summary>Display a modeless floating container with the specified form.</summary>
		/// <param name="aBaseForm">The form to be displayed in the floating container.</param>
		/// <param name="closeOnDeactivate">Specifies whether the container should self-close if it loses focus.</param>
		/// <param name="aClosedEventHandler">A client event handler for the close event</param>
		/// <returns> True if the floating container was successfully shown. False if it was okay, but already showing.</returns>
		public bool ShowModelessContainer(BaseForm aBaseForm, bool closeOnDeactivate, EventHandler aClosedEventHandler)
		{
			// Modeless containers always get the menu titlebar here; the pushpin variant uses its
			// own window class.
			return ShowContainer(aBaseForm, closeOnDeactivate, DisplayType.Modeless, aClosedEventHandler, new FloatingContainerWindow(), TitlebarType.NormalTitlebar);
		}

		/// <summary>Display a modeless floating container with the specified form and a titlebar that has a pushpin button.</summary>
		/// <param name="aBaseForm">The form to be displayed in the floating container.</param>
		/// <param name="closeOnDeactivate">Specifies whether the container should self-close if it loses focus.</param>
		/// <param name="aClosedEventHandler">A client event handler for the close event</param>
		/// <returns> True if the floating container was successfully shown. False if it was okay, but already showing.</returns>
		public bool ShowModelessPushpinContainer(BaseForm aBaseForm, bool closeOnDeactivate, EventHandler aClosedEventHandler)
		{
			return ShowContainer(aBaseForm, closeOnDeactivate, DisplayType.Modeless, aClosedEventHandler, new PushpinContainerWindow(), TitlebarType.PushpinTitlebar);
		}

		/// <summary>Display a modal container with the specified form.</summary>
		/// <param name="aBaseForm">The form to be displayed in the floating container.</param>
		/// <param name="aTitlebarType">The titlebar type that should be displayed. Can be MenuTitlebar, PushpinTitlebar, or CloseBoxTitlebar.</param>
		public void ShowModalContainer(BaseForm aBaseForm, TitlebarType aTitlebarType)
		{
			// Modal containers never self-close on deactivation and get no client close handler;
			// the result is ignored.
			ShowContainer(aBaseForm, false, DisplayType.Modal, null, new FloatingContainerWindow(), aTitlebarType);
		}

		/// <summary>Get container by form type.</summary>
		/// <param name="aType">Type of form whose container we wish to get.</param>
		/// <returns>The container or null if not shown</returns>
		/// <remarks>Given the form type, GetContainer() looks up the 'open' floating container manager table and returns the window. If
		/// the floating container is not in the table, GetContainer() returns null.</remarks>
		public IFloatingContainer GetContainer(Type aType)
		{
			// The Hashtable indexer returns null for a missing key, so an absent form gives null
			// rather than throwing.
			return floatingContainersTable[aType.Name] as IFloatingContainer;
		}

		/// <summary>Get the contained form.</summary>
		/// <param name="aType">Type of form whose container we wish to get.</param>
		/// <returns>The contained form, or null if not shown</returns>
		public BaseForm GetForm(Type aType)
		{
			IFloatingContainer container = GetContainer(aType);

			if (container == null)
			{
				return null;
			}

			return container.CurrentForm;
		}

		/// <summary>Close the dialog with the specified container type.</summary>
		/// <param name="aType">Type of the dialog to get.</param>
		/// <remarks>Given the form type, CloseDialog looks up the 'open' floating container manager table and gets the window. If
		/// the window is found, it is closed.</remarks>
		public void CloseDialog(Type aType)
		{
			IFloatingContainer container = GetContainer(aType);
			if (container == null) 
			{
				return;
			}
			container.Close();
		}

		/// <summary>Set the topmost property of all floating container windows.</summary>
		/// <param name="topMost">True to make sure the floating container windows are topmost, otherwise false.</param>
		public void SetTopMostContainers(bool topMost)
		{
			// The table is null after Dispose, making this a no-op.
			if (floatingContainersTable == null) 
			{
				return;
			}

			// update all the containers
			IFloatingContainer container;
			foreach (DictionaryEntry entry in floatingContainersTable)
			{
				container = entry.Value as IFloatingContainer;
				if (container != null)
				{
					container.TopMost = topMost;
				}
			}
		}

		/// <summary>Disposes the dialog table and all floating containers.</summary>
		public void Dispose()
		{
			if (floatingContainersTable != null) 
			{
				// Containers are closed before the table is dropped because each close can reach
				// OnFloatingContainerClosed, which removes the entry from the table.
				CloseContainers ();

				floatingContainersTable = null;
			}
		}

		/// <summary>Asks whether the menu palette may hide or not by asking all containing menu forms.</summary>
		/// <returns>True, if all containing menu forms say yes, false otherwise.</returns>
		public bool CanHidePalettes()
		{
			// ask all the containers if it is okay to hide the palettes...
			// if not just return false, otherwise true
			if (floatingContainersTable != null)
			{
				// The first container that refuses decides; with no containers the palettes may
				// hide.
				foreach (DictionaryEntry entry in floatingContainersTable)
				{			
					IFloatingContainer container = entry.Value as IFloatingContainer;
					if (container != null) 
					{
						if (!container.CanHidePalettes)
						{
							if (container.CurrentForm != null)
							{
								Logger.GetLogger().Info("Container " + container.CurrentForm.GetType().Name + " kept the palettes.");
							}
							else
							{
								Logger.GetLogger().Info("A container container without contained form kept the palettes.");
							}
							return false;
						}
					}
				}
			}

			return true;
		}

		#region private methods

		/// <summary>Setups a new floating container before actually displaying it to the user.</summary>
		/// <param name="aContainer">The container to wrap the desired form.</param>
		/// <param name="aBaseForm">The form that will be displayed.</param>
		/// <param name="aTitlebarType">The type of Titlebar that should be displayed. Typically the value from menuForm.TitlebarType.</param>
		/// <param name="aClosedEventHandler">Event handler that the client wants to receive when the container was closed</param>
		private IFloatingContainer SetupContainer(FloatingContainerWindow aContainer, BaseForm aBaseForm, TitlebarType aTitlebarType, EventHandler aClosedEventHandler)
		{
			// The client handler is kept on the container rather than subscribed, so
			// OnFloatingContainerClosed calls it once, with this manager as sender.
			aContainer.ClosedEventHandler = aClosedEventHandler;
			aContainer.Closed += new EventHandler(OnFloatingContainerClosed);
			aContainer.TitlebarType = aTitlebarType;
			aContainer.CurrentForm = aBaseForm;

			// the type of the form will be put into the look up table for future reference
			string name = aBaseForm.GetType().Name;
			// Add throws on a duplicate type name; ShowContainer checks GetContainer first to
			// avoid that.
			floatingContainersTable.Add(name, aContainer);

			return aContainer;
		}

		private void RemoveContainer(IFloatingContainer aContainer)
		{
			if (aContainer == null)
			{
				return;
			}

			FloatingContainerWindow floatingContainer = aContainer as FloatingContainerWindow;

			// Search the wanted dialog in the loockup table
			string keyName = string.Empty;
			
			// Reverse lookup by reference, since the closing container does not know its key.
			foreach (DictionaryEntry entry in floatingContainersTable)
			{
				if (entry.Value as FloatingContainerWindow == floatingContainer) 
				{
					keyName = entry.Key.ToString();
				}
			}

			// Already removed or never added: nothing to undo.
			if (keyName == string.Empty) 
			{
				return;
			}

			// remove the container from the table
			floatingContainersTable.Remove(keyName);

			// remove the event handler
			floatingContainer.Closed -= new EventHandler(OnFloatingContainerClosed);

			floatingContainer = null;
		}

		/// <summary>Cause all floating containers to close. Typically happens during
		/// exit logic when the main form is about to terminate.</summary>
		private void CloseContainers()
		{
			// hashtable gets modified, so snapshot once
			ArrayList containers = new ArrayList(floatingContainersTable.Values);

			// Closing from a live enumeration of the table would throw InvalidOperationException
			// once an entry is removed.
			if (containers != null)
			{
				foreach (IFloatingContainer container in containers) 
				{
					container.Close();
				}
			}
		}

		/// <summary>Show a floating container.</summary>
		/// <param name="aBaseForm">BaseForm to show in the floating window.</param>
		private bool ShowContainer(BaseForm aBaseForm, bool closeOnDeactivate, DisplayType aDisplayType, EventHandler aClosedEventHandler, 
			FloatingContainerWindow aContainer, TitlebarType aTitlebarType)
		{
			// A null form returns false, the same result as an already showing form.
			if (aBaseForm == null)
			{
				return false;
			}

			Type formType = aBaseForm.GetType();
			IFloatingContainer container = GetContainer(formType);
			if (container != null) 
			{
				// An open form of this type is only brought forward; the passed container and
				// close handler are not used.
				container.ForceVisible();
				return false;
			}

			// create the container and put the form to display inside
			container = SetupContainer(aContainer, aBaseForm, aTitlebarType, aClosedEventHandler);

			// setup casecade closing on window dismissal
			container.CloseOnDeactivate = closeOnDeactivate;

			// show it... 
			container.ShowContainer(aDisplayType);

			return true;
		}
		#endregion

		#region event handler
		/// <summary>Event handler for when the user closes the floating container so we can remove
		/// the indexed form from the hashtable.</summary>
		/// <param name="sender">Sender of closed id.</param>
		/// <param name="e">Empty event parameter object.</param>
		private void OnFloatingContainerClosed(object sender, EventArgs e)
		{
			IFloatingContainer container = sender as IFloatingContainer;

			if (container != null)
			{
				if (container.ClosedEventHandler != null)
				{
					// Cleared before the call so a close raised again from inside the handler does
					// not invoke it twice.
					EventHandler handler = container.ClosedEventHandler;
					// clear out event handler
					container.ClosedEventHandler = null;
					handler (this, EventArgs.Empty);
				}
				// Removal runs after the client handler, so during that handler GetContainer still
				// finds this container.
				RemoveContainer(container);
			}
		}
		#endregion
	}
}
