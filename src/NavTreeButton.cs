/*
 * Wraps a single docked Button in a user control, re-raises its clicks as ButtonClicked, and takes
 * its colours and font from a theme. It also implements IFocusable, so a focus manager can
 * highlight it and press it with the tick key. Focus is shown only by background colour: a fixed
 * cornflower blue while focused, and otherwise the theme's field-title back colour.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    public class NavTreeButton : System.Windows.Forms.UserControl, IFocusable, IHasTheme
    {
        private System.Windows.Forms.Button button1;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Raised with the NavTreeButton, not the inner button, as sender.
        /// </summary>
        public event System.EventHandler ButtonClicked;

        public string Title
        {
            get { return button1.Text; }
            set { button1.Text = value; }
        }

        public NavTreeButton()
		{
			InitializeComponent();

        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
            this.button1 = new System.Windows.Forms.Button();

            this.SuspendLayout();

            //
            // button1
            //
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button1.BackColor = System.Drawing.Color.Silver;
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));

            this.button1.Location = new System.Drawing.Point(200, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(200, 40);
            this.button1.TabIndex = 1;
            this.button1.Click += new System.EventHandler(this.button1_Click);

            // 
            // NavTreeButton
            // 
            this.Controls.Add(this.button1);
            this.Name = "NavTreeButton";

            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// HandleTickKey calls this too, so a tick-key press and a mouse click raise the same
        /// event.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            if (null != this.ButtonClicked)
            {
                this.ButtonClicked(this,
                                   e);
            }
        }

        Color _focusedBackColor = System.Drawing.Color.CornflowerBlue;
        /// <summary>
        /// Stays Color.Empty until a theme is applied, so ShowFocus = false before then sets the
        /// button to Color.Empty.
        /// </summary>
        Color _nonFocusedBackColor;
        
        public Torrimex.Navsuite.UI.Theme CurrentTheme 
        {
			get { return _currentTheme; }
			set 
			{
				_currentTheme = value;
				RefreshTheme();
			}
		}
		

		Torrimex.Navsuite.UI.Theme _currentTheme = null;
		
		/// <summary>
		/// A null theme leaves the current look unchanged. Applying a theme resets the back colour
		/// to the non-focused colour, which also clears any focus highlight.
		/// </summary>
		void RefreshTheme()
		{
			if (_currentTheme == null) return;
            this.button1.ForeColor = _currentTheme.GetColor("DialogFieldTitleForeColor");
            this._nonFocusedBackColor = _currentTheme.GetColor("DialogFieldTitleBackColor");
            this.button1.BackColor = this._nonFocusedBackColor;
            this.button1.Font = this._currentTheme.GetFont("DialogFieldTitleFont");
        }        

        #region IFocusable etc

        /// <summary>
        /// Redirected to the inner button, so the UserControl's own background is not what changes;
        /// ShowFocus reads and writes the same colour.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return button1.BackColor;
            }
            set
            {
                button1.BackColor = value;
            }
        }

        #region IFocusable
        public Size FocusSize 
        { 
            get { return this.Size; } 
        }

        public Point FocusCenter 
        {
            get
            {
                // The centre is computed in the parent's client coordinates and then converted to
                // screen coordinates: location (10,20) and size 200x40 give (110,40) before
                // conversion. Without a parent it is Point.Empty.
                Point p = this.Location;
                p.Offset(this.Width / 2, this.Height / 2);

                if (this.Parent!=null) 
                    return this.Parent.PointToScreen(p);
                else
                    return Point.Empty;
            }
        }
        public bool CanGetFocus { get { return this.Visible; } }
        public bool HandleFocusRequest(FocusRequest req) { return false; }

        
        public bool ShowFocus
        {
            get
            {
                // True only when the back colour exactly equals the focus colour.
                return button1.BackColor == _focusedBackColor;
            }
            set
            {
                button1.BackColor = value ? _focusedBackColor : _nonFocusedBackColor;
            }
        }

        public bool HandleTickKey()
        {
            button1_Click(this, EventArgs.Empty);
            // Returning true reports the tick key as handled here.
            return true;
        }

        public bool HandleCrossKey()
        {
            return false;
        }

        public void ReceiveFocusFrom(IFocusable previous)
        {
        }
        /// <summary>
        /// The explicit interface member returns the same control parent.
        /// </summary>
        System.Windows.Forms.Control IFocusable.Parent
        {
            get
            {
                return this.Parent;
            }
        }
        #endregion

        #endregion
    }
}
