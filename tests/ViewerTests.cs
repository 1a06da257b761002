/*
 * Tests the plain text browser, the picture list, rich text pages and two painted controls, mostly
 * inside a 500 by 300 form built by Host. Press ticks a MultiButton found by Name through
 * DialogTests.Find, and Shown splits the browser's TextBox on CRLF to give the lines on show, so
 * paging tests compare line arrays after each button. Painted output is checked by drawing a
 * control to a bitmap and reading its pixels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Torrimex.Navsuite.Common.UI.Tests
{
	public class ViewerTests
	{
		private static Form Host(Control viewer)
		{
			Form form = new Form();
			form.ClientSize = new Size(500, 300);
			form.Controls.Add(viewer);
			// The viewer fills the client area; the caller owns the returned form and disposes it.
			viewer.Size = form.ClientSize;
			form.Show();
			return form;
		}

		private static void Press(Control viewer, string button)
		{
			DialogTests.Find<MultiButton>(viewer, b => b.Name == button).HandleTickKey();
		}

		private static string[] Shown(PlainTextBrowser browser)
		{
			return DialogTests.Find<TextBox>(browser).Text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
		}

		[Fact]
		public void TextBrowserPagesToTheLastFullPage()
		{
			PlainTextBrowser browser = new PlainTextBrowser();
			using (Form form = Host(browser))
			{
				string[] lines = new string[40];
				for (int i = 0; i < lines.Length; i++)
					lines[i] = "line " + i;
				browser.SetText(string.Join("\r\n", lines));
				// The lines on the first page give the page size for the checks below.
				int perPage = Shown(browser).Length;
				Assert.True(perPage > 1 && perPage < 40);
				Press(browser, "buttonEnd");
				string[] shown = Shown(browser);
				Assert.Equal(perPage, shown.Length);
				Assert.Equal("line 39", shown[shown.Length - 1]);

				browser.SetText("one\r\ntwo");
				// Both lines fit on one page, so neither Down nor PageDown moves the view.
				Press(browser, "buttonDown");
				Press(browser, "buttonPageDown");
				Assert.Equal(new string[] { "one", "two" }, Shown(browser));
			}
		}

		[Fact]
		public void TextBrowserSizedBeforeItsParentFillsItself()
		{
			PlainTextBrowser browser = new PlainTextBrowser();
			browser.Size = new Size(300, 200);
			using (Form form = new Form())
			{
				form.ClientSize = new Size(500, 300);
				form.Controls.Add(browser);
				form.Show();
				Control text = DialogTests.Find<TextBox>(browser), buttons = DialogTests.Find<Panel>(browser);
				// The text box and button panel together cover exactly the size set before the
				// browser had a parent.
				Assert.Equal(new Rectangle(0, 0, 300, 200), Rectangle.Union(text.Bounds, buttons.Bounds));
			}
		}

		[Fact]
		public void TextBrowserCutsAWordLongerThanALineIntoFullLines()
		{
			PlainTextBrowser browser = new PlainTextBrowser();
			using (Form form = Host(browser))
			{
				browser.SetText("see " + new string('x', 400));
				string[] shown = Shown(browser);
				Assert.True(shown.Length > 3);
				for (int i = 1; i < shown.Length - 1; i++)
					Assert.Equal(shown[1].Length, shown[i].Length);
			}
		}

		[Fact]
		public void PictureListShowsTheFirstPictureAndSteps()
		{
			Bitmap[] pictures = { new Bitmap(10, 10), new Bitmap(20, 20) };
			PictureList list = new PictureList(pictures);
			PictureBox box = DialogTests.Find<PictureBox>(list);
			// The first picture shows at construction, before the list has a parent.
			Assert.Same(pictures[0], box.Image);
			using (Form form = Host(list))
			{
				Press(list, "buttonDown");
				Press(list, "buttonDown");
				// Two Down presses land on the second of the two pictures, and Home returns to the
				// first.
				Assert.Same(pictures[1], box.Image);
				Press(list, "buttonHome");
				Assert.Same(pictures[0], box.Image);
			}
		}

		[Fact]
		public void RichTextPageHoldsStyledTextAndATable()
		{
			RTBPage page = new RTBPage();
			page.AddParagraph(new RTBElement(new RTBTextSegment("Tide", "24")));
			page.AddParagraph(new RTBElement(new RTBTextSegment("times", "7")));
			RTBTable table = new RTBTable();
			foreach (string[] cells in new string[][] { new string[] { "HW", "06:10" }, new string[] { "LW", "12:25" } })
			{
				RTBTableRow row = new RTBTableRow();
				row.Add(new RTBCell(cells[0]));
				row.Add(new RTBCell(cells[1]));
				table.Rows.Add(row);
			}
			page.AddParagraph(new RTBElement(table));
			using (NavRichTextEditBox box = new NavRichTextEditBox())
			{
				box.Width = 300;
				string rtf = page.GenerateRichText(box);
				// In the expected fragment the first segment sits between \b and \b0 and the
				// second between \i and \i0.
				Assert.Contains(@"\b \cf2 Tide\b0 \cf0 \i times\i0 ", rtf);
				// In RTF, \cellx sets a cell's right edge in twips; here the first cell is
				// expected to end at 2100 in a 300-wide box.
				Assert.Contains(@"\cellx2100\clvertalc", rtf);
				box.Rtf = rtf;
				// Once loaded, every segment and cell shows up in the box's plain Text.
				foreach (string text in new string[] { "Tide", "times", "HW", "06:10", "LW", "12:25" })
					Assert.Contains(text, box.Text);
			}
		}

		[Fact]
		public void GradientLabelShowsItsText()
		{
			NavLabel label = new NavLabel();
			label.Text = "WWWWWW";
			label.Font = new Font("Arial", 30);
			label.GradientBackground = true;
			label.ColorStart = Color.White;
			label.ColorEnd = Color.LightYellow;
			using (Form form = Host(label))
			using (Bitmap shot = new Bitmap(label.Width, label.Height))
			{
				label.DrawToBitmap(shot, label.ClientRectangle);
				// The label fills the 500 by 300 form, so the band from y 100 to 200 over the left
				// 300 pixels lies in its middle; any dark pixel there shows the text was painted
				// over the gradient.
				Assert.NotEqual(0, GridTests.DarkPixels(shot, new Rectangle(0, 100, 300, 100)));
			}
		}

		[Fact]
		public void BasicPanelStretchesItsBackgroundImage()
		{
			Bitmap image = new Bitmap(2, 1);
			image.SetPixel(0, 0, Color.Red);
			image.SetPixel(1, 0, Color.Blue);
			using (BasicPanel panel = new BasicPanel())
			using (Form form = Host(panel))
			using (Bitmap shot = new Bitmap(panel.Width, panel.Height))
			{
				panel.BackgroundImage = image;
				panel.DrawToBitmap(shot, panel.ClientRectangle);
				// tiled, column 125 would be blue and 374 red; stretched, the left half is red
				Color left = shot.GetPixel(125, panel.Height / 2);
				Color right = shot.GetPixel(374, panel.Height / 2);
				// Thresholds instead of exact colours allow for smoothing when the image is
				// scaled.
				Assert.True(left.R > 200 && left.B < 60 && right.B > 200 && right.R < 60);
			}
		}
	}
}
