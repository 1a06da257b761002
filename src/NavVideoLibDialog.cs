using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;
using LanguageTranslation = Torrimex.Toolkit.LanguageTranslation;


namespace Torrimex.Navsuite.Common.UI
{
	#region NavVideoLibDialog Class

	/// <summary>
	/// Summary description for NavVideoLibDialog.
	/// </summary>
	public class NavVideoLibDialog : NavDialog
	{
		private System.ComponentModel.Container components = null;
		private NavLabel _gridLabel = new NavLabel();
		private NavGrid _grid = new NavGrid();
		private NavPanel _gridPanel = new NavPanel();
		private NavScrollButtons _gridScrollButtons = new NavScrollButtons();

		private NavTextBox _textTitle = new NavTextBox();
		private NavTextBox _textAuthor = new NavTextBox();
		private NavTextBox _textDate = new NavTextBox();
	
		public string TextTitle
		{
			get { return _textTitle.Content; }
			set { _textTitle.Content = value; }
		}

		public string TextAuthor
		{
			get { return _textAuthor.Content; }
			set { _textAuthor.Content = value; }
		}

		public string TextDate
		{
			get { return _textDate.Content; }
			set { _textDate.Content = value; }
		}

		public bool TextTitleReadOnly
		{
			get { return _textTitle.ReadOnly; }
			set { _textTitle.ReadOnly = value; }
		}

		public bool TextAuthorReadOnly
		{
			get { return _textAuthor.ReadOnly; }
			set { _textAuthor.ReadOnly = value; }
		}

		public bool TextDateReadOnly
		{
			get { return _textDate.ReadOnly; }
			set { _textDate.ReadOnly = value; }
		}





		#region GridLabelText Property

		/// <summary>
		/// Text that is displayed in the panel above the grid.
		/// </summary>
		public string GridLabelText
		{
			get { return _gridLabel.Text; }
			set { _gridLabel.Text = value; }
		}

		#endregion

		//For enabling/disabling using the text fields
		public event NavTextboxContentChangedEventHandler TextboxContentChanged
		{
			// A single handler is attached to all three fields at once. Removing it detaches it
			// from all three.
			add
			{
				_textTitle.ContentChanged += value;
				_textAuthor.ContentChanged += value;
				_textDate.ContentChanged += value;
			}
			remove
			{
				_textTitle.ContentChanged -= value;
				_textAuthor.ContentChanged -= value;
				_textDate.ContentChanged -= value;
			}
		}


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
	
		#region Constructor
		
		/// <summary>
		/// Creates a new instance of the NavVideoLibDialog class.
		/// </summary>
		public NavVideoLibDialog(string key) : base(key)
		{
			InitializeComponent();
			
			_backPanel.Controls.Add(_gridPanel);
			_backPanel.Controls.Add(_gridLabel);
			_gridPanel.Controls.Add(_grid);
			_backPanel.Controls.Add(_gridScrollButtons);
			_backPanel.Controls.Add(_textTitle);
			_backPanel.Controls.Add(_textAuthor);
			_backPanel.Controls.Add(_textDate);

			_textTitle.TitleWidth = 0.4F;
			_textTitle.Title = LanguageTranslation.LT.Get("Video Title:");
			_textTitle.ContentWidth = 0.4F;
			_textTitle.Name = "_textTitle";
			
			// The edit forms use the dialog's screen position. It is set again whenever the theme
			// or the location changes, so it keeps up with moves after construction.
			_textTitle.EditFormLocation = this.Location;

			_textAuthor.TitleWidth = 0.4F;
			_textAuthor.Title = LanguageTranslation.LT.Get("Author:");
			_textAuthor.ContentWidth = 0.4F;
			_textAuthor.Name = "_textAuthor";
			 
			_textAuthor.EditFormLocation = this.Location;

			_textDate.TitleWidth = 0.4F;
			_textDate.Title = LanguageTranslation.LT.Get("Date:");
			_textDate.ContentWidth = 0.4F;
			_textDate.Name = "_textDate";
			
			_textDate.EditFormLocation = this.Location;

			_gridLabel.Font = new Font("Arial",16);
			_gridLabel.ForeColor = Color.Black;
			_gridLabel.BackColor = Color.LightBlue;
			_gridLabel.TextAlign = ContentAlignment.MiddleLeft;

			_gridScrollButtons.ButtonClicked += new NavScrollButtonClickedDelegate(_gridScrollButtons_ButtonClicked);
		}

