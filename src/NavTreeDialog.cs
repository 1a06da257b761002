/*
 * Shows a label above a NavsuiteTree, with scroll buttons to their right running the full
 * available height. Callers add branches and leaves through the Tree* methods, then call
 * TreeGenerateStructure, which passes on to the tree's SetControlsForTree. The constructor sets
 * the tree to single selection with branches not selectable. Layout is worked out in OnResize only
 * once a theme is set, and RefreshTheme passes that theme to the tree and the scroll buttons.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
	public class NavTreeDialog : NavDialog
	{
		#region Declarations

		private NavLabel _treeLabel = new NavLabel();
		private NavsuiteTree _tree;
		private NavScrollButtons _treeScrollButtons = new NavScrollButtons();
		private System.ComponentModel.Container components = null;
		private System.Collections.ArrayList _branchesTemplate = new ArrayList();
		private System.Collections.ArrayList _leavesTemplate = new ArrayList();
		private System.Drawing.Font _branchDefaultFont = new System.Drawing.Font("Arial",12);
		#endregion 

		#region Events 

		public event	NodeClicked TreeNodeSelected
		{
			add {_tree.TreeNodeSelected += value;}
			remove {_tree.TreeNodeSelected -= value;}
		}
		
		private	event	NodeExpanded TreeNodeExpanded
		{
			add {_tree.TreeNodeExpanded += value;}
			remove {_tree.TreeNodeExpanded -= value;}
		}
		#endregion
		
		#region Properties

		public string TreeLabelText
		{
			get {return _treeLabel.Text;}
			set {_treeLabel.Text = value;}
		}
		#endregion 

		#region Constructors / Initialise / Dispose

		public NavTreeDialog (string key) : base(key)
		{
			// The tree is built with a reference to this dialog, before InitializeComponent runs
			// and before the tree is added to _backPanel.
			_tree = new NavsuiteTree(this);
			InitializeComponent();

			// manage dialog controls
			_backPanel.Controls.Add(_treeLabel);
			_backPanel.Controls.Add(_tree);
			_backPanel.Controls.Add(_treeScrollButtons);
			
			// initialise other child controls
			_treeLabel.Font					= new Font("Arial",16);
			_treeLabel.ForeColor			= Color.Black;
			_treeLabel.BackColor			= Color.LightBlue;
			_treeLabel.TextAlign			= ContentAlignment.MiddleLeft;
			
			_tree.Selectable				= true;
			_tree.MultiSelect				= false;
			_tree.BranchesSelectable		= false;
			_treeScrollButtons.ButtonClicked += new NavScrollButtonClickedDelegate(_treeScrollButtons_ButtonClicked);
		}
		#endregion 

		#region Event Handling

		/// <summary>
		/// Example with a 600x400 region at (0,0) and a scroll width of 40. The label is 560x40,
		/// each branch is 560x50, and the tree is 560x360 directly under the label. The scroll
		/// buttons are 40x400 at (560,0), beside both. Branch height stays fixed at 50 whatever the
		/// region size.
		/// </summary>
		protected override void OnResize (System.EventArgs e) 
		{
			base.OnResize(e);
			
			if(_currentTheme == null)
				return;
			
			this.SuspendLayout();
			_treeLabel.Location = _availableRegion.Location;
			_treeLabel.Size = new Size(_availableRegion.Width-_currentTheme.GetDimension(ThemeDimension.NavDialogScrollButtonWidth), (int)(_availableRegion.Height * 0.1f));
			_tree.BranchSize = new Size(_treeLabel.Width,50);
			_tree.Location = new Point(_treeLabel.Left, _treeLabel.Bottom);
			_tree.Size = new Size(_treeLabel.Width, _availableRegion.Height-_treeLabel.Height);
			_treeScrollButtons.Location = new Point(_treeLabel.Right, _treeLabel.Top);
			_treeScrollButtons.Size = new Size(_currentTheme.GetDimension(ThemeDimension.NavDialogScrollButtonWidth), _availableRegion.Height);
			this.ResumeLayout();
		}
		#endregion 

		#region Methods

		public void TreeClearAll()
		{
			_tree.ClearAll();
		}

		public void TreeAddBranch(string branchTitle)
		{
			// Passes branchTitle for both of AddBranch's arguments, so callers cannot make the two
			// values differ.
			_tree.AddBranch(branchTitle, branchTitle);		
		}

		public void TreeAddLeafToBranch(int branchIndex, string leafCode, string leafText,
			float imageWidth, string leafImage)
		{
			_tree.AddLeafToBranch(branchIndex, leafCode, leafText, imageWidth, leafImage);		
		}

		public void TreeAddLeafToBranch(int branchIndex, string leafCode, string leafText)
		{
			// This short overload passes an image width of 0 and an empty image string.
			TreeAddLeafToBranch (branchIndex, leafCode, leafText, 0,string.Empty);
		}

		public void TreeGenerateStructure()
		{
			_tree.SetControlsForTree();
		}

		public string [] TreeGetSelectedLeafCodes()
		{
			return _tree.GetSelectedItems();
		}

		public string [] TreeGetSelectedBranchCodes()
		{
			return _tree.GetSelectedBranches();
		}

		public void TreeScrollToTop()
		{
			_tree.ScrollTop();
		}

		/// <summary>
		/// Returns a new FocusPolicyTreeAnd2D on each call rather than one shared instance.
		/// </summary>
		public override IFocusTransferPolicy GetFocusPolicy()
		{
			return new FocusPolicyTreeAnd2D();
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.Name = "NavAppDialogType15";
			this.Text = "NavAppDialogType15";
		}

		/// <summary>
		/// Any button value not listed falls to the default case and scrolls to the top.
		/// </summary>
		private void _treeScrollButtons_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
		{
			switch (e.Button)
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

		protected override void RefreshTheme ()
		{
			base.RefreshTheme();
			_tree.CurrentTheme = _currentTheme;
			_treeScrollButtons.CurrentTheme = _currentTheme;
		}
		#endregion	
	}
}
