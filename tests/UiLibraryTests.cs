/*
 * Tests the docking rules, the XML form builder and its skinner, and WinSettings' parsing of name
 * and value pairs, each built from inline data and checked by its result bounds or control
 * properties.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using LORRETOR.UI.Controls;
using LORRETOR.UI.Docking;
using XmlForms;
using Xunit;

namespace MediaCenter.Tests
{
	public class UiLibraryTests
	{
		const string Mapping = "<?mapping namespace=\"XmlForms.Controls;System.Windows.Forms;XmlForms.Collections;XmlForms.TypeConverters\"?>";

		[Fact]
		public void ChildNearTheOwnersBottomEdgeDocksThereAndTakesItsWidth()
		{
			// The owner's bottom edge is at 100 + 300 = 400 and the child's top at 405, 5 pixels
			// below; the edge rule docks it with its top at 400, and the size rule gives it the
			// owner's width of 400.
			DockingState state = new DockingState(new Rectangle(100, 405, 200, 50), new Rectangle(100, 100, 400, 300));
			new DockingOnOuterBottomEdgeRule().Apply(state);
			new TakeOwnerSizeDockingRule().Apply(state);
			Assert.True(state.IsDocked);
			Assert.Equal(new Rectangle(100, 400, 400, 50), state.CurrentBounds);

			// At y 500 the child is 100 pixels below the edge: it is not docked and its bounds
			// stay as they were.
			DockingState far = new DockingState(new Rectangle(100, 500, 200, 50), new Rectangle(100, 100, 400, 300));
			new DockingOnOuterBottomEdgeRule().Apply(far);
			Assert.False(far.IsDocked);
			Assert.Equal(new Rectangle(100, 500, 200, 50), far.CurrentBounds);
		}

		[Fact]
		public void DockedChildFollowsItsMovedOwner()
		{
			// The owner moves by +30, +20, from (100, 100) to (130, 120), so the docked child
			// moves from (150, 400) to (180, 420) and keeps its size.
			Rectangle bounds = new KeepDockedBoundingRule().GetBounds(new Rectangle(100, 100, 400, 300),
				new Rectangle(150, 400, 200, 50), new Rectangle(130, 120, 400, 300), FormWindowState.Normal);
			Assert.Equal(new Rectangle(180, 420, 200, 50), bounds);
		}

		[Fact]
		public void FormBuiltFromXmlThenReskinned()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<?xml version=\"1.0\"?>" + Mapping + "<Resources><Colors><Color Id=\"bg\" Value=\"#102030\"/></Colors>" +
				"<Form Name=\"MainForm\" Text=\"Hello\" Width=\"300\" Height=\"200\" BackColor=\"bg\"><Controls>" +
				"<Panel Name=\"p1\" Left=\"10\" Top=\"10\" Width=\"100\" Height=\"50\" Anchor=\"Top|Left\"><Controls><TextBox Name=\"t1\" Text=\"abc\"/></Controls></Panel>" +
				"<Button Name=\"b1\" Text=\"OK\" Left=\"120\" Top=\"10\"/></Controls></Form></Resources>");
			XmlObjectBuilder builder = new XmlObjectBuilder(new InstanceFactory());
			builder.CreateMapping(doc);
			// Colors are built before the form, so BackColor="bg" resolves to #102030, that is 16,
			// 32, 48.
			builder.CreateObjectTree(doc, "Colors", true);
			XmlForms.Controls.Form form = (XmlForms.Controls.Form)builder.CreateObjectTree(doc, "Form", "MainForm", false);
			Assert.Equal(Color.FromArgb(16, 32, 48).ToArgb(), form.BackColor.ToArgb());
			Assert.Equal(AnchorStyles.Top | AnchorStyles.Left, form.Controls[0].Anchor);
			Assert.Equal("abc", XmlForms.Controls.Form.FindControl(form, "t1").Text);

			string skin = System.IO.Path.Combine(TestFiles.NewFolder(), "skin.xml");
			System.IO.File.WriteAllText(skin, "<?xml version=\"1.0\"?>" + Mapping + "<Skin><Form Name=\"MainForm\" Text=\"Skinned\"><Controls>" +
				"<Button Name=\"b1\" Text=\"Go\"/></Controls></Form></Skin>");
			new XmlFormSkinner(form, skin).CreateForm("Form", "MainForm");
			Assert.Equal("Skinned", form.Text);
			// The skin changes only the texts; b1 keeps the Left of 120 from the first build.
			Assert.Equal("Go", form.Controls[1].Text);
			Assert.Equal(120, form.Controls[1].Left);
		}

		[Fact]
		public void SettingsControlParsesNameValuePairs()
		{
			WinSettings settings = new WinSettings();
			// Pairs split on commas, then on the first '=' only, so "b=x=y" gives key b with value
			// "x=y"; the absent key c returns the default "d".
			settings.Values = "a=1,b=x=y";
			Assert.Equal("x=y", settings.GetValue("b", null));
			Assert.Equal("d", settings.GetValue("c", "d"));
		}
	}
}
