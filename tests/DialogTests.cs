/*
 * Drives the navigation dialogs inside a real frmMain host, pressing their keys through the same
 * entry points the focus manager and soft key menu use, and asserts on layout, focus, raised
 * events and what the host shows on top. Open gives a dialog a one-panel menu and a theme and then
 * registers and opens it. Find searches a control tree for the first control of a type. Edit and
 * TickRow act as a user: Edit types into the keyboard editor that a field opens above the dialog,
 * and TickRow moves down a grid and ticks a row. The assembly disables parallel test runs, so each
 * test owns the host and the message loop while it runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Example;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;
using Xunit;

namespace Torrimex.Navsuite.Common.UI.Tests
{
	public class DialogTests
	{
		// Gives the dialog a one-page menu with the named keys, a theme, and opens it in the host.
		internal static T Open<T>(frmMain host, T dlg, params string[] keys) where T : NavDialog
		{
			host.Show();
			// A new menu replaces any menu the dialog had. Its only panel is "Main", and each key
			// becomes a button named "btn" + key whose action does nothing, so a test that needs
			// an action adds its own button afterwards.
			dlg.DialogMenu = new SoftKeyMenu();
			dlg.DialogMenu.AddPanel("Main");
			foreach (string key in keys)
				dlg.DialogMenu.AddButton("Main", "btn" + key, key, delegate { }, Point.Empty);
			dlg.CurrentTheme = ThemeController.Instance.CurrentTheme;
			host.RegisterDialog(dlg);
			host.OpenDialog(dlg.Key);
			// Pumps pending window messages so the layout and focus work queued by opening the
			// dialog has run before the test asserts.
			Application.DoEvents();
			return dlg;
		}

		/// <summary>
		/// Searches depth-first in Controls order and tests each child before its descendants. It
		/// returns the first T that satisfies match (any T when match is null), never tests root
		/// itself, and returns null when nothing matches.
		/// </summary>
		internal static T Find<T>(Control root, Func<T, bool> match = null) where T : class
		{
			foreach (Control c in root.Controls)
			{
				T t = c as T;
				if (t != null && (match == null || match(t)))
					return t;
				// Goes into this child's subtree before moving on to the next sibling, so a match
				// nested early in the tree wins over a later direct child.
				t = Find(c, match);
				if (t != null)
					return t;
			}
			return null;
		}

		[Fact]
		public void DialogLaysOutRoutesKeysAndCloses()
		{
			using (frmMain host = new frmMain())
			{
				string pressed = "";
				NavGenericDialog dlg = new NavGenericDialog("Probe");
				// The content control sits inside a panel that becomes the app control; the later
				// assertion on panel.Parent shows the dialog places that panel in a container of
				// its own below the title.
				MultiButton content = new MultiButton("content");
				content.Name = "content";
				content.Bounds = new Rectangle(20, 20, 110, 64);
				Panel panel = new Panel();
				panel.Controls.Add(content);
				dlg.SetAppControl(panel);
				dlg.DialogTitle = "Probe";
				Open(host, dlg, "A", "C");
				// This button is added after Open, so the menu order is A, C, B. It is the only
				// button whose action records anything, and marking it as return makes the cross
				// key run it.
				dlg.DialogMenu.AddButton("Main", "btnB", "B", delegate { pressed += "B"; }, Point.Empty);
				dlg.DialogMenu.GetLastButton().IsReturn = true;
				dlg.CurrentTheme = ThemeController.Instance.CurrentTheme;

				// The dialog fills the host's client area and the menu ends at its right edge. The
				// background panel lies left of the menu and is within 20 pixels of the dialog's
				// full height.
				Assert.Equal(host.ClientSize, dlg.Size);
				Assert.Equal(dlg.Width, dlg.DialogMenu.Right);
				NavPanel back = Find<NavPanel>(dlg);
				Assert.True(back.Right <= dlg.DialogMenu.Left && back.Height > dlg.Height - 20);
				Assert.True(panel.Parent.Top >= Find<NavLabel>(back).Bottom);
				Assert.Same(panel, dlg.GetAppControl());
				Assert.Same(dlg.DialogMenu.GetButton("Main", "btnB"), dlg.GetControl("btnB"));

				FocusManager fm = host.GetFocusManager();
				// Focus starts on the app content. ToggleFocus moves it to the first menu button
				// and back, and Down steps from A to C in menu order.
				Assert.Same(content, fm.GetFocus());
				dlg.ToggleFocus();
				Assert.Same(dlg.DialogMenu.GetButton("Main", "btnA"), fm.GetFocus());
				dlg.DialogFocusTransfer(Keys.Down);
				Assert.Same(dlg.DialogMenu.GetButton("Main", "btnC"), fm.GetFocus());
				dlg.ToggleFocus();
				Assert.Same(content, fm.GetFocus());
				dlg.HandleCrossKey();
				Assert.Equal("B", pressed);
				// The generic dialog consumes none of these keys. Every call has to return false,
				// so the short-circuiting || still evaluates all three.
				Assert.False(dlg.HandlePanButton(Keys.Left) || dlg.HandleZoomButton(Keys.Add) || dlg.HandleAppKeys(Keys.F1));

				// CloseDialog returns the dialog it closed. Closing also leaves the dialog with no
				// menu.
				Assert.Same(dlg, host.CloseDialog());
				Assert.False(host.HasOpenDialogs);
				Assert.Null(dlg.DialogMenu);
			}
		}

		[Fact]
		public void DialogWithoutMenuFindsItsControlsAndKeepsTheFocus()
		{
			using (frmMain host = new frmMain())
			{
				NavWaypointDetailsDialog dlg = new NavWaypointDetailsDialog("Bare");
				dlg.CurrentTheme = ThemeController.Instance.CurrentTheme;
				// This dialog is added straight to the host's controls, and neither gets a menu
				// nor is registered. The test wires the focus manager by hand.
				host.Controls.Add(dlg);
				host.Show();
				dlg.FocusManagerProvider = host;
				FocusManager fm = host.GetFocusManager();
				fm.SetFocusableControls(false, dlg.GetFocusableControls());
				dlg.InitFocus(fm);
				IFocusable focus = fm.GetFocus();
				// With no menu to toggle to, ToggleFocus and Up leave the focus where InitFocus
				// put it.
				dlg.ToggleFocus();
				dlg.DialogFocusTransfer(Keys.Up);
				Assert.Same(focus, fm.GetFocus());
				Assert.Same(Find<NavTextBox>(dlg), dlg.GetControl("_textBox1"));
			}
		}

		[Fact]
		public void ResizedBackgroundIsScaledFromTheOriginalAndTheOldCopyDisposed()
		{
			using (NavEditDialog dlg = new NavEditDialog())
			{
				// Alternating one-pixel columns: even x is black, odd x is white.
				Bitmap stripes = new Bitmap(200, 100);
				for (int x = 0; x < 200; x++)
					for (int y = 0; y < 100; y++)
						stripes.SetPixel(x, y, x % 2 == 0 ? Color.Black : Color.White);
				dlg.BackgroundImage = stripes;
				dlg.Size = new Size(200, 100);
				Image first = dlg.BackgroundImage;
				// At 20×10 each pixel stands for about ten columns, half black and half white, so
				// a copy at that size is grey. The stripes can only come back at 200×100 if the
				// image is scaled again from the original bitmap.
				dlg.Size = new Size(20, 10);
				dlg.Size = new Size(200, 100);
				// Reading Width of a disposed GDI+ image throws ArgumentException, so this checks
				// that the copy made for the first size was disposed once it was replaced.
				Assert.Throws<ArgumentException>(() => first.Width);
				Bitmap now = (Bitmap)dlg.BackgroundImage;
				// Column 100 is black and column 101 white. A brightness gap above 0.5 shows the
				// stripes are sharp and not the grey of a copy blown up from 20×10.
				Assert.True(now.GetPixel(101, 50).GetBrightness() - now.GetPixel(100, 50).GetBrightness() > 0.5f);
			}
		}

		[Fact]
		public void MessageAnswersThroughResponseAfterClosing()
		{
			using (frmMain host = new frmMain())
			{
				Open(host, new NavDialog("Main"), "Back");
				List<string> answers = new List<string>();
				// Records the response text, whether it was confirmed, and the key of the dialog
				// then on top. "Main" here shows the message has already closed when the callback
				// runs.
				NavMessageResponseDelegate response = delegate(object sender, NavMessageResponseEventArgs e)
				{
					answers.Add(e.Response + "|" + e.Confirmed + "|" + host.TopDialog.Key);
				};
				host.ShowMessageOkCancel("Delete route?", "Routes", response);
				NavMessageDialog msg = (NavMessageDialog)host.TopDialog;
				Assert.Equal("Delete route?", msg.MessageText);
				Assert.Equal("Routes", msg.DialogTitle);
				// The message's button is named "btn" plus the translated caption, so the test
				// builds the name with LT.Get.
				msg.DialogMenu.GetButton("MessagePanel", "btn" + LT.Get("Ok")).HandleTickKey();
				host.ShowMessageOkCancel("Again?", "Routes", response);
				host.TopDialog.HandleCrossKey();
				Assert.Equal(new string[] { LT.Get("Ok") + "|True|Main", LT.Get("Cancel") + "|False|Main" }, answers);
			}
		}

		private class Picker : SelectionPanel
		{
			/// <summary>
			/// Exposes the protected CloseForm so the test can confirm the panel as a user would.
			/// </summary>
			public void Pick() { CloseForm(true); }
		}

		[Fact]
		public void SelectorPopupClosesWhenItsPanelConfirms()
		{
			Picker picker = new Picker();
			picker.Size = new Size(120, 200);
			using (SelectorPopup popup = new SelectorPopup(picker))
			{
				popup.Show();
				// The popup takes the size of the panel it hosts, and closing the panel with true
				// sets Confirmed and hides the popup.
				Assert.Equal(picker.Size, popup.Size);
				picker.Pick();
				Assert.True(picker.Confirmed);
				Assert.False(popup.Visible);
			}
		}

		[Fact]
		public void VolumeSlidersArePlacedAndReportTheirVolume()
		{
			using (frmMain host = new frmMain())
			{
				// The four volumes are 30, 40, 50 and 60, and the first slider carries the music
				// volume (30).
				NavVolumeDialog dlg = Open(host, new NavVolumeDialog("Volume", 30, 40, 50, 60), "Back");
				List<NavSlider> sliders = new List<NavSlider>();
				foreach (Control c in Find<NavPanel>(dlg).Controls)
					if (c is NavSlider) sliders.Add((NavSlider)c);
				Assert.Equal(4, sliders.Count);
				// The sliders run left to right without overlap, and the last one ends before the
				// menu begins.
				Assert.True(sliders[0].Width > 0 && sliders[1].Left > sliders[0].Right && sliders[3].Right < dlg.DialogMenu.Left);
				int music = -1;
				dlg.MusicJukeBoxVolumeChanged += delegate(object sender, VolumeChangedEventArgs e) { music = e.newVolume; };
				Assert.Equal(30, dlg.MusicVolume);
				// what the focus manager does with Up on a focused slider
				sliders[0].HandleFocusRequest(FocusRequest.Up);
				// The volume event can arrive through the message loop, so the test pumps messages
				// for up to 100 × 20 ms = 2 s until it fires.
				for (int i = 0; i < 100 && music < 0; i++) { Thread.Sleep(20); Application.DoEvents(); }
				Assert.True(music > 30);
				Assert.Equal(music, dlg.MusicVolume);
			}
		}

		[Fact]
		public void BusyDialogShowsItsPercentageInsideThePanel()
		{
			using (frmMain host = new frmMain())
			{
				NavBusyDialog dlg = new NavBusyDialog("Busy");
				dlg.PercentageLabelVisible = true;
				dlg.PercentageText = "40 %";
				Open(host, dlg, "Back");
				NavPanel back = Find<NavPanel>(dlg);
				NavLabel percent = Find<NavLabel>(back, l => l.Text == "40 %");
				// The percentage label has a height and lies inside the background panel, below
				// the content label.
				Assert.True(percent.Height > 0 && percent.Bottom <= back.Height);
				Assert.True(Find<NavLabel>(back, l => l.Text == dlg.Content).Bottom <= percent.Top);
			}
		}

		[Fact]
		public void ScrollingGridSelectsWithPanKeysAndTakesResourceImages()
		{
			using (frmMain host = new frmMain())
			{
				NavScrollingGridDialog dlg = Open(host, new NavScrollingGridDialog("Scroll"), "Back");
				dlg.GridInitialise(2, 40);
				// The header takes row 0, so r1, r2 and r3 are rows 1 to 3.
				dlg.GridAddHeaderRow("h", new string[] { "Name", "Value" });
				foreach (string code in new string[] { "r1", "r2", "r3" })
					dlg.GridAddRow(code, new string[] { code, "1" });
				List<string> selected = new List<string>();
				dlg.GridRowSelected += delegate(object sender, GridRowSelectedEventArgs e) { if (e.Selected) selected.Add(e.SelectedRowCode); };
				// Down, Down, Up, Up should select r1, r2 and then r1. Only three selections are
				// recorded, so the last Up from r1 neither reselects r1 nor selects the header,
				// and the current index stays 1.
				Assert.True(dlg.HandlePanButton(Keys.Down));
				dlg.HandlePanButton(Keys.Down);
				dlg.HandlePanButton(Keys.Up);
				dlg.HandlePanButton(Keys.Up);
				Assert.Equal(new string[] { "r1", "r2", "r1" }, selected);
				Assert.Equal(1, dlg.GridCurrentSelectedRowIndex);

				string key = AppSettingsHelper.ImageResourceBasePath + ".Setup.Checked.jpg";
				// A resource key is kept as the cell's image loader key. A file path that does not
				// exist leaves the cell's image path empty.
				dlg.GridSetCellImage(1, 1, key, true);
				dlg.GridSetCellImage(2, 1, "/no/such.jpg", false);
				Assert.Equal(key, ((NavGridRow)dlg.GridRows()[1]).Cells[1].CellImageLoaderKey);
				Assert.Equal(string.Empty, ((NavGridRow)dlg.GridRows()[2]).Cells[1].ImagePath);
			}
		}

		[Fact]
		public void AisListFillsFromAnotherThreadAndClearsOnTheUiThreadWhenStale()
		{
			using (frmMain host = new frmMain())
			{
				AISSourcesScrollingGridDialog dlg = Open(host, new AISSourcesScrollingGridDialog(), "Back");
				string selected = null;
				dlg.GridRowSelected += delegate(object sender, GridRowSelectedEventArgs e) { if (e.Selected) selected = e.SelectedRowCode; };
				Dictionary<string, string> list = new Dictionary<string, string>();
				// Each AIS entry is one code mapped to eight newline-separated fields, the first
				// being the name shown in column 0.
				list["235001"] = string.Join(Environment.NewLine, new string[] { "Alpha", "50N 1W", "2.0", "090", "12", "091", "0.5", "10" });
				list["235002"] = string.Join(Environment.NewLine, new string[] { "Bravo", "50N 2W", "4.0", "270", "8", "271", "1.5", "20" });
				// The list is filled from a worker thread while the UI thread keeps pumping
				// messages, so any update the dialog hands to the UI thread can run instead of
				// waiting forever.
				Thread feeder = new Thread(delegate() { dlg.UpdateAISList(list, "235002"); });
				feeder.Start();
				while (feeder.IsAlive)
					Application.DoEvents();
				Assert.Equal(2, dlg.GridRowCount);
				Assert.Equal("235002", selected);
				Assert.Equal("Bravo", dlg.GridGetCellText("235002", 0));

				// Reads the dialog's private timer by reflection, shortens its interval to 30 ms,
				// and records the thread its Elapsed event runs on.
				System.Timers.Timer timer = (System.Timers.Timer)typeof(AISSourcesScrollingGridDialog)
					.GetField("_lostDataTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dlg);
				int tickThread = 0;
				timer.Elapsed += delegate { tickThread = Thread.CurrentThread.ManagedThreadId; };
				timer.Interval = 30;
				// Waits up to 200 × 10 ms = 2 s, pumping messages, for the stale-data timer to
				// empty the grid.
				for (int i = 0; i < 200 && dlg.GridRowCount > 0; i++) { Thread.Sleep(10); Application.DoEvents(); }
				Assert.Equal(0, dlg.GridRowCount);
				// Elapsed ran on the test's UI thread, so the timer's ticks are marshalled to the
				// thread that owns the grid.
				Assert.Equal(Thread.CurrentThread.ManagedThreadId, tickThread);
				host.CloseDialog();
				// Closing the dialog through the host stops its timer.
				Assert.False(timer.Enabled);
			}
		}

		[Fact]
		public void AisMessagesKeepTheirHeaderAfterAnUpdate()
		{
			using (frmMain host = new frmMain())
			{
				AISSafeMessagesScrollingGridDialog dlg = Open(host, new AISSafeMessagesScrollingGridDialog(), "Back");
				Dictionary<string, string> list = new Dictionary<string, string>();
				list["m1"] = string.Join(Environment.NewLine, new string[] { "12:00", "235001", "SECURITE" });
				dlg.UpdateAISList(list, "m1");
				// The dialog has this fixed key whatever it is opened with, and row 0 holds the
				// translated column headers.
				Assert.Equal("_dialogAISMessagesList", dlg.Key);
				Assert.Equal(new string[] { LT.Get("Time"), LT.Get("MMSI"), LT.Get("Message") },
					new string[] { dlg.GridGetCellText(0, 0), dlg.GridGetCellText(0, 1), dlg.GridGetCellText(0, 2) });
				Assert.Equal("SECURITE", dlg.GridGetCellText(1, 2));
			}
		}

		// Presses a field's EDIT key, types into the keyboard editor and presses its Ok key.
		private static void Edit(frmMain host, NavTextBoxBase box, string text)
		{
			// Ticking the field's edit button opens the keyboard editor as the host's top dialog.
			// Ok on the editor's "MainPanel" menu returns the text to the field.
			box.GetEditButton().HandleTickKey();
			NavDialog editor = host.TopDialog;
			Find<RichTextBox>(editor).Text = text;
			editor.DialogMenu.GetButton("MainPanel", "btnOk").HandleTickKey();
		}

		private static void TickRow(frmMain host, NavDialog dlg, NavGrid grid, int presses)
		{
			// With focus on the grid, the first row is current and each Down moves one row. So 0
			// presses ticks the first row and 1 press ticks the second.
			host.GetFocusManager().SetFocus(grid);
			for (int i = 0; i < presses; i++)
				dlg.DialogFocusTransfer(Keys.Down);
			grid.HandleTickKey();
		}

		[Fact]
		public void VideoAndRouteDialogsReportRowAndText()
		{
			using (frmMain host = new frmMain())
			{
				List<string> seen = new List<string>();
				NavVideoLibDialog video = Open(host, new NavVideoLibDialog("Video"), "Back");
				video.GridInitialise(1, 40);
				video.GridAddRow("v1", new string[] { "Harbour" });
				video.GridAddRow("v2", new string[] { "Regatta" });
				video.TextTitle = "Harbour";
				video.GridRowSelected += delegate(object sender, GridRowSelectedEventArgs e) { seen.Add(e.SelectedRowCode); };
				video.TextboxContentChanged += delegate(object sender, NavTextboxContentChangedArgs e) { seen.Add(e.NewContent); };
				TickRow(host, video, Find<NavGrid>(video), 1);
				Edit(host, Find<NavTextBox>(video, t => t.Name == "_textAuthor"), "Jones");
				// After the edit the editor has closed and the video dialog is on top again.
				Assert.Same(video, host.TopDialog);

				NavRouteDetailsDialog route = Open(host, new NavRouteDetailsDialog("Route"), "Back");
				route.GridInitialise(2, 40);
				route.GridAddRow("l1", new string[] { "WPT1", "2.0" });
				route.GridAddRow("l2", new string[] { "WPT2", "3.5" });
				route.GridRowSelected += delegate(object sender, GridRowSelectedEventArgs e) { seen.Add(e.SelectedRowCode); };
				route.TextboxContentChanged += delegate(object sender, NavTextboxContentChangedArgs e) { seen.Add(e.NewContent); };
				TickRow(host, route, Find<NavGrid>(route), 0);
				Edit(host, Find<NavTextBox>(route), "Home run");
				// Events from both dialogs land in one list, in the order the actions happened.
				Assert.Equal(new string[] { "v2", "Jones", "l1", "Home run" }, seen);
				Assert.Equal("Home run", route.GridTextBoxContent);
			}
		}

		[Fact]
		public void WaypointAsksBeforeEditingThePositionAndReportsIt()
		{
			using (frmMain host = new frmMain())
			{
				NavWaypointDetailsDialog wpt = Open(host, new NavWaypointDetailsDialog("Waypoint"), "Back");
				// No label list in the waypoint dialog extends past the right edge of its parent.
				Assert.Null(Find<NavLabelList>(wpt, l => l.Right > l.Parent.Width));
				wpt.TextBox1Content = "WPT001";
				// 50°30'N and 1°15'W, that is 50.5 and −1.25 signed decimal degrees.
				GlobePoint start = new GlobePoint(new Angle(50, 30, true), new Angle(1, 15, false));
				wpt.TextBox3Content = start;
				wpt.ConfirmationToEditLatLonNeededDelegate = delegate(object sender, NavMessageResponseEventArgs e)
				{
					host.ShowMessageOkCancel(LT.Get(e.Response), "Position", wpt.CallActionOnConfirmationToEditLatLon);
				};
				string name = null;
				GlobePoint? edited = null;
				wpt.Textbox1ContentChanged += delegate(object sender, NavTextboxContentChangedArgs e) { name = e.NewContent; };
				wpt.PositionChanged += delegate(object sender, PositionEditEventArgs e) { edited = e.Position; };
				// Text containing "|" is rejected: no name event is raised and the editor stays on
				// top, so the test cancels it before entering a valid name.
				Edit(host, Find<NavTextBox>(wpt, t => t.Name == "_textBox1"), "WPT|2");
				Assert.Null(name);
				host.TopDialog.DialogMenu.GetButton("MainPanel", "btnCancel").HandleTickKey();
				Edit(host, Find<NavTextBox>(wpt, t => t.Name == "_textBox1"), "WPT002");
				Assert.Equal("WPT002", name);

				// Editing the position first goes through the confirmation delegate. Its message's
				// Ok calls CallActionOnConfirmationToEditLatLon, which then opens the position
				// editor.
				Find<NavPositionBox>(wpt).GetEditButton().HandleTickKey();
				Assert.IsType<NavMessageDialog>(host.TopDialog);
				host.TopDialog.DialogMenu.GetButton("MessagePanel", "btn" + LT.Get("Ok")).HandleTickKey();
				Assert.IsType<NavPositionEditForm>(host.TopDialog);
				host.TopDialog.DialogMenu.GetButton("MainPanel", "btnOk").HandleTickKey();
				Assert.Same(wpt, host.TopDialog);
				// The nullable's ToString is empty only when it has no value, so this equality
				// requires that PositionChanged was raised.
				Assert.Equal(start.ToString(), edited.ToString());
			}
		}

		[Fact]
		public void PositionInputAsksBeforeTDsAndReportsThePosition()
		{
			using (frmMain host = new frmMain())
			{
				NavPositionInputDialog dlg = Open(host, new NavPositionInputDialog("PosIn"), "Back");
				dlg.Position = new GlobePoint(new Angle(50, 30, true), new Angle(1, 15, false));
				string asked = null;
				dlg.ConfirmationToEditTDsNeededDelegate = delegate(object sender, NavMessageResponseEventArgs e) { asked = e.Response; };
				Find<NavTDsBox>(dlg).GetEditButton().HandleTickKey();
				// Answering the TD confirmation with Cancel opens no editor, so the input dialog
				// stays on top.
				dlg.CallActionOnConfirmationToEditTDs(null, new NavMessageResponseEventArgs(LT.Get("Cancel")));
				Assert.Equal("_TDsWouldBeChanged", asked);
				Assert.Same(dlg, host.TopDialog);

				GlobePoint? edited = null;
				dlg.PositionChanged += delegate(object sender, PositionEditEventArgs e) { edited = e.Position; };
				// Editing the position here opens the editor straight away, without a confirmation
				// message.
				Find<NavPositionBox>(dlg).GetEditButton().HandleTickKey();
				host.TopDialog.DialogMenu.GetButton("MainPanel", "btnOk").HandleTickKey();
				Assert.Same(dlg, host.TopDialog);
				Assert.Equal(dlg.Position.ToString(), edited.ToString());
			}
		}

		[Fact]
		public void MusicLibraryReportsTheChosenTrack()
		{
			using (frmMain host = new frmMain())
			{
				NavMusicLibDialog dlg = new NavMusicLibDialog("Music");
				dlg.TreeAddBranch("pop", "Pop");
				dlg.TreeAddLeafToBranch(0, "t1", "Song one");
				dlg.TreeAddLeafToBranch(0, "t2", "Song two");
				Open(host, dlg, "Back");
				dlg.TreeGenerateStructure();
				dlg.InitFocus();
				string chosen = null;
				dlg.TreeNodeSelected += delegate(object sender, NodeClickedEventArgs e) { chosen = string.Join(",", dlg.TreeGetSelectedLeafCodes()); };
				// Ticks the branch first and then leaf t2; the selected leaf codes must then be
				// exactly "t2".
				Find<NavsuiteTreeBranchControl>(dlg).HandleTickKey();
				Find<NavsuiteTreeLeafControl>(dlg, l => l.Code == "t2").HandleTickKey();
				Assert.Equal("t2", chosen);
				string track = null;
				dlg.TextboxContentChanged += delegate(object sender, NavTextboxContentChangedArgs e) { track = e.NewContent; };
				Edit(host, Find<NavTextBox>(dlg, t => t.Name == "_textBoxTrack"), "Song two");
				Assert.Equal("Song two", track);
				Assert.Equal("Song two", dlg.TrackText);

				// new art disposes the old, but never the shared default image
				string file = System.IO.Path.GetTempFileName();
				using (Bitmap art = new Bitmap(4, 4))
					art.Save(file);
				PictureBox box = Find<PictureBox>(dlg);
				dlg.AlbumArt = file;
				Image first = box.Image;
				// Setting album art again disposes the previous image.
				dlg.AlbumArt = file;
				Assert.Throws<ArgumentException>(() => first.Width);
				dlg.AlbumArt = "/no/such.jpg";
				dlg.AlbumArt = "";
				// A path that does not load shows the default image, even after it has replaced
				// the default once. Its width still being readable shows the shared default is
				// never disposed.
				dlg.AlbumArt = "/no/such.jpg";
				Assert.Equal(Torrimex.Navsuite.Common.ImageLoader.IL.GetBitmap(AppSettingsHelper.ImageResourceBasePath + ".Entertainment.DefaultImageLarge.jpg").Width, box.Image.Width);
				System.IO.File.Delete(file);
			}
		}

		[Fact]
		public void PageWizardPicksSlotLayoutAndAppsPerPanel()
		{
			using (frmMain host = new frmMain())
			{
				PageEditPagesDialog dlg = new PageEditPagesDialog("Pages");
				for (int i = 0; i < dlg.SelectPageButtons.Length; i++)
				{
					dlg.SelectPageButtons[i] = new MultiButton("Page " + i);
					// Six buttons in rows of three: index i sits in column i % 3 and row i / 3, so
					// button 3 is at (20, 120), directly below button 0.
					dlg.SelectPageButtons[i].Bounds = new Rectangle(20 + 170 * (i % 3), 20 + 100 * (i / 3), 150, 80);
				}
				dlg.AddButtonsToSelectPagePanel();
				string[] layouts = { "Single", "Bi", "Tri", "ThreeToOne", "Quad" };
				dlg.SetupSelectLayoutPanelControls(layouts, layouts, new Image[] { new Bitmap(8, 8), new Bitmap(8, 8), new Bitmap(8, 8), new Bitmap(8, 8), new Bitmap(8, 8) });
				bool saved = false;
				dlg.DialogMenu = new SoftKeyMenu();
				dlg.DialogMenu.AddPanel("EditPagePanel");
				dlg.DialogMenu.AddButton("EditPagePanel", "btnSave", "Save", delegate { saved = true; }, Point.Empty);
				dlg.CurrentTheme = ThemeController.Instance.CurrentTheme;
				dlg.SetUpSelectionFrames();
				host.Show();
				host.RegisterDialog(dlg);
				host.OpenDialog("Pages");

				object page = null, layout = null;
				dlg.PageSelected += delegate(object sender, MultiChangedEventArgs e) { page = sender; };
				dlg.LayoutSelected += delegate(object sender, MultiChangedEventArgs e) { layout = ((MultiButton)sender).DomainData; };
				// Down moves the page selection one row, from button 0 to button 3.
				Assert.True(dlg.HandlePanButton(Keys.Down));
				Assert.Same(dlg.SelectPageButtons[3], page);
				NavSelectionFrame frame = Find<NavSelectionFrame>(dlg);
				Assert.True(frame.Bounds.Contains(dlg.SelectPageButtons[3].Bounds));
				using (Bitmap ring = new Bitmap(frame.Width, frame.Height))
				using (Graphics g = Graphics.FromImage(ring))
				{
					// The frame's region is a ring: the centre pixel stays transparent (alpha 0)
					// and the corner pixel (1, 1) is filled.
					g.FillRegion(Brushes.White, frame.Region);
					Assert.Equal(0, ring.GetPixel(frame.Width / 2, frame.Height / 2).A);
					Assert.Equal(255, ring.GetPixel(1, 1).A);
				}

				dlg.ShowSelectLayoutPanel(DisplayType.SinglePanel);
				// From SinglePanel, Right selects the next layout, whose domain data is "Bi".
				dlg.HandlePanButton(Keys.Right);
				Assert.Equal("Bi", layout);

				ApplicationViewList[] apps = {
					new ApplicationViewList(ApplicationType.Chart, null),
					new ApplicationViewList(ApplicationType.Radar, new string[,] { { "Radar.North", "North up" }, { "Radar.Head", "Head up" } }) };
				// "Bi" + "Panel" parses to DisplayType.BiPanel, a two-panel layout.
				dlg.ShowEditPagePanel((DisplayType)Enum.Parse(typeof(DisplayType), layout + "Panel"), "My page", apps);
				MultiButton save = dlg.DialogMenu.GetButton("EditPagePanel", "btnSave");
				// Save stays disabled until the panels have apps and the name has been edited.
				Assert.Equal(ButtonState.Disabled, save.State);
				NavGrid appGrid = Find<NavGrid>(dlg, g => g.Name == "Apps");
				// Row 1 is Chart and row 2 is Radar, because the grid has one row ahead of the
				// listed apps.
				appGrid.SetRowSelected(1, true, true);
				host.GetFocusManager().SetFocus(Find<NavLabel>(Find<NavPageLayoutSelector>(dlg), l => l.Name == "Panel1"));
				Find<NavPageLayoutSelector>(dlg).HandleTickKey();
				// After moving to the second panel, Chart is not selectable there because the
				// first panel already shows it; an application appears once per page.
				Assert.False(((NavGridRow)appGrid.Rows[1]).Selectable);
				appGrid.SetRowSelected(2, true, true);
				Find<NavGrid>(dlg, g => g.Name == "Views").SetRowSelected(2, true, true);
				NavTextBox name = Find<NavTextBox>(dlg);
				Edit(host, name, "Night");
				// After the edit the name field's edit button is still among the focusable
				// controls.
				Assert.Contains(name.GetEditButton(), host.GetFocusManager().GetFocusableControls());
				Assert.Equal(ButtonState.Enabled, save.State);
				save.HandleTickKey();
				Assert.True(saved);
				Assert.Equal(new ApplicationType?[] { ApplicationType.Chart, ApplicationType.Radar }, dlg.SelectedApps);
				// Chart has no views, so its entry is empty. Views row 2 is the second Radar view,
				// "Radar.Head".
				Assert.Equal(new string[] { "", "Radar.Head" }, dlg.SelectedViews);
				Assert.Equal("Night", dlg.PageName);
				Assert.False(dlg.InstrumentsBarOn);

				// reopened on another layout with other apps: only those listed, and the tick selects
				// no removed panel
				NavPageLayoutSelector selector = Find<NavPageLayoutSelector>(dlg);
				dlg.ShowEditPagePanel(DisplayType.SinglePanel, "Again", new ApplicationViewList[] { apps[1] });
				// With one listed app, the grid has that row plus the row before it.
				Assert.Equal(2, appGrid.Rows.Count);
				selector.HandleTickKey();
				// SinglePanel has one panel, so ticking cannot land on the second panel chosen
				// earlier.
				Assert.Equal(0, selector.SelectedPanelIndex);
				// an unlisted layout has no panels: apps and views are picked and dropped without one
				dlg.ShowEditPagePanel((DisplayType)5, "None", apps);
				appGrid.SetRowSelected(2, true, true);
				NavGrid views = Find<NavGrid>(dlg, g => g.Name == "Views");
				views.SetRowSelected(1, true, true);
				views.SetRowSelected(1, false, true);
				appGrid.SetRowSelected(2, false, true);
				// Layout 5 has no name and gets no panels; selecting and clearing apps and views
				// without a panel must not fail.
				Assert.Equal(0, selector.NumPanels);
			}
		}
	}
}
