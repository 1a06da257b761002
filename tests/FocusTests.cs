/*
 * Checks how the focus manager moves focus between the controls of an open dialog: by on-screen
 * layout, by explicit links, inside a grid, into and out of a menu subpanel, and under each focus
 * policy on a fixed set. Open builds and shows a generic dialog around the given controls on the
 * caller's host, so each test owns one host and disposes it.
 */
using System.Drawing;
using System.Windows.Forms;
using Example;
using Torrimex.Navsuite.UI;
using Xunit;

namespace Torrimex.Navsuite.Common.UI.Tests
{
	public class FocusTests
	{
		// Opens a generic dialog whose content panel holds the given controls, with a two-button menu.
		private static NavGenericDialog Open(frmMain host, params Control[] content)
		{
			host.Show();
			NavGenericDialog dlg = new NavGenericDialog("Probe");
			dlg.DialogMenu = new SoftKeyMenu();
			dlg.DialogMenu.AddPanel("Main");
			dlg.DialogMenu.AddButton("Main", "btnM1", "M1", delegate { }, Point.Empty);
			dlg.DialogMenu.AddButton("Main", "btnM2", "M2", delegate { }, Point.Empty);
			dlg.CurrentTheme = ThemeController.Instance.CurrentTheme;
			Panel panel = new Panel();
			panel.Controls.AddRange(content);
			dlg.SetAppControl(panel);
			host.RegisterDialog(dlg);
			host.OpenDialog("Probe");
			Application.DoEvents();
			return dlg;
		}

		/// <summary>
		/// The name is also set as Name, so SetFocusName and Controls.Find can reach the button by
		/// that string.
		/// </summary>
		private static MultiButton Button(string name, int x, int y)
		{
			MultiButton b = new MultiButton(name);
			b.Name = name;
			b.Bounds = new Rectangle(x, y, 110, 64);
			return b;
		}

		[Fact]
		public void ArrowsMoveByLayoutAndFollowLinks()
		{
			using (frmMain host = new frmMain())
			{
				// A 2x2 layout of buttons: a and b on the top row, c and d 180 pixels lower.
				MultiButton a = Button("a", 20, 20), b = Button("b", 250, 20), c = Button("c", 20, 200), d = Button("d", 250, 200);
				NavGenericDialog dlg = Open(host, a, b, c, d);
				FocusManager fm = host.GetFocusManager();
				Assert.Same(fm, FocusManager.FindFocusManager(d));
				Assert.Null(FocusManager.FindFocusManager(new Panel()));
				// The first control, a, holds the focus once the dialog opens.
				Assert.Same(a, fm.GetFocus());
				dlg.DialogFocusTransfer(Keys.Right);
				Assert.Same(b, fm.GetFocus());
				Assert.False(a.ShowFocus);
				dlg.DialogFocusTransfer(Keys.Down);
				Assert.Same(d, fm.GetFocus());
				dlg.DialogFocusTransfer(Keys.Left);
				Assert.Same(c, fm.GetFocus());
				dlg.DialogFocusTransfer(Keys.Up);
				Assert.Same(a, fm.GetFocus());
				// By layout, Down from a reaches c; the link's second slot sends it to d instead.
				a.FocusLink = new FocusLink(null, d, null, null);
				dlg.DialogFocusTransfer(Keys.Down);
				Assert.Same(d, fm.GetFocus());

				Assert.Same(c, fm.SetFocusName("c"));
				// A disabled button and an unknown name both return null and leave the focus on c.
				b.State = ButtonState.Disabled;
				Assert.Null(fm.SetFocusName("b"));
				Assert.Null(fm.SetFocusName("nothing"));
				Assert.Same(c, fm.GetFocus());
			}
		}
			/// <summary>
			/// The grid holds four rows, r0 to r3, and the button e sits to its right.
			/// </summary>
			[Fact]
		public void GridConsumesUpDownAndMovesItsRow()
		{
			using (frmMain host = new frmMain())
			{
				NavGrid grid = new NavGrid();
				grid.Bounds = new Rectangle(20, 20, 200, 300);
				foreach (string code in new string[] { "r0", "r1", "r2", "r3" })
					grid.AddRow(code, new string[] { code });
				MultiButton e = Button("e", 300, 20);
				NavGenericDialog dlg = Open(host, grid, e);
				FocusManager fm = host.GetFocusManager();
				fm.SetFocus(e);
				dlg.DialogFocusTransfer(Keys.Left);
				Assert.Same(grid, fm.GetFocus());
				// While the grid has the focus, Down moves its current row from r0 to r1 and Left
				// is absorbed; both return the grid itself, and the tick then selects r1.
				Assert.Same(grid, fm.GoFocus(FocusRequest.Down));
				Assert.Same(grid, fm.GoFocus(FocusRequest.Left));
				grid.HandleTickKey();
				Assert.Equal(new string[] { "r1" }, grid.SelectedRowCodes());
				// Right still leaves the grid for e.
				dlg.DialogFocusTransfer(Keys.Right);
				Assert.Same(e, fm.GetFocus());
			}
		}

