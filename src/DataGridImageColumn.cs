using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Grid column that paints a cell whose value is an Image and never opens an editor.
	/// </summary>
	public class DataGridImageColumn : DataGridTextBoxColumn
	{
        public DataGridImageColumn()
            : base()
		{
		}

        // Override the Paint method to draw an image
        // in a cell instead of text. 
        protected override void Paint(Graphics g, Rectangle bounds,
           CurrencyManager source, int rowNum,
           Brush backBrush, Brush foreBrush,
           bool alignToRight)
        {
            // Get the value of the cell to be painted.
            object o = this.GetColumnValueAtRow(source, rowNum);

            // Fill the background of the cell with the background color. 
            g.FillRectangle(backBrush, bounds);

            // Draw the image onto the cell. 
            Image vOut = o as Image;
            // Non-image values, including null, leave the cell as background only, with no text.
            if (vOut != null)
            {
                GraphicsUnit vGraphicsUnit = GraphicsUnit.Pixel;
                // Source bounds are in pixels, so the image is drawn at its natural size rather
                // than scaled to the cell.
                RectangleF vSourceBounds = vOut.GetBounds(ref vGraphicsUnit);

                // Save the original clipping region.
                Region vRegion = g.Clip;

                // Translate bounds
                Rectangle vDestination = new Rectangle(bounds.X, bounds.Y, (int)vSourceBounds.Width, (int)vSourceBounds.Height);

                // Paint the image.
                g.SetClip(bounds);
                // Clipping to the cell bounds keeps an image larger than the cell from spilling
                // into neighbouring cells.
                g.DrawImage(vOut, vDestination, vSourceBounds, vGraphicsUnit);
                // Restoring the saved clip keeps later cells painted with the grid's own clip
                // region.
                g.Clip = vRegion;
                vRegion.Dispose();
            }
        }

        /// <summary>
        /// Left empty so clicking a cell never shows the text box editor.
        /// </summary>
        protected override void Edit(CurrencyManager source,
           int rowNum, Rectangle bounds, bool readOnly,
           string instantText, bool cellIsVisible)
        {
            
        }
	}
}
