/*
 * Lays out two columns inside the dialog's available region. On the left is a titled tree with its
 * own scroll strip; on the right is a titled grid with a text box above it and a second scroll
 * strip. Public members forward to the inner tree, grid and text box, and the dialog's events are
 * attached straight to theirs. Each scroll strip's clicks become scroll calls on its own control.
 * The text box's edit location follows the dialog's position, and layout waits until a theme
 * supplies SpaceMedium.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI ;
using Torrimex.Navsuite.UI ;
using System.Collections;


namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for NavTreeGridDialog.
	/// </summary>
	public class NavTreeGridDialog : NavDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        private NavsuiteTree _tree;
        private NavLabel _treeLabel = new NavLabel();
        private NavScrollButtons _treeScrollButtons = new NavScrollButtons();

		private NavLabel _gridLabel = new NavLabel();
		private NavTextBox _textBox = new NavTextBox() ;
		private NavGrid _grid = new NavGrid();
		private NavScrollButtons _gridScrollButtons = new NavScrollButtons();

		private ArrayList _branchesTemplate = new ArrayList();
		private ArrayList _leavesTemplate = new ArrayList();
        Font _branchDefaultFont = new Font("Arial", 12.0f);

		public NavTreeGridDialog(string key) : base(key)
		{
			// The tree is created before InitializeComponent and given this dialog as its
			// constructor argument, unlike the other child controls, which come from field
			// initialisers.
			_tree = new NavsuiteTree(this);

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_grid.AllowLeftExit = true;
			_backPanel.Controls.Add(_treeLabel);
			_backPanel.Controls.Add(_tree);
			_backPanel.Controls.Add(_treeScrollButtons);
			_backPanel.Controls.Add(_gridLabel);
			_backPanel.Controls.Add(_textBox) ;
			_backPanel.Controls.Add(_grid);
			_backPanel.Controls.Add(_gridScrollButtons);
			_treeLabel.Font = new System.Drawing.Font("Arial", 16);
			_treeLabel.ForeColor = System.Drawing.Color.Black;
			_treeLabel.BackColor = System.Drawing.Color.LightBlue;
			_treeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			_gridLabel.Font = new System.Drawing.Font("Arial", 16);
			_gridLabel.ForeColor = System.Drawing.Color.Black;
			_gridLabel.BackColor = System.Drawing.Color.LightBlue;
			_gridLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			_textBox.TitleWidth = 0f ;
			_textBox.ContentWidth = 0.7f ; 
			// Seeds the text box's EditFormLocation with the dialog position; OnLocationChanged
			// and RefreshTheme keep it current afterwards.
			_textBox.EditFormLocation = this.Location ; 

			// Each scroll strip gets its own handler, so the tree and the grid scroll
			// independently.
			_treeScrollButtons.ButtonClicked += new NavScrollButtonClickedDelegate(_treeScrollButtons_ButtonClicked);
			_gridScrollButtons.ButtonClicked += new NavScrollButtonClickedDelegate(_gridScrollButtons_ButtonClicked);

		}

        public string TextBoxContent
        {
            get
            {
                return this._textBox.Content;
            }
            set
            {
                this._textBox.Content =  value;
            }
        }

        public string TextBoxTitle
        {
            get
            {
                return this._textBox.Title ;
            }
            set
            {
                this._textBox.Title = value;
            }
        }

        public string TreeLabelText
        {
            get { return _treeLabel.Text; }
            set { _treeLabel.Text = value; }
        }

        public string GridLabelText
        {
            get { return _gridLabel.Text; }
            set { _gridLabel.Text = value; }
        }

		public bool TreeSelectable
		{
			get
			{
				return _tree.Selectable;
			}
			set
			{
				_tree.Selectable = value;
			}
		}

		public bool TreeBranchesSelectable
		{
			get
			{
				return _tree.BranchesSelectable;
			}
			set
			{
				_tree.BranchesSelectable = value;
			}
		}

		public bool TreeSelectCascades
		{
			get
			{
				return _tree.BranchSelectCascades;
			}
			set
			{
				_tree.BranchSelectCascades = value;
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

		public event NavTextboxContentChangedEventHandler TextboxContentChanged
		{
			add
			{
				_textBox.ContentChanged+=value;
			}
			remove
			{
				_textBox.ContentChanged-=value;
			}

		}

		/// <summary>
		/// Handlers added here are attached to the tree's TreeNodeExpanded event.
		/// </summary>
		public event NodeExpanded TreeConfiguarationChanged
		{
			add
			{
				_tree.TreeNodeExpanded+=value;
			}
			remove
			{
				_tree.TreeNodeExpanded-=value;
			}
		}

		/// <summary>
		/// Forwards subscriptions to the tree's TreeNodeSelected event.
		/// </summary>
		public event NodeClicked TreeNodeClicked
		{
			add
			{
				_tree.TreeNodeSelected+=value;
			}
			remove
			{
				_tree.TreeNodeSelected-=value;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			
			// GetDimension needs a theme, so nothing is laid out until one is assigned.
			if (_currentTheme == null)
				return;

			this.SuspendLayout();

			_treeLabel.Location = _availableRegion.Location;
			// The tree label takes half the width minus SpaceMedium, and a tenth of the height.
			// Example: an 800x600 region at (10,20) with SpaceMedium 40 gives a 360x60 label at x
			// 10.
			_treeLabel.Size = new Size((int)(_availableRegion.Width*0.5f)-_currentTheme.GetDimension(ThemeDimension.SpaceMedium), (int)(_availableRegion.Height*0.1f));

			_tree.Location = new Point(_treeLabel.Left,_treeLabel.Bottom);
			_tree.Size = new Size(_treeLabel.Width, _availableRegion.Height-_treeLabel.Height);
			// Each branch row is as wide as the tree column and a fixed 50 pixels high.
			_tree.BranchSize = new Size(_treeLabel.Width,50);

			_treeScrollButtons.Location = new Point(_treeLabel.Right, _treeLabel.Top);
			// The first scroll strip is SpaceMedium wide and full height, covering x 370 to 410 in
			// the example.
			_treeScrollButtons.Size = new Size(_currentTheme.GetDimension(ThemeDimension.SpaceMedium), _availableRegion.Height);

			_gridLabel.Location = new Point(_treeScrollButtons.Right, _treeLabel.Top);
			// The grid label copies the tree label's size, so the right column mirrors the left
			// one and covers x 410 to 770 in the example.
			_gridLabel.Size = _treeLabel.Size ; 
			
			_textBox.Location = new Point(_gridLabel.Left, _gridLabel.Bottom) ; 
			// The text box sits under the grid label and also takes its size, which is 360x60 at y
			// 80 in the example.
			_textBox.Size = _gridLabel.Size ; 

			_grid.Location = new Point(_gridLabel.Left,_textBox.Bottom);
			// The grid gets the height left below the label and text box: 600 - (60 + 60) = 480 in
			// the example.
			_grid.Size = new Size(_gridLabel.Width, _availableRegion.Height-(_gridLabel.Height + _textBox.Height));

			_gridScrollButtons.Location = new Point(_grid.Right, _treeLabel.Top);
			// The second strip matches the first, so the widths 360 + 40 + 360 + 40 cover exactly
			// the 800-pixel region.
			_gridScrollButtons.Size = _treeScrollButtons.Size;

			this.ResumeLayout();
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged (e);
			// Keeps the text box's EditFormLocation equal to the dialog's new position.
			_textBox.EditFormLocation = this.Location ;
		}

		public void GridInitialise(int numColumns, int rowHeight,
			float[] columnProportions)
		{
			// The row height is given in pixels and is not recomputed when the dialog resizes.
			_grid.Initialise(numColumns,rowHeight, columnProportions);
		}

		public void GridInitialise(int numColumns, int rowHeight)
		{
			_grid.Initialise(numColumns,rowHeight);
		}

		public void GridAddHeaderRow(string code, string[] rowText)
		{
			_grid.AddHeaderRow(code, rowText);
		}

		public void GridAddRowAt(string code, string[] rowText, bool selectable, int rowIndex)
		{
			_grid.AddRowAt(code, rowText, selectable, rowIndex);
		}

		public void GridAddRowAt(string code, string[] rowText, int rowIndex)
		{
			_grid.AddRowAt(code, rowText, rowIndex);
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
			_grid.MoveRow(fromIndex,toIndex);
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

        public void GridSetCellImage(
            int rowIndex, int columnIndex, string cellImage, bool resourceFile )
        {
            _grid.SetCellImage( rowIndex, columnIndex, cellImage, resourceFile) ;

        }

        public int GridNumberOfRows()
        {
            return _grid.RowCount;
        }

		public void TreeClearAll()
		{
			_tree.ClearAll();
		}

		public void TreeDeselectAll()
		{
			_tree.DeselectAllItems();
		}

		public void TreeAddBranch(string branchTitle)
		{
			_tree.AddBranch(string.Empty, branchTitle);
		}

		public void TreeAddLeafToBranch(int branchIndex, string leafCode, string leafText, float imageWidth, string leafImage)
		{
			_tree.AddLeafToBranch(branchIndex, leafCode, leafText, imageWidth, leafImage);
		}

		public void TreeAddLeafToBranch(int branchIndex, string leafCode, string leafText)
		{
			// Adds a leaf with an image width of 0 and an empty image string.
			TreeAddLeafToBranch(branchIndex, leafCode, leafText, 0, String.Empty);
		}

		public string[] TreeGetSelectedLeafCodes()
		{
			return _tree.GetSelectedItems();
		}

		public void TreeGenerateStructure()
		{
			_tree.SetControlsForTree();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
			
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Name = "NavAppDialogType1";
            this.Text = "NavAppDialogType1";
		}
		#endregion

		private void _treeScrollButtons_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
		{
			// Maps each scroll button to a tree call. Every named NavScrollButton value has its
			// own case, so the default, which scrolls to the top, runs only for a value outside
			// the enum.
			switch ( e.Button )
			{
				case NavScrollButton.Home:
					_tree.ScrollTop();
					break;
				case NavScrollButton.PageUp:
					_tree.ScrollUpPage();
					break;
				case NavScrollButton.Up:
					_tree.ScrollUpRow();
					break;
				case NavScrollButton.Down:
					_tree.ScrollDownRow();
					break;
				case NavScrollButton.PageDown:
					_tree.ScrollDownPage();
					break;
				case NavScrollButton.End:
					_tree.ScrollBottom();
					break;
				default:
					_tree.ScrollTop();
					break;
			}
		}
		public void TreeScrollToRowIndex(int index)
		{
			_tree.ScrollToIndex(index);
		}
		private void _gridScrollButtons_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
		{
			// Uses the same mapping as NavGridPanelDialog; with no default case, a value outside
			// the six cases is ignored.
			switch ( e.Button )
			{
				case NavScrollButton.Home:
					_grid.ScrollToTop();
					break;
				case NavScrollButton.PageUp:
					_grid.ScrollPage(ScrollDirection.Up);
					break;
				case NavScrollButton.Up:
					_grid.Scroll(ScrollDirection.Up, 1);
					break;
				case NavScrollButton.Down:
					_grid.Scroll(ScrollDirection.Down, 1);
					break;
				case NavScrollButton.PageDown:
					_grid.ScrollPage(ScrollDirection.Down);
					break;
				case NavScrollButton.End:
					_grid.ScrollToBottom();
					break;
			}
		}

		protected override void RefreshTheme()
		{
			base.RefreshTheme();
			// Pushes the theme into the grid, the tree, both scroll strips and the text box; the
			// two labels keep the colours set in the constructor.
			_grid.CurrentTheme = _currentTheme;
			_tree.CurrentTheme = _currentTheme;
			_treeScrollButtons.CurrentTheme = _currentTheme;
			_gridScrollButtons.CurrentTheme = _currentTheme;
			_textBox.CurrentTheme = _currentTheme; 
			// Also re-syncs the text box's EditFormLocation with the dialog position.
			_textBox.EditFormLocation = this.Location ; 
		}
	}
}
