using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UI;

namespace Example
{
	/// <summary>
	/// Starts the host form with one dialog whose soft keys open a grid, a tree, a message and a
	/// waypoint with position and TD fields.
	/// </summary>
	public static class Program
	{
		private static frmMain _main;

		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			_main = new frmMain();
			_main.Shown += delegate
			{
				Open(new NavDialog("Main"), "Navsuite controls", "Grid", "Tree", "Message", "Waypoint");
			};
			Application.Run(_main);
		}

		/// <summary>
		/// Gives the dialog a menu whose keys open the named demos (or go back), then opens it.
		/// </summary>
		private static void Open(NavDialog dlg, string title, params string[] keys)
		{
			Prepare(dlg, title, keys);
			_main.OpenDialog(dlg.Key);
		}

		/// <summary>
		/// Gives the dialog its menu, title and theme (which sizes it) and registers it, unopened.
		/// </summary>
		private static void Prepare(NavDialog dlg, string title, params string[] keys)
		{
			dlg.DialogMenu = _main.CreateMenu();
			dlg.DialogMenu.AddPanel("Main");
			foreach (string key in keys)
			{
				dlg.DialogMenu.AddButton("Main", "btn" + key, key, OnMenuKey, Point.Empty);
			}
			dlg.DialogMenu.AddButton("Main", "btnBack", "Back", OnMenuKey, Point.Empty);
			dlg.DialogMenu.GetLastButton().IsReturn = true;
			dlg.DialogTitle = title;
			dlg.CurrentTheme = ThemeController.Instance.CurrentTheme;
			_main.RegisterDialog(dlg);
		}

		private static void OnMenuKey(object sender, MultiChangedEventArgs e)
		{
			switch (((Control)sender).Name)
			{
				case "btnGrid":
					NavGridDialog grid = new NavGridDialog("Grid");
					Prepare(grid, "Grid");
					grid.GridInitialise(2, 8);
					grid.GridAddHeaderRow("header", new string[] { "Name", "Value" });
					for (int i = 1; i <= 12; i++)
					{
						grid.GridAddRow("row" + i, new string[] { "Row " + i, (i * 7).ToString() });
					}
					_main.OpenDialog(grid.Key);
					break;
				case "btnTree":
					NavTreeDialog tree = new NavTreeDialog("Tree");
					tree.TreeAddBranch("Charts");
					tree.TreeAddLeafToBranch(0, "north", "North Sea");
					tree.TreeAddLeafToBranch(0, "baltic", "Baltic");
					tree.TreeAddBranch("Routes");
					tree.TreeAddLeafToBranch(1, "home", "Home run");
					Open(tree, "Tree");
					tree.TreeGenerateStructure();
					break;
				case "btnMessage":
					_main.ShowMessageOkCancel("A message from the host.", "Message", null);
					break;
				case "btnWaypoint":
					NavWaypointDetailsDialog waypoint = new NavWaypointDetailsDialog("Waypoint");
					Open(waypoint, "Waypoint");
					waypoint.TextBox1Title = "Name";
					waypoint.TextBox1Content = "WPT001";
					waypoint.TextBox3Title = "Position";
					waypoint.TextBox3Content = new GlobePoint(new Angle(50, 30, true), new Angle(1, 15, false));
					waypoint.TextBox5Title = "TDs";
					waypoint.TextBox5Content = new TDPair(12345.6, 54321.0);
					break;
				default:
					if (_main.TopDialog.Key == "Main")
					{
						_main.Close();
					}
					else
					{
						_main.CloseDialog();
					}
					break;
			}
		}
	}
}
