using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Selectable control showing an image beside a caption.
	/// </summary>
    public class NavImageLabel : System.Windows.Forms.UserControl,ISelectableLeaf
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.PictureBox pbImage;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Kept between 0 and 1 by the ImageWidth setter; for example 0.4 of a 294 wide control
		/// gives a 117 pixel picture.
		/// </summary>
		private float _imageWidth = 0.4F;	// Width of image - as a fraction of total control width
		private string _code = string.Empty;

		/// <summary>
		/// handles the LeafClicked Event, notifying any subscribers that the
		/// event occurred
		/// </summary>
		public event EventHandler LeafClicked;

		#region Properties
		/// <summary>
		/// caption
		/// </summary>
		public override string Text
		{
			get{return lblTitle.Text;}
			set{lblTitle.Text = value;}
		}
		/// <summary>
		/// image
		/// </summary>
		public Image LabelImage
		{
			get{return pbImage.Image;}
			set
			{
				// A null value throws here, so the image cannot be cleared through this setter.
				int imgHeight = value.Height;
				int imgWidth = value.Width;
                // Height over width, used to keep the aspect ratio while fitting; a 200x100 image
                // into an 80x64 box becomes 32x64.
                float ratio = (float)imgHeight / (float)imgWidth;
				// The longer side is fitted first, and the second check catches the other side
				// still overflowing.
				if(imgHeight >= imgWidth)
				{//resize if image is now higher than the frame
					if( imgHeight > pbImage.Height)
					{
						imgHeight = pbImage.Height;
						imgWidth = (int)(imgHeight/ratio);
					}
					if( imgWidth > pbImage.Width)
					{
						imgWidth = pbImage.Width;
						imgHeight = (int)(imgWidth* ratio);
					}
				}
				else
				{
					if( imgWidth > pbImage.Width)
					{
						imgWidth = pbImage.Width;
						imgHeight = (int)(imgWidth* ratio);
					}
					if( imgHeight > pbImage.Height)
					{
						imgHeight = pbImage.Height;
						imgWidth = (int)(imgHeight/ratio);
					}
				}
				// Stores a resized copy, so LabelImage returns a new bitmap rather than the
				// assigned image.
				// The previous resized copy is disposed once replaced.
				Image previous = pbImage.Image;
				pbImage.Image = new Bitmap(value, new Size(imgWidth,imgHeight));
				if (previous != null)
					previous.Dispose();
			}
		}

		/// <summary>
		/// proportional width of image
		/// </summary>
		public float ImageWidth
		{
            set
            {
                // Only values from 0 to 1 are accepted; the new proportion applies at the next
                // resize.
                if (value > 1.0f || value < 0.0f)
                {
                    throw new System.ArgumentException("NavImageLabel.ImageWidth is the proportion of the control width occupied by the image. It cannot be > 1 or < 0");
                }
                _imageWidth = value;
			}
		}

		/// <summary>
		/// code
		/// </summary>
		public string Code
		{
			set{_code = value;}
			get{return _code;}
		}

		private bool _selected;
		/// <summary>
		/// Should the selected property be raised
		/// </summary>
		public bool Selected
		{
			set
			{
				// Colours are swapped only on a real change, so repeating the same value does not
				// flip them back.
				if(_selected!=value)
				{
					_selected = value;
					// Selection is shown by swapping the caption's fore and back colours.
					Color color = this.lblTitle.ForeColor;
					this.lblTitle.ForeColor = this.lblTitle.BackColor;
					this.lblTitle.BackColor = color;
				}
			}
			get{return _selected;}
		}

		/// <summary>
		/// border
		/// </summary>
		public BorderStyle BorderStyle
		{
			set
			{
				this.lblTitle.BorderStyle = value;
				this.pbImage.BorderStyle = value;
			}
		}

		/// <summary>
		/// Text align
		/// </summary>
		public ContentAlignment TextAlign
		{
			set{this.lblTitle.TextAlign = value;}
		}

		/// <summary>
		/// Font
		/// </summary>
		public Font LabelFont 
		{
			get
			{
				return lblTitle.Font;
			}
			set
			{
				lblTitle.Font = value;
			}
		}
		#endregion

		/// <summary>
		/// constructor
		/// </summary>
		public NavImageLabel()
		{
			InitializeComponent();
   			// Double buffering with all painting in WM_PAINT reduces flicker while the control
   			// redraws.
   			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
		}

		/// <summary>
		/// on resize, maintain the correct view
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Picture takes the configured share of width from the left edge and the caption fills
			// the rest.
			this.pbImage.Width = (int)(this.Width*this._imageWidth);
			this.pbImage.Location = new Point(0,0);
			this.lblTitle.Width = this.Width - this.pbImage.Width;
			this.lblTitle.Location = new Point(this.pbImage.Width, 0);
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
			this.lblTitle = new System.Windows.Forms.Label();
			this.pbImage = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblTitle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(136, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(160, 64);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTitle.Click += new System.EventHandler(this.SelectClick);
            // 
            // pbImage
            // 
            this.pbImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbImage.Location = new System.Drawing.Point(8, 8);
            this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbImage.Name = "pbImage";
            this.pbImage.TabIndex = 1;
            this.pbImage.TabStop = false;
            this.pbImage.Click += new System.EventHandler(this.SelectClick);
            // 
            // NavImageLabel
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pbImage);
            this.Controls.Add(this.lblTitle);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "NavImageLabel";
            this.Size = new System.Drawing.Size(294, 64);
            this.ResumeLayout(false);

        }
		#endregion

		private void SelectClick(object sender, EventArgs e)
		{
			// Each click toggles selection before listeners are told, so handlers see the new
			// state.
			this.Selected = !_selected;
			//fire the selected event upon a user clicking the label
			if(LeafClicked!=null)
			{
				// Listeners receive null event arguments, not EventArgs.Empty.
				LeafClicked(this, null);
			}
		}
    }
}
