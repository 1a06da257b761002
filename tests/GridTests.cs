/*
 * Drives the grid dialogs and NavGrid through a test host. Keys go through the host's keypad
 * routing, dialogs are registered and opened as the host would open them, and assertions read back
 * focus, selection, row order, scroll position and painted pixels. Press pumps pending messages
 * after each key, so an assertion made straight after it sees the finished result. Several tests
 * build a grid without a host, either to check row bookkeeping or to paint it into a bitmap and
 * count dark pixels. The last test taps and paints NSGrid, bound to a DataTable through a
 * DataGridTableStyle.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Example;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.UI;
using Xunit;

namespace Torrimex.Navsuite.Common.UI.Tests
{
	/// <summary>The example host, with its keypad routing reachable from a test.</summary>
	internal class Host : frmMain
	{
		/// <summary>
		/// The key is passed straight to ProcessCmdKey with an empty Message, as if it came from
		/// the keypad; DoEvents then runs whatever the key posted before the caller asserts.
		/// </summary>
		public void Press(Keys key)
		{
			Message msg = new Message();
			ProcessCmdKey(ref msg, key);
			Application.DoEvents();
		}

		/// <summary>Gives the dialog a one-key menu and the theme, then opens it.</summary>
		public T Open<T>(T dlg) where T : NavDialog
		{
			dlg.DialogMenu = new SoftKeyMenu();
			dlg.DialogMenu.AddPanel("Main");
			dlg.DialogMenu.AddButton("Main", "btnA", "A", delegate { }, Point.Empty);
			dlg.CurrentTheme = ThemeController.Instance.CurrentTheme;
			// Registration comes first, since OpenDialog is given only the dialog's Key.
			RegisterDialog(dlg);
			OpenDialog(dlg.Key);
			Application.DoEvents();
			return dlg;
		}

		public IFocusable FocusedControl
		{
			get { return GetFocusManager().GetFocus(); }
		}

		/// <summary>Edits the focused text field: tick opens its editor, the text is typed, OK closes it.</summary>
		public void EditFocusedText(string text)
		{
			Press(Keys.Enter);
			// Enter opens the field's editor as a new top dialog, so TopDialog is read after the
			// press.
			NavDialog editor = TopDialog;
			// The first RichTextBox found in the editor, depth first, takes the text.
			Find<RichTextBox>(editor).Text = text;
			((MultiButton)editor.GetControl("btnOk")).HandleTickKey();
			Application.DoEvents();
		}

		public static T Find<T>(Control root) where T : class
		{
			foreach (Control c in root.Controls)
			{
				// Depth first and pre-order: each child is tested before its own children, and the
				// first match in Controls order wins; null when nothing under root matches.
				T found = c as T ?? Find<T>(c);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}

	public class GridTests
	{
		/// <summary>
		/// Builds an unopened two-column dialog whose row i has code "r"+i and cells "Row i" and i,
		/// so codes and indexes line up; rows = 0 gives an empty grid.
		/// </summary>
		private static NavGridDialog FilledGridDialog(int rows)
		{
			NavGridDialog dlg = new NavGridDialog("Grid");
			dlg.CurrentTheme = ThemeController.Instance.CurrentTheme;
			dlg.GridInitialise(2, 4);
			for (int i = 0; i < rows; i++)
			{
				dlg.GridAddRow("r" + i, new string[] { "Row " + i, i.ToString() });
			}
			return dlg;
		}

		[Fact]
		public void GridDialogSelectsRowsByKeypad()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavGridDialog dlg = FilledGridDialog(8);
				GridRowSelectedEventArgs last = null;
				dlg.GridRowSelected += delegate(object sender, GridRowSelectedEventArgs e) { last = e; };
				host.Open(dlg);
				// The grid, not a soft key, holds focus once the dialog opens.
				NavGrid grid = (NavGrid)host.FocusedControl;

				// focus starts on the last row; tick selects it
				host.Press(Keys.Enter);
				Assert.Equal("r7", last.SelectedRowCode);
				Assert.True(last.Selected);

				// up four rows and back down: the focused row stays on the page (4 rows fit)
				for (int i = 0; i < 4; i++)
				{
					host.Press(Keys.Up);
				}
				// After four Ups focus is on r3, above the first page (rows 4-7), so the page
				// scrolls to start at r3.
				Assert.Equal(3, grid.CurrentTopRowIndex);
				for (int i = 0; i < 4; i++)
				{
					host.Press(Keys.Down);
				}
				// Back on r7 the page must end on it again: 8 rows minus 4 shown gives top index
				// 4.
				Assert.Equal(4, grid.CurrentTopRowIndex);

				// single select: a new row replaces the old one
				host.Press(Keys.Up);
				host.Press(Keys.Up);
				// Two Ups move focus from r7 to r5; ticking it replaces the earlier r7 selection.
				host.Press(Keys.Enter);
				Assert.Equal(new string[] { "r5" }, dlg.GridSelectedRowCodes());
				Assert.Equal(5, dlg.GridCurrentSelectedRowIndex());

				// multi select keeps both
				grid.MultiSelect = true;
				// With MultiSelect on, r4 joins r5, and the event counts both rows.
				host.Press(Keys.Up);
				host.Press(Keys.Enter);
				Assert.Equal(new string[] { "r4", "r5" }, dlg.GridSelectedRowCodes());
				Assert.Equal(2, last.NumRowsSelected);
			}
		}

		[Fact]
		public void GridTicksAVisibleRowAfterScrollingToTheTop()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavGridDialog dlg = FilledGridDialog(20);
				dlg.GridAddHeaderRow("h", new string[] { "Head", "" });
				host.Open(dlg);
				NavGrid grid = (NavGrid)host.FocusedControl;
				// focus starts on the last row; at the top the header and rows r0-r2 fill the page
				grid.ScrollToTop();
				// Ticking after the scroll selects r2, a row on the page, and not r19 where focus
				// started.
				host.Press(Keys.Enter);
				Assert.Equal(new string[] { "r2" }, dlg.GridSelectedRowCodes());
			}
		}

		[Fact]
		public void GridDialogUpdatesAndDeletesByCodeFromAnotherThread()
		{
			using (Host host = new Host())
			{
				host.Show();
				// FilledGridDialog(0) opens a grid with no rows at all.
				NavGridDialog dlg = host.Open(FilledGridDialog(0));
				NavGrid grid = Host.Find<NavGrid>(dlg);
				// on a grid without rows, code-keyed calls find nothing
				dlg.GridSetCellText("x", 0, "X");
				dlg.GridSetCellImage("x", 0, "x.png", false);
				Exception error = null;
				// Exceptions are caught on the worker and checked on the test thread, since one
				// escaping a worker thread would end the process rather than fail this test.
				Thread worker = new Thread(delegate()
				{
					try
					{
						// An unknown code adds a row and a known one rewrites its cells: "a" and
						// "b" are added, "a" becomes A,2 and "b" is deleted, leaving one row.
						dlg.GridUpdateRow("a", new string[] { "A", "1" });
						dlg.GridUpdateRow("b", new string[] { "B", "1" });
						dlg.GridUpdateRow("a", new string[] { "A", "2" });
						dlg.GridDeleteRow("b");
					}
					catch (Exception ex)
					{
						error = ex;
					}
				});
				worker.Start();
				// The UI thread keeps pumping messages instead of blocking in Join, so any work
				// the grid hands back to it can run.
				while (worker.IsAlive)
				{
					Application.DoEvents();
				}
				Assert.Null(error);
				Assert.Equal(1, dlg.GridRowCount());
				Assert.Equal("a", dlg.GridGetRowCode(0));
				Assert.Equal("2", grid.GetCellText(0, 1));

				// a bulk load that adds nothing
				NavGrid empty = new NavGrid();
				// An EndAdd with nothing added since BeginAdd leaves RowCount at 0.
				empty.BeginAdd();
				empty.EndAdd(-1);
				Assert.Equal(0, empty.RowCount);
			}
		}

		[Fact]
		public void GridInsertsRowsAndHeaderWhereAsked()
		{
			NavGrid grid = new NavGrid();
			// b goes in first, a at 0 pushes it down and c at 2 appends, giving A,B,C; the header
			// then sits above the data, and a2 at 1 lands between A and B, so that index counts
			// data rows only.
			grid.AddRowAt("b", new string[] { "B" }, 0);
			grid.AddRowAt("a", new string[] { "A" }, 0);
			grid.AddRowAt("c", new string[] { "C" }, 2);
			grid.SetHeaderRow(new string[] { "Title" });
			grid.AddRowAt("a2", new string[] { "A2" }, 1);
			Assert.Equal(new string[] { "Title", "A", "A2", "B", "C" }, Texts(grid));
			// RowCount leaves the header out (4), while Rows.Count, which Texts reads, includes it
			// (5).
			Assert.Equal(4, grid.RowCount);
		}

		private static string[] Texts(NavGrid grid)
		{
			// Reads column 0 of every entry in Rows, header included, in display order.
			string[] texts = new string[grid.Rows.Count];
			for (int i = 0; i < texts.Length; i++)
			{
				texts[i] = grid.GetCellText(i, 0);
			}
			return texts;
		}

		[Fact]
		public void GridSelectionFollowsMovedAndDeletedRows()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavGridDialog dlg = host.Open(FilledGridDialog(8));
				NavGrid grid = (NavGrid)host.FocusedControl;
				// r3 is selected; moving index 2 (r2) to 5 gives r0,r1,r3,r4,r5,r2,r6,r7 with r3
				// at 2, and moving r6 to 1 gives r0,r6,r1,r3,... with r3 at 3.
				grid.SetRowSelected(3, true, true);
				dlg.GridMoveRow(2, 5);
				Assert.Equal(2, dlg.GridCurrentSelectedRowIndex());
				dlg.GridMoveRow(6, 1);
				Assert.Equal(3, dlg.GridCurrentSelectedRowIndex());
				Assert.Equal("r3", dlg.GridGetRowCode(3));

				// Deleting index 0 shifts r3 to 2; deleting index 2 then removes r3 itself, so
				// nothing stays selected.
				dlg.GridDeleteRow(0);
				Assert.Equal(2, dlg.GridCurrentSelectedRowIndex());
				dlg.GridDeleteRow(2);
				Assert.Empty(dlg.GridSelectedRowCodes());
				// The rows are now r6,r1,r4,r5,r2,r7; selecting index 1 after index 0 drops index
				// 0, leaving only r1.
				grid.SetRowSelected(0, true, true);
				grid.SetRowSelected(1, true, true);
				Assert.Equal(new string[] { "r1" }, dlg.GridSelectedRowCodes());
				Assert.False(((NavGridRow)grid.Rows[0]).Selected);
				// a code that matches no row selects nothing
				grid.SetRowSelected("none", true, true);
				Assert.Equal(new string[] { "r1" }, dlg.GridSelectedRowCodes());
			}
		}

		[Fact]
		public void GridScrollingStopsAtTheLastRow()
		{
			NavGrid grid = new NavGrid();
			grid.Initialise(1, 50);
			grid.Size = new Size(200, 200);
			for (int i = 0; i < 10; i++)
			{
				grid.AddRow("r" + i, new string[] { "Row " + i });
			}
			grid.ScrollToTop();
			// At this size four rows fit a page, so scrolling 20 down stops at 10 - 4 = 6, the
			// page r6-r9.
			grid.Scroll(Torrimex.Navsuite.Common.ScrollDirection.Down, 20);
			Assert.Equal(6, grid.CurrentTopRowIndex);

			// with a header only three data rows fit
			grid.AddHeaderRow("h", new string[] { "Head" });
			// Going straight to the last row and scrolling past the end from the top both stop at
			// the same top index, 8.
			grid.ScrollToRowIndex(9);
			Assert.Equal(8, grid.CurrentTopRowIndex);
			grid.ScrollToTop();
			grid.Scroll(Torrimex.Navsuite.Common.ScrollDirection.Down, 20);
			Assert.Equal(8, grid.CurrentTopRowIndex);
		}

		[Fact]
		public void GridResizesTheColumnsOfItsRows()
		{
			NavGrid grid = new NavGrid();
			grid.Size = new Size(400, 100);
			grid.Initialise(2, 50);
			grid.AddRow("a", new string[] { "A", "B" });
			// Widths are fractions of the grid's 400 pixels: 0.25 x 400 = 100 for column 0.
			grid.ResizeColumns(new float[] { 0.25f, 0.75f });
			Assert.Equal(100, ((NavGridRow)grid.Rows[0]).Cells[0].Width);
		}

		[Fact]
		public void GridPaintKeepsNoImageReadFromAFile()
		{
			// Decoded at 4 bytes per pixel, a 2000 x 2000 image is 16,000,000 bytes.
			string path = System.IO.Path.GetTempFileName();
			using (Bitmap big = new Bitmap(2000, 2000))
			{
				big.Save(path, System.Drawing.Imaging.ImageFormat.Png);
			}
			NavGrid grid = new NavGrid();
			grid.Size = new Size(200, 100);
			grid.Initialise(1, 50);
			grid.AddRow("a", null);
			grid.SetCellImage(0, 0, path, false);
			using (Bitmap bmp = new Bitmap(200, 100))
			{
				// The first paint runs before the baseline is taken, so one-time setup is not
				// counted.
				grid.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 100));
				long before = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64;
				// Eight more paints would hold about 128 MB if each kept its image; growth must
				// stay under 40L << 20, which is 40 MB.
				for (int i = 0; i < 8; i++)
				{
					grid.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 100));
				}
				// each paint reads 16 MB of pixels from the file; none of it stays
				Assert.InRange(System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 - before, long.MinValue, 40L << 20);
			}
			System.IO.File.Delete(path);
		}

		[Fact]
		public void EmptiedGridTakesNoFocus()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavGridDialog dlg = host.Open(FilledGridDialog(3));
				Assert.IsType<NavGrid>(host.FocusedControl);
				dlg.GridDeleteAllRows();
				// With every row gone, two Tabs must land on a soft key rather than the empty
				// grid, and the closing Enter must run without throwing.
				host.Press(Keys.Tab);
				host.Press(Keys.Tab);
				Assert.IsType<MultiButton>(host.FocusedControl);
				host.Press(Keys.Enter);
			}
		}

		[Fact]
		public void GridDrawsCellTextInsideItsCell()
		{
			NavGrid grid = new NavGrid();
			grid.Size = new Size(600, 200);
			grid.CurrentTheme = ThemeController.Instance.CurrentTheme;
			grid.Initialise(3, 100, null, new CellAlign[] { CellAlign.Left, CellAlign.Right, CellAlign.Left });
			grid.OverrideCellFont = new Font("Arial", 30);
			grid.AddRow("wrap", new string[] { "abc def ghi jkl", "", "" });
			grid.AddRow("wide", new string[] { "", "WWWWWWWWWWW", "" });
			using (Bitmap bmp = new Bitmap(600, 200))
			{
				// The probe areas assume 200-pixel columns and 100-pixel rows: (5,55,190,40) lies
				// in the lower half of row 0's first cell, (205,105,190,90) inside row 1's middle
				// cell.
				grid.DrawToBitmap(bmp, new Rectangle(0, 0, 600, 200));
				// text too wide in the override font wraps onto a second line
				Assert.NotEqual(0, DarkPixels(bmp, new Rectangle(5, 55, 190, 40)));
				// the right-aligned word too wide for its cell starts at the cell's left edge
				Assert.NotEqual(0, DarkPixels(bmp, new Rectangle(205, 105, 190, 90)));
			}
		}

		internal static int DarkPixels(Bitmap bmp, Rectangle area)
		{
			// Counts pixels in area whose HSL brightness is below 0.5; Right and Bottom are
			// exclusive, and an empty area gives 0.
			int count = 0;
			for (int x = area.Left; x < area.Right; x++)
			{
				for (int y = area.Top; y < area.Bottom; y++)
				{
					if (bmp.GetPixel(x, y).GetBrightness() < 0.5f)
					{
						count++;
					}
				}
			}
			return count;
		}

		[Fact]
		public void NameInputDialogReturnsTheValidatedName()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavNameInputDialog dlg = new NavNameInputDialog("Name");
				string changed = null;
				dlg.TextBoxContentChanged += delegate(object sender, NavTextboxContentChangedArgs e) { changed = e.NewContent; };
				host.Open(dlg);
				// "!bad" fails the dialog's check: no content-changed event is raised, and the
				// editor stays open as the top dialog.
				host.EditFocusedText("!bad");
				Assert.Null(changed);
				// So the second text goes into that same editor, and its OK passes, raising the
				// event and returning to the dialog.
				Host.Find<RichTextBox>(host.TopDialog).Text = "Bridge 2";
				((MultiButton)host.TopDialog.GetControl("btnOk")).HandleTickKey();
				Assert.Equal("Bridge 2", changed);
				Assert.Equal("Bridge 2", dlg.TextBoxValue);
				Assert.Same(dlg, host.TopDialog);
			}
		}

		[Fact]
		public void TextBoxGridDialogReportsRowAndText()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavTextBoxGridDialog dlg = new NavTextBoxGridDialog("TextGrid");
				dlg.GridInitialise(1, 40);
				dlg.GridAddHeaderRow("h", new string[] { "Place" });
				dlg.GridAddRow("p1", new string[] { "Harbour" });
				dlg.GridAddRow("p2", new string[] { "Marina" });
				string row = null, text = null;
				dlg.GridRowSelected += delegate(object sender, GridRowSelectedEventArgs e) { row = e.SelectedRowCode; };
				dlg.TextBoxContentChanged += delegate(object sender, NavTextboxContentChangedArgs e) { text = e.NewContent; };
				host.Open(dlg);
				// Focus starts on the grid's last row, p2, and Enter selects it.
				host.Press(Keys.Enter);
				Assert.Equal("p2", row);
				Assert.Equal(new string[] { "p2" }, dlg.GridSelectedRowCodes());
				// Focus is put on the key inside the NavTextBox so the next Enter opens its editor
				// rather than ticking the grid.
				host.GetFocusManager().SetFocus(Host.Find<MultiButton>(Host.Find<NavTextBox>(dlg)));
				host.EditFocusedText("Cowes");
				Assert.Equal("Cowes", text);
				Assert.Equal("Cowes", dlg.TextBoxContent);
			}
		}

		[Fact]
		public void TextBoxGrid2DialogEditsRowsAndLocksItsText()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavTextBoxGrid2Dialog dlg = new NavTextBoxGrid2Dialog("TextGrid2");
				dlg.GridInitialise(2, 40);
				dlg.GridAddRow("a", new string[] { "A", "1" });
				dlg.GridAddRow("b", new string[] { "B", "2" });
				dlg.TextBoxValidation = ValidationType.PanelName;
				string row = null, text = null;
				dlg.GridRowSelected += delegate(object sender, GridRowSelectedEventArgs e) { row = e.SelectedRowCode; };
				dlg.TextboxContentChanged += delegate(object sender, NavTextboxContentChangedArgs e) { text = e.NewContent; };
				host.Open(dlg);
				host.Press(Keys.Enter);
				Assert.Equal("b", row);
				// GridEditCurrentRowText rewrites the row just ticked, b at index 1, so its second
				// cell becomes 3.
				dlg.GridEditCurrentRowText(new string[] { "B", "3" });
				Assert.Equal("3", dlg.GetCellText(1, 1));

				host.GetFocusManager().SetFocus(Host.Find<MultiButton>(Host.Find<NavTextBox>(dlg)));
				// With the text box disabled, Enter opens no editor and the grid dialog stays on
				// top.
				dlg.TextBoxEnabled = false;
				host.Press(Keys.Enter);
				Assert.Same(dlg, host.TopDialog);
				dlg.TextBoxEnabled = true;
				// ValidationType.PanelName accepts "Route 1", which also becomes GridText.
				host.EditFocusedText("Route 1");
				Assert.Equal("Route 1", text);
				Assert.Equal("Route 1", dlg.GridText);
			}
		}

		[Fact]
		public void GridPanelDialogShowsTheControlChosenForARow()
		{
			using (Host host = new Host())
			{
				host.Show();
				NavGridPanelDialog dlg = new NavGridPanelDialog("GridPanel");
				dlg.GridInitialise(1, 40);
				dlg.GridAddRow("x", new string[] { "X" });
				// The handler swaps the panel's contents for a label naming the picked row, and
				// GetChosenControl returns that label.
				dlg.GridRowSelected += delegate(object sender, GridRowSelectedEventArgs e)
				{
					dlg.ClearPanel();
					dlg.AddControl(new Label { Text = e.SelectedRowCode });
				};
				host.Open(dlg);
				host.Press(Keys.Enter);
				Assert.Equal("x", dlg.GetChosenControl().Text);
			}
		}

		/// <summary>An NSGrid that a test can tap.</summary>
		private class TapGrid : NSGrid
		{
			/// <summary>
			/// OnMouseDown and OnMouseUp are protected, so the subclass replays a left-button
			/// single click at (x, y).
			/// </summary>
			public void Tap(int x, int y)
			{
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
				OnMouseDown(e);
				OnMouseUp(e);
			}
		}

		[Fact]
		public void NSGridSelectsTappedRowAndPaintsImages()
		{
			DataTable table = new DataTable("Icons");
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Icon", typeof(Image));
			Bitmap red = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(red))
			{
				g.Clear(Color.Red);
			}
			table.Rows.Add("one", red);
			table.Rows.Add("two", red);
			DataGridTableStyle style = new DataGridTableStyle();
			// The style's MappingName matches the DataTable's name and each column's MappingName
			// matches a table column, which is how a DataGrid ties a table style to its source.
			style.MappingName = "Icons";
			DataGridTextBoxColumn name = new DataGridTextBoxColumn();
			name.MappingName = "Name";
			DataGridImageColumn icon = new DataGridImageColumn();
			icon.MappingName = "Icon";
			style.GridColumnStyles.Add(name);
			style.GridColumnStyles.Add(icon);
			using (Form form = new Form())
			{
				TapGrid grid = new TapGrid();
				grid.Size = new Size(400, 200);
				grid.TableStyles.Add(style);
				grid.DataSource = table;
				form.Controls.Add(grid);
				form.Show();
				// DoEvents lets the form show and lay out the grid before cell bounds are read.
				Application.DoEvents();

				Rectangle cell = grid.GetCellBounds(1, 1);
				// A tap just inside row 1's image cell selects row 1 only.
				grid.Tap(cell.X + 2, cell.Y + 2);
				Assert.True(grid.IsSelected(1));
				Assert.False(grid.IsSelected(0));

				using (Bitmap bmp = new Bitmap(grid.Width, grid.Height))
				{
					grid.DrawToBitmap(bmp, new Rectangle(Point.Empty, grid.Size));
					// The point 8 pixels into row 0's image cell must be red, so the image column
					// paints the stored image there.
					Rectangle first = grid.GetCellBounds(0, 1);
					Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(first.X + 8, first.Y + 8).ToArgb());
				}
			}
		}
	}
}
