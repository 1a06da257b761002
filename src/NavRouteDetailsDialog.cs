/*
 * Dialog with a titled text box across the top, a grid inside a panel with scroll buttons to its
 * right, and two title and value label pairs below the grid. Callers work with the grid and the
 * text box only through pass-through properties, events and methods, so the inner controls stay
 * private. OnResize places every child from _availableRegion and the theme's scroll button width.
 * RefreshTheme passes the theme to the children and sets the label colours and fonts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
	public class NavRouteDetailsDialog : NavDialog
	{
		#region Private members

		private System.ComponentModel.Container components = null;
		private NavGrid _grid = new NavGrid();
		private NavPanel _gridPanel = new NavPanel();
		private NavScrollButtons _gridScrollButtons = new NavScrollButtons();
		private NavTextBox _gridTextBox = new NavTextBox();

		private NavLabel _dataLabel1 = new NavLabel();
		private NavLabel _dataLabel2 = new NavLabel();
		private NavLabel _dataLabel1Title = new NavLabel();
		private NavLabel _dataLabel2Title = new NavLabel();

		#endregion

		#region Public members

		/// <summary>
		/// The text box's edit button is offered as the dialog's first focusable button.
		/// </summary>
		protected override IFocusable GetFirstButton()
		{
			return _gridTextBox.GetEditButton();
		}

		public string GridTextBoxContent
		{
			get
			{
				return _gridTextBox.Content;
			}
			set
			{
				_gridTextBox.Content = value;
			}
		}

		public string GridTextBoxTitle
		{
			get
			{
				return _gridTextBox.Title;
			}
			set
			{
				_gridTextBox.Title = value;
			}
		}

		public bool GridMultiSelect
		{
			get
			{
				return _grid.MultiSelect;
			}
			set
			{
				_grid.MultiSelect = value;
			}
		}

		public string DataLabel1Text
		{
			get
			{
				return _dataLabel1.Text;
			}
			set
			{
				_dataLabel1.Text = value;
			}
		}

		public string DataLabel2Text
		{
			get
			{
				return _dataLabel2.Text;
			}
			set
			{
				_dataLabel2.Text = value;
			}
		}

		public string DataLabel1Title
		{
			get
			{
				return _dataLabel1Title.Text;
			}
			set
			{
				_dataLabel1Title.Text = value;
			}
		}

		public string DataLabel2Title
		{
			get
			{
				return _dataLabel2Title.Text;
			}
			set
			{
				_dataLabel2Title.Text = value;
			}
		}

		/// <summary>
		/// Subscribing passes the handler straight to the grid's RowSelected, so no wrapper handler
		/// is kept by the dialog.
		/// </summary>
		public event GridRowClickedEventHandler GridRowSelected
		{
			add
			{
				_grid.RowSelected += value;
			}
			remove
			{
				_grid.RowSelected -= value;
			}
		}

		/// <summary>
		/// Subscriptions go directly to the text box's ContentChanged.
		/// </summary>
		public event NavTextboxContentChangedEventHandler TextboxContentChanged
		{
			add
			{
				_gridTextBox.ContentChanged += value;
			}
			remove
			{
				_gridTextBox.ContentChanged -= value;
			}
		}

		public void SetGridCellImage(int rowIndex, int columnIndex, string cellImage, bool resourceFile)
		{
			_grid.SetCellImage(rowIndex, columnIndex, cellImage, resourceFile);
		}

		public void SetGridCellImage(int rowIndex, int columnIndex, Image cellImage)
		{
			_grid.SetCellImage(rowIndex, columnIndex, cellImage);
		}

		public void SetRowSelected(int rowIndex, bool selected, bool raiseEvent)
		{
			_grid.SetRowSelected(rowIndex, selected, raiseEvent);
		}

		#endregion
        
		#region Constructor

		/// <summary>
		/// The children must be added to _backPanel, as the existing comment says. The grid alone
		/// goes inside _gridPanel, which the layout code then sizes to the grid.
		/// </summary>
		public NavRouteDetailsDialog(string key) : base(key)
		{
			InitializeComponent();

			// add the panels to the backpanel so that they are enabled/disabled when the dialog does
			_backPanel.Controls.Add(_gridPanel);
			_backPanel.Controls.Add(_dataLabel1);
			_backPanel.Controls.Add(_dataLabel2);
			_backPanel.Controls.Add(_dataLabel1Title);
			_backPanel.Controls.Add(_dataLabel2Title);

			_gridPanel.Controls.Add(_grid);
			_backPanel.Controls.Add(_gridScrollButtons);
			_backPanel.Controls.Add(_gridTextBox);
            // The pattern accepts one or more characters, none of them '|', so both empty text and
            // any text containing a pipe fail validation.
            _gridTextBox.ValidationString = @"^[^\|]+$";
			_dataLabel1Title.TextAlign = ContentAlignment.MiddleLeft;
			_dataLabel1.TextAlign = ContentAlignment.MiddleRight;
			_dataLabel2Title.TextAlign = ContentAlignment.MiddleLeft;
			_dataLabel2.TextAlign = ContentAlignment.MiddleRight;

			// ensure the textbox is clickabled
			_gridTextBox.TitleWidth = 0.4f;
			_gridTextBox.ContentWidth = 0.4f;

			_gridTextBox.Name = "_gridTextBox";
			// The editor location is set to the dialog's Location here and again on every resize
			// and theme refresh.
			_gridTextBox.EditFormLocation = Location;

			// register for the events
			_gridScrollButtons.ButtonClicked += new NavScrollButtonClickedDelegate(_gridScrollButtons_ButtonClicked);
		}

		#endregion

		#region OnResize

		/// <summary>
		/// Without a theme the scroll button width is unavailable, so layout waits until a theme is
		/// set.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			
			if (_currentTheme == null)
				return;
			
			SuspendLayout();

			// align the grid textbox
			_gridTextBox.EditFormLocation = Location;
			// Example: for a 400 by 300 region at (10,20) with 30-pixel scroll buttons, the text
			// box is 400 by 30 at (10,20). The grid panel is 370 by 210 at (10,50), and the scroll
			// buttons are 30 by 270 at (380,50).
			_gridTextBox.Location = _availableRegion.Location;
			_gridTextBox.Size = new Size(_availableRegion.Width, (int)(_availableRegion.Height * 0.1f));

			// align the grid
			_gridPanel.Location = new Point(_gridTextBox.Left, _gridTextBox.Bottom);
			// Subtracting three text box heights leaves one for the text box above and two for the
			// label rows below, so the second label row ends exactly at the region's bottom edge.
			_gridPanel.Size = new Size(_gridTextBox.Width - _currentTheme.GetDimension(ThemeDimension.ScrollButtonWidth), _availableRegion.Height - (_gridTextBox.Height * 3));

			_grid.Location = new Point(0, 0);
			_grid.Size = _gridPanel.Size;

			// align the scroll buttons
			_gridScrollButtons.Location = new Point(_gridPanel.Right, _gridPanel.Top);
			_gridScrollButtons.Size = new Size(_currentTheme.GetDimension(ThemeDimension.ScrollButtonWidth), _availableRegion.Height - _gridTextBox.Height);

			// Each grid row is as tall as the text box, which is a tenth of the available height.
			_grid.RowHeight = _gridTextBox.Height;
			
			// align the data labels
			_dataLabel1Title.Size = new Size(_gridTextBox.Width / 3, _gridTextBox.Height);
			_dataLabel2Title.Size = _dataLabel1Title.Size;
			_dataLabel1.Size = new Size(_gridTextBox.Width / 6, _gridTextBox.Height);
			_dataLabel2.Size = _dataLabel1.Size;
			// The labels sit right-aligned under the grid. In the example above, each title is 133
			// wide and each value 66 wide, so the titles start at x 181 (380 minus 199), on rows
			// at y 260 and 290, and the values start at x 314.
			_dataLabel1Title.Location = new Point(_gridPanel.Right - (_dataLabel1Title.Width + _dataLabel1.Width), _gridPanel.Bottom);
			_dataLabel2Title.Location = new Point(_dataLabel1Title.Left, _dataLabel1Title.Bottom);
			_dataLabel1.Location = new Point(_dataLabel1Title.Right, _dataLabel1Title.Top);
			_dataLabel2.Location = new Point(_dataLabel1Title.Right, _dataLabel1Title.Bottom);

			ResumeLayout();
		}

		#endregion

		#region OnGridScrollButtonClicked

		/// <summary>
		/// The single-step Up and Down buttons scroll one row, the page buttons one page, and Home
		/// and End jump to either end. Any other button value is ignored.
		/// </summary>
		private void _gridScrollButtons_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
		{
			switch (e.Button)
			{
				case NavScrollButton.Home:
					_grid.ScrollToTop();
					break;
				case NavScrollButton.PageUp :
					_grid.ScrollPage(ScrollDirection.Up);
					break;
				case NavScrollButton.Up :
					_grid.Scroll(ScrollDirection.Up, 1);
					break;
				case NavScrollButton.Down :
					_grid.Scroll(ScrollDirection.Down, 1);
					break;
				case NavScrollButton.PageDown :
					_grid.ScrollPage(ScrollDirection.Down);
					break;
				case NavScrollButton.End :
					_grid.ScrollToBottom();
					break;
				default:
					break;
			}
		}

		#endregion

		#region Grid Control Methods

		public void GridInitialise(int numColumns, int rowHeight, float[] columnProportions)
		{
			_grid.Initialise(numColumns, rowHeight, columnProportions);
		}

		public void GridInitialise(int numColumns, int rowHeight)
		{
			_grid.Initialise(numColumns, rowHeight);
		}

		public void GridAddHeaderRow(string code, string[] rowText)
		{
			_grid.AddHeaderRow(code, rowText);
		}

		public void GridSetHeaderRow(string[] rowText)
		{
			_grid.SetHeaderRow(rowText);
		}

		public void GridAddRowAt(string code, string[] rowText, bool selectable, int rowIndex)
		{
			_grid.AddRowAt(code, rowText, selectable, rowIndex);
		}

		public void GridAddRowAt(string code, string[] rowText, int rowIndex)
		{
			_grid.AddRowAt(code, rowText, rowIndex);
		}

		/// <summary>
		/// Pass-through to the grid's batch add. EndAdd closes the batch and passes on the row
		/// index to scroll to.
		/// </summary>
		public void BeginAdd()
		{
			_grid.BeginAdd();
		}

		public void EndAdd(int scrollToIndex)
		{
			_grid.EndAdd(scrollToIndex);
		}

		public void GridAddRow(string code, string[] rowText)
		{
			_grid.AddRow(code, rowText);
		}

		public void GridAddRow(string code, string[] rowText, bool selectable)
		{
			_grid.AddRow(code, rowText, selectable);
		}

		public void GridDeleteRow(int rowIndex)
		{
			_grid.DeleteRow(rowIndex);
		}

		public void GridDeleteCurrentSelectedRow()
		{
			_grid.DeleteCurrentSelectedRow();
		}

		public void GridDeleteAllRows()
		{
			_grid.DeleteAllRows();
		}

		/// <summary>
		/// The result comes from the grid as it is, one code per selected row.
		/// </summary>
		public string[] GridSelectedRowCodes()
		{
			return _grid.SelectedRowCodes();
		}

		public int RowCount
		{
			get
			{
				return _grid.RowCount;
			}
		}

		public int GridCurrentSelectedRowIndex
		{
			get
			{
				return _grid.CurrentSelectedRowIndex;
			}
			set
			{
				_grid.CurrentSelectedRowIndex = value;
			}
		}

		public void GridMoveRow(int fromIndex, int toIndex)
		{
			_grid.MoveRow(fromIndex, toIndex);
		}

		public void GridMoveSelectedRowTo(int toIndex)
		{
			_grid.MoveSelectedRowTo(toIndex);
		}

		public void GridMoveSelectedRowBy(int numRows)
		{
			_grid.MoveSelectedRowBy(numRows);
		}

		public void GridScrollToRowIndex(int rowIndex)
		{
			_grid.ScrollToRowIndex(rowIndex);
		}

		public void GridSetCellText(int rowIndex, int columnIndex, string newText)
		{
			_grid.SetCellText(rowIndex, columnIndex, newText);
		}

		public void GridSetCellImage(int rowIndex, int columnIndex, string cellImage, bool resourceFile)
		{
			_grid.SetCellImage(rowIndex, columnIndex, cellImage, resourceFile);
		}
		#endregion

		#region Theme stuff

		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The theme is passed to the grid, the scroll buttons and the text box. The title labels
		/// and value labels then get separate colour and font entries from the same theme.
		/// </summary>
		protected override void RefreshTheme ()
		{
			base.RefreshTheme ();

			_grid.CurrentTheme = _currentTheme;
			_gridScrollButtons.CurrentTheme = _currentTheme;
			_gridTextBox.CurrentTheme = _currentTheme;
			_gridTextBox.EditFormLocation = Location;

			_dataLabel1Title.ForeColor = _currentTheme.GetColor("DialogFieldTitleForeColor");
			_dataLabel1Title.BackColor = _currentTheme.GetColor("DialogFieldTitleBackColor");
			_dataLabel2Title.ForeColor = _currentTheme.GetColor("DialogFieldTitleForeColor");
			_dataLabel2Title.BackColor = _currentTheme.GetColor("DialogFieldTitleBackColor");

			_dataLabel1.ForeColor = _currentTheme.GetColor("DialogFieldValueForeColor");
			_dataLabel1.BackColor = _currentTheme.GetColor("DialogFieldValueBackColor");
			_dataLabel2.ForeColor = _currentTheme.GetColor("DialogFieldValueForeColor");
			_dataLabel2.BackColor = _currentTheme.GetColor("DialogFieldValueBackColor");

			_dataLabel1Title.Font = _currentTheme.GetFont("DialogFieldTitleFont");
			_dataLabel2Title.Font = _currentTheme.GetFont("DialogFieldTitleFont");
			_dataLabel1.Font = _currentTheme.GetFont("DialogFieldValueFont");
			_dataLabel2.Font = _currentTheme.GetFont("DialogFieldValueFont");
		}

		#endregion

		#region Dispose/InitializeComponent

		private void InitializeComponent()
		{
			this.Name = "NavAppDialogType8";
			Text = "NavAppDialogType8";
		}

		#endregion
	}
}