		#endregion
		
		#region Overridden Events
		
		/// <summary>
		/// Raises the Resize event for NavVideoLibDialog.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			
			// Layout reads theme dimensions, so sizing is skipped until a theme has been set.
			// Resizing before that leaves the children where they are.
			if (_currentTheme == null)
			{
				return;
			}
			this.SuspendLayout();
			
			_gridLabel.Location = _availableRegion.Location;
			// Leaves room for the scroll buttons to the right of the grid. The label takes half
			// the available width, less one button height, and one tenth of the height.
			_gridLabel.Size = new Size((int)(_availableRegion.Width * 0.5F) - _currentTheme.GetDimension(ThemeDimension.ButtonHeight),
				(int)(_availableRegion.Height * 0.1F));
		
			_gridPanel.Location = new Point(_gridLabel.Left, _gridLabel.Bottom);
			_gridPanel.Size = new Size(_gridLabel.Width, _availableRegion.Height - _gridLabel.Height);

			_grid.Location = new Point(0, 0);
			_grid.Size = new Size(_gridPanel.Width, _availableRegion.Height - _gridLabel.Height);
		
			// The buttons sit in the back panel, right of the grid's panel.
			_gridScrollButtons.Location = new Point(_gridPanel.Right, _gridLabel.Top);
			_gridScrollButtons.Size = new Size(_currentTheme.GetDimension(ThemeDimension.ButtonHeight), _availableRegion.Height);

			// The text fields sit to the right of the scroll buttons and fill the rest of the
			// panel width. Each is as tall as the grid label, and they are stacked title, author,
			// date.
			_textTitle.Location = new Point(_gridScrollButtons.Right, DialogContentsTop);
			_textTitle.Size = new Size(_backPanel.Width - _gridScrollButtons.Right, _gridLabel.Height);

			_textAuthor.Location = new Point(_textTitle.Left, _textTitle.Bottom);
			_textAuthor.Size = _textTitle.Size;

			_textDate.Location = new Point(_textAuthor.Left, _textAuthor.Bottom);
			_textDate.Size = _textTitle.Size;
			this.ResumeLayout();
		}

		#endregion
		
		#region Event Handlers
		
		private void _gridScrollButtons_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
		{
			switch(e.Button)
			{
				case NavScrollButton.Home :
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
			}
		}

		#endregion


		#region Grid Methods

		/// <summary>
		/// Initialize the attached grid, this can only be done once
		/// </summary>
		/// <param name="numColumns"></param>
		/// <param name="rowHeight"></param>
		/// <param name="columnProportions"></param>
		public void GridInitialise(int numColumns, int rowHeight, float[] columnProportions)
		{
			_grid.Initialise(numColumns, rowHeight, columnProportions);
		}


		/// <summary>
		/// Initialize the attached grid, this can only be done once this is a simplified version of the above function
		/// The rows will be split equally among the columns
		/// </summary>
		/// <param name="numColumns"></param>
		/// <param name="rowHeight"></param>
		public void GridInitialise(int numColumns, int rowHeight)
		{
			_grid.Initialise(numColumns, rowHeight);
		}


		/// <summary>
		/// Adds a header row to the grid control.  Header rows do not scroll and always display text.
		/// This method should only be used during the initial setup of the grid.  Add 1 header per grid only.
		/// </summary>
		/// <param name="rowText">The text that will be displayed in the header row.  The length of the array in this parameter must be same
		/// as the number specified for numColumns when the UI was initialised</param>
		public void GridAddHeaderRow(string code, string[] rowText)
		{
			_grid.AddHeaderRow(code, rowText);
		}


