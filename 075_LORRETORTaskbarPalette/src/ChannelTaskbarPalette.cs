/*
 * Extends the base palette with next-item and previous-item buttons for a channel player. Its
 * constructor creates the two objects the base class leaves to subclasses, the player palette and
 * the controller, and wires the controller's events to the base handlers. The overrides let the
 * base handle the common control ids first. They then map the two extra ids onto the palette's
 * enable flags and click events, whose handlers post the commands through the channel controller.
 */
using System;
using LORRETOR.UI.Palettes;

namespace LORRETOR.Taskbar.Palette
{
	public class ChannelTaskbarPalette : TaskbarPalette
	{
		public ChannelTaskbarPalette() : base()
		{
			Log.Write(instanceCount, "ChannelTaskbarPalette: create");

			// Created before the controller, so the palette already exists once the controller's
			// receiver subscription lets messages reach the handlers below.
			playerPalette = new ChannelPlayerPaletteWithoutBridge();

			Log.Write(instanceCount, "ChannelTaskbarPalette: initialize mode");
			// monitorTaskbar was created by the base constructor, which runs first; the initial
			// layout follows the taskbar's current orientation.
			playerPalette.SetCurrentMode(monitorTaskbar.Position == TaskbarPositionEnum.Horizontal ?
											PlayerPaletteMode.TaskbarHorizontal : PlayerPaletteMode.TaskbarVertical,
											true);

			playerPalette.TaskbarMode += new CheckedChangedHandler(OnTaskbarMode);

			taskbarController = new ChannelTaskbarController();
			// SetToolTip is not wired here; the base Initialize attaches it.
			taskbarController.Show += new VisibleChangedHandler(OnTaskbarShow);
			taskbarController.Hide += new VisibleChangedHandler(OnTaskbarHide);
			taskbarController.EnableButton += new ControlEnabledChangedHandler(OnTaskbarButtonEnabled);
			taskbarController.SubscribeButton += new ControlEnabledChangedHandler(OnTaskbarButtonSubscribe);
			taskbarController.ControlPropertyChanged += new ControlPropertyChangedHandler(OnControlPropertyChanged);
		}

		public override void Initialize()
		{
			Log.Write(instanceCount, "ChannelTaskbarPalette: initialize");

			base.Initialize();
		}

		public override void Uninitialize(bool parentDisposing)
		{
			Log.Write(instanceCount, "ChannelTaskbarPalette: uninitialize, parentDisposing = " + parentDisposing);

			base.Uninitialize(parentDisposing);

			// These two are not in the base list of removals, so they are detached here after the
			// base has released the shared ones.
			playerPalette.NextItem -= new EventHandler(OnNextItem);
			playerPalette.PreviousItem -= new EventHandler(OnPreviousItem);
		}

		protected override void OnTaskbarButtonEnabled(int buttonId, bool isEnabled)
		{
			Log.Write(instanceCount, "ChannelTaskbarPalette: WM_ENABLE_BUTTON received buttonId = " + buttonId +
						" isEnabled = " + isEnabled);

			base.OnTaskbarButtonEnabled(buttonId, isEnabled);

			if (buttonId == (int)ControlIdsEnum.NEXT_ITEM)
			{
				Log.Write(instanceCount, "ChannelTaskbarPalette: Enable NEXT_ITEM button");
				playerPalette.EnabledNextItemButton = isEnabled;
			}
			if (buttonId == (int)ControlIdsEnum.PREV_ITEM)
			{
				Log.Write(instanceCount, "ChannelTaskbarPalette: Enable PREV_ITEM button");
				playerPalette.EnabledPreviousItemButton = isEnabled;
			}
		}

		protected override void OnTaskbarButtonSubscribe(int buttonId, bool isEnabled)
		{
			Log.Write(instanceCount, "ChannelTaskbarPalette: WM_BUTTON_SUBSCRIBE received buttonId = " + buttonId +
						" isEnabled = " + isEnabled);

			base.OnTaskbarButtonSubscribe(buttonId, isEnabled);

			if (buttonId == (int)ControlIdsEnum.NEXT_ITEM)
			{
				Log.Write(instanceCount, "ChannelTaskbarPalette: Subscribe NEXT_ITEM button");
				if (isEnabled)
					playerPalette.NextItem += new EventHandler(OnNextItem);
				else
					playerPalette.NextItem -= new EventHandler(OnNextItem);
			}
			if (buttonId == (int)ControlIdsEnum.PREV_ITEM)
			{
				Log.Write(instanceCount, "ChannelTaskbarPalette: Subscribe PREV_ITEM button");
				if (isEnabled)
					playerPalette.PreviousItem += new EventHandler(OnPreviousItem);
				else
					playerPalette.PreviousItem -= new EventHandler(OnPreviousItem);
			}
		}

		/// <summary>
		/// Attached only while the media program subscribes NEXT_ITEM; the cast relies on the
		/// constructor having stored a ChannelTaskbarController.
		/// </summary>
		private void OnNextItem(object sender, EventArgs e)
		{
			Log.Write(instanceCount, "ChannelTaskbarPalette: action NEXT ITEM");

			((ChannelTaskbarController)taskbarController).NextItem();
		}

		private void OnPreviousItem(object sender, EventArgs e)
		{
			Log.Write(instanceCount, "ChannelTaskbarPalette: action PREVIOUS ITEM");

			((ChannelTaskbarController)taskbarController).PreviousItem();
		}
	}
}
