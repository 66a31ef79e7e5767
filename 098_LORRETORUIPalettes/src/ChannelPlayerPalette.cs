using System;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Palettes
{
	/// <summary>
	/// Player palette of the TV and radio players: the player buttons and the picture-in-picture
	/// buttons, with the channel bridge to the taskbar palette.
	/// </summary>
	public class ChannelPlayerPalette : PlayerPalette
	{
		private static readonly object CreatePipEvent = new object();
		private static readonly object PipSelectorEvent = new object();

		private GalrozaButton createPipButton;
		private GalrozaButton pipSelectorButton;

		public ChannelPlayerPalette() : base(new BridgeChannelPlayerPalette())
		{
			createPipButton = new GalrozaButton();
			pipSelectorButton = new GalrozaButton();
			AddButton(createPipButton, "createPipButton", 968, CreatePipEvent);
			AddButton(pipSelectorButton, "pipSelectorButton", 1008, PipSelectorEvent);
			this.Name = "ChannelPlayerPalette";
		}

		public event EventHandler CreatePip
		{
			add { AddEventHandler(CreatePipEvent, createPipButton, value); }
			remove { RemoveEventHandler(CreatePipEvent, createPipButton, value); }
		}

		public event EventHandler PipSelector
		{
			add { AddEventHandler(PipSelectorEvent, pipSelectorButton, value); }
			remove { RemoveEventHandler(PipSelectorEvent, pipSelectorButton, value); }
		}

		public bool EnableCreatePipButton
		{
			set { createPipButton.Enabled = value; }
		}

		public bool EnablePipSelectorButton
		{
			set { pipSelectorButton.Enabled = value; }
		}

		private void AddButton(GalrozaButton aButton, string aName, int x, object anEvent)
		{
			// In the drawer, right of the snapshot button; the skin names the controls by Name.
			aButton.Name = aName;
			aButton.Location = new System.Drawing.Point(x, 8);
			aButton.Size = new System.Drawing.Size(32, 32);
			aButton.Enabled = false;
			aButton.TabStop = false;
			aButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(anEvent, sender, e); };
			mainPanel.Controls.Add(aButton);
		}
	}
}
