/*
 * Panel that paints its BackgroundImage stretched over the whole client area, after the normal
 * background painting has run.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;

namespace Torrimex.Navsuite.Common.UI
{
	public class BasicPanel : Panel
	{
		private System.ComponentModel.Container components = null;

		public BasicPanel()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}


		/// <summary>
		/// The base call runs first, so the stretched image is drawn on top of whatever the base
		/// painted, including any layout of the same image.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground (pevent);

			if (BackgroundImage != null)
				pevent.Graphics.DrawImage (BackgroundImage, ClientRectangle);
		}
	}
}