		/// <summary>
		/// Insert a row at an given index in the grid control with all cell texts set to a specified value.
		/// By default rows are selectable.
		/// </summary>
		/// <param name="code">An identification code that can be later used to identify this row.</param>
		/// <param name="rowText">The text that will be displayed in this row. 
		/// The length of the array in this parameter must be same as the number specified for numColumns when the UI was initialised</param>
		public void GridAddRowAt(string code, string[] rowText, bool selectable, int rowIndex)
		{
			_grid.AddRowAt(code, rowText, selectable, rowIndex);
		}

		
		/// <summary>
		/// Insert a row at an given index in the grid control with all cell texts set to a specified value.
		/// By default rows are selectable.
		/// </summary>
		/// <param name="code">An identification code that can be later used to identify this row.</param>
		/// <param name="rowText">The text that will be displayed in this row. 
		/// The length of the array in this parameter must be same as the number specified for numColumns when the UI was initialised</param>
		public void GridAddRowAt(string code, string[] rowText, int rowIndex)
		{
			_grid.AddRowAt(code, rowText, rowIndex);
		}
		
		
		/// <summary>
		/// Adds a row to the grid control with all cell texts set to a specified value.
		/// By default rows are selectable.
		/// </summary>
		/// <param name="code">An identification code that can be later used to identify this row.</param>
		/// <param name="rowText">The text that will be displayed in this row. 
		/// The length of the array in this parameter must be same as the number specified for numColumns when the UI was initialised</param>
		public void GridAddRow(string code, string[] rowText)
		{
			_grid.AddRow(code, rowText);
		}



		/// <summary>
		/// Adds a row to the grid control with all cell texts set to a specified value.
		/// </summary>
		/// <param name="code">An identification code that can be later used to identify this row.</param>
		/// <param name="rowText">The text that will be displayed in this row. 
		/// The length of the array in this parameter must be same as the number specified for numColumns when the UI was initialised</param>
		/// <param name="selectable">Whether or not the user can select this row by clicking it.</param>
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

		public string[] GridSelectedRowCodes()
		{
			return _grid.SelectedRowCodes();
		}

