/*
 * Shows one bitmap at a time from an array, in a zoomed picture box, and lets NavScrollButtons
 * step through the array. The constructor lays out the child controls. It then either fills the
 * button panel with themed scroll buttons or, for a single bitmap, gives the panel's width to the
 * picture box. The array and the current index are the shared state. ButtonClicked moves and
 * clamps the index, and ShowPicture, which also runs on every resize, puts the bitmap at that
 * index into the picture box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;


namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Image viewer showing one bitmap at a time; scroll buttons appear only when there is more
    /// than one bitmap.
    /// </summary>
    public class PictureList : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel _ButtonPanel;
        private System.Windows.Forms.PictureBox _PictureBox;

        private NavScrollButtons _Buttons;

        private System.Drawing.Bitmap[] _Bitmaps;

        /// <summary>
        /// Position in _Bitmaps of the bitmap on display. It starts at 0 and is changed only by
        /// ButtonClicked.
        /// </summary>
        private int _Index;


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
            _ButtonPanel = new System.Windows.Forms.Panel();
            _PictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(_PictureBox)).BeginInit();
            this.SuspendLayout();
            
            // 
            // ButtonPanel
            // 
            _ButtonPanel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Right));
            _ButtonPanel.Location = new System.Drawing.Point(391, 0);
            _ButtonPanel.Name = "_ButtonPanel";
            _ButtonPanel.Size = new System.Drawing.Size(70, 425);
            _ButtonPanel.TabIndex = 0;
            // 
            // PictureBox
            // 
            _PictureBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            _PictureBox.BackColor = Color.Black;
            _PictureBox.BackgroundImageLayout = ImageLayout.None;
            _PictureBox.BorderStyle = BorderStyle.Fixed3D;
            _PictureBox.Cursor = Cursors.Default;
            _PictureBox.Location = new System.Drawing.Point(0, 0);
            _PictureBox.Name = "_PictureBox";
            _PictureBox.Size = new System.Drawing.Size(385, 425);
            _PictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            _PictureBox.TabIndex = 1;
            _PictureBox.TabStop = false;
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(_PictureBox);
            this.Controls.Add(_ButtonPanel);
            
            this.Name = "PictureList";
            this.Size = new System.Drawing.Size(461, 425);
            ((System.ComponentModel.ISupportInitialize)(_PictureBox)).EndInit();
            this.ResumeLayout(false);

        }
        
        /// <summary>
        /// Expects a non-null array with at least one bitmap, because ShowPicture indexes element
        /// 0.
        /// </summary>
        public PictureList(System.Drawing.Bitmap[] bitmaps)
        {
            this.InitializeComponent();

            // Two or more bitmaps need scrolling. With one bitmap the picture box takes over the
            // panel's space, for example 385 + 70 = 455 pixels wide at the designer sizes, and the
            // panel shrinks to width 0.
            if (bitmaps.Length > 1)
            {
                this.AddButtons();
                _ButtonPanel.Show();
            }
            else
            {
                // move relative to panel width
                _PictureBox.Width += _ButtonPanel.Width;
                _ButtonPanel.Width = 0;

                _ButtonPanel.Hide();
            }

            _Bitmaps = bitmaps;
            _Index = 0;

            this.Resize += new System.EventHandler(this.OnResize);
            ShowPicture();
        }

        private void AddButtons ()
        {
            // button panel
            _Buttons = new NavScrollButtons();
            _Buttons.Dock = System.Windows.Forms.DockStyle.Fill;
            _ButtonPanel.Controls.Add( _Buttons );

            // Layout runs before the buttons are themed and wired, so they start at their docked
            // size.
            this.PerformLayout();

            _Buttons.ButtonClicked += new NavScrollButtonClickedDelegate(this.ButtonClicked);

            // theme
            _Buttons.CurrentTheme = ThemeController.Instance.CurrentTheme;
        }

        private void OnResize(object sender, System.EventArgs e)
        {
            ShowPicture();
        }

        private void ShowPicture()
        {
            _PictureBox.Image = _Bitmaps[_Index];
        }

        private void ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
        {
            try
            {
                switch (e.Button)
                {
                case NavScrollButton.Home:
                    _Index = 0;
                    break;
                // PageUp and PageDown move by one picture, the same as Up and Down. For example,
                // with three bitmaps at index 0, Up gives -1 and the clamp below returns it to 0.
                case NavScrollButton.PageUp:
                case NavScrollButton.Up:
                    _Index--;
                    break;
                case NavScrollButton.PageDown:
                case NavScrollButton.Down:
                    _Index++;
                    break;
                case NavScrollButton.End:
                    // End jumps to the last index, which is 2 for three bitmaps.
                    _Index = _Bitmaps.Length - 1;
                    break;
                }

                // Clamps the index to 0..Length-1, so stepping past either end keeps showing the
                // first or last picture.
                if (_Index < 0)
                {
                    _Index = 0;
                }
                else if (_Index > _Bitmaps.Length - 1)
                {
                    _Index = _Bitmaps.Length - 1;
                }

                ShowPicture();
            }
            catch (Exception)
            {
            }
        }
    }
}
