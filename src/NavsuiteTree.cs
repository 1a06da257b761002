/*
 * A paged tree control that keeps its branches and leaves in an in-memory list and shows only the
 * rows that fit on the page, building them as child row controls from the flat top-row index.
 * SetControlsForTree throws away and rebuilds every row from the model whenever scrolling or
 * expanding changes what is in view, so all state that must survive lives in the branch and leaf
 * objects, not in the rows. Clicks on rows write selection back into the model and raise
 * TreeNodeSelected, and expand changes move the top row, rebuild and raise TreeNodeExpanded. A
 * FocusManager found from the parent control is told about each new set of rows, and focus is
 * carried across a rebuild by matching codes. Callers add branches and leaves, set BranchSize,
 * then call SetControlsForTree to display them.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.ImageLoader;
#endregion  

namespace Torrimex.Navsuite.Common.UI 
{
    public class NavsuiteTree : UserControl
    {
        #region Members

        /// <summary>
        /// Container created in InitializeComponent and disposed with the control.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Used only to find the FocusManager when rows are rebuilt.
        /// </summary>
        private Control _Parent;
        /// <summary>
        /// The model behind the rows; rows refer back to it by position (Index, BranchIndex,
        /// LeafIndex), so branches and leaves must keep their order between a rebuild and the
        /// clicks handled on its rows.
        /// </summary>
        private List<NavsuiteTreeBranch> _branches = new List<NavsuiteTreeBranch>();

        /// <summary>
        /// Number of whole rows that fit in the control's height; 6 until BranchSize or a resize
        /// recomputes it by integer division, e.g. a height of 200 with 30-pixel rows gives 6.
        /// </summary>
        private int _rowsInPage = 6;
        /// <summary>
        /// Flat index of the first row shown, counting each branch header and, for expanded
        /// branches, each of their leaves, in list order.
        /// </summary>
        private int _TopRowIndex = 0;
        private bool _BranchSelectCascades = true;
        private bool _Selectable = true;
        private bool _MultiSelect = true;
        /// <summary>
        /// When false, branch rows are built as not selectable and branch clicks leave the
        /// selection model alone.
        /// </summary>
        private bool _BranchesSelectable = false;
        private Size _BranchSize;

        protected Theme _currentTheme = null;

        #endregion


        #region Constructor

        public NavsuiteTree(Control parent):
            base()
        {
            _Parent = parent;
            InitializeComponent();
        }

        #endregion

        #region Component layout

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only; it changes only through the scroll, expand and collapse methods.
        /// </summary>
        public int TopRowIndex
        {
            get 
            {
                return _TopRowIndex;
            }
        }

        public int RowsInPage
        {
            get 
            {
                return _rowsInPage;
            }
        }

        /// <summary>
        /// True when the rows of all branches, counting leaves only under expanded branches, are
        /// more than one page.
        /// </summary>
        public bool TreeCanScroll
        {
            get
            {
                return this.CountItemsVisible() > _rowsInPage;
            }
        }

        #endregion

        #region Events
        
        public event NodeClicked TreeNodeSelected;
        public event NodeExpanded TreeNodeExpanded;

        #endregion

        #region Public properties

        /// <summary>
        /// Setting the value pushes it to every existing branch; branches added later copy it in
        /// AddBranch.
        /// </summary>
        public bool BranchSelectCascades
        {
            get
            {
                return _BranchSelectCascades;
            }
            set
            {
                if (_branches != null)
                {
                    foreach (NavsuiteTreeBranch branch in _branches)
                    {
                        branch.BranchSelectCascades = value;
                    }
                }

                _BranchSelectCascades = value;
            }
        }

        public Size BranchSize
        {
            get
            {
                return _BranchSize;
            }
            set
            {
                _BranchSize = value;
                // Unlike OnResize there is no guard here, so the height being set must be
                // non-zero; the rows already shown are not rebuilt.
                _rowsInPage = Height / _BranchSize.Height;
            }
        }

        public bool Selectable
        {
            get
            {
                return _Selectable;
            }
            set
            {
                _Selectable = value;
            }
        }

        /// <summary>
        /// Turning this off also clears the cascade flag by writing the field directly, so existing
        /// branch objects keep their own flag; turning it back on does not restore cascading.
        /// </summary>
        public bool MultiSelect
        {
            get
            {
                return _MultiSelect;
            }
            set
            {
                if (!value)
                {
                    _BranchSelectCascades = false;
                }
                _MultiSelect = value;
            }
        }

        public bool BranchesSelectable
        {
            get
            {
                return _BranchesSelectable;
            }
            set
            {
                _BranchesSelectable = value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Counts one row per branch plus its leaves when expanded; e.g. three branches with only
        /// the second expanded and holding 4 leaves give 7.
        /// </summary>
        public int CountItemsVisible()
        {
            int itemCount = 0;
            if (_branches != null)
            {
                foreach (NavsuiteTreeBranch branch in _branches)
                {
                    itemCount++;
                    if (branch.Expanded)
                    {
                        itemCount += branch.Leaves.Count;
                    }
                }
            }
            return itemCount;
        }

        /// <summary>
        /// A null theme is stored but not pushed to the rows.
        /// </summary>
        public Theme CurrentTheme
        {
            get
            {
                return _currentTheme;
            }
            set
            {
                _currentTheme = value;
                if(_currentTheme !=null)
                    RefreshTheme();

            }
         }
        /// <summary>
        /// The exact-type test means only NavsuiteTreeBranchControl rows, not leaf rows or
        /// subclasses, receive the theme; rows built later by SetControlsForTree are not given it
        /// in this class.
        /// </summary>
        protected virtual void RefreshTheme()
        {
            foreach (Control c in this.Controls)
            {
                if (c.GetType() == typeof(NavsuiteTreeBranchControl))
                {
                    ((NavsuiteTreeBranchControl)c).CurrentTheme = this._currentTheme;
                }

            }

        }

        /// <summary>
        /// Only the model changes; nothing appears until SetControlsForTree is called.
        /// </summary>
        public void AddBranch(string code, string branchText)
        {
            NavsuiteTreeBranch newBranch = new NavsuiteTreeBranch();
            newBranch.BranchSelectCascades = _BranchSelectCascades;
            newBranch.BranchTitle = branchText;
            newBranch.BranchCode = code;
            _branches.Add(newBranch);

        }


        public void AddLeafToBranch(int branchIndex, string code, string leafText)
        {
            AddLeafToBranch(branchIndex, code, leafText, 0, string.Empty);
        }

        /// <summary>
        /// branchIndex must name an existing branch; an empty imagePath means the leaf row gets no
        /// image. Like AddBranch, this needs a later SetControlsForTree to show.
        /// </summary>
        public void AddLeafToBranch(int branchIndex, string code, string leafText, float imageWidth, string imagePath)
        {
            NavsuiteTreeLeaf newLeaf = new NavsuiteTreeLeaf();
            newLeaf.LeafText = leafText;
            newLeaf.LeafCode = code;
            newLeaf.ImagePath = imagePath;
            newLeaf.ImageWidth = imageWidth;
            _branches[branchIndex].Leaves.Add(newLeaf);
        }

        /// <summary>
        /// Rebuilds every visible row from the model starting at _TopRowIndex; each scroll, expand
        /// and collapse path ends here.
        /// </summary>
        public void SetControlsForTree()
        {
            SuspendLayout();

            //Get the selected control and remove it from the controls
            IFocusable selectedControl = null;
            FocusManager fm = FocusManager.FindFocusManager(_Parent);
            // The old rows, disposed once cleared, as every rebuild makes new ones.
            ArrayList oldRows = new ArrayList(this.Controls);
            
            // Focus is read before the old rows are cleared, since the focused row is one of them
            // and is matched later by code.
            if (fm != null)
            {
                selectedControl = fm.GetFocus();
                fm.RemoveControls(oldRows);
            }
            
            this.Controls.Clear();
            foreach (Control oldRow in oldRows)
            {
                oldRow.Dispose();
            }
            // One more than the whole rows in a page so a partly visible row fills the bottom;
            // with a 200-pixel height and 30-pixel rows, the seventh row starts at 180.
            int controlsToDisplayCount = _rowsInPage + 1;
            int countItemsVisible = CountItemsVisible();

            // make sure we don't have blank rows
            if (controlsToDisplayCount > countItemsVisible)
            {
                controlsToDisplayCount = countItemsVisible;
            }

            // The walk below finds the branch and leaf that sit at _TopRowIndex; a leaf index of
            // -1 means the top row is the branch header itself.
            int displayTopBranchIndex = 0;
            int displayTopLeafIndex = 0;
            int rowIndex = 0;
            int branch = 0;
            int leaf = 0;
            bool topBranchFound = false;
           
            // work out branches & leaves indices
            foreach (NavsuiteTreeBranch eachBranch in _branches)
            {
                if (topBranchFound)
                    break;

                displayTopLeafIndex = -1;
                // E.g. branch 0 expanded with 3 leaves and _TopRowIndex 2: branch 0 is row 0, its
                // leaves rows 1 and 2, so the walk stops at branch 0, leaf 1.
                if (rowIndex == _TopRowIndex)
                {
                    displayTopBranchIndex = branch;
                    topBranchFound = true;
                    break;
                }

                rowIndex++;

                // if this branch is expanded, check its leaves
                if (eachBranch.Expanded)
                {
                    displayTopLeafIndex = 0;
                    foreach (NavsuiteTreeLeaf eachLeaf in eachBranch.Leaves)
                    {
                        if (rowIndex == _TopRowIndex)
                        {
                            displayTopBranchIndex = branch;
                            displayTopLeafIndex = leaf;
                            topBranchFound = true;
                            break;
                        }

                        rowIndex++;
                        leaf++;
                    }
                }

                // The leaf counter is per branch, so it restarts for the next branch.
                leaf = 0;
                branch++;
            }

            int controlsDisplayed = 0;
            int verticalPosition = 0;

            // Stops once enough rows are built or the branches run out, so a short tree simply
            // yields fewer rows.
            for (int i = displayTopBranchIndex; controlsDisplayed < controlsToDisplayCount && i < _branches.Count; i++)
            {
                NavsuiteTreeBranch currentBranch = this._branches[i];

                // first, display the branch item at the top of the tree
                if (displayTopLeafIndex == -1)
                {
                    NavsuiteTreeBranchControl branchControl = new NavsuiteTreeBranchControl();
                    branchControl.Title = currentBranch.BranchTitle;
                    branchControl.Expanded = currentBranch.Expanded;
                    branchControl.Size = _BranchSize;
                    branchControl.SizeContracted = _BranchSize;
                    branchControl.Selectable = _BranchesSelectable;
                    branchControl.Selected = currentBranch.BranchSelected;
                    branchControl.Code = currentBranch.BranchCode;
                    branchControl.Index = i;
                    branchControl.Location = new Point(0, verticalPosition);
                    // Handlers are attached to each new row; the old rows were disposed above.
                    branchControl.ExpandedChanged +=new NodeExpanded(newBranchControl_ExpandedChanged);
                    branchControl.NodeClicked += new NodeClicked(newBranchControl_NodeClicked);
                    Controls.Add(branchControl);
                    controlsDisplayed++;

                    if (currentBranch.Expanded)
                    {
                        // if the branch is expanded, set to zero the display
                        // index of the top leaf so we show all the branch's children
                        displayTopLeafIndex = 0; 
                    }

                    verticalPosition += _BranchSize.Height;
                }
                
                //Then, if the branch is expanded, display any rows in view that belong to its children
                string imageResourceBasePath = AppSettingsHelper.ImageResourceBasePath;
                // When the top row was a leaf, this starts mid-branch at that leaf; after a header
                // it starts at 0 only if the branch is expanded.
                while (controlsDisplayed < controlsToDisplayCount && displayTopLeafIndex > -1)
                {
                    if (displayTopLeafIndex < currentBranch.Leaves.Count)
                    {
                        NavsuiteTreeLeaf tempNavTreeLeaf = (NavsuiteTreeLeaf)currentBranch.Leaves[displayTopLeafIndex];
                        NavsuiteTreeLeafControl leafControl = new NavsuiteTreeLeafControl();
                        // A path to an existing file is loaded from disk; any other non-empty path
                        // falls back to the default image named from the resource base path.
                        if (tempNavTreeLeaf.ImagePath != String.Empty)
                        {
                            Image img;
                            Image fileImg = null;
                            if (System.IO.File.Exists(tempNavTreeLeaf.ImagePath))
                            {
                                img = fileImg = Image.FromFile(tempNavTreeLeaf.ImagePath);
                            }
                            else
                            {
                                string imgPath = imageResourceBasePath + ".Entertainment.DefaultImageSmall.jpg";
                                img = IL.GetBitmap(imgPath);
                            }
                            if (img != null)
                            {
                                leafControl.LabelImage = img;
                            }
                            // LabelImage keeps its own resized copy, so the picture read from the
                            // file is released at once; the shared default image is kept.
                            if (fileImg != null)
                            {
                                fileImg.Dispose();
                            }
                        }
                        leafControl.ImageWidth = tempNavTreeLeaf.ImageWidth;
                        leafControl.Selected = tempNavTreeLeaf.LeafSelected;
                        leafControl.Text = tempNavTreeLeaf.LeafText;
                        leafControl.Location = new Point(0, verticalPosition);
                        leafControl.Size = _BranchSize;
                        leafControl.BranchIndex = i;
                        leafControl.LeafIndex = displayTopLeafIndex;
                        leafControl.Code = tempNavTreeLeaf.LeafCode;
                        // The branch code is kept on the leaf row so focus can fall back to its
                        // branch row after a rebuild.
                        leafControl.BranchCode = currentBranch.BranchCode;
                        leafControl.LeafClicked +=new NodeClicked(leafControl_LeafClicked);
                        Controls.Add(leafControl);
                        verticalPosition += _BranchSize.Height;
                        controlsDisplayed++;
                        displayTopLeafIndex++;
                    }
                    else
                    {
                        // branch has no leaves left so move to next branch.
                        displayTopLeafIndex = -1;
                    }
                }

                // move to next branch, reset the display index of the top leaf
                displayTopLeafIndex = -1; 
            }

            // The old row objects are gone, so the focused row is found again among the new rows
            // by its Code.
            if (fm != null)
            {
                ArrayList controlArr = new ArrayList(this.Controls);
                if(selectedControl is NavsuiteTreeBranchControl)
                {
                    NavsuiteTreeBranchControl branchSelected = (NavsuiteTreeBranchControl)selectedControl;
                    string branchCode = branchSelected.Code;
                    selectedControl = null;

                    for (int i = 0; i < controlArr.Count; i++)
                    {
                        NavsuiteTreeBranchControl ctrl = controlArr[i] as NavsuiteTreeBranchControl;
                        if (ctrl != null && ctrl.Code == branchCode)
                        {
                            selectedControl = ctrl;
                            break;
                        }
                    }
                }
                else if(selectedControl is NavsuiteTreeLeafControl)
                {
                    NavsuiteTreeLeafControl leafSelected = (NavsuiteTreeLeafControl)selectedControl;
                    string leafCode = leafSelected.Code;
                    selectedControl = null;

                    for (int i = 0; i < controlArr.Count; i++)
                    {
                        NavsuiteTreeLeafControl ctrl = controlArr[i] as NavsuiteTreeLeafControl;
                        if (ctrl != null && ctrl.Code == leafCode)
                        {
                            selectedControl = ctrl;
                            break;
                        }
                    }
                    // When the leaf is no longer on the page, focus falls back to its branch row.
                    if (selectedControl == null)
                    {
                        for (int i = 0; i < controlArr.Count; i++)
                        {
                            object o = controlArr[i];
                            if (o is NavsuiteTreeLeafControl)
                                continue;

                            // Only branch and leaf rows are added to this control, so anything
                            // that is not a leaf row is a branch row here.
                            if (leafSelected.BranchCode == ((NavsuiteTreeBranchControl)controlArr[i]).Code)
                            {
                                selectedControl = (IFocusable)controlArr[i];
                                break;
                            }
                        }
                    }
                }
                // A focused row that left the page with its branch hands focus to the page's first
                // row, so focus never stays on a removed row.
                if (selectedControl == null && oldRows.Contains(fm.GetFocus()) && controlArr.Count > 0)
                {
                    selectedControl = (IFocusable)controlArr[0];
                }

                // The new rows are listed ahead of the controls the manager already holds.
                IFocusable[] focusableCtls = fm.GetFocusableControls();
                controlArr.AddRange(focusableCtls);
                fm.SetFocusableControls(false,controlArr.ToArray());
                if (selectedControl != null)
                {
                    fm.SetFocus(selectedControl);
                }
            }
            // Layout is resumed only after all rows are placed and focus is set, so the rows are
            // laid out once.
            ResumeLayout();
        }
        #endregion

        #region Tree Node Event Handlers

        /// <summary>
        /// The row has already toggled itself when this runs, so ctrl.Selected is the new state. In
        /// single-select mode a newly selected leaf clears every branch and leaf in the model and
        /// every other row on screen, keeping only rows with this leaf's code.
        /// </summary>
        void leafControl_LeafClicked(object sender, NodeClickedEventArgs e)
        {
            NavsuiteTreeLeafControl ctrl = (NavsuiteTreeLeafControl)sender;
            if (!_MultiSelect && ctrl.Selected)
            {
                for (int i = 0; i < _branches.Count; i++)
                {
                    _branches[i].BranchSelected = false;
                    for (int j = 0; j < _branches[i].Leaves.Count; j++)
                    {
                        ((NavsuiteTreeLeaf)_branches[i].Leaves[j]).LeafSelected = false;
                    }
                }

                foreach (Control c in this.Controls)
                {
                    if (c is NavsuiteTreeBranchControl)
                    {
                        NavsuiteTreeBranchControl bCtrl = (NavsuiteTreeBranchControl)c;
                        bCtrl.SetBranchSelected(false);
                    }
                    else
                    {
                        NavsuiteTreeLeafControl lCtrl = (NavsuiteTreeLeafControl)c;
                        if (lCtrl.Code != ctrl.Code)
                        {
                            lCtrl.Selected = false;
                        }
                    }
                }
            }

            ((NavsuiteTreeLeaf)_branches[ctrl.BranchIndex].Leaves[ctrl.LeafIndex]).LeafSelected = ctrl.Selected;

            // With cascading, selecting a leaf selects its branch; deselecting one deselects the
            // branch only when no other leaf of that branch is still selected, e.g. with leaves A
            // and B selected, deselecting A leaves the branch selected.
            if (_MultiSelect && _BranchSelectCascades)
            {
                bool lookForOtherSelections = true;

                if (!ctrl.Selected)
                {
                    foreach (NavsuiteTreeLeaf leaf in _branches[ctrl.BranchIndex].Leaves)
                    {
                        if (leaf.LeafSelected)
                        {
                            lookForOtherSelections = false;
                        }
                    }
                }

                if (ctrl.Selected || lookForOtherSelections)
                {
                    _branches[ctrl.BranchIndex].SetBranchOnlySelected(ctrl.Selected);
                    // Only the branch row on screen, if any, is updated; the break stops at the
                    // first match by index.
                    foreach (Control c in this.Controls)
                    {
                        if (c is NavsuiteTreeBranchControl)
                        {
                            NavsuiteTreeBranchControl bCtrl = (NavsuiteTreeBranchControl)c;
                            if (bCtrl.Index == ctrl.BranchIndex)
                            {
                                bCtrl.SetBranchSelected(ctrl.Selected);
                                break;
                            }
                        }
                    }
                }
            }
            
            // Tell anyone interested that this node has been selected
            if (this.TreeNodeSelected != null)
            {
                this.TreeNodeSelected(this, e);
            }
        }

        /// <summary>
        /// e carries the branch row's new state, index and code. In single-select mode, selecting a
        /// selectable branch clears the whole model and every other row before the new state is
        /// applied.
        /// </summary>
        void newBranchControl_NodeClicked(object sender, NodeClickedEventArgs e)
        {

            if (!_MultiSelect)
            {
                if (_BranchesSelectable && e.Selected)
                {
                    for (int i = 0; i < _branches.Count; i++)
                    {
                        _branches[i].BranchSelected = false;
                        for (int j = 0; j < _branches[i].Leaves.Count; j++)
                        {
                            ((NavsuiteTreeLeaf)_branches[i].Leaves[j]).LeafSelected = false;
                        }                        
                    }

                    foreach (Control c in this.Controls)
                    {
                        if (c is NavsuiteTreeBranchControl)
                        {
                            NavsuiteTreeBranchControl bCtrl = (NavsuiteTreeBranchControl)c;
                            if (bCtrl.Code != e.Code)
                            {
                                bCtrl.SetBranchSelected(false);
                            }
                        }
                        else
                        {
                            NavsuiteTreeLeafControl lCtrl = (NavsuiteTreeLeafControl)c;
                            lCtrl.Selected = false;
                        }
                    }
                }
            }

            // With cascading on, a branch click sets every leaf of that branch, including leaves
            // that are currently scrolled off-screen, and then any of its leaf rows that are on
            // screen. A click on a branch that cannot be selected only expands or collapses it,
            // so its leaves keep their state.
            if (_BranchesSelectable)
            {
                // The model is changed only for selectable branches, so a click that just expands
                // or collapses leaves BranchSelected as it was.
                _branches[e.Index].BranchSelected = e.Selected;
            }
            // select all leaves in branch
            if (this._BranchSelectCascades == true && _BranchesSelectable)
            {
                for (int j = 0; j < _branches[e.Index].Leaves.Count; j++)
                {
                    ((NavsuiteTreeLeaf)_branches[e.Index].Leaves[j]).LeafSelected = e.Selected;
                }

                // now find the currently displayed leaf controls in the index
                foreach (Control c in this.Controls)
                {
                    if (c is NavsuiteTreeLeafControl)
                    {
                        NavsuiteTreeLeafControl lCtrl = (NavsuiteTreeLeafControl)c;
                        if (lCtrl.BranchIndex == e.Index)
                        {
                            lCtrl.Selected = e.Selected;
                        }
                    }
                }
            }
            // Listeners are told of every branch click, whether or not the selection changed.
            if (this.TreeNodeSelected != null)
            {
                this.TreeNodeSelected(this, e);
            }
        }

        /// <summary>
        /// Stores the new expand state in the model, moves the top row so the change stays in view,
        /// rebuilds, then raises TreeNodeExpanded.
        /// </summary>
        void newBranchControl_ExpandedChanged(object sender, NodeExpandedEventArgs e)
        {
            _branches[e.Index].Expanded = e.Expanded;
            if (e.Expanded)
            {
                NavsuiteTreeBranch branch = _branches[e.Index];
                // A group with more children than fit on a page is scrolled so its header sits at
                // the top: the header's row is the branch index plus the leaves of earlier
                // expanded branches.
                if ((branch.Leaves.Count + 1) >= _rowsInPage)
                {
                    // don't scroll down if it means that the selected branch will go off-screen
                    _TopRowIndex = e.Index;
                    for (int i = 0; i < e.Index; i++)
                    {
                        if (_branches[i].Expanded)
                        {
                            _TopRowIndex += _branches[i].Leaves.Count;
                        }
                    }
                }
                else
                {
                    // get total number of items in tree 
                    int rowCount = 0;
                    // rowCount becomes the row number just past this branch's last leaf; e.g. four
                    // collapsed branches with branch 3 given 3 leaves gives 1 + 1 + 1 + 4 = 7.
                    for (int i = 0; i <= e.Index; i++)
                    {
                        NavsuiteTreeBranch tempBranch = _branches[i];
                        if (tempBranch.Expanded)
                        {
                            rowCount += tempBranch.Leaves.Count;
                        }
                        rowCount++;
                    }
                    int countItemsVisible = CountItemsVisible();

                    // make sure it is not larger than number of all items
                    if (rowCount > countItemsVisible)
                    {
                        rowCount = countItemsVisible;
                    }

                    // Continuing that example with a top row of 0 and six rows per page, 7 > 6, so
                    // the top row becomes 1 and the page ends on the branch's last leaf.
                    if (rowCount > (_TopRowIndex + _rowsInPage))
                    {
                        // if newbranch + its children fall outside the current page, scroll it so that the
                        // last item in the page is the last child of the current branch
                        _TopRowIndex = rowCount - _rowsInPage;
                    }
                }
            }
            else
            {
                // Collapsing shortens the list, so the top row is pulled back to keep the last
                // page full, and never set below 0.
                int countItemsVisible = CountItemsVisible();

                if (_TopRowIndex > countItemsVisible - _rowsInPage)
                {
                    _TopRowIndex = countItemsVisible - _rowsInPage;

                    // never less than 0
                    if (_TopRowIndex < 0)
                        _TopRowIndex = 0;
                }
            }

            // Rows are rebuilt before the event is raised, so listeners see the new page.
            SetControlsForTree();
            // Tell anyone interested that a node has been expanded/contracted
            if (this.TreeNodeExpanded != null)
            {
                this.TreeNodeExpanded(this, e);
            }
        }

        /// <summary>
        /// Reads the model, so leaves scrolled off screen or under collapsed branches are included,
        /// in branch then leaf order.
        /// </summary>
        public string[] GetSelectedItems()
        {
            ArrayList selectedItemArray = new ArrayList();

            foreach (NavsuiteTreeBranch branch in _branches)
            {
                foreach (NavsuiteTreeLeaf leaf in branch.Leaves)
                {
                    if (leaf.LeafSelected)
                    {
                        selectedItemArray.Add(leaf.LeafCode);
                    }
                }
            }

            return (string[])selectedItemArray.ToArray(typeof(string));
        }

        /// <summary>
        /// Returns an empty array whenever branches are not selectable, whatever the model holds.
        /// </summary>
        public string[] GetSelectedBranches()
        {
            ArrayList selectedItemArray = new ArrayList();

            if (_BranchesSelectable == true)
            {
                foreach (NavsuiteTreeBranch branch in _branches)
                {
                      if (branch.BranchSelected)
                      {
                         selectedItemArray.Add(branch.BranchCode);
                        }
                  }
              }
            return (string[])selectedItemArray.ToArray(typeof(string));
        }

        /// <summary>
        /// Does nothing when already at the top, avoiding a needless rebuild.
        /// </summary>
        public void ScrollTop()
        {
            if (_TopRowIndex != 0)
            {
                _TopRowIndex = 0;
                this.SetControlsForTree();
            }
        }

        /// <summary>
        /// Does nothing when all rows fit on one page, leaving the top row as it is.
        /// </summary>
        public void ScrollBottom()
        {
            int countItemsVisible = CountItemsVisible();
            if (countItemsVisible > _rowsInPage)
            {
                _TopRowIndex = countItemsVisible - _rowsInPage;
                this.SetControlsForTree();
            }
        }

        /// <summary>
        /// Direction 1 scrolls up and -1 down; any other value, or a scroll already at its limit,
        /// returns false without rebuilding. E.g. 10 rows and six per page give a maximum top row
        /// of 4, so paging down from 3 clamps 9 to 4.
        /// </summary>
        private bool ScrollRows(int direction, int rows)
        {

            if (direction == 1) // up
            {
                if (_TopRowIndex == 0)
                {
                    return false;
                }
                _TopRowIndex -= rows;
                if (_TopRowIndex < 0)
                {
                    _TopRowIndex = 0;
                }
            }
            else if (direction == -1) // down
            {
                // When everything fits on one page this maximum is zero or negative, so scrolling
                // down always returns false.
                int maxTopRowIndex = CountItemsVisible() - _rowsInPage;

                if (_TopRowIndex >= maxTopRowIndex)
                {
                    return false;
                }
                _TopRowIndex += rows;
                if (_TopRowIndex > maxTopRowIndex)
                {
                    _TopRowIndex = maxTopRowIndex;
                }
            }
            else
            {
                return false;
            }

            this.SetControlsForTree();
            return true;
        }

        /// <summary>
        /// The result tells Focus whether a new row came into view.
        /// </summary>
        public bool ScrollDownRow()
        {
            return ScrollRows(-1, 1);
        }

        public bool ScrollUpRow()
        {
            return ScrollRows(1, 1);
        }

  
        /// <summary>
        /// The result of the scroll is ignored, so callers cannot tell whether the page moved.
        /// </summary>
        public void ScrollDownPage()
        {
            ScrollRows(-1, _rowsInPage);
        }

        public void ScrollUpPage()
        {
            ScrollRows(1, _rowsInPage);
        }

        /// <summary>
        /// Makes the given flat row the top row, clamped to the same limits as the other scrolls;
        /// an equal index does nothing.
        /// </summary>
        public void ScrollToIndex(int index)
        {
            if (index > _TopRowIndex)
            {
                ScrollRows(-1, index - _TopRowIndex);
            }
            else if (index < _TopRowIndex)
            {
                ScrollRows(1, _TopRowIndex - index);
            }
        }

        /// <summary>
        /// Changes the model and the rows already shown in place, without a rebuild.
        /// </summary>
        public void DeselectAllItems()
        {
            for(int i =0; i < _branches.Count; i++)
            {
                _branches[i].SetAllLeavesSelected(false);
            }
            foreach (Control c in this.Controls)
            {
                if (c is NavsuiteTreeBranchControl)
                {
                    NavsuiteTreeBranchControl bCtrl = (NavsuiteTreeBranchControl)c;
                    bCtrl.Selected = false;
                }
                else
                {
                    NavsuiteTreeLeafControl lCtrl = (NavsuiteTreeLeafControl)c;
                    lCtrl.Selected = false;
                }
            }
        }


        /// <summary>
        /// Clears the list of all the items
        /// </summary>
        public void ClearAll()
        {
            // Only the model is emptied; the rows on screen and the top row stay until
            // SetControlsForTree is called again.
            this._branches.Clear();
        }
        #endregion

        /// <summary>
        /// Before BranchSize is set the row height is 0, so the page size keeps its default; the
        /// rows themselves are not rebuilt here.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_BranchSize.Height != 0)
                _rowsInPage = this.Height / _BranchSize.Height;
        }

        /// <summary>
        /// Handles moving focus off the first or last row: it returns true when it scrolled or
        /// wrapped and set focus, and false when the move is left to the caller. Controls[0] is the
        /// top row because rows are added from the top down.
        /// </summary>
        internal bool Focus(Control currentCtl , FocusRequest req)
        {
            FocusManager fm = FocusManager.FindFocusManager(this);

            if (req == FocusRequest.Up && Controls[0] == currentCtl)
            {
                // try and scroll up
                if (this.ScrollUpRow())
                {
                    // After a successful scroll the rows were rebuilt, so Controls[0] is the new
                    // row that just came into view.
                    return (null != fm.SetFocus((IFocusable)Controls[0]));
                }

                // at top of tree - try and set focus to last item in tree
                this.ScrollBottom();
                return (null != fm.SetFocus((IFocusable)Controls[Controls.Count - 1]));
            }

            int lastItem = Controls.Count - 1;
            if (req == FocusRequest.Down && Controls[lastItem] == currentCtl)
            {
                // Moving down from the last row scrolls down by one row and focuses the row that
                // comes into view; at the bottom it wraps to the top and focuses the first row.
                if(!ScrollDownRow())
                {
                    // The rebuild in ScrollTop replaces the rows, so Controls[0] here is the first
                    // row of the tree.
                    ScrollTop();
                    return (null != fm.SetFocus((IFocusable)Controls[0]));
                }
                return (null != fm.SetFocus((IFocusable)Controls[Controls.Count - 1]));
            }
            return false;
        }

        /// <summary>
        /// The rebuild removes the leaf rows of that branch, including the one passed in, and
        /// TreeNodeExpanded reports the branch index and code with false.
        /// </summary>
        internal void CollapseBranch(NavsuiteTreeLeafControl leaf)
        {
            // Collapsing makes the list shorter, so, as in newBranchControl_ExpandedChanged, the
            // top row is pulled back to keep the last page full, and never set below 0.
            _branches[leaf.BranchIndex].Expanded = false;
            int countItemsVisible = CountItemsVisible();
            if (_TopRowIndex > countItemsVisible - _rowsInPage)
            {
                _TopRowIndex = Math.Max(countItemsVisible - _rowsInPage, 0);
            }
            this.SetControlsForTree();
            if (this.TreeNodeExpanded != null)
            {
                this.TreeNodeExpanded(this, new NodeExpandedEventArgs(leaf.BranchIndex, leaf.BranchCode, false));
            }
        }
    }
}
