using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Torrimex.Navsuite.UI;
using Torrimex.Navsuite.UICanvas;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for NavListBox.
	/// </summary>
	public class NavListBox : UserControl, IFocusable, IHasFocusManager, IHasTheme, INeedsCleanup, INavModalEditor
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The lable displaying the content 
		/// </summary>
		private Label lblContent;
		/// <summary>
		/// The title label.
		/// </summary>
		private Label lblTitle;

		/// <summary>
		/// The selection form- a popup displayed when the user clicks the mouse over the control.
		/// </summary>
		protected Form _selectionForm;

		/// <summary>
		/// The width of each entry in the popup
		/// </summary>
		protected int _ItemWidth;
		/// <summary>
		/// The height of each entry in the popup.
		/// </summary>
		protected int _ItemHeight;

		private FocusManager _focusManager;

		/// <summary>
		/// An event which is fired when an item is selected
		/// </summary>
		public event NavListboxItemSelectedEventHandler ItemSelected;

		/// <summary>
		/// A 2D aray containing the key value pairs which populate the control.
		/// The 2nd DIMENSION IS [KEY : VALUE].
		/// A 1D array would have increased lookup times passing the value of the selected item
		/// in the ItemSelected event.  The value of the item is passed, from which the key can be easily
		/// derived if necessary.
		/// </summary>
		private string[,] _listKeyValues;
		/// <summary>
		/// Gets or sets <see cref="_listKeyValues"/>.
		///	The Rank must equal 2, or an exception will be thrown.
		/// </summary>
		public string[,] ListKeyValues
		{
			get
			{
				return _listKeyValues;
			}
			set
			{
				// The value is stored before the rank check, so a rejected array is still kept in
				// the field after the exception.
				_listKeyValues = value;
				if (_listKeyValues != null && _listKeyValues.Rank != 2)
					throw new Exception("NavListBox.ListKeyValues must have 2 and only 2 dimensions");
			}
		}

		Theme _currentTheme;

		public Theme CurrentTheme
		{
			get
			{
				return _currentTheme;
			}
			set
			{
				_currentTheme = value;
				RefreshTheme();
			}
		}

		/// <summary>
		/// Does nothing until a theme is assigned, so the designer colours and fonts stay in effect
		/// while CurrentTheme is null.
		/// </summary>
		private void RefreshTheme()
		{
			if (_currentTheme == null)
				return;

			lblTitle.ForeColor = _currentTheme.GetColor("DialogFieldTitleForeColor");
			lblTitle.BackColor = _currentTheme.GetColor("DialogFieldTitleBackColor");
			lblTitle.Font = _currentTheme.GetFont("DialogFieldTitleFont");

			lblContent.ForeColor = _currentTheme.GetColor("DialogFieldValueForeColor");
			lblContent.BackColor = _currentTheme.GetColor("DialogFieldValueBackColor");
			lblContent.Font = _currentTheme.GetFont("DialogFieldValueFont");
			_normalColor = null;
		}

		/// <summary>
		/// Gets or sets the text which appears in the title box.
		/// </summary>
		public string Title
		{
			get
			{
				return lblTitle.Text;
			}
			set
			{
				lblTitle.Text = value;
			}
		}
		/// <summary>
		/// Gets or sets the text which appears in the content box.
		/// </summary>
		public string Content
		{
			get
			{
				return lblContent.Text;
			}
			set
			{
				lblContent.Text = value;
			}
		}

		/// <summary>
		/// Gets a <see cref="Boolean"/> indicating whether or not
		/// the selection form is visible. The selection form is a popup
		/// which appears when the user clicks/taps the control.
		/// </summary>
		public bool SelectionFormVisible
		{
			get
			{
				if (_selectionForm != null)
				{
					if (_selectionForm.Visible)
						return true;
					else
						return false;
				}
				else
					return false;
			}
		}

		/// <summary>
		/// The default constructor.
		/// </summary>
		public NavListBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// User painting with double buffering draws the control in one pass, avoiding flicker
			// when focus colours change.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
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
			lblTitle = new Label();
			lblContent = new Label();
			SuspendLayout();
			// 
			// lblTitle
			//  
			lblTitle.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)));
			lblTitle.BackColor = System.Drawing.Color.Silver;
			lblTitle.BorderStyle = BorderStyle.FixedSingle;
			lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblTitle.Location = new System.Drawing.Point(0, 0);
			lblTitle.Name = "lblTitle";
			lblTitle.Size = new System.Drawing.Size(144, 40);
			lblTitle.TabIndex = 1;
			lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			lblTitle.Click += new EventHandler(OpenSelectionForm);
			// 
			// lblContent
			// 
			lblContent.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)));
			lblContent.BackColor = System.Drawing.Color.White;
			lblContent.BorderStyle = BorderStyle.FixedSingle;
			lblContent.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblContent.ForeColor = System.Drawing.Color.Black;
			lblContent.Location = new System.Drawing.Point(144, 0);
			lblContent.Name = "lblContent";
			lblContent.Size = new System.Drawing.Size(144, 40);
			lblContent.TabIndex = 2;
			lblContent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			lblContent.Click += new EventHandler(OpenSelectionForm);
			// 
			// NavListBox
			//  
			BackColor = System.Drawing.Color.Silver;
			Controls.Add(lblContent);
			Controls.Add(lblTitle);
			Name = "NavListBox";
			Size = new System.Drawing.Size(288, 40);
			ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Event handler opens the selection popup.
		/// </summary>
		/// <param name="sender">The object raising the event.</param>
		/// <param name="e">Some eventArgs.</param>
		private void OpenSelectionForm(object sender, EventArgs e)
		{
			OpenSelectionForm();
		}

		/// <summary>
		/// Opens the selection popup.
		/// </summary>
		private void OpenSelectionForm()
		{
            // Moves outer focus onto this control before the popup opens, so tick and cross keys
            // keep routing here while it is shown.
            FocusManager focusMan = FocusManager.FindFocusManager(Parent);
            focusMan.SetFocus(this);

			// The popup is built once and then reused; CloseSelectionForm nulls it, so the next
			// open rebuilds it from the current ListKeyValues.
			if (_selectionForm == null)
				SetUpPopup();

			SetPopupLocation();

			// Moves the popup focus onto the entry whose text matches the shown content. Every
			// focusable control in the popup is cast to Label, so any control that is not a Label,
			// such as the scroller added by NavScrollableListBox, throws here.
			foreach (IFocusable canFocus in _focusManager.GetFocusableControls())
			{
				Label item = (Label)canFocus;
				if (item.Text == Content)
				{
					_focusManager.ForceFocus(canFocus);
					break;
				}
			}

			_selectionForm.Show();
			_focusManager.SetActive(InitFocus.Default);

			// Registers this control as the current modal editor so CloseEditor can dismiss the
			// popup from outside.
			NavEditorSingleton.Instance.CurrentEditor = this;
		}

		/// <summary>
		/// Closes the popup.
		/// </summary>
		private void CloseSelectionForm()
		{
			if (_selectionForm != null)
			{
				// cleared first: closing raises LostFocus, whose handler closes the pop-up again
				Form form = _selectionForm;
				_selectionForm = null;
				form.Close();
			}
		}
		/// <summary>
		/// Refreshes the form state.
		/// </summary>
		public void UpdateSelectionForm()
		{
			CloseSelectionForm();
			OpenSelectionForm();
		}

		/// <summary>
		/// Prepares controls for display in the popup. 
		/// </summary>
		protected virtual void SetUpPopup()
		{
			// The popup is one column of items, so the item count becomes the number of rows. With
			// 6 pairs and a 40 pixel high control, the popup is 240 pixels high and one item wide.
			int height = 0;
			int items = 0;
			int rows = 0;
			_ItemHeight = this.Height;
			_ItemWidth = CalculateItemWidth();

			// Get total # of items
			items = _listKeyValues.Length / 2;

			// Set up popup form
			_selectionForm = new Form();
			_selectionForm.FormBorderStyle = FormBorderStyle.None;
			_selectionForm.StartPosition = FormStartPosition.Manual;
			_selectionForm.ShowInTaskbar = false;
			_selectionForm.AutoScaleMode = AutoScaleMode.None;
			_selectionForm.Anchor = AnchorStyles.None;
			_selectionForm.Dock = DockStyle.None;
			_selectionForm.AutoScroll = false;

			rows = items;
			items = 1;

			height = _ItemHeight * rows;

			_selectionForm.Size = new Size(_ItemWidth * items, height);
			AddListBoxItems(_ItemWidth, _ItemHeight);

			// Losing focus closes the popup, which also discards it, so clicking elsewhere behaves
			// like cancelling.
			_selectionForm.LostFocus += new EventHandler(_selectionForm_LostFocus);

			_focusManager = new FocusManager();
			_focusManager.SetPolicy(new FocusPolicy1DVertical());

			// Indicate that this control contains the focusable items.
			_focusManager.SetFocusableControls(false, _selectionForm);
		}
		/// <summary>
		/// Returns the desired width of the popup.
		/// </summary>
		/// <returns></returns>
		private int CalculateItemWidth()
		{
			// The popup item is a quarter wider than the content label, e.g. a 144 pixel label
			// gives 180 pixel items.
			return this.lblContent.Width * 5 / 4;
		}
		/// <summary>
		/// Calculates and sets the location of the control.
		/// </summary>
		private void SetPopupLocation()
		{
			// Anchors the popup at the bottom-right corner of the title label, then RectUtils.Fit
			// moves it to lie within the owning form's client area.
			Point loc = new Point(lblTitle.Right, lblTitle.Height);

			Point locationOnScreen = this.lblTitle.Parent.PointToScreen(loc);
			Rectangle displayArea = this.lblTitle.FindForm().ClientRectangle;
			Rectangle rect = new Rectangle(locationOnScreen, _selectionForm.Size);
			_selectionForm.Location = RectUtils.Fit(displayArea, rect);
			_selectionForm.TopMost = true;
		}
		/// <summary>
		/// Adds Listbox items to the popup.
		/// </summary>
		/// <param name="itemWidth">The width of the listbox items.</param>
		/// <param name="itemHeight">The height of the listbox items.</param>
		private void AddListBoxItems(int itemWidth, int itemHeight)
		{
			NavListBoxItem  newItem = null;

			_selectionForm.Controls.Clear();

			for (int i = 0; i < _listKeyValues.Length / 2; i++ )
			{
				// Create New Control Item
				newItem = new NavListBoxItem();
				newItem.Size = new Size(itemWidth, itemHeight);
				newItem.Location = new Point(0, i * itemHeight);

				// Set Valid Properties
				newItem.Name = newItem.ItemValue = _listKeyValues[i, 0];
				newItem.ItemText = _listKeyValues[i, 1];
				newItem.CurrentTheme = _currentTheme;
				newItem.ItemSelected += new NavListboxItemSelectedEventHandler(ListItemSelected);

				_selectionForm.Controls.Add(newItem);
			}
		}
		/// <summary>
		/// Invoked when the user selects an item.
		/// Updates state and invokes any event handlers attached to 
		/// <see cref="ItemSelected"/>.
		/// </summary>
		/// <param name="sender">The object raising the event.</param>
		/// <param name="e">Event args.</param>
		private void ListItemSelected(object sender, NavListboxItemSelectedArgs e)
		{
			// Get the value of the item.
			lblContent.Text = e.ItemText;

			if (ItemSelected != null)
				ItemSelected(this, e);
			// The popup is closed after subscribers run, so handlers still see it open.
			CloseSelectionForm();
		}

		/// <summary>
		/// Invoked when the form loses focus.
		/// Closes the selection form.
		/// </summary>
		/// <param name="sender">The object raising the event.</param>
		/// <param name="e">Event args.</param>
		private void _selectionForm_LostFocus(object sender, EventArgs e)
		{
			CloseSelectionForm();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// The title takes 70% of the width and the content takes the rest, e.g. 288 pixels
			// splits into 201 and 87.
			lblTitle.Size = new Size(this.Width * 7 / 10, this.Height);
			lblContent.Size = new Size(this.Width - lblTitle.Width, this.Height);
			lblTitle.Location = new Point(0, 0);
			lblContent.Location = new Point(this.Width - lblContent.Width, 0);
		}

		#region IFocusable Members

		Control IFocusable.Parent
		{
			get
			{
				return this.Parent;
			}
		}

		public Size FocusSize
		{
			get
			{
				return this.Size;
			}
		}

		public Point FocusCenter
		{
			get
			{
				Point pt = this.Location;
				pt.Offset(this.Width >> 1, this.Height >> 1);

				if (this.Parent != null)
					return this.Parent.PointToScreen(pt);
				else
					return Point.Empty;
			}
		}

		public bool CanGetFocus
		{
			get
			{
				return this.Visible;
			}
		}

		public bool HandleFocusRequest(FocusRequest req)
		{
			// While the popup is open, arrow requests move between its items; returning false lets
			// the outer manager move focus off this control instead.
			if (this._selectionForm != null && this._selectionForm.Visible)
			{
				this._focusManager.GoFocus(req);
				return true;
			}
			else
				return false;
		}

		Color? _normalColor;

		/// <summary>
		/// Focus is shown in lblContent's colour, which the getter reads back.
		/// </summary>
		public bool ShowFocus
		{
			get
			{
				return lblContent.BackColor == Color.CornflowerBlue;
			}
			set
			{
				// The pre-focus colour is captured on first use after each theme change, so the
				// theme's colour comes back when focus leaves.
				if (!_normalColor.HasValue)
					_normalColor = lblContent.BackColor;
				lblContent.BackColor = value ? Color.CornflowerBlue : _normalColor.Value;
				this.Invalidate();
			}
		}

		public bool HandleTickKey()
		{
			if (this._selectionForm != null && this._selectionForm.Visible)
			{
				IFocusable ifocus = this._focusManager.GetFocus();
				return ifocus != null && ifocus.HandleTickKey();
			}
			else
			{
				// A tick with the popup closed opens it and reports the key as handled.
				OpenSelectionForm();
				return true;
			}
		}

		public bool HandleCrossKey()
		{
			if (this._selectionForm != null && this._selectionForm.Visible)
			{
				CloseSelectionForm();
				return true;
			}
			
			return false;
		}

		#endregion

		#region IHasFocusManager Members

		public FocusManager GetFocusManager()
		{
			return _focusManager;
		}

		#endregion

		public override string ToString()
		{
			return "NavListBox: " + lblTitle.Text;
		}

		#region IFocusable Members

		public void ReceiveFocusFrom(IFocusable previous)
		{

		}

		#endregion

		#region INeedsCleanup Members

		public void CleanUp()
		{
			CloseSelectionForm();
		}

		#endregion

		#region INavModalEditor Members

		public void CloseEditor()
		{
			CloseSelectionForm();
		}

		#endregion
	}

	public class NavScrollableListBox : NavListBox
	{
		private int _MaxVisibleItems;
		public int MaxVisibleItems
		{
			get
			{
				return _MaxVisibleItems;
			}
		}

		public NavScrollableListBox()
		{
			Name = "NavScrollableListBox";
		}

		protected override void SetUpPopup()
		{
			base.SetUpPopup();

			NavScroller scroller = new NavScroller(CurrentTheme);
			scroller.Location = new Point(_ItemWidth, 0);
			scroller.Maximum = ListKeyValues.Length / 2;
            scroller.ScrollerChanged += new ScrollerValueChangedDelegate(_scroller_ScrollerChanged);
			scroller.ScrollerClosed += new ScrollerValueChangedCloseDelegate(_scroller_ScrollerClosed);

			_selectionForm.Size = new Size(_ItemWidth + scroller.Width, scroller.Height);
			_selectionForm.Controls.Add(scroller);

			// The item controls are sized for the full list, while the scroller's height limits
			// how many rows are visible, e.g. 200 / 40 gives 5.
			_MaxVisibleItems = scroller.Height / _ItemHeight;
		}

		// Close the popup when the scrollbar is closed
		private void _scroller_ScrollerClosed(object sender, NavScrollerEventArgs e)
		{
			_selectionForm.Hide();
		}

		// Set the text of the popup items when the scroll position changes
		private void _scroller_ScrollerChanged(object sender, NavScrollerEventArgs e)
		{
			// Value is 1-based. Clamps the first visible index so the last page stays full, e.g. 10
			// items, 5 visible and value 7 gives an offset of 5 (10 - 5); a list shorter than a
			// page is not scrolled.
			int offset = ((e.Value - 1) + MaxVisibleItems) >= (ListKeyValues.Length / 2) ? Math.Max((ListKeyValues.Length / 2) - MaxVisibleItems, 0) : e.Value - 1;

			for (int i = 0; i < MaxVisibleItems && i < ListKeyValues.Length / 2; i++)
			{
				// Items are found by the keys of the first MaxVisibleItems rows, as given at build
				// time. Once ItemValue changes, the control's Name still holds its original key,
				// so lookups keep working.
				if (_selectionForm.Controls.ContainsKey(ListKeyValues[i,0]))
				{
					int desiredIndex = i + offset;
					Control[] controls = _selectionForm.Controls.Find(ListKeyValues[i, 0], false);
					if ((controls != null) && (controls.Length > 0))
					{
						NavListBoxItem item = controls[0] as NavListBoxItem;

						if (item != null)
						{
							item.ItemValue = ListKeyValues[desiredIndex, 0];
							item.ItemText = ListKeyValues[desiredIndex, 1];
						}
					}
				}
			}
		}
	}
}