		public int GridCurrentSelectedRowIndex()
		{
			return _grid.CurrentSelectedRowIndex;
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

		/// <summary>
		/// Dispose the object.
		/// </summary>
		/// <param name="disposing">True if Dispose called explicitly.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		protected override void RefreshTheme()
		{
			base.RefreshTheme();
			_grid.CurrentTheme = _currentTheme;
			_gridScrollButtons.CurrentTheme = _currentTheme;
			

			_textAuthor.CurrentTheme = _currentTheme;			
			_textAuthor.EditFormLocation = this.Location;
				
			_textDate.CurrentTheme = _currentTheme;
			_textDate.EditFormLocation = this.Location;

			_textTitle.CurrentTheme = _currentTheme;
			_textTitle.EditFormLocation = this.Location;

		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged (e);
	
			_textAuthor.EditFormLocation = this.Location;
			_textDate.EditFormLocation = this.Location;
			_textTitle.EditFormLocation = this.Location;
		}

		#endregion
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// NavAppDialogType6
			// 
			this.Name = "NavAppDialogType6";
			this.Text = "NavAppDialogType6";
		}
		#endregion
	}

	#endregion


	#region NavBusyDialog Class

	/// <summary>
	/// Summary description for NavBusyDialog.
	/// </summary>
	public class NavBusyDialog : NavDialog
	{
		private System.ComponentModel.Container components = null;
		private NavLabel _busyLabel = new NavLabel();
		private NavLabel _percentageLabel = new NavLabel();

		#region BusyText Property

		/// <summary>
		/// Text that is displayed in the center of the dialog when the method ShowBusyDialog on the
		/// NavDialogController is used.
		/// </summary>
		public string Content
		{
			get { return _busyLabel.Text; }
			set { _busyLabel.Text = value; }
		}

		#endregion

		/// <summary>
		/// When we need to show a percentage below the "WORKING" label
		/// </summary>
		public bool PercentageLabelVisible
		{
			get	{ return _percentageLabel.Visible;}
			set	{ _percentageLabel.Visible = value;}
		}

		public string PercentageText
		{
			get{ return _percentageLabel.Text;}
			set{ _percentageLabel.Text = value;}
		}

		#region Constructor
		
		/// <summary>
		/// Creates a new instance of the NavBusyDialog class.
		/// </summary>
		public NavBusyDialog(string key) : base(key)
		{
			InitializeComponent();

			_busyLabel.Font = new Font("NewsGoth BT", 24, FontStyle.Regular, GraphicsUnit.Point, 0);
			_busyLabel.Text = LanguageTranslation.LT.Get("WORKING...");
			_busyLabel.TextAlign = ContentAlignment.MiddleCenter;
			_backPanel.Controls.Add(_busyLabel);

			_percentageLabel.Text = string.Empty;
			_percentageLabel.TextAlign = ContentAlignment.MiddleCenter;
			_percentageLabel.Visible = false;
			_backPanel.Controls.Add(_percentageLabel);
		}
		
		#endregion

		#region Public/Private Methods

		/// <summary>
		/// Dispose the object.
		/// </summary>
		/// <param name="disposing">True if Dispose called explicitly.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Raises the Resize event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			
			// Centres the label horizontally, 4/5 of the width with a 1/10 margin each side. It
			// starts 1/5 down and leaves the last tenth for the percentage label below it.
			// For an 800 x 600 region, for example, the label is 640 x 420 at (80, 120), and the
			// percentage label is 60 high at y 540.
			_busyLabel.Size = new Size(_availableRegion.Width * 4 / 5, _availableRegion.Height * 7 / 10);
			_busyLabel.Location = new Point(_availableRegion.Width / 10, _availableRegion.Height / 5);

			_percentageLabel.Location = new Point(_busyLabel.Left, _busyLabel.Bottom);
			_percentageLabel.Size = new Size(_busyLabel.Width, (int)(_availableRegion.Height *0.1f));
		}

		/// <summary>
		/// Used to refresh the child controls when the theme changes.
		/// </summary>
		protected override void RefreshTheme()
		{
			base.RefreshTheme ();

			_busyLabel.BackColor = _currentTheme.GetColor("DialogTitleBackColor");
			_busyLabel.ForeColor = _currentTheme.GetColor("DialogTitleForeColor");
			_busyLabel.Font = _currentTheme.GetFont("DialogTitleFont");

			_percentageLabel.BackColor= _currentTheme.GetColor("DialogTitleBackColor");
			_percentageLabel.ForeColor= _currentTheme.GetColor("DialogTitleForeColor");
			_percentageLabel.Font= _currentTheme.GetFont("DialogTitleFont");
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// NavAppDialogType6
			// 
			this.Name = "NavAppDialogType6";
			this.Text = "NavAppDialogType6";
		}
		#endregion
	}

	#endregion

	#region NavScrollingGridDialog Class

	/// <summary>
	/// Summary description for NavScrollingGridDialog.
	/// </summary>
	public class NavScrollingGridDialog : NavDialog
	{
		private System.ComponentModel.Container components = null;
		private NavGrid _grid = new NavGrid();
		private NavScrollButtons _gridScrollButtons = new NavScrollButtons();

		/// <summary>
		/// Get the number of rows in the Grid.
		/// </summary>
		public int GridRowCount
		{
			get 
			{ 
				return _grid.RowCount; 
			}
		}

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
		
		#region Constructor
		
		/// <summary>
		/// Creates a new instance of the NavScrollingGridDialog class.
		/// </summary>
		public NavScrollingGridDialog(string key) : base(key)
		{
			InitializeComponent();
			
			_backPanel.Controls.Add(_grid);
			_backPanel.Controls.Add(_gridScrollButtons);

			_gridScrollButtons.ButtonClicked += new NavScrollButtonClickedDelegate(_gridScrollButtons_ButtonClicked);
		}

		#endregion
		
		#region Overridden Events
		
		/// <summary>
		/// Raises the Resize event for NavScrollingGridDialog.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			
			if (_currentTheme == null)
			{
				return;
			}
			
			SuspendLayout();
			
			_grid.Location = _availableRegion.Location;
			// Together the grid and the buttons fill the available width exactly. The button
			// column is one button-height wide.
			_grid.Size = new Size(_availableRegion.Width - _currentTheme.GetDimension(ThemeDimension.ButtonHeight), 
				_availableRegion.Height);
			
			_gridScrollButtons.Location = new Point(_grid.Right, _grid.Top);
			_gridScrollButtons.Size = new Size(_currentTheme.GetDimension(ThemeDimension.ButtonHeight), _availableRegion.Height);
			
			ResumeLayout();
		}

		#endregion
		
		#region Event Handlers
		
		private void _gridScrollButtons_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
		{
			switch(e.Button)
			{
				case NavScrollButton.Home :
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
			}
		}

		#endregion
		
		#region Grid Methods
		
		/// <summary>
		/// Initialize the attached grid, this can only be done once
		/// </summary>
		/// <param name="numColumns"></param>
		/// <param name="rowHeight"></param>
		/// <param name="columnProportions"></param>
		public void GridInitialise(int numColumns, int rowHeight, float[] columnProportions)
		{
			_grid.Initialise(numColumns, rowHeight, columnProportions);
		}


		/// <summary>
		/// Initialize the attached grid, this can only be done once this is a simplified version of the above function
		/// The rows will be split equally among the columns
		/// </summary>
		/// <param name="numColumns"></param>
		/// <param name="rowHeight"></param>
		public void GridInitialise(int numColumns, int rowHeight)
		{
			_grid.Initialise(numColumns, rowHeight);
		}

		public void GridSetRowHeight(int rowHeight)
		{
			_grid.SetRowHeight(rowHeight);
		}

		/// <summary>
		/// Adds a header row to the grid control.  Header rows do not scroll and always display text.
		/// This method should only be used during the initial setup of the grid.  Add 1 header per grid only.
		/// </summary>
		/// <param name="rowText">The text that will be displayed in the header row.  The length of the array in this parameter must be same
		/// as the number specified for numColumns when the UI was initialised</param>
		public void GridAddHeaderRow(string code, string[] rowText)
		{
			_grid.AddHeaderRow(code, rowText);
		}

		public void GridSetHeaderRow(string[] rowText)
		{
			_grid.SetHeaderRow(rowText);
		}

		/// <summary>
		/// Insert a row at an given index in the grid control with all cell texts set to a specified value.
		/// By default rows are selectable.
		/// </summary>
		/// <param name="code">An identification code that can be later used to identify this row.</param>
		/// <param name="rowText">The text that will be displayed in this row. 
		/// The length of the array in this parameter must be same as the number specified for numColumns when the UI was initialised</param>
		public void GridAddRowAt(string code, string[] rowText, bool selectable, int rowIndex)
		{
			_grid.AddRowAt(code, rowText, selectable, rowIndex);
		}

		
		/// <summary>
		/// Insert a row at an given index in the grid control with all cell texts set to a specified value.
		/// By default rows are selectable.
		/// </summary>
		/// <param name="code">An identification code that can be later used to identify this row.</param>
		/// <param name="rowText">The text that will be displayed in this row. 
		/// The length of the array in this parameter must be same as the number specified for numColumns when the UI was initialised</param>
		public void GridAddRowAt(string code, string[] rowText, int rowIndex)
		{
			_grid.AddRowAt(code, rowText, rowIndex);
		}
		
		public void BeginAdd()
		{
			_grid.BeginAdd();
		}

		public void EndAdd(int scrollToIndex)
		{
			_grid.EndAdd(scrollToIndex);
		}

		/// <summary>
		/// Adds a row to the grid control with all cell texts set to a specified value.
		/// By default rows are selectable.
		/// </summary>
		/// <param name="code">An identification code that can be later used to identify this row.</param>
		/// <param name="rowText">The text that will be displayed in this row. 
		/// The length of the array in this parameter must be same as the number specified for numColumns when the UI was initialised</param>
		public void GridAddRow(string code, string[] rowText)
		{
			_grid.AddRow(code, rowText);
		}



		/// <summary>
		/// Adds a row to the grid control with all cell texts set to a specified value.
		/// </summary>
		/// <param name="code">An identification code that can be later used to identify this row.</param>
		/// <param name="rowText">The text that will be displayed in this row. 
		/// The length of the array in this parameter must be same as the number specified for numColumns when the UI was initialised</param>
		/// <param name="selectable">Whether or not the user can select this row by clicking it.</param>
		public void GridAddRow(string code, string[] rowText, bool selectable)
		{
			_grid.AddRow(code, rowText, selectable);
		}



		public void GridDeleteRow(int rowIndex)
		{
			_grid.DeleteRow(rowIndex);
		}
		
		/// <summary>
		/// Delete a row in the grid control.
		/// </summary>
		/// <param name="rowCode">The unique code that identifies this row</param>
		public void GridDeleteRow(string rowCode)
		{
			_grid.DeleteRow(rowCode);
		}
	
		public void GridDeleteCurrentSelectedRow()
		{
			_grid.DeleteCurrentSelectedRow();
		}
		
		public void GridDeleteAllRows()
		{
			_grid.DeleteAllRows();
		}
		
		public string[] GridSelectedRowCodes()
		{
			return _grid.SelectedRowCodes();
		}

		/// <summary>
		/// Gets the rows.
		/// </summary>
		/// <returns></returns>
		public System.Collections.ArrayList GridRows()
		{
			return _grid.Rows;
		}

		/// <summary>
		/// Gets or sets the Index of the current selected Row.
		/// This may be different if Multiselect is True.
		/// </summary>
		public int GridCurrentSelectedRowIndex
		{
			get { return _grid.CurrentSelectedRowIndex; }
			set { _grid.CurrentSelectedRowIndex = value; }
		}

		/// <summary>
		/// Gets the number of Rows in the list.
		/// </summary>
		public int RowCount
		{
			get { return _grid.RowCount; }
		}
		
		/// <summary>
		/// Move a row to a a different index (order position) in the table
		/// </summary>
		/// <param name="fromIndex">The index of the row before the move</param>
		/// <param name="toIndex">The index of the row after the move, rows between this value and fromIndex will be shifted by
		/// one position</param>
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
			
		public void GridScrollToTop()
		{
			_grid.ScrollToTop();
		}
				
		public void GridSetCellText(int rowIndex, int columnIndex, string newText)
		{
			_grid.SetCellText(rowIndex, columnIndex, newText);		
		}	


		/// <summary>
		/// Get the text in the cell of the grid control.
		/// </summary>
		/// <param name="rowIndex">The row index of the cell</param>
		/// <param name="columnIndex">The column index of the cell</param>
		/// <returns></returns>
		public string GridGetCellText(int rowIndex, int columnIndex)
		{
			return _grid.GetCellText(rowIndex, columnIndex);		
		}

		/// <summary>
		/// Scans every row and keeps the text of the last row whose Code matches. If no row
		/// matches, it returns string.Empty.
		/// </summary>
		public string GridGetCellText(string code, int columnIndex)
		{
			string returnString = string.Empty;

			for(int i = 0; i < _grid.Rows.Count; i++)
			{
				NavGridRow r = (NavGridRow)_grid.Rows[i];
				if(r.Code == code)
				{
					returnString = r.Cells[columnIndex].Text;
				}
			}
			return returnString;
		}
			
		/// <summary>
		/// Sets an image into a cell in the grid.
		/// </summary>
		/// <param name="rowIndex"></param>
		/// <param name="columnIndex"></param>
		/// <param name="filepath"></param>
		public void GridSetCellImage(int rowIndex, int columnIndex, string filepath, bool resourceFile)
		{
			// A null or empty path, or a file path (not a resource key) that does not exist, leaves
			// the cell unchanged instead of reaching the grid.
			if (filepath == null || filepath == string.Empty)
				return;
			

			System.IO.FileInfo fi = new System.IO.FileInfo(filepath);  
			if (resourceFile || fi.Exists)
			{		
				_grid.SetCellImage(rowIndex, columnIndex, filepath, resourceFile);
			}
		}


		/// <summary>
		/// Sets an image into a cell in the grid.
		/// </summary>
		/// <param name="rowIndex"></param>
		/// <param name="columnIndex"></param>
		/// <param name="image"></param>
		public void GridSetCellImage(int rowIndex, int columnIndex, Image image)
		{
			_grid.SetCellImage(rowIndex, columnIndex, image);		
		}


		/// <summary>
		/// Edit the text content of a row.  It can be used as long as the new content has tha same number of 
		/// elements as (numColumns) used when intialising the grid.
		/// </summary>
		/// <param name="rowIndex"></param>
		/// <param name="newText"></param>
		public void GridEditRowText(int rowIndex, string[] newText)
		{
			_grid.EditRow(rowIndex, newText);
		}


		/// <summary>
		/// Edit the text content of a row.  It can be used as long as the new content has tha same number of 
		/// elements as (numColumns) used when intialising the grid.
		/// </summary>
		/// <param name="code"></param>
		/// <param name="newText"></param>
		public void GridEditRowText(string code, string[] newText)
		{
			_grid.EditRow(code, newText);
		}


		public void GridEditCurrentRowText(string[] newText)
		{
			_grid.EditCurrentRow(newText);
		}

		public void GridScrollToRowIndex(int rowIndex)
		{
			_grid.ScrollToRowIndex(rowIndex);
		}

		/// <summary>
		/// Sets whether the row is selected or not.
		/// </summary>
		/// <param name="rowIndex">The index of the row to set selected.</param>
		/// <param name="selected">Whether or not the row is selected.</param>
		public void SetRowSelected(int rowIndex, bool selected, bool raiseEvent)
		{
			_grid.SetRowSelected(rowIndex, selected, raiseEvent);
		}

		/// <summary>
		/// Sets whether the row is selected or not.
		/// </summary>
		/// <param name="code">The code of the row to set selected.</param>
		/// <param name="selected">Whether or not the row is selected.</param>
		public void SetRowSelected(string code, bool selected, bool raiseEvent)
		{
			_grid.SetRowSelected(code, selected, raiseEvent);
		}

		public void GridSetRowSelectedAll(bool selected, bool raiseEvent)
		{
			_grid.SetRowSelectedAll(selected, raiseEvent);
		}

		/// <summary>
		/// Use this to set a custom font for a dialogs rows
		/// </summary>
		public Font GridOverrideFont
		{
			set
			{
				_grid.OverrideCellFont = value;
			}
		}
		/// <summary>
		/// Dispose the object.
		/// </summary>
		/// <param name="disposing">True if Dispose called explicitly.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// NavAppDialogType2
			// 
			this.Name = "NavAppDialogType2";
			this.Text = "NavAppDialogType2";
		}
		
		protected override void RefreshTheme()
		{
			base.RefreshTheme();
			_grid.CurrentTheme = _currentTheme;
			_gridScrollButtons.CurrentTheme = _currentTheme;
		}

		#endregion

		/// <summary>
		/// Moves the single selection one row with the Up and Down keys. It returns false when
		/// multi-select is on, leaving the key unhandled. Otherwise it reselects and raises the
		/// selection event, even when the index did not change.
		/// </summary>
		public override bool HandlePanButton(Keys keyCode)
		{
			if (_grid.MultiSelect)
				return false;

			int index = _grid.CurrentSelectedRowIndex;
			if (keyCode == Keys.Down)
			{
				// The last row's index is RowCount with a header and RowCount - 1 without one.
				if (index < RowCount - (_grid.HasHeader ? 0 : 1))
				{
					++index;
					// With a header, an index of -1 (nothing selected) becomes 0 here and is
					// bumped to 1. Down then lands on the first data row rather than the header.
					if (index == 0 && _grid.HasHeader == true)
						++index;
				}
			}
			else
			{
				if (keyCode == Keys.Up)
				{
					// The header row at index 0 is not selectable, so Up stops at row 1 when there
					// is a header.
					if (index > (_grid.HasHeader ? 1 : 0))
						--index;
				}
			}

			_grid.SetRowSelected(index, true, true);

			return true;
		}
	}


	/// <summary>
	/// Summary description for AISSourcesScrollingGridDialog.
	/// </summary>
	public class AISSourcesScrollingGridDialog : NavScrollingGridDialog
	{
		private System.ComponentModel.IContainer components;
		private bool _receivedData;
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

		/// <summary>
		/// Called from the constructor, so an override runs before any derived constructor body.
		/// The timer starts here; Cleanup disposes it.
		/// </summary>
		protected virtual void DoInitialisation()
		{
			Key = "_dialogAISList";
			DialogTitle = LanguageTranslation.LT.Get("AIS Objects List");
			// Eight columns, 45 pixels high, with widths from AISListColumns. The header from
			// GetAISListHeaderRow and every row from PopulateAISList must also have eight entries.
			GridInitialise(8, 45, AISListColumns);

			GridAddHeaderRow("row0", GetAISListHeaderRow());

			_lostDataTimer.Elapsed += new System.Timers.ElapsedEventHandler(_lostDataTimer_Elapsed);
			// Ticks are marshalled onto the dialog's UI thread, like UpdateAISList.
			_lostDataTimer.SynchronizingObject = this;
			_lostDataTimer.AutoReset = true;
			_lostDataTimer.Start();
		}

		/// <summary>
		/// Runs on the UI thread once the dialog has a window, and the timer restarts itself every 195
		/// seconds. Each tick either consumes the flag set by PopulateAISList or clears the list.
		/// So the list empties only after one full interval passes with no update, and at most
		/// about two intervals (roughly 390 seconds) after the last one.
		/// </summary>
		void _lostDataTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Shares the lock with PopulateAISList, so a tick cannot land partway through a
			// repopulate and a refill cannot interleave with a clear.
			lock (this)
			{
				// Clear the grid of any and all rows
				if (_receivedData)
					_receivedData = false;
				else
					EmptyGrid();
			}
		}

		private System.Timers.Timer _lostDataTimer = new System.Timers.Timer(195000);			// 195 seconds (3:15 min)

		/// <summary>
		/// One width proportion per column, in header order. Together they add up to 0.99.
		/// </summary>
		private static float[] AISListColumns = { 0.165f, 0.165f, 0.125f, 0.08f, 0.125f, 0.08f, 0.125f, 0.125f };

		#region Constructor
		/// <summary>
		/// Creates a new instance of the AISSourcesScrollingGridDialog class.
		/// </summary>
		public AISSourcesScrollingGridDialog() : base ("_dialogAISList")
		{
			InitializeComponent();
			DoInitialisation();
		}

		#endregion

		protected virtual string[] GetAISListHeaderRow()
		{
			return new string[] { 
									LanguageTranslation.LT.Get("MMSI") + "/" + LanguageTranslation.LT.Get("Name"),
									LanguageTranslation.LT.Get("Position"),
									LanguageTranslation.LT.Get("Dist"),
									LanguageTranslation.LT.Get("Brg"),
									LanguageTranslation.LT.Get("SOG"),
									LanguageTranslation.LT.Get("COG"),
									LanguageTranslation.LT.Get("CPA"),
									LanguageTranslation.LT.Get("TCPA")
								};
		}

		delegate void PopulateAISListDelegate(System.Collections.Generic.Dictionary<string, string> list, string selected);

		protected virtual void PopulateAISList(System.Collections.Generic.Dictionary<string, string> list,
																					string selected)
		{
			// Check to see if the dialog is available
			if (IsDisposed == true || CanFocus == false || Visible == false)
				return;

			lock (this)                                                                   
			{
				// The grid is rebuilt from scratch on every update. A vessel missing from the new
				// dictionary therefore drops off the list.
				EmptyGrid();

				int rowToSelect = -1;

				BeginAdd();

				int listCount = list.Count;
				string[] keys = new string[listCount];
				// Copies the keys into an array so each row's grid index follows from the loop
				// counter.
				list.Keys.CopyTo(keys, 0);
				for (int j = 0; j < listCount; j++)
				{
					// Each dictionary value holds one line per column, split on
					// Environment.NewLine. It should yield as many parts as the eight columns set
					// in DoInitialisation. Empty parts are kept so that columns stay aligned.
					GridAddRow(keys[j], list[keys[j]].Split(new string[] { Environment.NewLine }, StringSplitOptions.None));
					if (keys[j].Equals(selected))
					{
						// Offset by one because the header row sits at grid index 0. The first
						// data row is index 1, so key index j maps to grid row j + 1.
						rowToSelect = j + 1;
					}
				}

				// When no key matches, the index stays -1 and the call deselects rather than
				// selects. A match always gives 1 or more, so the "> 0" test only picks between
				// select and deselect.
				SetRowSelected(rowToSelect, rowToSelect > 0, true);

				// Passes the index of the row just above the selection, or -1 when nothing is
				// selected. With the selection at grid row 3, for example, the value passed is 2.
				EndAdd(rowToSelect == -1 ? -1 : rowToSelect - 1);

				// Set last, inside the lock, so the next timer tick counts this refill as fresh
				// data and keeps the rows.
				_receivedData = true;
			}
		}

		public void UpdateAISList(System.Collections.Generic.Dictionary<string, string> list,
																					 string selected)
		{
			// This check happens before Invoke, since invoking on a disposed control throws.
			if (IsDisposed == true)
				return;

			// Updates can arrive from a thread other than the UI thread, so they are marshalled
			// with a blocking Invoke. The caller waits until the grid has been rebuilt.
			if (InvokeRequired == true)
			{
				Invoke(new PopulateAISListDelegate(PopulateAISList), list, selected);
			}
			else
			{
				PopulateAISList(list, selected);
			}
		}

		public override void Cleanup()
		{
			_lostDataTimer.Dispose();
			base.Cleanup();
		}

		private void EmptyGrid()
		{
			GridDeleteAllRows();
			// GridDeleteAllRows is followed by rewriting the header text, so the header row (row0)
			// is expected to outlive the delete.
			GridSetHeaderRow(GetAISListHeaderRow());
		}
	}

	#endregion
}
