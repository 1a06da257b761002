using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI;


namespace Torrimex.Navsuite.Common.UI
{
    public partial class NavsuiteTreeLeafControl : UserControl, IFocusable
    {
        #region UImembers
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox pbImage;
        #endregion

        #region Public members
        public event NodeClicked LeafClicked;
        #endregion

        #region Private members
        private bool _selected;
        private float _imageWidth = 0.4F;
        private string _code = string.Empty;
        private string _branchCode = string.Empty;

        private int _LeafIndex;
        private int _BranchIndex;
        private bool _showFocus;
        #endregion

        #region Constructor
        public NavsuiteTreeLeafControl()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }
        #endregion

        #region Size style methods
        #region OnResize()
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // _imageWidth is a fraction of the control width; for example, with 0.4 and a width of
            // 294 the image is 117 pixels wide and the label gets the other 177.
            pbImage.Width = (int)(Width * _imageWidth);
            pbImage.Location = new Point(0, 0);

            lblTitle.Width = Width - pbImage.Width;
            lblTitle.Height = Height;
            // The label starts where the image ends, so the two always tile the full width with no
            // gap.
            lblTitle.Location = new Point(pbImage.Width, 0);
        }
        #endregion
        #endregion

        #region Public properties - standard
        #region Text
        public override string Text
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }
        #endregion
        #region LabelImage
        public Image LabelImage
        {
            get { return pbImage.Image; }
            set
            {
                int imgHeight, imgWidth;

                // The image is scaled to fit inside pbImage while keeping its aspect ratio. Its
                // height, width and the box size must all be nonzero, because aspectRatio is
                // divided by.
                imgHeight = value.Height;
                imgWidth = value.Width;

                float aspectRatio = (float)imgHeight / (float)imgWidth;

                // For a tall image, height is clamped first and then width; for a wide image,
                // width first and then height. Each second clamp keeps the ratio from the first.
                if (imgHeight >= imgWidth)
                {
                    if (imgHeight > pbImage.Height)
                    {
                        imgHeight = pbImage.Height;
                        // Example: a 200x100 image in a 117x64 box has a ratio of 0.5. Width is
                        // clamped to 117 and height becomes 58; 58 is under 64, so the result is
                        // 117x58.
                        imgWidth = (int)(imgHeight / aspectRatio);
                    }
                    if (imgWidth > pbImage.Width)
                    {
                        imgWidth = pbImage.Width;
                        imgHeight = (int)(imgWidth * aspectRatio);
                    }
                }
                else
                {
                    if (imgWidth > pbImage.Width)
                    {
                        imgWidth = pbImage.Width;
                        imgHeight = (int)(imgWidth * aspectRatio);
                    }
                    if (imgHeight > pbImage.Height)
                    {
                        imgHeight = pbImage.Height;
                        imgWidth = (int)(imgHeight / aspectRatio);
                    }
                }

                // Builds a new resized bitmap from the source image, so pbImage never holds the
                // caller's image itself, and the copy it replaces is disposed.
                Image oldImage = pbImage.Image;
                pbImage.Image = new Bitmap(value, new Size(imgWidth, imgHeight));
                if (oldImage != null)
                    oldImage.Dispose();
            }
        }
        #endregion
        #region ImageWidth
        public float ImageWidth
        {
            set
            {
                // Only the fraction is stored here; the layout picks up the new value on the next
                // resize.
                if (value > 1F || value < 0F)
                    throw (new ArgumentException("NavImageLabel.ImageWidth is the proportion of the control width occupied by the image. It cannot be > 1 or < 0"));
                else
                    _imageWidth = value;
            }
        }
        #endregion
        #region Code
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }
        #endregion
        #region Branch Code
        public string BranchCode
        {
            get { return _branchCode; }
            set { _branchCode = value; }
        }
        #endregion
        #region Selected
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Colours are repainted only when the value actually changes.
                if (_selected != value)
                {
                    _selected = value;
                    SetColors();
                }
            }
        }
        #endregion
        #region BorderStyle
        public BorderStyle BorderStyle
        {
            set
            {
                lblTitle.BorderStyle = value;
                pbImage.BorderStyle = value;
            }
        }
        #endregion
        #region TextAlign
        public ContentAlignment TextAlign
        {
            set
            {
                lblTitle.TextAlign = value;
            }
        }
        #endregion
        #region LabelFont
        public Font LabelFont
        {
            get { return lblTitle.Font; }
            set { lblTitle.Font = value; }
        }
        #endregion
        #region LeafIndex
        public int LeafIndex
        {
            get { return _LeafIndex; }
            set { _LeafIndex = value; }
        }
        #endregion
        #region BranchIndex
        public int BranchIndex
        {
            get { return _BranchIndex; }
            set { _BranchIndex = value; }
        }
        #endregion
        #endregion

        #region Event handlers

        void SelectClick(object sender, EventArgs e)
        {
            // Selection flips on each click, and the event reports the new state.
            Selected = !_selected;

            if (LeafClicked != null)
                LeafClicked(this, new NodeClickedEventArgs(LeafIndex, Code, _selected));
        }
        #endregion

        #region IFocusable Members

        Control IFocusable.Parent
        {
            get { return this.Parent; }
        }

        /// <summary>
        /// Gets the default size, and maximum size, for showing a focus box 
        /// around this control.
        /// </summary>
        public Size FocusSize
        {
            get { return lblTitle.Size; }
        }

        /// <summary>
        /// Gets the screen position for the centre of this control.
        /// </summary>
        public Point FocusCenter
        {
            get
            {
                Point center = this.Location;
                // Shifting right by one halves the size, moving Location from the top-left corner
                // to the centre in the parent's coordinates.
                center.Offset((Width) >> 1, (Height) >> 1);
                if (this.Parent != null)
                    return this.Parent.PointToScreen(center);
                else
                    return Point.Empty;
            }
        }

        /// <summary>
        /// Returns true if this control is capable of receiving a focus request.
        /// <para />False otherwise.
        /// </summary>
        public bool CanGetFocus
        {
            get { return (this.Parent != null) && this.Parent.Visible; }
        }

        /// <summary>
        /// Handles a focus request. If the control is capable and chooses to handle 
        /// this request, true is returned. Otherwise, false is returned.
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public bool HandleFocusRequest(FocusRequest req)
        {
            // Parent must be a NavsuiteTree; any other parent makes this cast throw.
            NavsuiteTree tree = (NavsuiteTree)this.Parent;
            return tree.Focus(this, req);
        }

        /// <summary>
        /// Sets the visible state of the focus box.
        /// </summary>
        public bool ShowFocus
        {
            get { return _showFocus; }
            set
            {
                if (_showFocus != value)
                {
                    _showFocus = value;
                    SetColors();
                }
            }
        }

        /// <summary>
        /// The colours depend on both flags together. Focus shows as CornflowerBlue: in text and
        /// image when selected, and in the backgrounds when not selected.
        /// </summary>
        private void SetColors()
        {
            if (_selected)
            {
                lblTitle.BackColor = Color.Black;
                if (_showFocus)
                {
                    // When selected and focused, the label background stays black and only the
                    // text and image colours change.
                    lblTitle.ForeColor = pbImage.BackColor = Color.CornflowerBlue;
                }
                else
                {
                    lblTitle.ForeColor = Color.White;
                    pbImage.BackColor = Color.Black;
                }
            }
            else
            {
                lblTitle.ForeColor = Color.Black;
                if (_showFocus)
                {
                    lblTitle.BackColor = pbImage.BackColor = Color.CornflowerBlue;
                }
                else
                {
                    lblTitle.BackColor = pbImage.BackColor = Color.White;
                }
            }
        }

        /// <summary>
        /// Handles the TickKey press on this control.
        /// </summary>
        /// <returns>True if this item handled the event, false if it did not.</returns>
        public bool HandleTickKey()
        {
            SelectClick(this, EventArgs.Empty);

            //Always return true because the tree should not have to do anything 
            //with the tick key.  All response to the tick key should be handled 
            //by the leaf (strict MVC compliance)
            return true;
        }

        /// <summary>
        /// Handles the cross key press on this control
        /// </summary>
        /// <returns>True if this item handled the event, false if it did not.</returns>
        public bool HandleCrossKey()
        {
            ((NavsuiteTree)this.Parent).CollapseBranch(this);
            return true;
        }

        /// <summary>
        /// Returns this control as a string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "NavsuiteTreeLeafControl: " + lblTitle.Text;
        }

        /// <summary>
        /// Informs this control that it has received focus.
        /// </summary>
        /// <param name="previous"></param>
        public void ReceiveFocusFrom(IFocusable previous)
        {
            // The focused row counts as overflowing when its bottom edge (centre Y plus half the
            // height) passes below the form named "frmMain". That form must be open, or this
            // lookup returns null.
            if (this.FocusCenter.Y + (this.Size.Height >> 1) > Application.OpenForms["frmMain"].Bottom)
            {
                NavsuiteTree tree = (NavsuiteTree)this.Parent;
                // Scrolls by one row only, so the code assumes one row of scrolling brings the
                // leaf back into view.
                tree.ScrollDownRow();
            }
        }
        #endregion
    }
}
