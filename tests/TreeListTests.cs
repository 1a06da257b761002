/*
 * Drives the tree controls, list boxes and small widgets through a test Host by key presses, ticks
 * on rows and simulated taps, then asserts on focus, scroll position, events and selections. Rows
 * are looked up afresh by text through Row each time, because expanding or folding a branch
 * rebuilds the row controls and disposes the old ones. Branches, OpenList and Items build the
 * shared fixtures: a tree dialog with numbered branches, a generic dialog holding one list box,
 * and a key/text table for list contents.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.UI;
using Xunit;

namespace Torrimex.Navsuite.Common.UI.Tests
{
	public class TreeListTests
	{
		/// <summary>Clicks a control as a tap on the screen would.</summary>
		private class Tapper : Control
		{
			public static void Tap(Control c)
			{
				// InvokeOnClick is protected on Control, so a throwaway subclass instance is
				// needed to raise another control's Click; DoEvents then runs the messages the
				// click posts before the test asserts.
				new Tapper().InvokeOnClick(c, EventArgs.Empty);
				Application.DoEvents();
			}
		}

		/// <summary>The tree row on show whose title or text is the given one.</summary>
		private static IFocusable Row(NavsuiteTree tree, string text)
		{
			foreach (Control c in tree.Controls)
			{
				// Control.ToString gives the type name, then ", Text: " and the text, so the
				// suffix picks the row by its text; only controls now in tree.Controls are
				// searched and the first match wins.
				if (c.ToString().EndsWith(": " + text))
				{
					return (IFocusable)c;
				}
			}
			// Null means no row with that text is on show, such as a leaf of a folded branch or a
			// row scrolled off the page.
			return null;
		}

		/// <summary>A tree dialog with the branches b0, b1, ...</summary>
		private static NavTreeDialog Branches(int count)
		{
			NavTreeDialog dlg = new NavTreeDialog("Tree");
			for (int b = 0; b < count; b++)
			{
				// Branch titles run "b0" to "b{count-1}", so branch index 0 in TreeAddLeafToBranch
				// is "b0".
				dlg.TreeAddBranch("b" + b);
			}
			return dlg;
		}

		[Fact]
		public void TreeDialogPicksOneLeafByKeypad()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavTreeDialog dlg = Branches(6);
				// All twelve leaves go on branch 0, so with b0 open the rows read b0, l0 to l11,
				// then b1 to b5: 18 rows.
				for (int i = 0; i < 12; i++)
				{
					dlg.TreeAddLeafToBranch(0, "c" + i, "l" + i);
				}
				NodeClickedEventArgs last = null;
				dlg.TreeNodeSelected += delegate(object sender, NodeClickedEventArgs e) { last = e; };
				dlg.TreeGenerateStructure();
				host.Open(dlg);
				NavsuiteTree tree = Host.Find<NavsuiteTree>(dlg);
				host.Press(Keys.Enter);		// expands b0
				host.Press(Keys.Down);
				host.Press(Keys.Enter);		// selects l0
				host.Press(Keys.Down);
				// Ticking l1 replaces l0 instead of adding to it, so this dialog keeps a single
				// selected leaf.
				host.Press(Keys.Enter);		// selects l1 in its place
				Assert.Equal("c1", last.Code);
				Assert.True(last.Selected);
				Assert.Equal(new string[] { "c1" }, dlg.TreeGetSelectedLeafCodes());

				// down past the bottom of the page scrolls one row and focuses the row that comes in
				for (int i = 0; i < 8; i++)
				{
					host.Press(Keys.Down);
				}
				// Focus started on l1, row 2 counting b0 as row 0, so eight presses reach l9 at
				// row 10.
				Assert.Same(Row(tree, "l9"), host.FocusedControl);
				for (int i = 10; i < 12; i++)
				{
					host.Press(Keys.Down);
					Assert.Same(Row(tree, "l" + i), host.FocusedControl);
				}
				// A top of 3 fits a ten-row page moved one row per press: l11 is row 12, and 12 -
				// 10 + 1 = 3.
				Assert.Equal(3, tree.TopRowIndex);

				// cross on a leaf collapses its branch: the page fills again and focus goes to the branch
				host.Press(Keys.Escape);
				Assert.Equal(0, tree.TopRowIndex);
				// Six controls are the six branches with b0 folded.
				Assert.Equal(6, tree.Controls.Count);
				Assert.Same(Row(tree, "b0"), host.FocusedControl);
			}
		}

		[Fact]
		public void TreeDialogPagedByTapMovesFocusOntoThePage()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavTreeDialog dlg = Branches(20);
				dlg.TreeGenerateStructure();
				host.Open(dlg);
				NavsuiteTree tree = Host.Find<NavsuiteTree>(dlg);
				// Opening the dialog puts focus on the first row.
				Assert.Same(Row(tree, "b0"), host.FocusedControl);
				// The page-down button is found by Name among the dialog's MultiButtons and
				// tapped, not ticked.
				Tapper.Tap(DialogTests.Find<MultiButton>(dlg, b => b.Name == "buttonPageDown"));
				// With 20 branches, one page down moves the top row to b10.
				Assert.Equal(10, tree.TopRowIndex);
				// Down lands on b11, one past the new top, so focus left b0 when the page moved.
				host.Press(Keys.Down);
				Assert.Same(Row(tree, "b11"), host.FocusedControl);
			}
		}

		[Fact]
		public void TreeGridDialogKeepsLeavesWhenABranchToggles()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavTreeGridDialog dlg = new NavTreeGridDialog("TreeGrid");
				dlg.TreeAddBranch("b0");
				dlg.TreeAddBranch("b1");
				dlg.TreeAddLeafToBranch(0, "c0", "l0");
				dlg.TreeAddLeafToBranch(0, "c1", "l1");
				// Branch 1 gets twelve leaves, enough that opening it overflows the page.
				for (int i = 0; i < 12; i++)
				{
					dlg.TreeAddLeafToBranch(1, "d" + i, "m" + i);
				}
				dlg.GridInitialise(1, 40);
				dlg.GridAddRow("g", new string[] { "G" });
				dlg.TreeBranchesSelectable = true;
				NodeClickedEventArgs clicked = null;
				NodeExpandedEventArgs expanded = null;
				string row = null, text = null;
				dlg.TreeNodeClicked += delegate(object sender, NodeClickedEventArgs e) { clicked = e; };
				dlg.TreeConfiguarationChanged += delegate(object sender, NodeExpandedEventArgs e) { expanded = e; };
				dlg.GridRowSelected += delegate(object sender, GridRowSelectedEventArgs e) { row = e.SelectedRowCode; };
				dlg.TextboxContentChanged += delegate(object sender, NavTextboxContentChangedArgs e) { text = e.NewContent; };
				dlg.TreeGenerateStructure();
				host.Open(dlg);
				NavsuiteTree tree = Host.Find<NavsuiteTree>(dlg);

				// Kept as a Control so that IsDisposed can be checked after the tick rebuilds the
				// tree.
				Control b0 = (Control)Row(tree, "b0");
				((IFocusable)b0).HandleTickKey();
				Assert.True(expanded.Expanded);
				// the rows that a rebuild replaces are disposed
				Assert.True(b0.IsDisposed);
				// Row is called again because the rows from before the toggle are gone.
				Row(tree, "l0").HandleTickKey();
				Assert.Equal("c0", clicked.Code);
				Assert.True(clicked.Selected);
				// closing and opening the branch leaves its leaves selected
				Row(tree, "b0").HandleTickKey();
				Row(tree, "b0").HandleTickKey();
				// Folding and reopening b0 rebuilt its leaf rows, yet "c0" is still the one
				// selected code, so selection outlives the row controls.
				Assert.Equal(new string[] { "c0" }, dlg.TreeGetSelectedLeafCodes());

				// a branch longer than a page scrolls its own header to the top
				Row(tree, "b1").HandleTickKey();
				// The rows read b0, l0, l1, b1, so b1 is row 3; once it opens, its twelve leaves
				// make the page scroll until b1 is the first child.
				Assert.Equal(3, tree.TopRowIndex);
				Assert.Same(Row(tree, "b1"), tree.Controls[0]);
				// cross on a leaf folds its branch and tells the dialog
				host.GetFocusManager().SetFocus(Row(tree, "m0"));
				host.Press(Keys.Escape);
				Assert.False(expanded.Expanded);

				// Enter on the grid reports its only row, "g".
				host.GetFocusManager().SetFocus(Host.Find<NavGrid>(dlg));
				host.Press(Keys.Enter);
				Assert.Equal("g", row);
				// The text box is edited through the MultiButton inside it, and the new text
				// arrives both in the event and in TextBoxContent.
				host.GetFocusManager().SetFocus(Host.Find<MultiButton>(Host.Find<NavTextBox>(dlg)));
				host.EditFocusedText("Note");
				Assert.Equal("Note", text);
				Assert.Equal("Note", dlg.TextBoxContent);
			}
		}

		[Fact]
		public void TreeBranchRowKeepsItsSizeWhenExpanded()
		{
			NavsuiteTreeBranchControl branch = new NavsuiteTreeBranchControl();
			// The chained assignment sets SizeContracted and Size alike to 300 by 50 before the
			// tick expands the row.
			branch.Size = branch.SizeContracted = new Size(300, 50);
			branch.HandleTickKey();
			// Expanding a lone row with no tree around it leaves its own size unchanged.
			Assert.Equal(new Size(300, 50), branch.Size);
		}

		[Fact]
		public void DualTreeDialogKeepsTwoSelections()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavDualTreeDialog dlg = new NavDualTreeDialog("Dual");
				dlg.TreeLeftAddBranch("Left");
				dlg.TreeLeftAddLeafToBranch(0, "a", "A");
				dlg.TreeRightAddBranch("Right");
				dlg.TreeRightAddLeafToBranch(0, "b", "B");
				string left = null, right = null;
				dlg.TreeLeftNodeSelected += delegate(object sender, NodeClickedEventArgs e) { left = e.Code; };
				dlg.TreeRightNodeSelected += delegate(object sender, NodeClickedEventArgs e) { right = e.Code; };
				dlg.TreeLeftGenerateStructure();
				dlg.TreeRightGenerateStructure();
				host.Open(dlg);
				NavsuiteTree[] trees = { null, null };
				int n = 0;
				// The trees are taken in the order of the first panel's controls, trees[0] serving
				// as the left one; the array holds exactly two.
				foreach (Control c in dlg.Controls[0].Controls)
				{
					if (c is NavsuiteTree)
					{
						trees[n++] = (NavsuiteTree)c;
					}
				}
				// On each side a tick opens the branch, then a tick selects its leaf.
				Row(trees[0], "Left").HandleTickKey();
				Row(trees[0], "A").HandleTickKey();
				Row(trees[1], "Right").HandleTickKey();
				Row(trees[1], "B").HandleTickKey();
				Assert.Equal("a", left);
				Assert.Equal("b", right);
				// Each side reports only its own leaf, so the two selections do not mix.
				Assert.Equal(new string[] { "a" }, dlg.TreeLeftGetSelectedLeafCodes());
				Assert.Equal(new string[] { "b" }, dlg.TreeRightGetSelectedLeafCodes());
			}
		}

		[Fact]
		public void NavTreeExpandsBranchesOfImageLabels()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavTree tree = new NavTree();
				tree.Selectable = true;
				NavTreeBranch fish = new NavTreeBranch();
				fish.Code = "fish";
				fish.Title = "Fish";
				// birds gets no title and no leaves, yet it still shows as a row.
				NavTreeBranch birds = new NavTreeBranch();
				birds.Code = "birds";
				tree.SetBranches(new NavTreeBranch[] { fish, birds });
				NavImageLabel cod = new NavImageLabel();
				cod.Code = "cod";
				cod.Text = "Cod";
				NavImageLabel hake = new NavImageLabel();
				hake.Code = "hake";
				tree.SetLeavesOnBranch("fish", new Control[] { cod, hake });
				tree.BranchSize = new Size(300, 50);
				tree.LeafSize = new Size(300, 50);
				int visible = 0;
				object clicked = null;
				// The count from the latest configuration event is kept for the assertion below.
				tree.ConfigurationChanged += delegate(object sender, NavTreeConfigurationChangedArgs e) { visible = e.BranchVisibleRowCount; };
				tree.NodeClicked += delegate(object sender, EventArgs e) { clicked = sender; };
				NavGenericDialog dlg = new NavGenericDialog("NavTree");
				dlg.SetAppControl(tree);
				host.Open(dlg);

				host.GetFocusManager().SetFocus(fish);
				host.Press(Keys.Enter);
				Assert.True(fish.Expanded);
				// Four rows show once fish opens: fish, cod, hake and birds.
				Assert.Equal(4, visible);
				Assert.True(cod.Visible);
				// the menu key stays in the focus set: from it the arrows lead back to the tree
				host.Press(Keys.Tab);
				host.Press(Keys.Left);
				Assert.Same(fish, host.FocusedControl);

				// The tap goes to the Label inside cod, and the click still reports cod itself as
				// sender.
				Tapper.Tap(Host.Find<Label>(cod));
				Assert.Same(cod, clicked);
				Assert.True(cod.Selected);
				// Selecting a leaf also marks its branch selected.
				Assert.True(fish.Selected);
				Assert.Equal(new string[] { "cod" }, tree.SelectedLeafCodes());
			}
		}

		[Fact]
		public void ScrollableListBoxPopsUpAListAndReportsTheChoice()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavScrollableListBox box = new NavScrollableListBox();
				box.Title = "Port";
				box.Size = new Size(300, 40);
				box.CurrentTheme = ThemeController.Instance.CurrentTheme;
				// Thirty items leave room to scroll the pop-up.
				box.ListKeyValues = Items(30);
				NavListboxItemSelectedArgs chosen = null;
				box.ItemSelected += delegate(object sender, NavListboxItemSelectedArgs e) { chosen = e; };
				OpenList(host, box);

				host.Press(Keys.Enter);
				Assert.True(box.SelectionFormVisible);
				// The first focusable control of the box's own focus manager is the pop-up's first
				// row, and its parent holds the NavScroller.
				Control first = (Control)box.GetFocusManager().GetFocusableControls()[0];
				NavScroller scroller = Host.Find<NavScroller>(first.Parent);
				// The scroller counts from 1: Value 3 puts Item 2 in the first row, and Value 1
				// brings Item 0 back.
				scroller.Value = 3;
				Assert.Equal("Item 2", first.Text);
				scroller.Value = 1;
				Assert.Equal("Item 0", first.Text);
				// Down from the first row reaches Item 1; Enter picks it, reports key "k1", shows
				// its text in the box and closes the pop-up.
				host.Press(Keys.Down);
				host.Press(Keys.Enter);
				Assert.Equal("k1", chosen.ItemValue);
				Assert.Equal("Item 1", box.Content);
				Assert.False(box.SelectionFormVisible);

				// a list shorter than the pop-up's page
				box.ListKeyValues = Items(3);
				// The pop-up reopens on the three-item list, and Value 1 still starts it at Item
				// 0.
				host.Press(Keys.Enter);
				first = (Control)box.GetFocusManager().GetFocusableControls()[0];
				Host.Find<NavScroller>(first.Parent).Value = 1;
				Assert.Equal("Item 0", first.Text);
			}
		}

		[Fact]
		public void ListBoxWithoutAThemeDrawsItsPopUp()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavListBox box = new NavListBox();
				// No CurrentTheme is set on this box.
				box.ListKeyValues = Items(2);
				OpenList(host, box);
				host.Press(Keys.Enter);
				Control item = (Control)box.GetFocusManager().GetFocusableControls()[0];
				using (Bitmap shot = new Bitmap(item.Width, item.Height))
				{
					// Drawing a pop-up row with no theme must not throw; afterwards the pop-up
					// must still be up.
					item.DrawToBitmap(shot, item.ClientRectangle);
				}
				Assert.True(box.SelectionFormVisible);
			}
		}

		/// <summary>Opens a generic dialog whose content panel holds the list box.</summary>
		private static void OpenList(Host host, Control box)
		{
			Panel panel = new Panel();
			panel.Controls.Add(box);
			NavGenericDialog dlg = new NavGenericDialog("List");
			dlg.SetAppControl(panel);
			host.Open(dlg);
		}

		private static string[,] Items(int count)
		{
			// Column 0 holds the key and column 1 the shown text, as "k1" and "Item 1" for row 1;
			// ItemValue comes from the first and Content from the second.
			string[,] items = new string[count, 2];
			for (int i = 0; i < count; i++)
			{
				items[i, 0] = "k" + i;
				items[i, 1] = "Item " + i;
			}
			return items;
		}

		[Fact]
		public void LabelListLaysOutTitleAndRows()
		{
			NavLabelList list = new NavLabelList(2, true, 0.4f);
			list.TitleText = "Route";
			list.SetItemText(1, 0, "Legs");
			list.SetItemText(1, 1, "12");
			list.Size = new Size(200, 90);
			Label value = null;
			foreach (Control c in list.Controls)
			{
				if (c.Text == "12")
				{
					value = (Label)c;
				}
			}
			// A width of 200 at 0.4 gives an 80-pixel first column and 120 for the value; a height
			// of 90 over the title and two rows gives 30 each, so item row 1 starts at y 60.
			Assert.Equal(new Rectangle(80, 60, 120, 30), value.Bounds);
			// The title is the first child and spans the whole width of the top row.
			Assert.Equal(new Rectangle(0, 0, 200, 30), list.Controls[0].Bounds);
		}

		[Fact]
		public void CheckBoxTogglesOnTick()
		{
			NavCheckBox box = new NavCheckBox();
			box.Title = "Alarm";
			bool? state = null;
			box.StateChanged += delegate(object sender, NavCheckBoxStateChangedArgs e) { state = e.NewState; };
			// Each tick flips Checked and raises StateChanged with the new state: true, then
			// false.
			box.HandleTickKey();
			Assert.True(state);
			Assert.True(box.Checked);
			box.HandleTickKey();
			Assert.False(state);
		}

		[Fact]
		public void TreeButtonReportsTickAndTap()
		{
			NavTreeButton button = new NavTreeButton();
			button.Title = "More";
			int clicks = 0;
			button.ButtonClicked += delegate { clicks++; };
			button.HandleTickKey();
			// A tick and a tap on the button's first child each raise ButtonClicked once, two
			// clicks in all.
			Tapper.Tap(button.Controls[0]);
			Assert.Equal(2, clicks);
		}

		[Fact]
		public void TabShowsThePanelOfTheTappedLabel()
		{
			NavTab tab = new NavTab();
			tab.AddPanels(new string[,] { { "gps", "GPS" }, { "ais", "AIS" } });
			Label aisContent = new Label();
			tab.AddControls("ais", new Control[] { aisContent });
			tab.Size = new Size(400, 400);
			// Each tab's panel is a child of the tab, named by its code.
			Control aisPanel = tab.Controls["ais"];
			NavTabLabel aisLabel = null;
			foreach (Control c in tab.Controls)
			{
				if (c is NavTabLabel && ((NavTabLabel)c).Code == "ais")
				{
					aisLabel = (NavTabLabel)c;
				}
			}
			// Child index 0 is the front of the z-order, so the ais panel starts behind another.
			Assert.NotEqual(0, tab.Controls.GetChildIndex(aisPanel));
			Tapper.Tap(aisLabel);
			// Tapping the label brings its panel to the front and colours the label silver.
			Assert.Equal(0, tab.Controls.GetChildIndex(aisPanel));
			Assert.Equal(Color.Silver, aisLabel.BackColor);
			Assert.Equal(new Size(400, 36), aisContent.Size);
		}
	}
}