		[Fact]
		public void SubpanelTakesTheFocusSetAndGivesItBack()
		{
			using (frmMain host = new frmMain())
			{
				MultiButton a = Button("a", 20, 20);
				NavGenericDialog dlg = Open(host, a);
				FocusManager fm = host.GetFocusManager();
				// Moves the focus from the content to the menu; that focus and the focusable set
				// are saved to compare after the subpanel closes.
				dlg.ToggleFocus();
				IFocusable menuFocus = fm.GetFocus();
				Assert.IsType<MultiButton>(menuFocus);
				IFocusable[] before = fm.GetFocusableControls();
				MultiButton s1 = new MultiButton("s1"), s2 = new MultiButton("s2");
				dlg.DialogMenu.ShowSubpanel(new MultiButton[] { s1, s2 });
				Assert.Same(s1, fm.GetFocus());
				Assert.Equal(new IFocusable[] { s1, s2 }, fm.GetFocusableControls());
				// Two Downs on a two-button subpanel go to s2 and then wrap back to s1.
				dlg.DialogFocusTransfer(Keys.Down);
				Assert.Same(s2, fm.GetFocus());
				dlg.DialogFocusTransfer(Keys.Down);
				Assert.Same(s1, fm.GetFocus());
				// The cross key closes the subpanel and restores the saved set and focus.
				dlg.HandleCrossKey();
				Assert.False(dlg.DialogMenu.HasSubpanel);
				Assert.Equal(before, fm.GetFocusableControls());
				Assert.Same(menuFocus, fm.GetFocus());
			}
		}

		[Fact]
		public void PoliciesChooseOnASmallLayout()
		{
			using (frmMain host = new frmMain())
			{
				host.Show();
				Panel panel = new Panel();
				panel.Bounds = new Rectangle(0, 0, 600, 400);
				host.Controls.Add(panel);
				NavsuiteTreeBranchControl branch = new NavsuiteTreeBranchControl();
				NavsuiteTreeLeafControl leaf1 = new NavsuiteTreeLeafControl(), leaf2 = new NavsuiteTreeLeafControl();
				branch.Bounds = new Rectangle(0, 0, 200, 40);
				leaf1.Bounds = new Rectangle(0, 50, 200, 40);
				leaf2.Bounds = new Rectangle(0, 100, 200, 40);
				MultiButton right = Button("right", 300, 50), off = Button("off", 300, 200);
				off.State = ButtonState.Disabled;
				panel.Controls.AddRange(new Control[] { branch, leaf1, right, off, leaf2 });
				// Index order: branch 0, leaf1 1, right 2, off 3 (disabled), leaf2 4. The index
				// passed to GetFocus names the current control, and -1 means none, which yields
				// null.
				IFocusable[] set = { branch, leaf1, right, off, leaf2 };

				FocusPolicy1DVertical oneD = new FocusPolicy1DVertical();
				// Up from the first wraps to the last, leaf2; Down from right skips the disabled
				// off to reach leaf2; Left returns the current control unchanged.
				Assert.Same(leaf2, oneD.GetFocus(set, 0, FocusRequest.Up));
				Assert.Same(leaf2, oneD.GetFocus(set, 2, FocusRequest.Down));
				Assert.Same(right, oneD.GetFocus(set, 2, FocusRequest.Left));
				Assert.Null(oneD.GetFocus(set, -1, FocusRequest.Down));

				FocusPolicyParentChild tree = new FocusPolicyParentChild(typeof(NavsuiteTreeBranchControl), typeof(NavsuiteTreeLeafControl));
				// Down from leaf1 reaches leaf2, and from leaf2 it wraps to the branch; Right
				// keeps leaf1.
				Assert.Same(leaf2, tree.GetFocus(set, 1, FocusRequest.Down));
				Assert.Same(branch, tree.GetFocus(set, 4, FocusRequest.Down));
				Assert.Same(leaf1, tree.GetFocus(set, 1, FocusRequest.Right));

				FocusPolicyTreeAnd2D mixed = new FocusPolicyTreeAnd2D();
				// Down follows the tree, while Right and Left cross by layout between leaf1 and
				// right.
				Assert.Same(leaf2, mixed.GetFocus(set, 1, FocusRequest.Down));
				Assert.Same(right, mixed.GetFocus(set, 1, FocusRequest.Right));
				Assert.Same(leaf1, mixed.GetFocus(set, 2, FocusRequest.Left));

				FocusPolicy2D flat = new FocusPolicy2D();
				// By layout, Down from the branch meets leaf1 at y 50 first; nothing enabled lies
				// right of right, so Right gives null.
				Assert.Same(leaf1, flat.GetFocus(set, 0, FocusRequest.Down));
				Assert.Same(right, flat.GetFocus(set, 1, FocusRequest.Right));
				Assert.Null(flat.GetFocus(set, 2, FocusRequest.Right));
				Assert.Null(flat.GetFocus(set, -1, FocusRequest.Down));
			}
		}

		[Fact]
		public void CheckingABoxClosesTheOpenNumberEditor()
		{
			using (frmMain host = new frmMain())
			{
				NavNumericBox number = new NavNumericBox(0, 100, 0, ".");
				number.Bounds = new Rectangle(20, 20, 250, 50);
				number.Content = "5";
				number.CurrentTheme = ThemeController.Instance.CurrentTheme;
				NavCheckBox check = new NavCheckBox();
				check.Bounds = new Rectangle(20, 200, 250, 50);
				NavGenericDialog dlg = Open(host, number, check);
				// The numeric box is the first focused control, so the tick opens its number
				// editor.
				host.GetFocusManager().GetFocus().HandleTickKey();
				Assert.IsType<NavNumberEditForm>(host.TopDialog);
				// Setting Checked from code brings dlg back to the top, closing the number editor.
				check.Checked = true;
				Assert.Same(dlg, host.TopDialog);
			}
		}
	}
}
