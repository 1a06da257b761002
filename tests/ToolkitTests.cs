/*
 * Exercises the OK/Cancel message dialog's callback, the text edit dialog's validation pattern,
 * font shrinking in a soft-key panel, cached embedded bitmaps and rich text shown in an edit box.
 * Only the message test needs a shown frmMain host, so that ShowMessageOkCancel leaves a TopDialog
 * to answer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Example;
using Torrimex.Navsuite.Common.ImageLoader;
using Torrimex.Navsuite.UI;
using Xunit;

namespace Torrimex.Navsuite.Common.UI.Tests
{
	public class ToolkitTests
	{
		[Fact]
		public void TranslatedOkConfirmsAndOnlyTranslatedKeysSetAValidationPattern()
		{
			using (frmMain host = new frmMain())
			{
				host.Show();
				bool? confirmed = null;
				NavMessageResponseDelegate answer = delegate(object sender, NavMessageResponseEventArgs e) { confirmed = e.Confirmed; };
				host.ShowMessageOkCancel("Sure?", "Probe", answer);
				// Ticking OK on the top dialog answers through the delegate with Confirmed true,
				// and the cross key on a second dialog answers false.
				Application.DoEvents();
				((NavMessageDialog)host.TopDialog).DirectOKButton.HandleTickKey();
				Assert.True(confirmed);
				host.ShowMessageOkCancel("Sure?", "Probe", answer);
				Application.DoEvents();
				host.TopDialog.HandleCrossKey();
				Assert.False(confirmed);
			}

			NavTextboxEditDialog editor = new NavTextboxEditDialog("name");
			editor.ValidationType = ValidationType.PanelName;
			Assert.Equal(@"^\w[\w .-]{0,23}$", editor.ValidationString);
			// 99 is no defined ValidationType, so the setter keeps PanelName and its pattern: one
			// word character, then up to 23 word characters, spaces, dots or hyphens, 1 to 24
			// characters in all.
			editor.ValidationType = (ValidationType)99;
			Assert.Equal(ValidationType.PanelName, editor.ValidationType);
			Assert.Equal(@"^\w[\w .-]{0,23}$", editor.ValidationString);
		}

		[Fact]
		public void SoftKeyPanelShrinksALabelFontUntilItsWidestWordFits()
		{
			SoftKeyMenu menu = new SoftKeyMenu();
			menu.AddPanel("Main");
			Label label = new Label { Text = "a Navsuitecontrolslabel b", Size = new Size(120, 300) };
			menu.AddControl("Main", label);
			menu.CurrentTheme = ThemeController.Instance.CurrentTheme;

			// The label is 120 wide, and the font must shrink until the 21-letter word measures no
			// wider.
			Assert.True(label.Font.Size < 11);
			using (Graphics g = label.CreateGraphics())
				Assert.True(g.MeasureString("Navsuitecontrolslabel", label.Font).Width <= label.Width);
		}

		[Fact]
		public void GetBitmapLoadsAnEmbeddedImageOnceAndGivesNullForAMissingOne()
		{
			string key = AppSettingsHelper.ImageResourceBasePath + ".Setup.Checked.jpg";
			Bitmap bitmap = IL.GetBitmap(key);
			Assert.NotNull(bitmap);
			// The second lookup returns the same instance, so loaded bitmaps are cached by key.
			Assert.Same(bitmap, IL.GetBitmap(key));
			Assert.Null(IL.GetBitmap(AppSettingsHelper.ImageResourceBasePath + ".Setup.Missing.jpg"));
		}

		[Fact]
		public void NavRichTextEditBoxGetsAWindowAndShowsTheBuiltRichText()
		{
			using (NavRichTextEditBox box = new NavRichTextEditBox())
			{
				// Reading Handle forces the window to be created before Rtf is set.
				Assert.NotEqual(IntPtr.Zero, box.Handle);
				RTBPage page = new RTBPage();
				page.AddParagraph(new RTBElement(new RTBTextSegment("Depth alarm", "92")));
				box.Rtf = page.GenerateRichText(box);
				// Trim drops any line break the control adds after the paragraph.
				Assert.Equal("Depth alarm", box.Text.Trim());
			}
		}
	}
}
