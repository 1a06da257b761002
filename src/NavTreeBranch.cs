using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// A control for a branch of a NavTree containing NavTreeLeaf objects.
	/// </summary>
	public class NavTreeBranch : System.Windows.Forms.UserControl, IFocusable
	{
		const string		EXPANDED_SYMBOL		= " -";
		const string		CONTRACTED_SYMBOL	= " +";
		/// <summary>
		/// The symbol and title labels always occupy the first two slots of Controls, and leaves
		/// start at this index.
		/// </summary>
		const int			NUM_HEADER_CONTROLS	= 2;

		private System.ComponentModel.Container components;

		#region UI Controls
		private System.Windows.Forms.Label	lblTitle;
		private System.Windows.Forms.Label	lblSymbol;
		#endregion

		#region Colours
		Color _foreColorNormal		= Color.White;
		Color _backColorNormal		= Color.Navy;
		Color _foreColorSelected	= Color.White;
		Color _backColorSelected	= Color.Black;
		#endregion

		#region Events
		public	event System.EventHandler	ExpandedChanged;
		public	event System.EventHandler	NodeClicked;
		#endregion

		#region Members

		#region Private Members
		Size	_leafSize		= Size.Empty;
		Size	_leafOffset		= Size.Empty;		
		bool	_expanded		= false;
		Size	_sizeExpanded	= Size.Empty;
		Size	_sizeContracted	= Size.Empty;
		string	_code			= String.Empty;
		bool	_selected		= false;
		bool	_selectable		= false;
		#endregion

		#region Public Properties
		/// <summary>
		/// The size of leaf controls bestowed upon the branch.
		/// </summary>
		public Size LeafSize
		{ 
			get{ return _leafSize; }
			set { _leafSize = value; }
		}

		/// <summary>
		/// Offset from the left bottom corner at which leaf controls should be placed.
		/// </summary>
		public Size LeafOffset
		{
			get{ return _leafOffset; }
			set { _leafOffset = value; }
		}

		/// <summary>
		/// Expanded or not.
		/// </summary>
		public bool Expanded
		{
			get{ return _expanded; }
			set 
			{ 
				if (_expanded != value)
				{
					// Expanding first collapses every branch in the parent, so only one is open at
					// a time. This requires Parent to be a NavTree.
					if (value)
						(Parent as NavTree).CollapseAll();

					//only stay in the editor if it's visible.
					//If it's not visible, an implicit compare will happen when
					//ANY of the branches are expanded. All stored values will appear
					//to have changed.
					NavEditorSingleton.Instance.CurrentEditor = null;

					_expanded = value;
					if (_expanded)
					{
						this.Size = _sizeExpanded;
						lblSymbol.Text = EXPANDED_SYMBOL;
					}
					else
					{
						this.Size = _sizeContracted;
						lblSymbol.Text = CONTRACTED_SYMBOL;
					}

					// Only the tree's own focusable controls are swapped in the focus set, because
					// expanding changes which leaves are visible. Focus then goes back to this
					// branch.
					FocusManager focusManager = FocusManager.FindFocusManager(this);
					focusManager.RemoveControls(FocusManager.FindFocusableControls(Parent));
					ArrayList focusable = new ArrayList(focusManager.GetFocusableControls());
					focusable.Insert(0, Parent);
					focusManager.SetFocusableControls(false, focusable.ToArray());
					focusManager.SetFocus(this);

					// Layout is suspended so resizing and showing the leaves happens in one pass.
					this.SuspendLayout();
					SetLeafSizesAndLocations();
					SetChildrenVisible(_expanded);
					this.ResumeLayout();

					if (ExpandedChanged != null)
						ExpandedChanged(this, null);
				}
			}
		}

		/// <summary>
		/// Set all children visible/invisible, except the symbol and title at
		/// indices 0 and 1 respectively
		/// </summary>
		/// <param name="b"></param>
		private void SetChildrenVisible(bool b)
		{
			//Compare to the label controls, since there *should* only be two of them.
			foreach (Control c in this.Controls)
			{
				if (c != lblSymbol && c != lblTitle)
					c.Visible = b;
			}
		}

		/// <summary>
		/// Selected state. If this is true all children are auto-selected.
		/// </summary>
		public bool Selected
		{
			get { return _selected; }
			set 
			{ 
				SetSelectedState(value, true);
			}
		}

		/// <summary>
		/// When the newState changes, it will cascade to all leaf children is the given flag is true.
		/// </summary>
		/// <param name="newState"></param>
		/// <param name="cascadeToLeaves"></param>
		private void SetSelectedState( bool newState, bool cascadeToLeaves )
		{
			// Nothing changes unless the branch is selectable and the state differs, so repeated
			// sets raise no recolouring.
			if( _selectable && _selected != newState )
			{
				_selected	= newState;
				
				SetBranchColors(_selected);
				if( cascadeToLeaves )
				{
					//Set all children selected automatically
					for (int i=NUM_HEADER_CONTROLS; i < Controls.Count; ++i)
					{
						(this.Controls[i] as ISelectableLeaf).Selected = _selected;
					}
				}
			}
		}

		/// <summary>
		/// Whether or not this node is selectable. When getting true, this will indeed
		/// make all child leaves selectable.
		/// </summary>
		public bool Selectable
		{
			get { return _selectable; }
			set
			{
				if (_selectable != value)
				{
					_selectable = value;

					// Leaves are checked only when becoming selectable, and throw if they don't
					// implement ISelectableLeaf. On the way back, non-leaves are just skipped.
					if (_selectable)
					{
						//Wire up leaves
						for (int i=NUM_HEADER_CONTROLS; i < Controls.Count; ++i)
						{
							ISelectableLeaf	leaf	=	this.Controls[i] as ISelectableLeaf;

							if (leaf == null)
								throw new ArgumentException("A selectable NavTreeBranch can only contain leaves that implement ISelectableLeaf");

							leaf.LeafClicked += new EventHandler(LeafClicked);
						}
					}
					else
					{
						//De-wire leaves
						for (int i=NUM_HEADER_CONTROLS; i < Controls.Count; ++i)
						{
							ISelectableLeaf	leaf	=	this.Controls[i] as ISelectableLeaf;

							if (leaf != null)
								leaf.LeafClicked -= new EventHandler(LeafClicked);
						}
					}
				}
			}
		}

		/// <summary>
		/// The size of the branch when complete.
		/// </summary>
		public Size SizeExpanded
		{
			get { return _sizeExpanded; }
		}

		/// <summary>
		/// The top level size of the Leaf.
		/// </summary>
		public Size SizeContracted
		{
			get { return _sizeContracted; }
			set 
			{ 
				_sizeContracted = value; 
				ResizeLabel();
			}
		}

		/// <summary>
		/// The title of the branch.
		/// </summary>
		public string Title
		{
			get { return lblTitle.Text; }
			set { lblTitle.Text = value; }
		}

		/// <summary>
		/// The pseudo ID for the branch. Up to you to keep these unique if you care.
		/// </summary>
		public string Code
		{
			get { return _code; }
			set { _code = value; }
		}
		#endregion

		#region Public Methods
		public string[] SelectedRowCodes()
		{
			// Returns null, not an empty array, when the branch isn't selectable. Callers must
			// tell these apart.
			if (!_selectable)
				return null;

			ArrayList	selectedCodes	= new ArrayList();

			for (int i=NUM_HEADER_CONTROLS; i < Controls.Count; ++i)
			{
				ISelectableLeaf	leaf	=	Controls[i] as ISelectableLeaf;

				if (leaf.Selected)
					selectedCodes.Add(leaf.Code);
			}

			return (string[])selectedCodes.ToArray(typeof(string));
		}
		#endregion

		#endregion

		#region Constructor
		public NavTreeBranch()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Add control styles to promote flicker-free operation
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true); 
			SetStyle(ControlStyles.DoubleBuffer, true);

			lblSymbol.Text		= CONTRACTED_SYMBOL;
			ResizeLabel();
		}
		#endregion

		#region Dispose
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


		#region Public Methods

		public void SetLeaves(Control[] leaves)
		{
			SetLeaves(leaves, false);
		}

		public void SetLeaves(Control[] leaves, bool visible)
		{
			//Wipe out, all but two label controls
			for (int i=this.Controls.Count-1; i > NUM_HEADER_CONTROLS - 1;--i)
			{
				this.Controls.RemoveAt(i);
			}

			//Add new controls
			for (int i=0; i < leaves.Length; ++i)
			{
				Control	c	=	leaves[i];
				// Leaves are wired and checked before the null test below. With Selectable true a
				// null entry throws the ArgumentException, while with it false a null entry is
				// skipped.
				if (_selectable)
				{
					//Wire-up events for leaves while we're at it.
					ISelectableLeaf	leaf	=	c as ISelectableLeaf;

					if (leaf == null)
						throw new ArgumentException("A selectable NavTreeBranch can only contain leaves that implement ISelectableLeaf");

					leaf.LeafClicked += new EventHandler(LeafClicked);
				}

				if (c != null) 
				{
					c.Visible = visible;
					this.Controls.Add(c);
				}
			}
			SetLeafSizesAndLocations();
		}

		public void SetLeafSizesAndLocations()
		{
			//Don't do anything until leaves are ser.
			if (_leafSize == Size.Empty)
				return;

			Control lastControl = null;
			for (int i=NUM_HEADER_CONTROLS; i < Controls.Count; ++i)
			{
				lastControl = Controls[i];
				lastControl.Size	= new Size(_leafSize.Width - _leafOffset.Width, _leafSize.Height);
				// Leaf k (counting from 0 after the two labels) sits at title height + offset
				// height + k * leaf height. With a 60 title, offset 5 and leaves 50 high, the
				// third leaf is at y = 165.
				lastControl.Location= new Point(_leafOffset.Width, lblTitle.Height + _leafOffset.Height + (i - NUM_HEADER_CONTROLS) * LeafSize.Height );
			}

			// Adds the leaf offset height twice, once above and once below the leaves. For example
			// a 60 high title, 3 leaves of 50 and an offset height of 5 give 60 + 150 + 10 = 220.
			_sizeExpanded		= new Size(LeafSize.Width, lblTitle.Height + LeafSize.Height * (this.Controls.Count - NUM_HEADER_CONTROLS) + 2 * _leafOffset.Height);
		}

		private void ResizeLabel()
		{
			//Rejig label size
			lblSymbol.Location	= new Point(0,0);
			// The symbol takes 20% of the contracted width and the title the rest. A 320 wide
			// header gives a 64 wide symbol and a 256 wide title.
			lblSymbol.Width		= (int)(_sizeContracted.Width * 0.2f);
			lblSymbol.Height	= _sizeContracted.Height;

			lblTitle.Location	= new Point(lblSymbol.Right,0);
			lblTitle.Width		= _sizeContracted.Width - lblSymbol.Width;
			lblTitle.Height		= _sizeContracted.Height;
		}

		/// <summary>
		/// Change fore and back colours to match node's state
		/// </summary>
		/// <param name="selected"></param>
		private void SetBranchColors(bool selected)
		{
			if (selected)
			{
				lblTitle.ForeColor	= _foreColorSelected;
				lblTitle.BackColor	= _backColorSelected;
			}
			else
			{
				lblTitle.ForeColor	= _foreColorNormal;
				lblTitle.BackColor	= _backColorNormal;
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblSymbol = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
			this.lblTitle.BackColor = System.Drawing.Color.Navy;
			this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Location = new System.Drawing.Point(88, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(232, 60);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblTitle.Click += new System.EventHandler(lblTitle_Click);
			// 
			// lblSymbol
			// 
			this.lblSymbol.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
			this.lblSymbol.BackColor = System.Drawing.Color.Navy;
			this.lblSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblSymbol.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSymbol.ForeColor = System.Drawing.Color.White;
			this.lblSymbol.Location = new System.Drawing.Point(0, 0);
			this.lblSymbol.Name = "lblSymbol";
			this.lblSymbol.Size = new System.Drawing.Size(88, 56);
			this.lblSymbol.TabIndex = 1;
			this.lblSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblSymbol.Click += new System.EventHandler(lblSymbol_Click);
			// 
			// NavTreeBranch
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(this.lblSymbol);
			this.Controls.Add(this.lblTitle);
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "NavTreeBranch";
			this.Size = new System.Drawing.Size(320, 64);
			this.ResumeLayout(false);
		}
		#endregion


		#region Event Handlers

		private void lblTitle_Click(object sender, EventArgs e)
		{
			// Clicking the title toggles selection on selectable branches and toggles expansion
			// otherwise. Clicking the symbol always toggles expansion.
			if (_selectable)
				Selected = !_selected;
			else
				Expanded = !_expanded;

			if (NodeClicked != null)
				NodeClicked(sender, e);
		}

		private void lblSymbol_Click(object sender, EventArgs e)
		{
			Expanded = !_expanded;

			if (NodeClicked != null)
				NodeClicked(sender, e);
		}

		private void LeafClicked(object sender, EventArgs e)
		{
			bool	anyChildSelected	= false;

			//If any of our children are selected, we must be too
			for (int i=NUM_HEADER_CONTROLS; i < Controls.Count; ++i)
			{
				if (((ISelectableLeaf)Controls[i]).Selected)
				{
					anyChildSelected	= true;
					break;
				}
			}

			SetSelectedState(anyChildSelected, false );

			if (NodeClicked != null)
				NodeClicked(sender, e);
		}
		#endregion

		#region IFocusable Members

		public Size FocusSize
		{
			get	{ 
				//Use the size of the contracted label
				return _sizeContracted;
			}
		}

		public Point FocusCenter
		{
			get	{
				//Get center point in client coords
				Point	thisCenter	=	this.Location;

				//Abs
				thisCenter.Offset( this.Width >>1, _sizeContracted.Height >> 1);

				if (Parent != null)
					return Parent.PointToScreen(thisCenter);
				else
					return Point.Empty;
			}
		}

		public bool CanGetFocus
		{
			get { return true; }
		}


		/// <summary>
		/// NavTreeBranch always passes focus requests up to the parent.
		/// A caller of this node's HForward should always get 'false'
		/// back.
		/// </summary>
		/// <param name="req"></param>
		/// <returns></returns>
		public bool HandleFocusRequest(FocusRequest req)
		{
			// Always declines, which leaves the parent to move focus.
			return false;
		}

		public bool ShowFocus
		{
			get	{ 
				// Focus is shown only through the symbol's back colour, so this getter reads that
				// colour back.
				return lblSymbol.BackColor == Color.CornflowerBlue; 
			}
			set	{ 
				if (value)
					lblSymbol.BackColor = Color.CornflowerBlue; 
				else
					lblSymbol.BackColor = Color.Navy; 
			}
		}

		public bool HandleTickKey()
		{
			//Expand if contracted.
			Expanded = ! _expanded;

			//Fake click on the symbol to ensure that the Event
			//is raised and consumers act accordingly.
			if(NodeClicked != null)
				NodeClicked(lblSymbol, EventArgs.Empty);

			return true;
		}

		public bool HandleCrossKey()
		{
			return false;
		}
		#endregion
		
		public override string ToString()
		{
			return "NavTreeBranch: " + lblTitle.Text;
		}

		Control IFocusable.Parent
		{
			get	{	return Parent;	}
		}

		public void ReceiveFocusFrom( IFocusable previous )
		{
		}

	}
}
