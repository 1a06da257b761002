/*
 * Shows two NavsuiteTree panes side by side inside the base dialog's back panel. Each pane has a
 * header label above it and a column of scroll buttons on its right. The public TreeLeft and
 * TreeRight properties, events and methods pass straight through to the matching tree, so the
 * dialog keeps no tree state of its own. A tree is filled through the add methods and built by the
 * GenerateStructure method, which the add methods never call themselves. OnResize lays everything
 * out from the base dialog's available region and theme, and RefreshTheme hands the theme to both
 * trees and both scroll columns.
 */
namespace Torrimex.Navsuite.Common.UI
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Torrimex.Navsuite.UI;
    using Navsuite.Common.UI;
    
   
    public class NavDualTreeDialog : NavDialog
    {

        #region Control members
        private NavLabel _treeLabelLeft = new NavLabel();
        private NavScrollButtons _treeScrollButtonsLeft = new NavScrollButtons();
        private NavLabel _treeLabelRight = new NavLabel();
        private NavScrollButtons _treeScrollButtonsRight = new NavScrollButtons();
        /// <summary>
        /// The trees are created in the constructor rather than at declaration because NavsuiteTree
        /// takes this dialog as its argument, and a field initializer cannot reference this.
        /// </summary>
        private NavsuiteTree _treeLeft;
        private NavsuiteTree _treeRight;
        #endregion

        #region NavDualTreeDialog specific members
        ArrayList _branchesTemplateLeft = new ArrayList();
        ArrayList _leavesTemplateLeft = new ArrayList();

        ArrayList _branchesTemplateRight = new ArrayList();
        ArrayList _leavesTemplateRight = new ArrayList();

        Font _branchDefaultFont = new Font("Arial", 12);
        #endregion

        #region public interface
        private System.ComponentModel.Container components;

        /// <summary>
        /// The header texts and the Selectable, BranchesSelectable and BranchSelectCascades flags
        /// below go directly to the label or tree. Nothing is cached, so a value read back is
        /// whatever the control holds at that moment.
        /// </summary>
        public string TreeLabelLeftText
        {
            set
            {
                _treeLabelLeft.Text = value;
            }
            get
            {
                return _treeLabelLeft.Text;
            }
        }

        public string TreeLabelRightText
        {
            set
            {
                _treeLabelRight.Text = value;
            }
            get
            {
                return _treeLabelRight.Text;
            }
        }

        public bool TreeLeftSelectable
        {
            set
            {
                _treeLeft.Selectable = value;
            }
            get
            {
                return _treeLeft.Selectable;
            }
        }

        public bool TreeLeftBranchesSelectable
        {
            set
            {
                _treeLeft.BranchesSelectable = value;
            }
            get
            {
                return _treeLeft.BranchesSelectable;
            }
        }

        public bool TreeLeftSelectCascades
        {
            set
            {
                _treeLeft.BranchSelectCascades = value;
            }
            get
            {
                return _treeLeft.BranchSelectCascades;
            }
        }

        public bool TreeRightSelectable
        {
            set
            {
                _treeRight.Selectable = value;
            }
            get
            {
                return _treeRight.Selectable;
            }
        }

        public bool TreeRightBranchesSelectable
        {
            set
            {
                _treeRight.BranchesSelectable = value;
            }
            get
            {
                return _treeRight.BranchesSelectable;
            }
        }

        public bool TreeRightSelectCascades
        {
            set
            {
                _treeRight.BranchSelectCascades = value;
            }
            get
            {
                return _treeRight.BranchSelectCascades;
            }
        }
        #region events
        /// <summary>
        /// All four events use custom add and remove accessors that attach handlers directly to the
        /// tree's own events. The dialog never raises them itself, and a handler removed here is
        /// removed from the tree.
        /// </summary>
        public event NodeExpanded TreeLeftConfigurationChanged
        {
            add
            {
                _treeLeft.TreeNodeExpanded += value;
            }
            remove
            {
                _treeLeft.TreeNodeExpanded -= value;
            }
        }

        public event NodeClicked TreeLeftNodeSelected
        {
            add
            {
                _treeLeft.TreeNodeSelected += value;
            }
            remove
            {
                _treeLeft.TreeNodeSelected -= value;
            }
        }

        public event NodeExpanded TreeRightConfigurationChanged
        {
            add
            {
                _treeRight.TreeNodeExpanded += value;
            }
            remove
            {
                _treeRight.TreeNodeExpanded -= value;
            }
        }

        public event NodeClicked TreeRightNodeSelected
        {
            add
            {
                _treeRight.TreeNodeSelected += value;
            }
            remove
            {
                _treeRight.TreeNodeSelected -= value;
            }
        }
        #endregion
        #region methods
        public void TreeLeftClearAll()
        {
            _treeLeft.ClearAll();
        }

        /// <summary>
        /// The row index is forwarded unchecked, so range handling is left to the tree's
        /// ScrollToIndex.
        /// </summary>
        public void TreeLeftScrollToRowIndex(int index)
        {
            _treeLeft.ScrollToIndex(index);
        }

        /// <summary>
        /// Each branch gets a fresh GUID string as its key, so two branches with the same title
        /// stay distinct. The key is not returned, and leaves are later attached by integer branch
        /// index instead.
        /// </summary>
        public void TreeLeftAddBranch(String branchTitle)
        {
            _treeLeft.AddBranch(Guid.NewGuid().ToString(), branchTitle);
        }

        public void TreeLeftAddLeafToBranch(int branchIndex, String leafCode, String leafText,
            float imageWidth, String leafImage)
        {
            _treeLeft.AddLeafToBranch(branchIndex, leafCode, leafText, imageWidth, leafImage);
        }

        /// <summary>
        /// This overload is for leaves without an image: it passes an image width of zero and
        /// String.Empty as the image.
        /// </summary>
        public void TreeLeftAddLeafToBranch(int branchIndex, String leafCode, String leafText)
        {
            TreeLeftAddLeafToBranch(branchIndex, leafCode, leafText, 0, String.Empty);
        }

        /// <summary>
        /// None of the add methods call SetControlsForTree, so after adding branches and leaves the
        /// caller has to invoke this itself.
        /// </summary>
        public void TreeLeftGenerateStructure()
        {
            _treeLeft.SetControlsForTree();
        }

        /// <summary>
        /// The result comes straight from the tree's GetSelectedItems, and the dialog applies no
        /// filtering.
        /// </summary>
        public String[] TreeLeftGetSelectedLeafCodes()
        {
            return _treeLeft.GetSelectedItems();
        }

        /// <summary>
        /// The right-hand methods mirror the left-hand ones exactly and differ only in the tree
        /// they forward to.
        /// </summary>
        public void TreeRightClearAll()
        {
            _treeRight.ClearAll();
        }

        public void TreeRightScrollToRowIndex(int index)
        {
            _treeRight.ScrollToIndex(index);
        }

        public void TreeRightAddBranch(String branchTitle)
        {
            _treeRight.AddBranch(Guid.NewGuid().ToString(), branchTitle);
        }

        public void TreeRightAddLeafToBranch(int branchIndex, String leafCode, String leafText,
            float imageWidth, String leafImage)
        {
            _treeRight.AddLeafToBranch(branchIndex, leafCode, leafText, imageWidth, leafImage);
        }

        public void TreeRightAddLeafToBranch(int branchIndex, String leafCode, String leafText)
        {
            TreeRightAddLeafToBranch(branchIndex, leafCode, leafText, 0, String.Empty);
        }

        public void TreeRightGenerateStructure()
        {
            _treeRight.SetControlsForTree();
        }

        public String[] TreeRightGetSelectedLeafCodes()
        {
            return _treeRight.GetSelectedItems();
        }
        #endregion
        #endregion

        /// <summary>
        /// Both trees are built before InitializeComponent and added to _backPanel, which the base
        /// constructor must already have created since it is used here. For each side, the label,
        /// tree and scroll column are added in that order. Their positions are set later in
        /// OnResize, not here.
        /// </summary>
        public NavDualTreeDialog(string key)
            : base(key)
        {
            _treeLeft = new NavsuiteTree(this);
            _treeRight = new NavsuiteTree(this);
            InitializeComponent();

            _backPanel.Controls.Add(_treeLabelLeft);
            _backPanel.Controls.Add(_treeLeft);
            _backPanel.Controls.Add(_treeScrollButtonsLeft);

            _backPanel.Controls.Add(_treeLabelRight);
            _backPanel.Controls.Add(_treeRight);
            _backPanel.Controls.Add(_treeScrollButtonsRight);

            // Both headers share the same font, colours and middle-left alignment, and each label
            // gets its own Font instance.
            _treeLabelLeft.Font = new Font("Arial", 16);
            _treeLabelLeft.ForeColor = Color.Black;
            _treeLabelLeft.BackColor = Color.LightBlue;
            _treeLabelLeft.TextAlign = ContentAlignment.MiddleLeft;

            _treeLabelRight.Font = new Font("Arial", 16);
            _treeLabelRight.ForeColor = Color.Black;
            _treeLabelRight.BackColor = Color.LightBlue;
            _treeLabelRight.TextAlign = ContentAlignment.MiddleLeft;

            // Each scroll column has its own handler, so a click moves only the tree on its side.
            _treeScrollButtonsLeft.ButtonClicked +=
                new NavScrollButtonClickedDelegate(_treeScrollButtonsLeft_ButtonClicked);
            _treeScrollButtonsRight.ButtonClicked +=
                new NavScrollButtonClickedDelegate(_treeScrollButtonsRight_ButtonClicked);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Layout needs the theme's Gap3 width. Until a theme is set, the base resize still
            // runs but the panes are not repositioned.
            if(_currentTheme == null)
            {
                return;
            }

            // Every size below derives from _availableRegion. Example: a region of 800x500 at
            // (0,0) with Gap3 = 40 gives each label a size of (800*0.5)-40 = 360 by 500*0.1 = 50,
            // and each tree 360 by 450 below its label. The left scroll column sits at x 360 and
            // is 40x500, the right label starts at x 400, and the right scroll column starts at x
            // 760, filling exactly 800 pixels.
            this.SuspendLayout();
            _treeLabelLeft.Location = _availableRegion.Location;
            _treeLabelLeft.Size = new Size((int)(_availableRegion.Width * 0.5f) -
                _currentTheme.GetDimension(ThemeDimension.Gap3),
                (int)(_availableRegion.Height * 0.1f));

            _treeLeft.Location = new Point(_treeLabelLeft.Left, _treeLabelLeft.Bottom);
            _treeLeft.Size = new Size(_treeLabelLeft.Width, _availableRegion.Height - _treeLabelLeft.Height);
            // Branch rows are as wide as the tree, with a fixed height of 50 pixels.
            _treeLeft.BranchSize = new Size(_treeLabelLeft.Width, 50);

            // The scroll column starts at the label's top and spans the full region height, so it
            // runs beside both the header and the tree.
            _treeScrollButtonsLeft.Location = new Point(_treeLabelLeft.Right, _treeLabelLeft.Top);
            _treeScrollButtonsLeft.Size = new Size(_currentTheme.GetDimension(ThemeDimension.Gap3),
                _availableRegion.Height);

            // The right side is placed relative to the left scroll column and copies the left
            // label's size, so both panes stay the same width.
            _treeLabelRight.Location = new Point(_treeScrollButtonsLeft.Right, _treeLabelLeft.Top);
            _treeLabelRight.Size = _treeLabelLeft.Size;

            _treeRight.Location = new Point(_treeLabelRight.Left, _treeLabelRight.Bottom);
            _treeRight.Size = new Size(_treeLabelRight.Width, _availableRegion.Height - _treeLabelRight.Height);
            _treeRight.BranchSize = new Size(_treeLabelRight.Width, 50);

            _treeScrollButtonsRight.Location = new Point(_treeLabelRight.Right, _treeLabelRight.Top);
            _treeScrollButtonsRight.Size = _treeScrollButtonsLeft.Size;

            this.ResumeLayout();
        }

        /// <summary>
        /// Disposes components when it exists, then lets the base dialog release the rest.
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
        /// Only Name and Text are set here; all child controls are created and added in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
			this.Name = "NavAppDialogType1";
            this.Text = "NavAppDialogType1";
        }
        #endregion
       

        /// <summary>
        /// Maps each scroll button to the matching left-tree scroll call. Any value other than the
        /// six handled ones scrolls to the top, the same as Home.
        /// </summary>
        private void _treeScrollButtonsLeft_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
        {
            switch(e.Button)
            {
                case NavScrollButton.Home:
                    _treeLeft.ScrollTop();
                    break;
                case NavScrollButton.PageUp:
                    _treeLeft.ScrollUpPage();
                    break;
                case NavScrollButton.Up:
                    _treeLeft.ScrollUpRow();
                    break;
                case NavScrollButton.Down:
                    _treeLeft.ScrollDownRow();
                    break;
                case NavScrollButton.PageDown:
                    _treeLeft.ScrollDownPage();
                    break;
                case NavScrollButton.End:
                    _treeLeft.ScrollBottom();
                    break;
                default:
                    _treeLeft.ScrollTop();
                    break;
            }
        }

        /// <summary>
        /// Uses the same mapping as the left handler, applied to the right tree.
        /// </summary>
        private void _treeScrollButtonsRight_ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
        {
            switch(e.Button)
            {
                case NavScrollButton.Home:
                    _treeRight.ScrollTop();
                    break;
                case NavScrollButton.PageUp:
                    _treeRight.ScrollUpPage();
                    break;
                case NavScrollButton.Up:
                    _treeRight.ScrollUpRow();
                    break;
                case NavScrollButton.Down:
                    _treeRight.ScrollDownRow();
                    break;
                case NavScrollButton.PageDown:
                    _treeRight.ScrollDownPage();
                    break;
                case NavScrollButton.End:
                    _treeRight.ScrollBottom();
                    break;
                default:
                    _treeRight.ScrollTop();
                    break;
            }
        }

        /// <summary>
        /// The base refresh runs first, and then the dialog's _currentTheme is handed to both trees
        /// and both scroll columns. The header labels are not touched and keep the font and colours
        /// set in the constructor.
        /// </summary>
        protected override void RefreshTheme()
        {
            base.RefreshTheme();
            _treeLeft.CurrentTheme = _currentTheme;
            _treeRight.CurrentTheme = _currentTheme;
            _treeScrollButtonsLeft.CurrentTheme = _currentTheme;
            _treeScrollButtonsRight.CurrentTheme = _currentTheme;
        }
    }
}
