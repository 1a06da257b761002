/*
 * Draws a solid rectangular frame of a given colour and thickness around an area of a given inner
 * size. The control is sized to the inner size plus the border on every side, and its window
 * region keeps only the ring between the outer and inner rectangles.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    public class NavSelectionFrame : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.Container components;

        public NavSelectionFrame(Size innerSize, int border, Color color)
        {

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // Set after InitializeComponent, which assigns SystemColors.Control, so the requested
            // colour wins.
            this.BackColor = color;
            this.Size = new Size(innerSize.Width + (2 * border), 
                innerSize.Height + (2 * border));
            SetRegion(innerSize, border);
        }

        /// <summary>
        /// Two rectangles in one path fill with the default alternate mode, so the inner rectangle
        /// becomes a hole. Example: an inner size of 100x40 with border 3 gives a 106x46 control
        /// whose region is a 3-pixel ring. This method reads this.Size, which is why the
        /// constructor sets Size first.
        /// </summary>
        private void SetRegion(Size innerSize, int border)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(new Rectangle(new Point(0, 0), this.Size));
            path.AddRectangle(new Rectangle(new Point(border, border), innerSize));
            path.CloseFigure();
            this.Region = new Region(path);
            path.Dispose();
        }
        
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
            //
            // NavSelectionFrame
            //
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "NavSelectionFrame";
		}
		#endregion
	}
}
