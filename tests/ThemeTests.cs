/*
 * Checks that the current theme from ThemeController serves typed values by string key and by enum
 * key, and that a NavDialog opened in a frmMain host takes its size, menu strip and title colours
 * from that theme. Both tests read ThemeController.Instance.CurrentTheme, so they depend on the
 * theme it has loaded, asserted here to be "Default".
 */
using System.Drawing;
using System.Windows.Forms;
using Example;
using Torrimex.Navsuite.UI;
using Xunit;

namespace Torrimex.Navsuite.Common.UI.Tests
{
	public class ThemeTests
	{
		[Fact]
		public void ThemeFileKeysLoadToTheirValuesAndUnknownKeysToEmptyOnes()
		{
			Theme theme = ThemeController.Instance.CurrentTheme;
			Assert.Equal("Default", theme.Name);
			Assert.Equal(ColorTranslator.FromHtml("#1B2C40"), theme.GetColor("DialogTitleBackColor"));
			Assert.Equal(new Font("Arial", 16, FontStyle.Bold), theme.GetFont("DialogTitleFont"));
			Assert.Equal(new Size(110, 64), theme.GetSize(ThemeSize.SoftKeyButton));
			Assert.Equal(new Point(5, 464), theme.GetLocation(ThemeLocation.ControlPanelReturnButton));
			Assert.Equal(5, theme.GetDimension(ThemeDimension.OutlineThickness));
			Assert.NotNull(theme.GetImage("RightMenuBkg"));
			// A key the theme lacks, a null key or an empty one gives Color.Empty or null instead
			// of an exception.
			Assert.Equal(Color.Empty, theme.GetColor("NoSuchColor"));
			Assert.Equal(Color.Empty, theme.GetColor(null));
			Assert.Null(theme.GetImage(""));
			Assert.Null(theme.GetFont("NoSuchFont"));
		}

		[Fact]
		public void NavDialogSizesToFullClientSizeOnlyOnItsFirstThemeAndColoursItsTitle()
		{
			using (frmMain host = new frmMain())
			{
				host.Show();
				Theme theme = ThemeController.Instance.CurrentTheme;
				NavDialog dlg = new NavDialog("Probe");
				dlg.DialogMenu = new SoftKeyMenu();
				dlg.DialogMenu.AddPanel("Main");
				dlg.DialogTitle = "Probe";
				dlg.CurrentTheme = theme;
				host.RegisterDialog(dlg);
				host.OpenDialog("Probe");
				Application.DoEvents();

				Assert.Equal(theme.GetSize(ThemeSize.FullClientSize), dlg.Size);
				Assert.Equal(new Rectangle(680, 0, 120, 600), dlg.DialogMenu.Bounds);
				// The title is the first NavLabel among the dialog's grandchildren in collection
				// order; the ?? keeps that first match.
				NavLabel title = null;
				foreach (Control panel in dlg.Controls)
					foreach (Control c in panel.Controls)
						title = title ?? c as NavLabel;
				Assert.Equal(theme.GetColor("DialogTitleBackColor"), title.BackColor);
				Assert.Equal(theme.GetColor("DialogTitleForeColor"), title.ForeColor);

				// A manual resize survives a second theme assignment, so only the first one
				// applies FullClientSize.
				dlg.Size = new Size(400, 300);
				dlg.CurrentTheme = theme;
				Assert.Equal(new Size(400, 300), dlg.Size);
			}
		}
	}
}
