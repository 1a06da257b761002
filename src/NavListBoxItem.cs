using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for NavListBoxItem.
	/// </summary>
	public class NavListBoxItem : System.Windows.Forms.Label, IFocusable
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// NavListBoxItem
		/// </summary>
		public NavListBoxItem()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The brush colour comes from _currentTheme, so without a theme only the label is
            // drawn; the item cannot show focus then anyway.
            if (_currentTheme == null)
                return;
            using (System.Drawing.Brush b = new SolidBrush(_currentTheme.GetColor("ListItemBackColor")))
            {
                // CornflowerBlue marks the focused state set by ShowFocus; only then are the top
                // and bottom bands and the pointer triangle drawn.
                if (this.BackColor == System.Drawing.Color.CornflowerBlue)
                {
                    e.Graphics.FillRectangle(b, new Rectangle(0, 0, Width, 7));
                    e.Graphics.FillRectangle(b, new Rectangle(0, Height - 9, Width, 7));

                    // Centres the 12-pixel-high triangle vertically, 2 pixels from the left edge.
                    e.Graphics.TranslateTransform(2f, (Height / 2.0f) - 6f);
                    e.Graphics.FillPolygon(b, _Triangle);
                }
            }
        }

        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.Color.Beige;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Size = new System.Drawing.Size(248, 48);
			this.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		}

		/// <summary>
		/// ItemSelected: event which is raised when an item is selected from the box
		/// </summary>
		public event NavListboxItemSelectedEventHandler ItemSelected; 
	
		/// <summary>
		/// _itemValue - text field to hold the value of the listbox item as an string
		/// </summary>
		private string _itemValue = string.Empty;
	
		/// <summary>
		/// raise events when user selects this item
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);

			//rise listboxItemSelectedEvent
			if(ItemSelected != null)
				ItemSelected(this, new NavListboxItemSelectedArgs(this._itemValue, this.Text));
		}

		/// <summary>
		/// Stays null until CurrentTheme is set; the focus marks and ShowFocus depend on it.
		/// </summary>
		private Theme _currentTheme = null;

		public Theme CurrentTheme
		{
			set
			{
				this._currentTheme = value;
				this.RefreshTheme();
			}
		}

		private void RefreshTheme()
		{
			if (null != this._currentTheme)
			{
				this.ForeColor = _currentTheme.GetColor("ListItemForeColor");
				this.BackColor = _currentTheme.GetColor("ListItemBackColor");
				this.Font = _currentTheme.GetFont("ListItemFont");
			}
		}

		/// <summary>
		/// ItemValue - public property exposing _itemValue
		/// </summary>
		public string ItemValue
		{
			get{return _itemValue;}
			set
			{
				_itemValue = value;
			}
		}

		

		/// <summary>
		/// ItemText - public property exposing the Text property
		/// </summary>
		public string ItemText
		{
			get{return this.Text;}
			set{this.Text = value;}
		}

        public Size FocusSize
        {
            get { return this.Size; }
        }

        public Point FocusCenter
        {
            get 
            {
                Point pt = this.Location;
                if (Parent != null)
                {
                    // Returns the screen position of the top left corner, not the middle as the
                    // name suggests; Point.Empty when unparented.
                    return Parent.PointToScreen(pt);
                }
                return Point.Empty;
            }
        }

        public bool CanGetFocus
        {
            get { return true; }
        }

        public bool HandleFocusRequest(FocusRequest req)
        {
            return false;
        }

        public bool ShowFocus
        {
            // Focus is held only in the background colour, so a theme whose list colour is
            // CornflowerBlue always reads as focused.
            get { return (this.BackColor == Color.CornflowerBlue); }
            set 
            {
                // Without a theme, focus changes are ignored and the item never shows focus.
                if (_currentTheme != null)
                    this.BackColor = value ? System.Drawing.Color.CornflowerBlue : _currentTheme.GetColor("ListItemBackColor"); 
                
            }
        }

        public bool HandleTickKey()
        {
            // The tick key behaves like a click, so ItemSelected fires the same way.
            this.OnClick(EventArgs.Empty);
            return true;
        }

        public bool HandleCrossKey()
        {
            return false;
        }

        public void ReceiveFocusFrom(IFocusable previous)
        {
        }

        Control IFocusable.Parent
        {
            get { return this.Parent; }
        }

        /// <summary>
        /// Pointer shape, 6 pixels wide and 12 high, drawn on the focused item.
        /// </summary>
        private static Point[] _Triangle = new Point[] { new Point(0, 0), new Point(0, 12), new Point(6, 6) };

    }

	#region EventArgs for NavListboxItemSelectedEventHandler

	/// <summary>
	/// Summary description for NavListboxItemSelectedArgs.
	/// </summary>
	public class NavListboxItemSelectedArgs : System.EventArgs
	{
		/// <summary>
		/// NavListboxItemSelectedArgs
		/// </summary>
		/// <param name="itemValue"></param>
		/// <param name="itemText"></param>
		public NavListboxItemSelectedArgs(string itemValue, string itemText)
		{
			this._itemValue = itemValue;
			this._itemText = itemText;
		}
		
		private string _itemValue;
		private string _itemText;

		/// <summary>
		/// the value of the selected item
		/// </summary>
		public string ItemValue
		{
			get{return _itemValue;}
		}

		/// <summary>
		/// the text of the selected item
		/// </summary>
		public string ItemText
		{
			get{return _itemText;}
		}

	}

	#endregion
}
