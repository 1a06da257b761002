/*
 * Stacks NavTreeBranch controls vertically and pushes one shared branch size, leaf size and leaf
 * offset to every branch. Positions are recomputed whenever those sizes change or a branch expands
 * or collapses. Visible rows are counted as one per collapsed branch and the child-control count
 * minus one per expanded branch, and that total is reported through ConfigurationChanged.
 * Selectability, selection clearing and click subscriptions are forwarded to the current branches.
 * SetBranches must supply the branches first; several members return early while none are set.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	public class NavTree : UserControl
	{
        
        /// <summary>
        /// All three sizes stay Size.Empty until set; each setter reapplies layout to every branch.
        /// </summary>
        private Size    _branchSize = Size.Empty;
        private Size    _leafSize = Size.Empty;
        private Size    _leafOffset = Size.Empty;

        private bool _selectable;


        private System.ComponentModel.Container components = null;

        private NavTreeBranch[] _branches;

        /// <summary>
        /// Stored here only; NavTDsBox reads this and VisibleWindowLocation to fit its edit form to
        /// the visible part of the tree.
        /// </summary>
        private int _visibleWindowHeight;
        private Point _visibleWindowLocation = Point.Empty;

        public event NavTreeConfigurationChangedEventHandler  ConfigurationChanged;

		public NavTree()
		{
			InitializeComponent();

            //Capture the UserPaint control style bit, 
            //preventing Windows Forms from painting the background.
            this.SetStyle(ControlStyles.UserPaint, true );
            //Capture the ALLPaintingInWmPaint control style bit, 
            //eliminating the background erase to further reduce flicker.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            //Capture the DoubleBuffer control style bit, 
            //which enables double-buffering on the control.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
		}

        public Size BranchSize
        {
            get { return _branchSize; }
            set
            {
                _branchSize = value;
                this.SetBranchSizesAndLocations();
            
            }
        }

        public int VisibleWindowHeight
        {
            get { return _visibleWindowHeight;}
            set
            {
                _visibleWindowHeight = value;
            }
        }

        public Point VisibleWindowLocation
        {
            get { return _visibleWindowLocation; }
            set
            {
                _visibleWindowLocation = value;
 
            }
        }

        public Size LeafSize
        {
            get { return _leafSize; }
            set
            {
                _leafSize = value;
                this.SetBranchSizesAndLocations();
            }
        }

        public Size LeafOffset
        {
            get { return _leafOffset; }
            set
            {
                _leafOffset = value;
                this.SetBranchSizesAndLocations();
            }
        }

        public int NumItemsVisible
        {
            get { return GetNumItemsVisible(); }
        }
        
        /// <summary>
        /// Handlers attach only to the branches held at the moment of subscribing; with no branches
        /// set, adding does nothing.
        /// </summary>
        public event EventHandler NodeClicked
        {
            add
            {
                if (_branches == null) return;
                for (int i = 0; i < _branches.Length; i++)
                {
                    _branches[i].NodeClicked += value;
                }
            }
            remove
            {
                if (_branches == null) return;
                for (int i = 0; i < _branches.Length; i++)
                {
                    _branches[i].NodeClicked -= value;
                }
            }
        }

        /// <summary>
        /// Replaces every child control with the new branches, giving each the current Selectable
        /// value and hooking its ExpandedChanged. Sizes and positions are not set here, and passing
        /// null leaves the tree empty.
        /// </summary>
        public void SetBranches(NavTreeBranch[] newBranches)
        {
            this.Controls.Clear();
            _branches = newBranches;

            if (_branches == null) return;

            for (int i = 0; i < _branches.Length; i++)
            {
                _branches[i].Selectable = _selectable;
                this.Controls.Add(_branches[i]);
                _branches[i].ExpandedChanged += new EventHandler(NavTree_ExpandedChanged);
            }
        }

        /// <summary>
        /// Only the first branch whose Code matches receives the leaves; a code with no match
        /// changes nothing.
        /// </summary>
        public void SetLeavesOnBranch(string branchCode,
                                      Control[] newLeaves)
        {
            for (int i = 0; i < _branches.Length; i++)
            {
                if (_branches[i].Code == branchCode)
                {
                    _branches[i].SetLeaves(newLeaves);
                    return;
                }
            }
        }

        public bool Selectable
        {
            get { return _selectable; }
            set 
            {
                _selectable = value;
                if (_branches != null)
                    for (int i = 0; i < _branches.Length; i++)
                    {
                        _branches[i].Selectable = this._selectable;
                    }
            }
        }

        /// <summary>
        /// Returns null when selection is off; otherwise it concatenates each branch's selected row
        /// codes in branch order.
        /// </summary>
        public string[] SelectedLeafCodes()
        {
            if (!_selectable) return null;

            ArrayList selectedCodes = new ArrayList();

            for (int i = 0; i < _branches.Length; i++)
            {
                string[] codes = _branches[i].SelectedRowCodes();
                for (int j = 0; j < codes.Length; j++)
                {
                    selectedCodes.Add(codes[j]);
                }
            }
            return (string[])selectedCodes.ToArray(typeof(string));
        }

        public void DeselectAllBranches()
        {
            if (_branches == null) return;

            for (int i = 0; i < _branches.Length; i++ )
                if (this._branches[i].Selected == true)
                    this._branches[i].Selected = false;
        }

        /// <summary>
        /// Each branch gets the shared size as both its size and its contracted size, then lays out
        /// its own leaves. Branch positions are computed last, because stacking reads each branch's
        /// resulting Height.
        /// </summary>
        public void SetBranchSizesAndLocations()
        {
            if (_branches == null) return;

            for (int i = 0; i < _branches.Length; i++)
            {
                _branches[i].Size = _branchSize;
                _branches[i].SizeContracted = _branchSize;
                _branches[i].LeafOffset = _leafOffset;
                _branches[i].LeafSize = _leafSize;
                _branches[i].SetLeafSizesAndLocations();
            }

            SetBranchLocations();
        }

        private void SetBranchLocations()
        {
            // Branches with heights 40, 120 and 40 land at y = 0, 40 and 160.
            int yOffset = 0;
            for (int i = 0; i < _branches.Length; i++)
            {
                _branches[i].Location = new Point(0, yOffset);
                yOffset += _branches[i].Height;
            }
        }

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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            //
            // NavTree
            // 
            this.BackColor = System.Drawing.Color.Silver;
            this.Name = "NavTree";
            this.Size = new System.Drawing.Size(400, 64);

        }
        #endregion

        private void NavTree_ExpandedChanged(object sender,
                                             EventArgs e)
        {
            // The branches are repositioned first, because expanding or collapsing changes the
            // toggled branch's height and shifts every branch below it.
            SetBranchLocations();

            NavTreeBranch toggledBranch = (NavTreeBranch)sender;
            int branchVisibleRowCount = 0;

            if (toggledBranch.Expanded)
            {
                for (int i = 0; i < _branches.Length; i++)
                {
                    if (_branches[i].Expanded)
                    {
                        if (_branches[i] == toggledBranch)
                        {
                            break;
                        }
                        branchVisibleRowCount += _branches[i].Controls.Count - 1;
                    }
                    else
                    {
                        branchVisibleRowCount++;
                    }
                }
            }

            if (this.ConfigurationChanged != null)
            {
                // The event carries the total from GetNumItemsVisible.
                this.ConfigurationChanged(this,
                                          new NavTreeConfigurationChangedArgs(this.GetNumItemsVisible()));
            }
        }

        public int GetNumItemsVisible()
        {
            // A collapsed branch counts as 1 and an expanded branch with 5 child controls counts
            // as 4, so these two branches give 5.
            if (_branches == null) return 0;

            int count = 0;

            for (int i = 0; i < _branches.Length; i++)
            {
                if (_branches[i].Expanded)
                {
                    count += _branches[i].Controls.Count - 1;
                }
                else
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Clears the expanded flag on each branch in array order.
        /// </summary>
        public void CollapseAll()
        {
            if (_branches == null) return;

            foreach (NavTreeBranch branch in this._branches)
            {
                branch.Expanded = false;
            }
        }

    }

    /// <summary>
    /// Carries the row count that NavTree passes with ConfigurationChanged, which is the tree's
    /// total visible item count.
    /// </summary>
    public class NavTreeConfigurationChangedArgs : EventArgs
    {
        private int _branchVisibleRowCount;

        public int BranchVisibleRowCount
        {
            get { return _branchVisibleRowCount;}
        }

        public NavTreeConfigurationChangedArgs(int branchVisibleRowCount)
        {
            _branchVisibleRowCount = branchVisibleRowCount;
        }
    }
}
