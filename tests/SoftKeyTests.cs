/*
 * Exercises soft-key menus as a host program builds them. Open registers a probe dialog on an
 * frmMain host and lets the caller add pages and keys; the tests then drive keys through ticks,
 * focus moves, cross keys and mouse handlers called by reflection. Each key type is checked
 * through its popup: toggles, pick lists, sliders and up/down steppers, along with the
 * not-available notice and held-key repeat. AsProduct changes the process-wide app settings in
 * memory and removes its entry in a finally block, so the setting does not reach other tests.
 * SystemForm is reached through MessageForm, a subclass that exposes its protected members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Example;
using Torrimex.Navsuite.UI;
using Xunit;

namespace Torrimex.Navsuite.Common.UI.Tests
{
	public class SoftKeyTests
	{
		private static Theme Theme
		{
			// All tests share the controller's current theme.
			get { return ThemeController.Instance.CurrentTheme; }
		}

		/// <summary>Opens a dialog whose menu the caller builds, as a host program does.</summary>
		private static SoftKeyMenu Open(frmMain host, Action<SoftKeyMenu> build)
		{
			host.Show();
			NavDialog dlg = new NavDialog("Probe");
			dlg.DialogMenu = new SoftKeyMenu();
			dlg.DialogMenu.ButtonSize = Theme.GetSize(ThemeSize.StandardButton);
			// build runs after ButtonSize is set and before the theme is applied and the dialog is
			// opened.
			build(dlg.DialogMenu);
			dlg.CurrentTheme = Theme;
			host.RegisterDialog(dlg);
			host.OpenDialog("Probe");
			Application.DoEvents();
			return dlg.DialogMenu;
		}

		private static MultiButton Key(string name, ButtonType type, params string[] children)
		{
			// Each child's text and DomainData are both the child string, so handlers reading
			// DomainData get the child's name; (-1, -1) is passed as its position.
			MultiButton btn = new MultiButton(name) { Name = name, Type = type };
			foreach (string child in children)
				btn.AddChild(new MultiButtonTemplate(child, ButtonState.Enabled, child, new Point(-1, -1)));
			return btn;
		}

		/// <summary>Runs the body as a host whose settings name the product (Mono reads the
		/// settings afresh from its configuration at each look-up).</summary>
		private static void AsProduct(string product, Action body)
		{
			// Reaches ConfigurationManager's non-public configSystem field and its Configuration
			// property by reflection, so Product is added to the in-memory appSettings without
			// writing a file.
			object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Configuration config = (Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system);
			KeyValueConfigurationCollection settings = ((AppSettingsSection)config.GetSection("appSettings")).Settings;
			settings.Add("Product", product);
			// The finally removes the entry even when body throws.
			try { body(); }
			finally { settings.Remove("Product"); }
		}

		private static void Mouse(Control c, string method, int x, int y)
		{
			// Calls a protected mouse handler of Control by name with a left-button single click
			// at (x, y); method must name one that takes a single MouseEventArgs.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		[Fact]
		public void PlainKeyAndLinkKeyActThroughTheirPages()
		{
			using (frmMain host = new frmMain())
			{
				List<string> pressed = new List<string>();
				int pageChanges = 0;
				SoftKeyMenu menu = Open(host, m =>
				{
					m.AddPanel("Main");
					m.AddPanel("More");
					m.AddButton("Main", "btnA", "A", (s, e) => pressed.Add(e.EventTemplate.Text), Point.Empty);
					m.AddLinkButton("Main", "btnMore", "More", "More");
					m.AddButton("More", "btnB", "B", (s, e) => pressed.Add(e.EventTemplate.Text), Point.Empty);
					m.CurrentPanelChanged += delegate { pageChanges++; };
				});
				FocusManager fm = host.GetFocusManager();

				// Focus starts on the first key of the first page, and ticking it reports the key
				// handled and passes its template to the handler.
				Assert.Same(menu.GetButton("Main", "btnA"), fm.GetFocus());
				Assert.True(fm.GetFocus().HandleTickKey());
				Assert.Equal(new[] { "A" }, pressed);

				// The link key switches to its target page, raising CurrentPanelChanged once,
				// hiding the Main keys' panel and moving focus onto B.
				menu.GetButton("Main", "btnMore").HandleTickKey();
				Assert.Equal("More", menu.CurrentPanelName);
				Assert.Equal(1, pageChanges);
				Assert.True(menu.CurrentPanel.Visible);
				Assert.False(menu.GetButton("Main", "btnA").Parent.Visible);
				fm.GetFocus().HandleTickKey();
				Assert.Equal(new[] { "A", "B" }, pressed);

				// an unknown page name leaves the menu on its page, with its keys working
				host.SetDialogMenuPanel("Nowhere");
				Assert.Equal("More", menu.CurrentPanelName);
				// After the cross key and a Down focus move, focus is back on B, so the page's
				// keys still act.
				host.TopDialog.HandleCrossKey();
				host.TopDialog.DialogFocusTransfer(Keys.Down);
				fm.GetFocus().HandleTickKey();
				Assert.Equal(new[] { "A", "B", "B" }, pressed);
			}
		}

		[Fact]
		public void ToggleStepsThroughItsChildrenAndSetValueNullClears()
		{
			using (frmMain host = new frmMain())
			{
				MultiButton toggle = Key("Mode", ButtonType.Toggle, "On", "Off");
				List<string> seen = new List<string>();
				Open(host, m =>
				{
					m.AddPanel("Main");
					// The handler feeds each chosen child back through SetValue, which sets the
					// text shown beside the key.
					m.AddButton("Main", toggle, (s, e) => { seen.Add(e.EventTemplate.DomainData); toggle.SetValue(e.EventTemplate.DomainData); }, Point.Empty);
				});

				// Starting with no child chosen, three ticks give On, Off and then wrap back to
				// On.
				for (int i = 0; i < 3; i++)
					toggle.HandleTickKey();
				Assert.Equal(new[] { "On", "Off", "On" }, seen);
				Assert.Equal("On", toggle.AdditionalButtonText);

				// SetValue(null) clears the choice: index -1 and empty extra text.
				toggle.SetValue(null);
				Assert.Equal(-1, toggle.CurrentSelectedChildIndex);
				Assert.Equal("", toggle.AdditionalButtonText);
			}
		}

		[Fact]
		public void MenuKeyPopupReturnsTheChosenChildOrCancel()
		{
			using (frmMain host = new frmMain())
			{
				MultiButton list = Key("Colour", ButtonType.Menu, "Red", "Green", "Blue");
				List<string> chosen = new List<string>();
				int cancels = 0;
				SoftKeyMenu menu = Open(host, m =>
				{
					m.AddPanel("Main");
					m.AddButton("Main", list, (s, e) => chosen.Add(e.EventTemplate.DomainData), Point.Empty);
				});
				list.CancelButtonClicked += delegate { cancels++; };
				FocusManager fm = host.GetFocusManager();

				// SetValue picks Green, so the list opens with focus on Green, as a subpanel that
				// hides the key's own panel.
				list.SetValue("Green");
				list.HandleTickKey();
				Assert.True(menu.HasSubpanel);
				Assert.False(list.Parent.Visible);
				MultiButton focused = (MultiButton)fm.GetFocus();
				Assert.Equal("Green", focused.Text);

				// Down moves to Blue; ticking it reports Blue, records index 2, closes the list
				// and gives focus back to the key.
				fm.GoFocus(FocusRequest.Down);
				fm.GetFocus().HandleTickKey();
				Assert.Equal(new[] { "Blue" }, chosen);
				Assert.Equal(2, list.CurrentSelectedChildIndex);
				Assert.False(menu.HasSubpanel);
				Assert.True(list.Parent.Visible);
				Assert.Same(list, fm.GetFocus());

				// Activating the list's return key counts as a cancel and also gives focus back to
				// the key.
				list.HandleTickKey();
				((Control)fm.GetFocus()).Parent.Controls.OfType<MultiButton>().Single(b => b.IsReturn).ActivateButton();
				Assert.Equal(1, cancels);
				Assert.False(menu.HasSubpanel);
				Assert.Same(list, fm.GetFocus());

				// the cross key on the open list cancels it as its Cancel key does
				list.HandleTickKey();
				host.TopDialog.HandleCrossKey();
				Assert.Equal(2, cancels);
				Assert.False(menu.HasSubpanel);
				Assert.Same(list, fm.GetFocus());
			}
		}

		[Fact]
		public void ReversedSliderWithMinimumReportsItsValue()
		{
			using (frmMain host = new frmMain())
			{
				MultiButton key = Key("Gain", ButtonType.Slider);
				key.SliderMinimum = 10;
				key.SliderMaximum = 20;
				key.SliderValue = 10;
				key.SliderLargeChange = 5;
				key.SliderSmallChange = 1;
				key.SliderSmallTickFrequency = 5;
				// A reversed scale from 10 to 20 starting at its minimum; the small step of 1 is
				// what later moves it to 11.
				key.SliderReverseScale = true;
				List<string> results = new List<string>();
				List<float> slides = new List<float>(), drops = new List<float>();
				int cancels = 0;
				Open(host, m =>
				{
					m.AddPanel("Main");
					m.AddButton("Main", key, (s, e) => results.Add(e.EventTemplate.DomainData), Point.Empty);
				});
				key.ValueChangedSlide += (s, e) => slides.Add(e.NewValue);
				key.ValueChangedSlideMouseUp += (s, e) => drops.Add(e.NewValue);
				key.SliderCancelClicked += delegate { cancels++; };
				FocusManager fm = host.GetFocusManager();

				key.HandleTickKey();
				NavSlider slider = (NavSlider)fm.GetFocus();
				Control thumb = slider.Controls["pnlThumb"];
				int top = thumb.Top;
				// the minimum of a reversed scale sits at the top: dragging there keeps the thumb put
				Mouse(thumb, "OnMouseDown", 0, 0);
				Mouse(thumb, "OnMouseMove", 0, -1000);
				Mouse(thumb, "OnMouseMove", 0, 1000);
				Mouse(thumb, "OnMouseMove", 0, -1000);
				Mouse(thumb, "OnMouseUp", 0, -1000);
				// Moving far above, far below and back reports 10, 20, 10 as the thumb is held at
				// each end, and the one release reports only the final 10.
				Assert.Equal(new float[] { 10, 20, 10 }, slides);
				Assert.Equal(new float[] { 10 }, drops);
				Assert.Equal(top, thumb.Top);

				// The Down focus move and a tick leave the key reporting 11, one small step from
				// 10, and return focus to it.
				fm.GoFocus(FocusRequest.Down);
				fm.GetFocus().HandleTickKey();
				Assert.Equal(new[] { "11" }, results);
				Assert.Same(key, fm.GetFocus());

				// Reopening and pressing cross raises the cancel event once and keeps the value at
				// 11.
				key.HandleTickKey();
				fm.GetFocus().HandleCrossKey();
				Assert.Equal(1, cancels);
				Assert.Equal(11, key.SliderValue);
				Assert.Same(key, fm.GetFocus());
			}
		}

		[Fact]
		public void UpDownPopupReportsStepsAndItsButtons()
		{
			using (frmMain host = new frmMain())
			{
				MultiButton key = Key("Range", ButtonType.UpDown);
				// UpDownValue sets the text shown; each step reaches the key's handler as
				// DomainData such as "UP|1".
				key.UpDownValue = "5 nm";
				List<string> steps = new List<string>();
				List<string> closes = new List<string>();
				Open(host, m =>
				{
					m.AddPanel("Main");
					m.AddButton("Main", key, (s, e) => steps.Add(e.EventTemplate.DomainData), Point.Empty);
				});
				key.UpDownOKClicked += delegate { closes.Add("OK"); };
				key.UpDownCancelClicked += delegate { closes.Add("Cancel"); };
				key.UpDownReturnClicked += delegate { closes.Add("Return"); };
				FocusManager fm = host.GetFocusManager();

				key.HandleTickKey();
				NavUpDown upDown = (NavUpDown)fm.GetFocus();
				// While the stepper is open an Up focus move counts as an up step and its down
				// button as a down step; the key keeps the last step as its DomainData.
				fm.GoFocus(FocusRequest.Up);
				upDown.Controls.OfType<MultiButton>().Single(b => b.IsDown).HandleTickKey();
				Assert.Equal(new[] { "UP|1", "DOWN|1" }, steps);
				Assert.Equal("DOWN|1", key.DomainData);
				// Ticking the focus then closes the stepper with OK and returns focus to the key.
				fm.GetFocus().HandleTickKey();
				Assert.Same(key, fm.GetFocus());

				// a Return-only stepper answers with Return, not OK
				key.UpDownButtons = UpDownButtons.Return;
				key.HandleTickKey();
				((NavUpDown)fm.GetFocus()).Controls.OfType<MultiButton>().Single(b => b.IsReturn).HandleTickKey();
				Assert.Equal(new[] { "OK", "Return" }, closes);
				Assert.Same(key, fm.GetFocus());

				// on the mobile product a reversed stepper steps the other way
				key.SliderReverseScale = true;
				// Only the opening tick runs under the product setting, yet the later Up still
				// steps down, so the direction is fixed when the stepper opens.
				AsProduct("mobile", () => key.HandleTickKey());
				fm.GoFocus(FocusRequest.Up);
				Assert.Equal("DOWN|1", steps.Last());
			}
		}

		[Fact]
		public void UnavailableKeyShowsItsNoticeForAMoment()
		{
			// The whole test, host creation included, runs under the product setting.
			AsProduct("Cyvofen", () =>
			{
				using (frmMain host = new frmMain())
				{
					MultiButton key = Key("Radar", ButtonType.Button);
					key.NotImplemented = true;
					Open(host, m =>
					{
						m.AddPanel("Main");
						m.AddButton("Main", key, delegate { }, Point.Empty);
					});
					Color colour = key.ButtonTextEnabledColor;

					// Two presses on the unavailable key swap its text for the notice.
					Mouse(key, "OnMouseDown", 1, 1);
					Mouse(key, "OnMouseDown", 1, 1);
					Assert.Equal("Not|Available", key.Text);
					// About one second of message pumping lets the notice expire; the key's text
					// and enabled colour are then back as before.
					for (DateTime end = DateTime.Now.AddSeconds(1); DateTime.Now < end; )
						Application.DoEvents();
					Assert.Equal("Radar", key.Text);
					Assert.Equal(colour, key.ButtonTextEnabledColor);
				}
			});
		}

		[Fact]
		public void EmbeddedSliderBuildsItsScaleFromItsRange()
		{
			using (Form form = new Form())
			{
				NavSlider slider = new NavSlider(2, 1, 2, 1, 0.5f, 0.1f, 0.5f, "", Theme, true, false);
				form.Controls.Add(slider);
				form.Show();
				// the maximum sits at the top of the scale, and the ticks keep their fractions
				Assert.Equal(slider.Controls["lblValue"].Bottom, slider.Controls["pnlThumb"].Top);
				// The labels are read by reflection from a private field, top of the scale first.
				Assert.Equal(new[] { "2.0", "1.5", "1.0" }, typeof(NavSlider).GetField("_scaleTickLabelText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(slider));
			}
		}

		private class MessageForm : SystemForm
		{
			/// <summary>
			/// _backPanel and the message methods are protected in SystemForm; these members make
			/// them reachable from the tests.
			/// </summary>
			public Control Content { get { return _backPanel; } }
			public void Message(string text) { ShowMessage(text); }
			public void Unmessage(string panel) { HideMessage(panel); }
		}

		[Fact]
		public void SystemFormOkAndCancelReachTheirHandlersAndMessageSwapsContent()
		{
			using (MessageForm form = new MessageForm())
			{
				List<string> answers = new List<string>();
				Label content = new Label();
				form.Content.Controls.Add(content);
				form.CurrentTheme = Theme;
				// The handlers are given in order: the first goes to OK and the second to Cancel,
				// as the answers below show.
				form.SetupSoftKeyMenu(new ArrayList
				{
					(MultiChangedEventHandler)((s, e) => answers.Add("OK")),
					(MultiChangedEventHandler)((s, e) => answers.Add("Cancel")),
				});
				form.Show();
				Application.DoEvents();

				MultiButton ok = form.SystemFormMenu.GetButton("MessagePanel", "btnOK");
				MultiButton cancel = form.SystemFormMenu.GetButton("MessagePanel", "btnCancel");
				Assert.True(ok.Visible && cancel.Visible);
				// Both keys come styled from the theme: OK with a background image, Cancel with an
				// override font.
				Assert.NotNull(ok.NormalBackgroundImage);
				Assert.NotNull(cancel.ButtonTextOverrideFont);
				ok.HandleTickKey();
				cancel.HandleTickKey();
				Assert.Equal(new[] { "OK", "Cancel" }, answers);

				// A second message replaces the first rather than stacking: only "Saved again"
				// shows, and the form's own content is hidden meanwhile.
				form.Message("Saved");
				form.Message("Saved again");
				Assert.False(content.Visible);
				Assert.Contains(form.Content.Controls.Cast<Control>(), c => c.Visible && c.Text == "Saved again");
				// Hiding the message brings back the content, leaves no other visible control in
				// the panel and shows the OK key again.
				form.Unmessage("MessagePanel");
				Assert.True(content.Visible);
				Assert.DoesNotContain(form.Content.Controls.Cast<Control>(), c => c.Visible && c != content);
				Assert.True(ok.Visible);
				form.Close();
			}
		}

		[Fact]
		public void SystemFormShowsAboveItsBlackCover()
		{
			using (MessageForm form = new MessageForm())
			using (Bitmap shot = new Bitmap(1, 1))
			{
				form.Content.BackColor = Color.Red;
				form.Show();
				// Half a second of pumping lets the form finish appearing before the screen is
				// sampled.
				for (DateTime end = DateTime.Now.AddSeconds(0.5); DateTime.Now < end; )
					Application.DoEvents();
				// CopyFromScreen reads the real screen 5 pixels inside the form's corner, so this
				// needs a visible desktop.
				using (Graphics g = Graphics.FromImage(shot))
					g.CopyFromScreen(form.Location + new Size(5, 5), Point.Empty, shot.Size);
				// the content, not the black cover, is what shows where the form lies
				Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(0, 0).ToArgb());
				form.Close();
			}
		}

		[Fact]
		public void HeldKeyRepeatsUntilReleased()
		{
			using (Form form = new Form())
			{
				// ButtonHold with ButtonAccelerate makes a held key raise ButtonHeld repeatedly.
				MultiButton key = new MultiButton("Up") { ButtonHold = true, ButtonAccelerate = true };
				form.Controls.Add(key);
				form.Show();
				int held = 0;
				key.ButtonHeld += delegate { held++; };

				Mouse(key, "OnMouseDown", 1, 1);
				// Waits for two repeats, bounded at 5 seconds so a key that never repeats fails
				// instead of hanging.
				DateTime end = DateTime.Now.AddSeconds(5);
				while (held < 2 && DateTime.Now < end)
					Application.DoEvents();
				Assert.Equal(2, held);

				// released off the key: no activation, and no more repeats
				Mouse(key, "OnMouseUp", -50, -50);
				// A further 1.2 seconds must pass with no new repeat.
				for (end = DateTime.Now.AddSeconds(1.2); DateTime.Now < end; )
					Application.DoEvents();
				Assert.Equal(2, held);
			}
		}

		[Fact]
		public void ScrollerScrollButtonsKeyboardKeyAndDialogButtonReportTheirPress()
		{
			using (Form form = new Form())
			{
				List<string> seen = new List<string>();
				// Each control logs to seen, so the final list checks both which events fired and
				// their order.
				NavScroller scroller = new NavScroller(Theme) { Maximum = 20 };
				scroller.ScrollerChanged += (s, e) => seen.Add("changed " + e.Value);
				scroller.ScrollerClosed += (s, e) => seen.Add("closed " + e.Value);
				NavScrollButtons column = new NavScrollButtons { CurrentTheme = Theme };
				column.ButtonClicked += (s, e) => seen.Add(e.Button.ToString());
				NavOnscreenKBButton letter = new NavOnscreenKBButton { Character = 'q', IsUpper = true };
				letter.Click += delegate { seen.Add("key " + letter.Text); };
				DialogButton accept = new DialogButton { Text = "OK", DialogResult = DialogResult.OK };
				accept.StateChanged += delegate { seen.Add("accept"); };
				form.Controls.AddRange(new Control[] { scroller, column, letter, accept });
				form.AcceptButton = accept;
				form.Show();

				// A scroll of -1 reports 2 on this scroller, and its single key then closes it
				// with the same value.
				scroller.HandleScroll(-1);
				scroller.Controls.OfType<MultiButton>().Single().HandleTickKey();
				((MultiButton)column.Controls["buttonPageDown"]).ShowFocus = true;
				// With focus shown on the page-down button, the column's tick presses that button
				// and reports PageDown.
				Assert.True(column.HandleTickKey());
				// The letter key with IsUpper shows its character as Q and raises Click on a tick.
				Assert.True(letter.HandleTickKey());
				// The form's AcceptButton is the dialog button, so clicking it raises
				// StateChanged.
				form.AcceptButton.PerformClick();
				Assert.Equal(new[] { "changed 2", "closed 2", "PageDown", "key Q", "accept" }, seen);
			}
		}
	}
}
