/*
 * Plain Windows Form that only sets a 300 by 300 size and its caption, and disposes its component
 * container together with the form.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrimex.Navsuite.UI.Controls
{
	public class SingleStateButton : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		public SingleStateButton()
		{
			InitializeComponent();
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "SingleStateButton";
		}
		#endregion
	}
}
