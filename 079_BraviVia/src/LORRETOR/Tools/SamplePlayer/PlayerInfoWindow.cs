/*
 * Borderless panel showing what the player is currently on: a channel's name, list position and
 * logo, or a media item's title and path. A current-object change redraws it without programme
 * data. An EPG-available event redraws it via Invoke, adding views of the current and next
 * programme. labelTitle is the only permanent control, and the Layout handler stacks all controls
 * and fits the height to them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Tools.SamplePlayer;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.EPG;
using BraviVia.LORRETOR.Tools.SamplePlayer.EPGBrowser;

namespace BraviVia.LORRETOR.Tools.SamplePlayer
{
	public class PlayerInfoWindow : CustomizableToolbox
	{
		private Label labelTitle;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PlayerInfoWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.FormBorderStyle = FormBorderStyle.None;
			this.Closed += new System.EventHandler(this_Closed);

			PlayerProcess.Instance.CurrentObjectChanged += new EventHandler(Instance_CurrentObjectChanged);
			LiveStreamEPGDecoderProcess.Instance.EPGEntryAvailable += new EventHandler(Instance_EPGEntryAvailable);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelTitle = new Label();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(8, 16);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(520, 23);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// PlayerInfoWindow
			// 
			this.ClientSize = new System.Drawing.Size(536, 46);
			this.Controls.Add(this.labelTitle);
			this.Layout += new LayoutEventHandler(PlayerInfoWindow_Layout);
			this.Name = "PlayerInfoWindow";
			this.Text = "PlayerInfoWindow";
			this.ResumeLayout(false);
		}
		#endregion 

		private void this_Closed(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// labelTitle gets 30 pixels and each later control 25, at x = 20 with the width reduced by
		/// 40. The step is height + 5 + (height - 20) / 2, which is 40 for the title and then 32.
		/// So the title plus two EPG views give a height of 104.
		/// </summary>
		private void PlayerInfoWindow_Layout(object sender, LayoutEventArgs e)
		{
			int width = this.ClientSize.Width;
			int height = this.ClientSize.Height;
			int controlHeight = 30;
			int y = 0;

			foreach (Control control in this.Controls)
			{
				control.Location = new Point(20, y);
				control.Size = new Size(width - 40, controlHeight);

				y += (controlHeight + 5 + (controlHeight - 20) / 2);
				controlHeight = 25;
			}

			this.ClientSize = new Size(width, y);
		}

		private delegate void UpdateViewDelegate();

		/// <summary>
		/// A channel descriptor is replaced by its first matching Channel. If none matches, the
		/// window hides. Old views are removed before the type check, so every call clears EPG
		/// views, even when showEPG is false.
		/// </summary>
		private void UpdateView(bool showEPG)
		{
			object currentObject = PlayerProcess.Instance.CurrentObject;

			if (currentObject is IChannelDescriptor)
			{
				ArrayList channels = Channel.GetChannelFromChannelDescriptor(currentObject);

				if (channels != null && channels.Count > 0)
					currentObject = channels[0];
			}

			RemoveTemporaryControls();

			if (currentObject is Channel)
			{
				this.SuspendLayout();

				Channel channel = currentObject as Channel;
				int pos = -1;

				ChannelList list = MainAppEntry.PlayerControlWindow.CurrentChannelList;

				// pos stays -1 when no list is current or the channel isn't in it, and then no
				// position is appended.
				if (list != null)
					pos = list.IndexOf(channel);

				labelTitle.Text = channel.Name;
			
				if (pos != -1)
					labelTitle.Text += (" (" + pos + ")");

				// The logo is loaded once and cached on the channel, with a relative name resolved
				// against the start-up folder. A failed load leaves the cache null, so the next
				// update retries.
				if (channel.StationLogoCache == null && channel.StationLogoFilename != null)
				{
					string filename = channel.StationLogoFilename;

					if (!System.IO.Path.IsPathRooted(filename))
						filename = System.IO.Path.Combine(Application.StartupPath, channel.StationLogoFilename);

					try
					{
						channel.StationLogoCache = Image.FromFile(filename);
					}
					catch {}
				}

				labelTitle.Image = channel.StationLogoCache as Image;

				if (showEPG)
				{
					EPGEntry entry;
					EPGEntryShortInfoView eevinfo;

					entry = EPGEntryHelper.GetEPGEntry(channel);

					if (entry != null)
					{
						eevinfo = new EPGEntryShortInfoView();
						eevinfo.EPGEntry = entry;
					
						this.Controls.Add(eevinfo);

						entry = EPGEntryHelper.GetNextEPGEntry(entry);

						if (entry != null)
						{
							eevinfo = new EPGEntryShortInfoView();
							eevinfo.EPGEntry = entry;
					
							this.Controls.Add(eevinfo);
						}
					}
				}

				this.ResumeLayout(true);
				this.Show();
			}
			else if (currentObject is BaseMediaItem)
			{
				BaseMediaItem mediaItem = currentObject as BaseMediaItem;

				if (mediaItem.Title != null)
					labelTitle.Text = mediaItem.Title + " (" + mediaItem.StoragePath + ")";
				else
					labelTitle.Text = mediaItem.StoragePath;

				labelTitle.Image = null;

				this.Show();
			}
			else
				this.Hide();
		}

		private void RemoveTemporaryControls()
		{
			int i = 0;

			// The index advances only past labelTitle, because RemoveAt shifts later controls
			// down.
			while (i < this.Controls.Count)
				if (this.Controls[i] != labelTitle)
				{
					Control control = this.Controls[i];
					this.Controls.RemoveAt(i);
					control.Dispose();
				}
				else
					i++;
		}

		// event functions ---------------------------------------

		private void Instance_CurrentObjectChanged(object sender, EventArgs e)
		{
			UpdateView(false);
		}


		private void Instance_EPGEntryAvailable(object sender, EventArgs e)
		{
			// If Invoke throws, for example before the window handle exists, the error is only
			// traced and the view is unchanged.
			try
			{
				Invoke(new UpdateViewDelegate(UpdateViewEPG));
			}
			catch (Exception ex)
			{
				QUASL.PTrace.DERR(ex.Message);
			}
		}

		private void UpdateViewEPG()
		{
			UpdateView(true);
		}
	}
}
