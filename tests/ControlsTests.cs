/*
 * Checks the skinned Windows Forms controls and the theme machinery behind them by drawing
 * controls to bitmaps and reading single pixels. Solid makes one-colour images for renderers, and
 * Pixel renders a control through DrawToBitmap, so no screen capture is needed. Small subclasses
 * expose protected key handlers, so tests can press keys without giving focus. Other tests cover
 * list paging and selection, borders, tree-view sizing and paint counts. Themes are loaded from a
 * folder and from zip archives, and controls make a round trip to XML and back through two sets of
 * updaters.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using BraviVia.BaseControls;
using BraviVia.BaseControls.Themes;
using BraviVia.BaseControls.XmlResource;
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.ListBox;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using ButtonRenderer = BraviVia.BaseControls.Themes.ButtonRenderer;

namespace MediaCenter.Tests
{
	public class ControlsTests
	{
		/// <summary>
		/// Calls OnKeyDown and OnKeyUp directly, so key presses reach the button without a focused
		/// window.
		/// </summary>
		class KeyButton : BraviVia.BaseControls.GalrozaButton
		{
			public void Down(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
			public void Up(Keys k) { OnKeyUp(new KeyEventArgs(k)); }
		}

		class KeyList : BraviVia.BaseControls.GalrozaListBox
		{
			public void Key(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
		}

		class ModelList : Elreno.Spezi.Controls.GalrozaListBox
		{
			public void Key(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
		}

		class PaintCountBox : BraviVia.BaseControls.GalrozaTextBox
		{
			public int Paints;
			/// <summary>
			/// 0x000F is the Win32 WM_PAINT message, so Paints counts real paint passes.
			/// </summary>
			protected override void WndProc(ref Message m)
			{
				// Hiding after 50 paints ends a repaint loop, so the test fails rather than hangs.
				if (m.Msg == 0x000F && ++Paints == 50)
					Visible = false;
				base.WndProc(ref m);
			}
		}

		static Bitmap Solid(Color color, int width, int height)
		{
			Bitmap b = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(b))
				g.Clear(color);
			return b;
		}

		static int Pixel(Control c, int x, int y)
		{
			// The bitmap is the control's full size, so any point inside the control can be
			// sampled.
			Bitmap bmp = new Bitmap(c.Width, c.Height);
			c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
			return bmp.GetPixel(x, y).ToArgb();
		}

		[Fact]
		public void ButtonImageFollowsItsState()
		{
			ButtonRenderer renderer = new ButtonRenderer();
			renderer.Image = Solid(Color.Red, 20, 20);
			renderer.ImageDown = Solid(Color.Lime, 20, 20);
			renderer.ImageDisabled = Solid(Color.Gray, 20, 20);
			// The renderer is registered in the global theme under "StateTest", and the button
			// finds it by that ThemeItemID.
			Theme.GlobalInstance.SetObject(typeof(IButtonRenderer), "StateTest", renderer);
			Form form = new Form();
			form.Show();
			KeyButton button = new KeyButton();
			button.Size = new Size(100, 30);
			button.ThemeItemID = "StateTest";
			form.Controls.Add(button);
			int clicks = 0;
			button.Click += delegate { clicks++; };
			// The point (50, 2) is near the top middle, inside the image for every state.
			Assert.Equal(Color.Red.ToArgb(), Pixel(button, 50, 2));
			button.Down(Keys.Enter);
			Assert.Equal(Color.Lime.ToArgb(), Pixel(button, 50, 2));
			button.Up(Keys.Enter);
			Assert.Equal(1, clicks);
			// Space only clicks once IgnoreSpaceKey is false, which takes the click count from 1
			// to 2.
			button.IgnoreSpaceKey = false;
			button.Down(Keys.Space);
			button.Up(Keys.Space);
			Assert.Equal(2, clicks);
			button.Enabled = false;
			Assert.Equal(Color.Gray.ToArgb(), Pixel(button, 50, 2));
			form.Close();
		}

		[Fact]
		public void CaptionBoxesPaintTheirImages()
		{
			System.Reflection.Assembly controls = typeof(Elreno.Spezi.Controls.Frame.ICaptionBoxes).Assembly;
			// The box types are created by name from the controls assembly. Each set of box images
			// is three copies of one solid colour.
			System.Func<Color, object> box = c => System.Activator.CreateInstance(
				controls.GetType("Elreno.Spezi.Controls.Frame.BoxImages"), Solid(c, 8, 8), Solid(c, 8, 8), Solid(c, 8, 8));
			Elreno.Spezi.Controls.Frame.ICaptionBoxes boxes = (Elreno.Spezi.Controls.Frame.ICaptionBoxes)System.Activator.CreateInstance(
				controls.GetType("Elreno.Spezi.Controls.Frame.DefaultCaptionBoxes"), box(Color.Red), box(Color.Lime), box(Color.Blue), box(Color.Yellow));
			boxes.AdjustRectangles(200);
			Size button = SystemInformation.CaptionButtonSize;
			// This is the centre of the rightmost caption button. For example, with 18-pixel
			// buttons and a 4-pixel frame border, right = 200 − 4 − 9 = 187, and the next two
			// centres are at 169 and 151.
			int right = 200 - SystemInformation.FrameBorderSize.Width - button.Width / 2, y = button.Height / 2;
			Bitmap bmp = new Bitmap(200, button.Height);
			using (Graphics g = Graphics.FromImage(bmp))
				boxes.Paint(g, FormWindowState.Normal);
			Assert.Equal(Color.Yellow.ToArgb(), bmp.GetPixel(right, y).ToArgb());
			Assert.Equal(Color.Lime.ToArgb(), bmp.GetPixel(right - button.Width, y).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(right - 2 * button.Width, y).ToArgb());
			using (Graphics g = Graphics.FromImage(bmp))
				boxes.Paint(g, FormWindowState.Maximized);
			// Only the middle box changes when maximised, to its fourth-listed image set (blue).
			Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(right - button.Width, y).ToArgb());
		}

		[Fact]
		public void ScrollBarWithoutArrowImagesPaintsItsKnobAtTheTop()
		{
			GalrozaScrollBar bar = new GalrozaScrollBar();
			bar.Image = Solid(Color.Black, 10, 10);
			bar.ImageKnobUp = bar.ImageKnobMiddle = bar.ImageKnobDown = Solid(Color.Red, 10, 2);
			bar.ImageKnobTile = Solid(Color.Red, 10, 1);
			bar.Size = new Size(10, 100);
			bar.ScrolledControl = new Elreno.Spezi.Controls.GalrozaListBox();
			// With no arrow images, the knob has to start at y = 0, so the top pixel shows the red
			// knob.
			Assert.Equal(Color.Red.ToArgb(), Pixel(bar, 5, 0));
		}

		[Fact]
		public void SkinImageTilesARectangleAwayFromTheOrigin()
		{
			BraviVia.Spezi.Themes.ImageRenderer renderer = new BraviVia.Spezi.Themes.ImageRenderer();
			renderer.Mode = BraviVia.Spezi.Themes.ImageRenderer.ModeType.Tile;
			renderer.SetImage(BraviVia.Spezi.Themes.ControlState.Normal, Solid(Color.Red, 4, 4));
			Bitmap bmp = new Bitmap(20, 20);
			using (Graphics g = Graphics.FromImage(bmp))
				renderer.Draw(new PaintEventArgs(g, Rectangle.Empty), new Rectangle(2, 2, 16, 16), BraviVia.Spezi.Themes.ControlState.Normal, 1);
			// The rectangle covers x and y from 2 to 17, so (17, 17) is its last pixel. It is red
			// only if tiling reaches the far corner of a rectangle that doesn't start at the
			// origin.
			Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(17, 17).ToArgb());
		}

		[Fact]
		public void ListBoxesPageAndSelect()
		{
			Form form = new Form();
			form.Show();
			KeyList list = new KeyList();
			list.Size = new Size(150, 65);
			for (int i = 0; i < 50; i++)
				list.Items.Add("Item " + i);
			form.Controls.Add(list);
			list.SelectedIndex = 0;
			list.Key(Keys.PageDown);
			// Five rows fit in the list, so PageDown from row 0 selects row 5 and scrolls the top
			// to row 1.
			Assert.Equal(5, list.SelectedIndex);
			Assert.Equal(1, list.TopIndex);
			list.Key(Keys.End);
			// End scrolls to the last full page: 50 items − 5 visible rows = top index 45.
			Assert.Equal(45, list.TopIndex);
			form.Close();

			DefaultListModel model = new DefaultListModel();
			for (int i = 0; i < 20; i++)
				model.Add("item" + i);
			ModelList rows = new ModelList();
			rows.ImageNormal = Solid(Color.Red, 10, 20);
			rows.ImageChecked = Solid(Color.Blue, 10, 20);
			rows.Width = 100;
			rows.Model = model;
			rows.MaxItems = 5;
			rows.SelectedIndex = 7;
			// Selecting row 7 with five visible rows scrolls until it is the bottom row: 7 − 5 + 1
			// = 3.
			Assert.Equal(3, rows.TopIndex);
			rows.Key(Keys.PageDown);
			Assert.Equal("item12", rows.SelectedItem);
			// Removing items before the selection shifts its index, but the selected item has to
			// stay "item12".
			model.RemoveAt(0);
			Assert.Equal("item12", rows.SelectedItem);
			model.Remove("item1");
			Assert.Equal("item12", rows.SelectedItem);
		}

		[Fact]
		public void ListBoxBorderStyleFramesOnlyThatListBox()
		{
			Form form = new Form();
			form.Show();
			KeyList plain = new KeyList();
			KeyList framed = new KeyList();
			foreach (KeyList list in new[] { plain, framed })
			{
				list.Width = 100;
				list.Items.Add("Item");
				form.Controls.Add(list);
			}
			framed.BorderStyle = BorderStyle.FixedSingle;
			plain.Height = framed.Height = 65;
			// FixedSingle adds one pixel on each side, so the framed list is 2 pixels taller and
			// its first item starts at (1, 1).
			Assert.Equal(plain.Height + 2, framed.Height);
			Assert.Equal(new Point(0, 0), plain.GetItemRectangle(0).Location);
			Assert.Equal(new Point(1, 1), framed.GetItemRectangle(0).Location);
			// The plain list shows its background at the top edge, while the framed one draws its
			// border there.
			Assert.Equal(Color.FromArgb(240, 240, 240).ToArgb(), Pixel(plain, 90, 0));
			Assert.NotEqual(Color.FromArgb(240, 240, 240).ToArgb(), Pixel(framed, 90, 0));
			form.Close();
		}

		[Fact]
		public void TreeViewExpandsInItsScrollContainer()
		{
			Form form = new Form();
			form.Show();
			GalrozaScrollContainer container = new GalrozaScrollContainer();
			container.Size = new Size(150, 100);
			form.Controls.Add(container);
			GalrozaTreeView tree = new GalrozaTreeView();
			TreeNode root = tree.Nodes.Add("Root");
			for (int i = 0; i < 20; i++)
				root.Nodes.Add("Child " + i);
			tree.AddToScrollContainer(container);
			int expanded = 0, collapsed = 0;
			tree.AfterExpand += delegate { expanded++; };
			tree.AfterCollapse += delegate { collapsed++; };
			root.Expand();
			// The root plus 20 children gives 21 rows. The tree grows to its full height, so the
			// 100-pixel container needs a vertical scroll bar.
			Assert.Equal(21 * tree.ItemHeight, tree.Height);
			Assert.True(container.HasVScrollBar);
			root.Collapse();
			Assert.Equal(tree.ItemHeight, tree.Height);
			Assert.Equal(1, expanded);
			Assert.Equal(1, collapsed);
			form.Close();
		}

		[Fact]
		public void TextBoxPaintSettlesWhenShown()
		{
			Form form = new Form();
			form.Show();
			PaintCountBox box = new PaintCountBox();
			box.Size = new Size(100, 20);
			box.Text = "Hello";
			form.Controls.Add(box);
			// About 200 ms of message pumping; a text box whose painting never settles would reach
			// the 50-paint limit in that time.
			for (int i = 0; i < 20; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			Assert.True(box.Paints < 50);
			form.Close();
		}

		[Fact]
		public void ThemeFromAFolderAndFromAZipRendersAButton()
		{
			string folder = TestFiles.NewFolder();
			// The mapping instruction names the namespace where the ButtonRenderer element's type
			// is looked up. The image is found through the helper's image locations.
			File.WriteAllText(Path.Combine(folder, "theme.xml"), "<?xml version=\"1.0\"?><?mapping namespace=\"BraviVia.BaseControls.Themes\"?><ButtonRenderer Name=\"FolderTheme\" Style=\"StretchedImage\" Image=\"button.png\"/>");
			Solid(Color.Blue, 20, 20).Save(Path.Combine(folder, "button.png"));
			string zip = Path.Combine(TestFiles.NewFolder(), "green.zip");
			using (ZipOutputStream z = new ZipOutputStream(File.Create(zip)))
			{
				z.PutNextEntry(new ZipEntry("theme.xml"));
				byte[] xml = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><?mapping namespace=\"BraviVia.BaseControls.Themes\"?><ButtonRenderer Name=\"ZipTheme\" Style=\"StretchedImage\" Image=\"button.png\"/>");
				z.Write(xml, 0, xml.Length);
				z.PutNextEntry(new ZipEntry("button.png"));
				MemoryStream png = new MemoryStream();
				Solid(Color.Green, 20, 20).Save(png, System.Drawing.Imaging.ImageFormat.Png);
				z.Write(png.ToArray(), 0, (int)png.Length);
			}
			Form form = new Form();
			form.Show();
			// One loop handles both sources: ImageLocations holds either the folder or the zip
			// path, and ArchiveManager opens "theme.xml" inside either one.
			foreach (string theme in new[] { folder, zip })
			{
				PropertyHelper helper = new PropertyHelper();
				helper.ImageLocations.Add(theme);
				XmlDocument doc = new XmlDocument();
				using (Stream s = ArchiveManager.GlobalInstance.OpenRead(Path.Combine(theme, "theme.xml")))
					doc.Load(s);
				XmlObjectBuilder builder = new XmlObjectBuilder();
				builder.PropertyHelper = helper;
				builder.XmlNamespaceMapping = new XmlNamespaceMapping(doc);
				ButtonRenderer renderer = (ButtonRenderer)builder.CreateObjectTree(doc.DocumentElement);
				Theme.GlobalInstance.SetObject(typeof(IButtonRenderer), renderer.Name, renderer);
				BraviVia.BaseControls.GalrozaButton button = new BraviVia.BaseControls.GalrozaButton();
				button.Size = new Size(80, 30);
				form.Controls.Add(button);
				button.ThemeItemID = renderer.Name;
				Assert.Equal((theme == zip ? Color.Green : Color.Blue).ToArgb(), Pixel(button, 40, 2));
			}
			form.Close();
		}

		[Fact]
		public void ThemeFromAZipTakesImagesFromNestedFoldersAndSkipsComments()
		{
			string zip = Path.Combine(TestFiles.NewFolder(), "nested.zip");
			using (ZipOutputStream z = new ZipOutputStream(File.Create(zip)))
			{
				z.PutNextEntry(new ZipEntry("theme.xml"));
				byte[] xml = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><?mapping namespace=\"BraviVia.BaseControls.Themes\"?><ButtonRenderer Name=\"NestedTheme\" Style=\"StretchedImage\" Image=\"img/red/button.png\"><!-- red button --></ButtonRenderer>");
				z.Write(xml, 0, xml.Length);
				// A directory entry and a nested image path check that images are found below
				// subfolders of the zip.
				z.PutNextEntry(new ZipEntry("img/"));
				z.PutNextEntry(new ZipEntry("img/red/button.png"));
				MemoryStream png = new MemoryStream();
				Solid(Color.Red, 20, 20).Save(png, System.Drawing.Imaging.ImageFormat.Png);
				z.Write(png.ToArray(), 0, (int)png.Length);
			}
			PropertyHelper helper = new PropertyHelper();
			helper.ImageLocations.Add(zip);
			XmlDocument doc = new XmlDocument();
			using (Stream s = ArchiveManager.GlobalInstance.OpenRead(Path.Combine(zip, "theme.xml")))
				doc.Load(s);
			XmlObjectBuilder builder = new XmlObjectBuilder();
			builder.PropertyHelper = helper;
			builder.XmlNamespaceMapping = new XmlNamespaceMapping(doc);
			ButtonRenderer renderer = (ButtonRenderer)builder.CreateObjectTree(doc.DocumentElement);
			// The name is read correctly even though the element holds an XML comment.
			Assert.Equal("NestedTheme", renderer.Name);
			Theme.GlobalInstance.SetObject(typeof(IButtonRenderer), renderer.Name, renderer);
			Form form = new Form();
			form.Show();
			BraviVia.BaseControls.GalrozaButton button = new BraviVia.BaseControls.GalrozaButton();
			button.Size = new Size(80, 30);
			form.Controls.Add(button);
			button.ThemeItemID = renderer.Name;
			Assert.Equal(Color.Red.ToArgb(), Pixel(button, 40, 2));
			form.Close();
		}

		[Fact]
		public void ControlOnAFormSavedToANewXmlDocumentUpdatedAndReadBack()
		{
			Form form = new Form();
			Panel panel = new Panel();
			panel.Name = "panel1";
			form.Controls.Add(panel);
			Button button = new Button();
			button.Name = "button1";
			button.Text = "OK";
			panel.Controls.Add(button);

			XmlDocument doc = new XmlDocument();
			Assert.True(new XmlFromControlUpdater().UpdateXmlFromControl(doc, panel, new PropertyHelper()));
			button.Text = "Go";
			// The second update writes into the document already made, and the single mapping
			// instruction checked below shows nothing was duplicated.
			Assert.True(new XmlFromControlUpdater().UpdateXmlFromControl(doc, panel, new PropertyHelper()));
			Assert.NotNull(doc.DocumentElement);
			Assert.Equal("panel1", doc.DocumentElement.GetAttribute("Name"));
			Assert.Equal(1, doc.SelectNodes("//processing-instruction('mapping')").Count);

			button.Text = "Changed";
			// Reading the document back overwrites the button's changed text with the saved "Go".
			Assert.True(new ControlFromXmlUpdater().UpdateControlFromXml(panel, doc, new PropertyHelper()));
			Assert.Equal("Go", button.Text);

			// the skin library's own updaters, on the same input
			doc = new XmlDocument();
			// The skin library's updaters start from a fresh document and have to give the same
			// result.
			Assert.True(new BraviVia.Spezi.XmlResource.XmlFromControlUpdater().UpdateXmlFromControl(doc, panel, new BraviVia.Spezi.Themes.PropertyHelper()));
			button.Text = "Go";
			Assert.True(new BraviVia.Spezi.XmlResource.XmlFromControlUpdater().UpdateXmlFromControl(doc, panel, new BraviVia.Spezi.Themes.PropertyHelper()));
			Assert.Equal("panel1", doc.DocumentElement.GetAttribute("Name"));
			Assert.Equal(1, doc.SelectNodes("//processing-instruction('mapping')").Count);
			button.Text = "Changed";
			Assert.True(new BraviVia.Spezi.XmlResource.ControlFromXmlUpdater().UpdateControlFromXml(panel, doc, new BraviVia.Spezi.Themes.PropertyHelper()));
			Assert.Equal("Go", button.Text);
			form.Dispose();
		}
	}
}
