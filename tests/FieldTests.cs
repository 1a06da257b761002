/*
 * Drives each editable field through its editor as a user would, then checks what the field holds
 * and which events it raised. Open places a field in a themed dialog registered on a fresh host
 * and returns that host, which every test disposes through using. The field's edit button or tick
 * key then pushes an editor, and the helpers Press, Type and Tick act on that top dialog by
 * control name, by character or through the current focus. A test knows an editor has closed when
 * TopDialog's key is back to "Fields". The date picker test builds its own host and dialog instead
 * of calling Open.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Example;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;
using Xunit;

namespace Torrimex.Navsuite.Common.UI.Tests
{
	/// <summary>
	/// Each edit field sits in a 400x300 area of a dialog opened by the host; EDIT opens its editor
	/// through the host, and the editor's keys and OK/Cancel are pressed as a user would.
	/// </summary>
	public class FieldTests
	{
		static readonly Size Area = new Size(400, 300);
		/// <summary>The first theme sizes an editor, whatever the field's area.</summary>
		static readonly Size EditorSize = ThemeController.Instance.CurrentTheme.GetSize(ThemeSize.OptionsDialog);

		/// <summary>
		/// Registers the dialog under the key "Fields" and then opens it by that key; tests later
		/// compare TopDialog.Key with this string to tell that an editor has closed. The field's
		/// theme is set after it joins the panel. DoEvents pumps pending window messages before the
		/// host is handed back for the caller to dispose.
		/// </summary>
		static frmMain Open(NavEditorBase field)
		{
			frmMain host = new frmMain();
			host.Show();
			NavDialog dlg = new NavDialog("Fields");
			dlg.DialogMenu = new SoftKeyMenu();
			dlg.DialogMenu.AddPanel("Main");
			dlg.CurrentTheme = ThemeController.Instance.CurrentTheme;
			Panel area = new Panel();
			area.Size = Area;
			dlg.Controls.Add(area);
			field.Size = new Size(300, 40);
			area.Controls.Add(field);
			field.CurrentTheme = ThemeController.Instance.CurrentTheme;
			host.RegisterDialog(dlg);
			host.OpenDialog("Fields");
			Application.DoEvents();
			return host;
		}

		/// <summary>
		/// Searches depth-first in Controls order, testing each child before its own children, so
		/// the first match met is returned and null comes back when the whole tree has none. A
		/// predicate of p =&gt; true simply yields the first control of type T.
		/// </summary>
		static T Find<T>(Control root, Predicate<T> match) where T : Control
		{
			foreach (Control c in root.Controls)
			{
				T found = c as T;
				if (found != null && match(found))
					return found;
				found = Find(c, match);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>Presses a button of the top dialog by name: keypad keys and menu keys.</summary>
		static void Press(frmMain host, string name)
		{
			((MultiButton)host.TopDialog.Controls.Find(name, true)[0]).HandleTickKey();
		}

		/// <summary>
		/// Each character must match a keyboard button whose Character equals it and whose Tag is
		/// "CHARBTN"; if none does, Find returns null and the PerformClick call throws, failing the
		/// test.
		/// </summary>
		static void Type(frmMain host, string text)
		{
			foreach (char c in text)
				Find<NavOnscreenKBButton>(host.TopDialog, b => b.Character == c && "CHARBTN".Equals(b.Tag)).PerformClick();
		}

		/// <summary>
		/// Ticks whatever the focus manager reports as focused, which is how the tests step from
		/// one part of an editor to the next, such as from TD A to TD B.
		/// </summary>
		static void Tick(frmMain host)
		{
			host.GetFocusManager().GetFocus().HandleTickKey();
		}

		[Fact]
		public void TextBoxEditsOnTheKeyboardAndRefusesTextFailingItsValidation()
		{
			NavTextBox box = new NavTextBox();
			box.Content = "old";
			// The PanelName rule accepts "ab1" and refuses the "(x" entry made later in this test.
			box.ValidationType = ValidationType.PanelName;
			string changed = null;
			box.ContentChanged += delegate(object s, NavTextboxContentChangedArgs e) { changed = e.NewContent; };
			using (frmMain host = Open(box))
			{
				// Ticking the edit button pushes a NavTextboxEditDialog on top of the "Fields"
				// dialog.
				box.GetEditButton().HandleTickKey();
				Assert.IsType<NavTextboxEditDialog>(host.TopDialog);
				Press(host, "btnCapsLock");
				Press(host, "btnSelectVKeyboard");
				// the layout change turns Caps Lock off, its key included
				Assert.Equal(LT.Get("Off"), ((MultiButton)host.TopDialog.Controls.Find("btnCapsLock", true)[0]).AdditionalButtonText);
				Type(host, "ab1");
				Press(host, "btnOk");
				Assert.Equal("ab1", box.Content);
				Assert.Equal("ab1", changed);
				// The top key being "Fields" again means OK with valid text closed the editor.
				Assert.Equal("Fields", host.TopDialog.Key);

				box.GetEditButton().HandleTickKey();
				Type(host, "(x");
				Press(host, "btnOk");
				// A refused entry keeps the editor on top and puts the last accepted text, "ab1",
				// back into txtContent.
				Assert.IsType<NavTextboxEditDialog>(host.TopDialog);
				Assert.Equal("ab1", host.TopDialog.Controls.Find("txtContent", true)[0].Text);
				Press(host, "btnCancel");
				Assert.Equal("Fields", host.TopDialog.Key);
				Assert.Equal("ab1", box.Content);
				// Neither the refused OK nor the Cancel altered Content or raised ContentChanged
				// with a new value.
				Assert.Equal("ab1", changed);
			}
		}

		[Fact]
		public void TextBoxWithUnitsOpensItsEditorAtItsLocationAndShowsTheNewValueWithItsUnit()
		{
			NavTextBoxWithUnits box = new NavTextBoxWithUnits();
			box.ValueString = "12";
			box.UnitString = "kn";
			// The editor's Bounds must start at this point and take EditorSize, here (10, 20) with
			// the theme's options-dialog size.
			box.EditFormLocation = new Point(10, 20);
			string changed = null;
			box.ValueChanged += delegate(object s, NavTextboxContentChangedArgs e) { changed = e.NewContent; };
			using (frmMain host = Open(box))
			{
				box.GetEditButton().HandleTickKey();
				Assert.IsType<NavTextboxEditDialog>(host.TopDialog);
				Assert.Equal(new Rectangle(new Point(10, 20), EditorSize), host.TopDialog.Bounds);
				Type(host, "15");
				Press(host, "btnOk");
				Assert.Equal("15", box.ValueString);
				// Content joins value and unit with one space, "15" and "kn" giving "15 kn", while
				// ValueString and the ValueChanged event carry the bare "15".
				Assert.Equal("15 kn", box.Content);
				Assert.Equal("15", changed);
				Assert.Equal("Fields", host.TopDialog.Key);

				box.GetEditButton().HandleTickKey();
				Type(host, "9");
				// Cancel discards the typed "9", so ValueString stays "15".
				Press(host, "btnCancel");
				Assert.Equal("Fields", host.TopDialog.Key);
				Assert.Equal("15", box.ValueString);

				// with no value, a refused entry leaves the editor open and empty
				box.ValueString = null;
				// The pattern accepts only one or more digits, so the "x" typed below is refused.
				box.ValidationString = "^[0-9]+$";
				box.GetEditButton().HandleTickKey();
				Type(host, "x");
				Press(host, "btnOk");
				Assert.Equal("", host.TopDialog.Controls.Find("txtContent", true)[0].Text);
			}
		}

		[Fact]
		public void NumericBoxEditsInTheNumberDialogAndShowsTheSignItFlips()
		{
			NavNumericBox box = new NavNumericBox(-10m, 99.9m, 1, ".");
			box.Content = "12.5";
			string changed = null;
			box.ContentChanged += delegate(object s, NavTextboxContentChangedArgs e) { changed = e.NewContent; };
			using (frmMain host = Open(box))
			{
				box.GetEditButton().HandleTickKey();
				Assert.IsType<NavNumberEditForm>(host.TopDialog);
				Assert.Equal(EditorSize, host.TopDialog.Size);
				// With 12.5 and the focus on the last digit, button7 replaces the 5: 12.5 becomes
				// 12.7.
				Press(host, "button7");		// the last digit has the focus
				Press(host, "btnOk");
				Assert.Equal("12.7", box.Content);
				Assert.Equal("12.7", changed);
				Assert.Equal("Fields", host.TopDialog.Key);

				// Starting from 0.0, the spin yields -0.1, checked both in the sign cell and in
				// Content after OK.
				box.Content = "0.0";
				box.GetEditButton().HandleTickKey();
				// spinning the last digit down through zero makes the number negative
				host.TopDialog.DialogFocusTransfer(Keys.Down);
				Assert.Equal("-", Find<NavNumericPanel>(host.TopDialog, p => true).LeftMost.Text);
				Press(host, "btnOk");
				Assert.Equal("-0.1", box.Content);

				box.GetEditButton().HandleTickKey();
				// A digit pressed before Cancel leaves Content at -0.1 and the editor closed.
				Press(host, "button3");
				Press(host, "btnCancel");
				Assert.Equal("Fields", host.TopDialog.Key);
				Assert.Equal("-0.1", box.Content);
			}
		}

		[Fact]
		public void TDsBoxEditsFromTheCalculatedPairWhenItHasNone()
		{
			NavTDsBox box = new NavTDsBox();
			// Only the calculated pair is set, so the editor starts from 12345.6 and 54321.0.
			box.TDsCalculated = new TDPair(12345.6, 54321.0);
			TDsEditEventArgs done = null;
			box.TDsEditComplete += delegate(object s, TDsEditEventArgs e) { done = e; };
			using (frmMain host = Open(box))
			{
				box.GetEditButton().HandleTickKey();
				Assert.IsType<NavTDsEditForm>(host.TopDialog);
				Assert.Equal(EditorSize, host.TopDialog.Size);
				Press(host, "button9");		// last integer digit of A, then on to its decimal
				Tick(host);					// on to B
				Press(host, "button8");
				Press(host, "btnOk");
				// Traced: button9 replaces the last integer digit of A, 12345.6 to 12349.6; after
				// the tick to B, button8 does the same there, 54321.0 to 54328.0.
				Assert.Equal(12349.6, box.TDs.TDa, 6);
				Assert.Equal(54328.0, box.TDs.TDb, 6);
				Assert.Equal(box.TDs, done.TDPair);
				// Content shows A and B on separate lines, each with one decimal.
				Assert.Equal("12349.6" + Environment.NewLine + "54328.0", box.Content);

				box.GetEditButton().HandleTickKey();
				Press(host, "button1");
				Press(host, "btnCancel");
				Assert.Equal("Fields", host.TopDialog.Key);
				Assert.Equal(12349.6, box.TDs.TDa, 6);
			}
		}

		[Fact]
		public void PositionBoxEditsAPositionAndHoldsLatitudeAt90()
		{
			NavPositionBox box = new NavPositionBox();
			// The false flag on 45°15.5' makes the longitude negative: -(45 + 15.5/60) =
			// -45.258333, which the edits in this test leave unchanged.
			box.CurrentPosition = new GlobePoint(new Angle(12, 30.0, true), new Angle(45, 15.5, false));
			PositionEditEventArgs done = null;
			box.PositionEditComplete += delegate(object s, PositionEditEventArgs e) { done = e; };
			using (frmMain host = Open(box))
			{
				box.GetEditButton().HandleTickKey();
				Assert.IsType<NavPositionEditForm>(host.TopDialog);
				Assert.Equal(EditorSize, host.TopDialog.Size);
				// Typing 3 then 4 replaces the latitude degrees, 12°30' becoming 34°30', that is
				// 34.5 degrees.
				Press(host, "button3");
				Press(host, "button4");
				Press(host, "btnOk");
				Assert.Equal(34.5, box.CurrentPosition.LatDeg, 6);
				Assert.Equal(-45.258333, box.CurrentPosition.LonDeg, 6);
				Assert.Equal(box.CurrentPosition, done.Position);
				Assert.Contains("34°30.000'N", box.Content);

				box.GetEditButton().HandleTickKey();
				// Typing 9 then 5 asks for 95 degrees, and the latitude is held at 90.
				Press(host, "button9");
				Press(host, "button5");
				Press(host, "btnOk");
				Assert.Equal(90.0, box.CurrentPosition.LatDeg, 6);

				box.GetEditButton().HandleTickKey();
				Press(host, "button1");
				Press(host, "btnCancel");
				Assert.Equal("Fields", host.TopDialog.Key);
				Assert.Equal(90.0, box.CurrentPosition.LatDeg, 6);
			}
		}

		[Fact]
		public void PositionAndTDsEditorsShowEveryDigitInTheFieldColours()
		{
			Theme theme = ThemeController.Instance.CurrentTheme;
			NavTDsBox tds = new NavTDsBox();
			tds.TDsCalculated = new TDPair(12345.6, 54321.0);
			// Each field gets its own host, disposed before the next field opens.
			foreach (NavTextBoxBase field in new NavTextBoxBase[] { new NavPositionBox(), tds })
				using (frmMain host = Open(field))
				{
					field.GetEditButton().HandleTickKey();
					IFocusable focus = host.GetFocusManager().GetFocus();
					// Find returns null only when every visible enum box other than the focused
					// one has the field value back and fore colours; the focused box is left out
					// of the check.
					Assert.Null(Find<NavEnumBox>(host.TopDialog, b => b.Visible && b != focus
						&& (b.BackColor != theme.GetColor("DialogFieldValueBackColor") || b.ForeColor != theme.GetColor("DialogFieldValueForeColor"))));
				}
		}

		[Fact]
		public void PositionEditorTakesTheEquatorAnd180Degrees()
		{
			NavPositionBox box = new NavPositionBox();
			box.CurrentPosition = new GlobePoint(new Angle(10, 0.0, true), new Angle(170, 0.0, true));
			using (frmMain host = Open(box))
			{
				box.GetEditButton().HandleTickKey();
				// The field starts at 10° and 170°, so both edits change the value, giving 0 and
				// 180 degrees.
				Press(host, "button0");		// 00°00.000', the N/S box blanks
				Tick(host);					// on to the longitude
				Press(host, "button1");
				Press(host, "button8");		// 180°00.000', the E/W box blanks
				// The format toggle before OK must keep the entered 0 and 180 degrees.
				Press(host, "btnToggleFormat");
				Press(host, "btnOk");
				Assert.Equal(0.0, box.CurrentPosition.LatDeg, 6);
				Assert.Equal(180.0, box.CurrentPosition.LonDeg, 6);
			}
		}

		[Fact]
		public void ImageSelectBoxOpensOnTheCurrentIconAndTakesTheChosenOne()
		{
			NavImageSelectBox box = new NavImageSelectBox();
			ArrayList images = new ArrayList();
			// Each entry pairs a key with an image, object[] { "IconN", bitmap }, twenty in all.
			for (int i = 0; i < 20; i++)
				images.Add(new object[] { "Icon" + i, new Bitmap(8, 8) });
			box.ImageList = images;
			box.Content = "Icon5";
			box.SelectedColor = 3;
			ImageSelectedEventArgs done = null;
			box.ImageSelected += delegate(object s, ImageSelectedEventArgs e) { done = e; };
			using (frmMain host = Open(box))
			{
				// This box opens its editor on its own tick key, not through an edit button.
				box.HandleTickKey();
				Assert.IsType<NavImageSelectForm>(host.TopDialog);
				Assert.Equal(EditorSize, host.TopDialog.Size);
				NavGrid grid = Find<NavGrid>(host.TopDialog, g => true);
				// Taking 45 pixels per grid row, row 5, the current Icon5, must lie between the
				// top visible row and the last row that fits in the grid's height.
				Assert.InRange(5, grid.CurrentTopRowIndex, grid.CurrentTopRowIndex + grid.Height / 45 - 1);
				grid.SetRowSelected(7, true, true);
				Press(host, "btnOK");
				Assert.Equal("Icon7", box.Content);
				// Assert.Same checks that the field took the very bitmap instance stored for
				// Icon7.
				Assert.Same(((object[])images[7])[1], box.ImageIcon);
				Assert.Equal("Icon7", done.SelectedImageKey);
				// The colour set on the box before opening comes back unchanged in the event, and
				// index 3 names "Red".
				Assert.Equal(3, done.SelectedColor);
				Assert.Equal(LT.Get("Red"), NavImageSelectForm.GetIconColorName(done.SelectedColor));

				box.HandleTickKey();
				Press(host, "btnCancel");
				Assert.Equal("Fields", host.TopDialog.Key);
				Assert.Equal("Icon7", box.Content);
			}
		}

		/// <summary>Raises key events on the picker as the form does when it has the keyboard.</summary>
		class DatePicker : NavDatePickerForm
		{
			public DatePicker(DateTime date) : base(date) { }

			/// <summary>
			/// Raises a KeyDown for the key and then a KeyPress, in the order a form receives them.
			/// </summary>
			public void Press(Keys key)
			{
				OnKeyDown(new KeyEventArgs(key));
				OnKeyPress(new KeyPressEventArgs('x'));
			}
		}

		[Fact]
		public void DatePickerReturnsThePickedDateAndTakesKeysOffTheDayKeypad()
		{
			using (frmMain host = new frmMain())
			{
				host.Show();
				// The start day, 31, does not exist in February; the test then clicks 28 and
				// expects exactly that day, in the clicked year and with the Utc kind of the start
				// date.
				DatePicker picker = new DatePicker(new DateTime(2020, 1, 31, 0, 0, 0, DateTimeKind.Utc));
				picker.DialogMenu = new SoftKeyMenu();
				picker.CurrentTheme = ThemeController.Instance.CurrentTheme;
				picker.SetupSoftKeyMenu();
				DateTime picked = DateTime.MinValue;
				bool closed = false;
				picker.DateSelected += delegate(object s, DateSelectedEventArgs e) { picked = e.NewDate; };
				picker.EditFormClosed += delegate { closed = true; };
				host.RegisterDialog(picker);
				host.OpenDialog(picker.Key);

				NavOnscreenKBButton feb = Find<NavOnscreenKBButton>(picker, b => b.Text == LT.Get("_month_FEB"));
				feb.PerformClick();
				// Left is pressed once with the February button active and once with no active
				// control.
				picker.ActiveControl = feb;
				picker.Press(Keys.Left);
				picker.ActiveControl = null;
				picker.Press(Keys.Left);
				Find<NavOnscreenKBButton>(picker, b => b.Text == "28").PerformClick();
				// The year button is found by the current year's text, and the expected date uses
				// that same year.
				Find<NavOnscreenKBButton>(picker, b => b.Text == DateTime.Now.Year.ToString()).PerformClick();
				Press(host, "btnOk");
				Assert.Equal(new DateTime(DateTime.Now.Year, 2, 28), picked);
				Assert.Equal(DateTimeKind.Utc, picked.Kind);
				// EditFormClosed must have been raised by the time Cancel is pressed.
				Press(host, "btnCancel");
				Assert.True(closed);
			}
		}
	}
}
