/*
 * Draws one branch row of a NavsuiteTree: a narrow symbol label showing " +" or " -" with a title
 * label beside it. Clicking the title toggles selection when the node is selectable and otherwise
 * toggles expansion, while clicking the symbol always toggles expansion. Expansion changes raise
 * ExpandedChanged and title clicks raise NodeClicked, both carrying the node's Index and Code. The
 * title's colours show selection, and the symbol's background is the keyboard focus marker used by
 * the IFocusable members, which pass focus requests and scrolling to the parent tree.
 * SizeContracted drives the label layout and must be set before the labels get any size.
 */
namespace Torrimex.Navsuite.Common.UI
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Torrimex.Navsuite.UI;

    #endregion

    #region Event delegates

    #endregion

    public class NavsuiteTreeBranchControl : UserControl, IFocusable
    {
        private System.ComponentModel.IContainer components;

        #region Controls
        private Label lblTitle;
        private Label lblSymbol;

        #endregion Controls

        #region PRIVATE MEMBERS

        #region Constants

        private const string EXPANDED_SYMBOL = " -";
        private const string CONTRACTED_SYMBOL = " +";

        #endregion

        /// <summary>
        /// CurrentTheme stores this, and only a non-null value triggers RefreshTheme.
        /// </summary>
        protected Theme _currentTheme;

        private Color _foreColorNormal = Color.White;
        private Color _backColorNormal = Color.Navy;
        private Color _foreColorSelected = Color.White;
        private Color _backColorSelected = Color.Black;

        /// <summary>
        /// SizeExpanded has no setter and starts empty; while it is empty an expanded node keeps
        /// its contracted size, as its leaves are rows of their own.
        /// </summary>
        private Size _sizeExpanded = Size.Empty;
        /// <summary>
        /// This drives both the label layout and the focus geometry; until it is set, the labels
        /// are zero-sized.
        /// </summary>
        private Size _sizeContracted = Size.Empty;

        /// <summary>
        /// These are the backing delegates for the custom event accessors below, and they are null
        /// when nobody is subscribed.
        /// </summary>
        private NodeExpanded _nodeExpanded; //field for event
        private NodeClicked _nodeClicked; //field for event
        private bool _selected;
        private bool _selectable;
        private bool _expanded;
        private string _code = string.Empty;
        /// <summary>
        /// Index is passed back in both event argument types so handlers can tell nodes apart.
        /// </summary>
        private int _index;

       #endregion PRIVATE MEMBERS

        #region Code path

        public NavsuiteTreeBranchControl()
        {
            // This must come before the colour assignments below, because it creates the labels.
            InitializeComponent();

            //control has been modified to do its own painting rather than relying directly on the Label
            //also uses double buffering to avoid flickering
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            this.lblTitle.BackColor = _backColorNormal;
            this.lblTitle.ForeColor = _foreColorNormal;
            this.lblSymbol.BackColor = _backColorNormal;
            this.lblSymbol.ForeColor = _foreColorNormal;
            this.lblSymbol.Text = CONTRACTED_SYMBOL;
            // With _sizeContracted still empty, this gives both labels zero size and replaces the
            // designer sizes.
            ResizeLabel();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label positions and sizes set here are replaced by ResizeLabel in the constructor
        /// and again whenever SizeContracted is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblSymbol = new System.Windows.Forms.Label();
            this.SuspendLayout();

            this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTitle.BackColor = this._backColorNormal;
            this.lblTitle.ForeColor = this._foreColorNormal;
            this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(88, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(232, 60);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.lblTitle.Click += new System.EventHandler(this.lblTitle_Click);

            this.lblSymbol.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblSymbol.BackColor = this._backColorNormal;
            this.lblSymbol.ForeColor = this._foreColorNormal;
            this.lblSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSymbol.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbol.Location = new System.Drawing.Point(0, 0);
            this.lblSymbol.Name = "lblSymbol";
            this.lblSymbol.Size = new System.Drawing.Size(88, 56);
            this.lblSymbol.TabIndex = 1;
            this.lblSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.lblSymbol.Click += new System.EventHandler(this.lblSymbol_Click);

            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.lblSymbol);
            this.Controls.Add(this.lblTitle);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "NavsuiteTreeBranchControl";
            this.Size = new System.Drawing.Size(320, 64);
            this.ResumeLayout(false);

        }
        #endregion Code path

        #region Public Methods

        public Theme CurrentTheme
        {
            get { return _currentTheme; }
            set
            {
                _currentTheme = value;
                if (_currentTheme != null)
                {
                    RefreshTheme();
                }
            }

        }

        public event NodeExpanded ExpandedChanged
        { add { _nodeExpanded += value; } remove { _nodeExpanded -= value; } } //implementation of the eventhandler
        public event NodeClicked NodeClicked
        { add { _nodeClicked += value; } remove { _nodeClicked -= value; } } //implementation of the eventhandler

        #endregion Public Methods

        #region PROPERTIES

        #region Public

        /// <summary>
        /// Gets/Sets whether or not control is currently selected
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            // This goes through SetSelectedState, so setting it on a non-selectable node has no
            // effect, and it never raises an event.
            set { SetSelectedState(value, true); }
        }

        /// <summary>
        /// Gets/Sets whether or not control can be selected by clicking on
        /// </summary>
        public bool Selectable
        {
            get { return _selectable; }
            set
            {
                // This only stores the flag; clearing it leaves an existing selection and its
                // colours in place.
                if (_selectable != value)
                {
                    _selectable = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets whether or not control is expanded
        /// </summary>
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                // An unchanged value returns early, so ExpandedChanged fires only on real changes.
                if (_expanded == value)
                {
                    return;
                }

                _expanded = value;

                if (_expanded)
                {
                    Size = _sizeExpanded.IsEmpty ? _sizeContracted : _sizeExpanded;
                    lblSymbol.Text = EXPANDED_SYMBOL;
                }
                else
                {
                    Size = _sizeContracted;
                    lblSymbol.Text = CONTRACTED_SYMBOL;
                }

                //signal to tree that an node's expanded status has changed
                if (_nodeExpanded != null)
                {
                    // The event is raised after the size and symbol have changed, so handlers see
                    // the new layout.
                    _nodeExpanded(this, new NodeExpandedEventArgs(_index, _code, _expanded));
                }
            }
        }

        /// <summary>
        /// Gets size property when expanded
        /// </summary>
        public Size SizeExpanded
        {
            get { return _sizeExpanded; }
        }

        /// <summary>
        /// gets/sets size property when contracted
        /// </summary>
        public Size SizeContracted
        {
            get { return _sizeContracted; }
            set
            {
                _sizeContracted = value;
                // The labels are laid out again at once, but the control's own Size changes only
                // when Expanded next changes.
                ResizeLabel();
            }
        }

        /// <summary>
        /// Gets/Sets text title
        /// </summary>
        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        /// <summary>
        /// Gets/Sets code - used for detailed reporting (eg incident reporting)
        /// </summary>
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// Gets/Sets a unique index used to identify control in sea of others
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        #endregion Public

        #region Private

        //do any layouting, eg make symbol a certain ratio of title's width
        private void ResizeLabel()
        {
            lblSymbol.Location = new Point(0, 0); //set symbol position 1st as it makes layout easier
            //scale symbol so it's a certain proportion of the width
            lblSymbol.Width = (int)(_sizeContracted.Width * 0.2f);
            lblSymbol.Height = _sizeContracted.Height;

            //label should start where symbol finishes
            lblTitle.Location = new Point(lblSymbol.Right, 0);
            lblTitle.Width = _sizeContracted.Width - lblSymbol.Width;
            lblTitle.Height = _sizeContracted.Height;
        }

        private void SetBranchColors(bool selected)
        {
            // Only the title label changes colour, because the symbol's background belongs to
            // ShowFocus.
            if (selected)
            {
                lblTitle.ForeColor = _foreColorSelected;
                lblTitle.BackColor = _backColorSelected;
            }
            else
            {
                lblTitle.ForeColor = _foreColorNormal;
                lblTitle.BackColor = _backColorNormal;
            }
        }

        #endregion Private

        #endregion PROPERTIES

        #region EVENTS

        #region CONTROL EVENTS
        /// <summary>
        /// User clicked on cntrl
        /// </summary>
        private void lblTitle_Click(object sender, System.EventArgs e)
        {
            //if selectable, toggle state
            if(_selectable)
            {
                // Selection toggles through the Selected property, so it goes through the same
                // selectable check.
                Selected = !_selected;
            }
            else
            {
                Expanded = !_expanded;
            }

            //signal to tree that node has been selected
            if (_nodeClicked != null)
            {
                // The sender is the title label, not this control. The arguments carry the
                // selection after the toggle, which is unchanged for a non-selectable node.
                _nodeClicked(sender, new NodeClickedEventArgs(_index, _code, _selected));
            }
        }

        /// <summary>
        /// user clicked on symbol
        /// </summary>
        private void lblSymbol_Click(object sender, System.EventArgs e)
        {
            Expanded = !_expanded;
        }

        #endregion CONTROL EVENTS

        #endregion EVENTS

        #region FUNCTIONS

        #region PRIVATE FUNCTIONS

        /// <summary>
        /// Neither this method nor SetBranchSelected raises NodeClicked; only a click on the title
        /// does.
        /// </summary>
        private void SetSelectedState(bool newState, bool cascadeToLeaves)
        {
           //don't allow non-selectable nodes to be selected
            if (_selectable && _selected != newState)
            {
                _selected = newState;
                SetBranchColors(_selected);
            }
        }

        /// <summary>
        /// This applies the same selectable rule as SetSelectedState, for callers outside the
        /// control.
        /// </summary>
        public void SetBranchSelected(bool selected)
        {
            //don't allow non-selectable nodes to be selected
            if (_selectable && _selected != selected)
            {
                _selected = selected;
                SetBranchColors(selected);
            }
        }
        #endregion PRIVATE FUNCTIONS

        #endregion FUNCTIONS

        #region USER INTERFACE FUNCTIONS

        /// <summary>
        /// called when theme is changed
        /// </summary>
        protected virtual void RefreshTheme()
        {
            // The colours are reset to the same fixed values whatever theme was set, then
            // reapplied for the current selection.
            _foreColorNormal = Color.White;
            _backColorNormal = Color.Navy;
            _foreColorSelected = Color.White;
            _backColorSelected = Color.Black;

            SetBranchColors(Selected);
        }

        #endregion USER INTERFACE FUNCTIONS

        #region IFocusable Members
        public Size FocusSize
        {
            // This returns the contracted size, so the focus area stays the header row even while
            // the node is expanded.
            get { return _sizeContracted; }
        }
        public Point FocusCenter
        {
            get
            {
                Point center = this.Location;
                // The point is offset by half the width and half the contracted height, in parent
                // coordinates before conversion: at (0, 128) with width 320 and height 64 it is
                // (160, 160). Without a parent, Point.Empty is returned.
                center.Offset(this.Width >> 1, _sizeContracted.Height>>1);
                return this.Parent == null ? Point.Empty : this.Parent.PointToScreen(center);
            }
        }

        /// <summary>
        /// A node inside a hidden tree cannot take focus.
        /// </summary>
        public bool CanGetFocus { get { return this.Parent!=null && this.Parent.Visible; } }
        public bool HandleFocusRequest(FocusRequest req)
        {
            // The parent must be a NavsuiteTree, because any other parent makes the cast throw.
            NavsuiteTree tree = (NavsuiteTree)this.Parent;
            return tree.Focus(this, req);
        }
        public bool ShowFocus
        {
            get { return lblSymbol.BackColor == Color.CornflowerBlue; }
            // The getter reads the colour back, so the focus state is whatever the symbol
            // background currently is.
            set { lblSymbol.BackColor = value ? Color.CornflowerBlue : Color.Navy; }
        }
        public bool HandleTickKey()
        {
            // Tick toggles expansion as a click on the symbol does, leaving the selection as it is.
            Expanded = !_expanded;
            // The key is always reported as handled.
            return true;
        }
        public bool HandleCrossKey()
        {
            // A contracted node leaves the cross key unhandled so the caller can act on it.
            if (!_expanded)
                return false;
            Expanded = false;
            return true;
        }
        public override string ToString()
        {
            return "NavsuiteTreeBranchControl: " + lblTitle.Text;
        }
        public void ReceiveFocusFrom(IFocusable previous)
        {
            // The node's lower edge in screen coordinates is compared with the bottom of the open
            // form named "frmMain", which must exist. If the node reaches past it, the tree
            // scrolls down one row.
            if(FocusCenter.Y+(this.Size.Height>>1)>Application.OpenForms["frmMain"].Bottom)
            {
                NavsuiteTree tree = (NavsuiteTree)this.Parent;
                tree.ScrollDownRow();
            }
        }
        Control IFocusable.Parent
        {
            // This explicit implementation gives IFocusable callers the control's Control parent.
            get { return this.Parent; }
        }
        #endregion

    }

    #region CUSTOM EVENTS

    /// <summary>
    /// Carries the data for NodeClicked: the node's Index and Code and its selection state after
    /// the click.
    /// </summary>
    public class NodeClickedEventArgs : EventArgs
    {
        private bool _Selected;
        private int _Index;

        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; }
        }

        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        private string _Code = string.Empty;

        public NodeClickedEventArgs(int index, string code, bool selected)
        {
            _Index = index;
            // The empty-string default is replaced by whatever code is passed, null included.
            _Code = code;
            _Selected = selected;
        }
    }

    /// <summary>
    /// Carries the data for ExpandedChanged: the node's Index and Code and its new expanded state.
    /// </summary>
    public class NodeExpandedEventArgs : EventArgs
    {
        private int _index;
        private bool _Expanded;

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        public bool Expanded
        {
            get { return _Expanded; }
            set { _Expanded = value; }
        }

        private string _Code = string.Empty;

        public NodeExpandedEventArgs(int index, string code, bool expanded)
        {
            _index = index;
            _Code = code;
            _Expanded = expanded;
        }
    }

    #endregion CUSTOM EVENTS
}
