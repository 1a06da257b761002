/*
 * Edits a GlobePoint in a dialog: a NavPositionPanel shows the position as focusable boxes, and an
 * on-screen keypad of digit buttons and an NSEW toggle writes into whichever NavEnumBox the focus
 * manager has focused. Soft keys for Toggle Format, OK and Cancel are built in the constructor and
 * placed in the dialog menu by SetupSoftKeyMenu. OK raises PositionEditComplete with the panel's
 * position, then closes; Cancel only raises OnEditFormClosed, then closes. OnResize lays out the
 * keypad from the panel size, and RefreshTheme reapplies theme keys to every keypad button and the
 * soft keys.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;


namespace Torrimex.Navsuite.Common.UI
{
	public class NavPositionEditForm : NavEditDialog
	{
		#region Private Variables

		/// <summary>
		/// Hosts the position editor and the keypad; InitializeComponent adds it to the inherited
		/// back panel.
		/// </summary>
		private Panel positionPanel;
		private NavPositionPanel posEditor;
		private MultiButton button1;
		private MultiButton button2;
		private MultiButton button3;
		private MultiButton button4;
		private MultiButton button5;
		private MultiButton button6;
		private MultiButton button7;
		private MultiButton button8;
		private MultiButton button9;
		private MultiButton button0;
		/// <summary>
		/// Flips the next two-value box to the right of the focus instead of entering a digit.
		/// </summary>
		private MultiButton btnToggleNSEW;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the NavPositionEditForm class.
		/// </summary>
		/// <param name="currentPosition">Position to edit</param>
		/// <param name="currentPositionFormat">The current format to use for displaying the position</param>
		public NavPositionEditForm(GlobePoint currentPosition, PositionFormat currentPositionFormat, string formatChangeText)
		{
			// Must run first: it creates the keypad buttons and posEditor that the handlers below
			// are attached to.
			InitializeComponent(currentPosition, currentPositionFormat);

			// Buttons for SoftKeyMenu
			_btnOK = new MultiButton();

			_btnOK.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
			_btnOK.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
			_btnOK.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
			_btnOK.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			_btnOK.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			_btnOK.KeyFontMain = "BtnTextFontMainDefault";

			_btnOK.Name = "btnOk";
			_btnOK.Text = LT.Get("Ok");
			_btnOK.DomainData = "";
			_btnOK.StateChanged += new MultiChangedEventHandler(_editForm_Ok_Clicked);
			_btnOK.Visible = true;

			_btnCancel = new MultiButton();

			_btnCancel.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
			_btnCancel.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
			_btnCancel.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
			_btnCancel.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			_btnCancel.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			_btnCancel.KeyFontMain = "BtnTextFontMainDefault";

			_btnCancel.Name = "btnCancel";
			_btnCancel.Text = LT.Get("Cancel");
			_btnCancel.DomainData = "";
			_btnCancel.StateChanged += new MultiChangedEventHandler(_editForm_CancelClicked);
			_btnCancel.IsReturn = true;
			_btnCancel.Visible = true;

			// The third soft key switches the display format of the position panel.
			_btnToggleFormat = new MultiButton();

			_btnToggleFormat.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
			_btnToggleFormat.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
			_btnToggleFormat.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
			_btnToggleFormat.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			_btnToggleFormat.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			_btnToggleFormat.KeyFontMain = "BtnTextFontMainDefault";

			_btnToggleFormat.Name = "btnToggleFormat";
			_btnToggleFormat.Text = LT.Get("Toggle|Format");
			_btnToggleFormat.DomainData = "";
			_btnToggleFormat.StateChanged += new MultiChangedEventHandler(_editForm_ToggleFormat_Clicked);
			_btnToggleFormat.Visible = true;

			// User painting with double buffering, drawn entirely in the paint message, reduces
			// flicker when the keypad is redrawn.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			// All ten digit buttons share one handler, which takes the digit from the button's
			// Text set in InitializeComponent.
			button0.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
			button1.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
			button2.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
			button3.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
			button4.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
			button5.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
			button6.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
			button7.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
			button8.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);
			button9.StateChanged += new MultiChangedEventHandler(NumberButton_StateChanged);

			btnToggleNSEW.StateChanged += new MultiChangedEventHandler(NSEW_StateChanged);
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// The digit is offered to the focused box through SelectedValue, and focus moves right
		/// only if the box accepted it. Example: a digit box at "3", tap 5: it now reads "5" and
		/// focus moves on. If the validator rejects 5, the box stays at "3" and focus stays.
		/// </summary>
		private void NumberButton_StateChanged(object sender, MultiChangedEventArgs args)
		{
			MultiButton button = (MultiButton)sender;
			FocusManager fm = FocusManagerProvider.GetFocusManager();
			NavEnumBox box = fm.GetFocus() as NavEnumBox;
			if (box != null)
			{
				box.SelectedValue = button.Text;
				if (box.SelectedValue == button.Text)
				{
					fm.GoFocus(FocusRequest.Right);
				}
			}
		}

		/// <summary>
		/// Starting at the focused box, moves right until it reaches a two-value box, flips it,
		/// then moves one more step right.
		/// </summary>
		private void  NSEW_StateChanged(object sender, MultiChangedEventArgs args)
		{
			FocusManager fm = FocusManagerProvider.GetFocusManager();

			NavEnumBox box = fm.GetFocus() as NavEnumBox;
			while(box != null)
			{
				if (box.Count == 2) 
				{
					box.Index = 1 - box.Index;
					fm.GoFocus(FocusRequest.Right);
					return;
				}
				// The loop ends when focus lands on something that is not a NavEnumBox, or on
				// nothing.
				box = fm.GoFocus(FocusRequest.Right) as NavEnumBox;
			}
		}


		#endregion

		#region Methods

		/// <summary>
		/// Resize our display when the form is resized
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected override void OnResize(EventArgs e)
		{
			// Lays out the keypad as a grid below the editor: columns 7-4-1-0, 8-5-2 and 9-6-3,
			// then NSEW on the top row of a fourth column.
			base.OnResize(e);

			// InitializeComponent has not created the controls yet, so there is nothing to lay
			// out.
			if (button1 == null)
			{
				return;
			}

			positionPanel.Location = _availableRegion.Location;
			positionPanel.Size = _availableRegion.Size;

			// Each button is a sixth of the panel in each direction; for example, a 240x300 panel
			// gives 40x50 buttons.
			Size buttonSize = new Size(positionPanel.Width / 6, positionPanel.Height / 6);
			button1.Size = buttonSize;
			button2.Size = buttonSize;
			button3.Size = buttonSize;
			button4.Size = buttonSize;
			button5.Size = buttonSize;
			button6.Size = buttonSize;
			button7.Size = buttonSize;
			button8.Size = buttonSize;
			button9.Size = buttonSize;
			button0.Size = buttonSize;
			btnToggleNSEW.Size = buttonSize;

			// Gaps between columns and rows; with the 240x300 panel, an editor bottom of 60 and
			// 40x50 buttons, both come to 10. The first column is then at x 10 and the rows at y
			// 60, 120, 180 and 240.
			int xSpace = (positionPanel.Width - (button1.Width * 5)) / 4;
			int ySpace = (positionPanel.Height - posEditor.Bottom - (button1.Height * 4)) / 4;
			int top = posEditor.Bottom;

			button7.Location = new Point(xSpace, top);
			button4.Location = new Point(button7.Left, button7.Bottom + ySpace);
			button1.Location = new Point(button4.Left, button4.Bottom + ySpace);
			button0.Location = new Point(button1.Left, button1.Bottom + ySpace);

			button8.Location = new Point(button7.Right + xSpace, button7.Top);
			button5.Location = new Point(button8.Left, button8.Bottom + ySpace);
			button2.Location = new Point(button5.Left, button5.Bottom + ySpace);

			button9.Location = new Point(button8.Right + xSpace, button8.Top);
			button6.Location = new Point(button9.Left, button9.Bottom + ySpace);
			button3.Location = new Point(button6.Left, button6.Bottom + ySpace);

			btnToggleNSEW.Location = new Point(button9.Right + xSpace, button9.Top);
			
			// Soft-key sizes come from the theme, so they are set only once the buttons and a
			// theme both exist.
			if (_btnOK != null && _btnCancel != null && _currentTheme != null)
			{
				Size btnSize = _currentTheme.GetSize(ThemeSize.EditDialogSmallButtonSize);

				_btnToggleFormat.CurrentTheme = _currentTheme;
				_btnToggleFormat.Size = btnSize;

				_btnOK.CurrentTheme = _currentTheme;
				_btnOK.Size = btnSize;

				_btnCancel.CurrentTheme = _currentTheme;
				_btnCancel.Size = btnSize;

			}
		}

		/// <summary>
		/// Refresh the theme for our components
		/// </summary>
		protected override void RefreshTheme()
		{
			// Reads _currentTheme without a null check, so a theme must be set before this runs.
			base.RefreshTheme();
			MultiButton btn;

			// posEditor is not a MultiButton, so the loop skips it; it receives the theme
			// separately at the end.
			foreach (Control c in positionPanel.Controls)
			{
				btn = c as MultiButton;
				if (btn != null)
				{
					btn.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
					btn.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
					btn.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
					btn.KeyInactiveBackgroundImage = "RightMenuBtnDefaultInactive";
					btn.KeyFontMain = "DialogTextHeadingFont";
					btn.KeyFontValue = "BtnTextFontValueDefault";
					btn.KeyTextColorEnabled = "BtnTextColorDefaultActive";
					btn.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
					btn.KeyAdditionalTextColorEnabled = "BtnAddTextColorDefaultActive";
					btn.CurrentTheme = _currentTheme;
				}
			}

			_btnToggleFormat.CurrentTheme = _currentTheme;
			// The soft keys take fixed positions from the theme rather than from OnResize.
			_btnToggleFormat.Location = _currentTheme.GetLocation(ThemeLocation.NavEditFormToggleFormatButton);

			_btnOK.CurrentTheme = _currentTheme;
			_btnOK.Location = _currentTheme.GetLocation(ThemeLocation.EditDialogOkButtonLocation);

			_btnCancel.CurrentTheme = _currentTheme;
			_btnCancel.Location = _currentTheme.GetLocation(ThemeLocation.EditDialogCancelButtonLocation);

			posEditor.CurrentTheme = _currentTheme;
		}

		/// <summary>
		/// Setup the soft key menu
		/// </summary>
		public override void SetupSoftKeyMenu()
		{
			// One panel holds all three soft keys in the order toggle, OK, cancel; it is made
			// current only after the buttons are added.
			base.SetupSoftKeyMenu();

			DialogMenu.AddPanel("MainPanel");
			DialogMenu.CurrentTheme = _currentTheme;
			DialogMenu.AddButton("MainPanel", _btnToggleFormat);

			DialogMenu.AddButton("MainPanel", _btnOK);
			DialogMenu.AddButton("MainPanel", _btnCancel);

			DialogMenu.SetCurrentPanel("MainPanel");
		}

		/// <summary>
		/// Handle the OK click
		/// </summary>
		/// <param name="sender">Object doing the sending</param>
		/// <param name="e">Event arguments</param>
		private void _editForm_Ok_Clicked(object sender, MultiChangedEventArgs e)
		{
			OK();
		}

		private void OK()
		{
			// The position is read from the editor when OK is pressed, and the event is raised
			// before Close so handlers run while the form still exists.
			PositionEditEventArgs args = new PositionEditEventArgs(this.posEditor.Position);
			OnPositionEditComplete(args);
			Close();
		}

		/// <summary>
		/// Handle the cancel click
		/// </summary>
		/// <param name="sender">Object doing the sending</param>
		/// <param name="e">Event arguements</param>
		private void _editForm_CancelClicked(object sender, MultiChangedEventArgs e)
		{
			Cancel();				
		}

		private void Cancel()
		{
			// No position is reported; listeners only learn that the form closed.
			OnEditFormClosed(System.EventArgs.Empty);
			Close();
		}

		/// <summary>
		/// Handle the ToggleFormat click
		/// </summary>
		/// <param name="sender">Object doing the sending</param>
		/// <param name="e">Event arguements</param>
		private void _editForm_ToggleFormat_Clicked(object sender, MultiChangedEventArgs e)
		{
			// Changes only how posEditor displays the position.
			this.posEditor.ToggleFormat();
		}

		#endregion

		#region Events
		/// <summary>
		/// PositionEdit events
		/// </summary>
		public event PositionChangedEventHandler PositionEditComplete;

		/// <summary>
		/// On Edit Complete
		/// </summary>
		/// <param name="e">Event arguments</param>
		public virtual void OnPositionEditComplete(PositionEditEventArgs e)
		{
			// With no subscribers the event is skipped without error.
			if (PositionEditComplete != null)
			{
				PositionEditComplete(this, e);
			}
		}
		#endregion

		#region Private Methods
		private IContainer components;
		MultiButton _btnOK;
		MultiButton _btnCancel;
		MultiButton _btnToggleFormat;

		/// <summary>
		/// Creates the panel, editor and keypad. Digits are labelled and named by array index, so
		/// button i shows i. Every keypad button is non-focusable, so focus stays on the editor's
		/// boxes, and the 75x44 sizes last until OnResize.
		/// </summary>
		private void InitializeComponent(GlobePoint pos, PositionFormat fmt)
		{
			this.positionPanel = new System.Windows.Forms.Panel();
			this.posEditor = new NavPositionPanel(pos, fmt);
			this.button1 = new MultiButton();
			this.button2 = new MultiButton();
			this.button3 = new MultiButton();
			this.button4 = new MultiButton();
			this.button5 = new MultiButton();
			this.button6 = new MultiButton();
			this.button7 = new MultiButton();
			this.button8 = new MultiButton();
			this.button9 = new MultiButton();
			this.button0 = new MultiButton();
			this.btnToggleNSEW = new MultiButton();
			this.SuspendLayout();
			// 
			// positionPanel
			// 
			this.positionPanel.BackColor = System.Drawing.Color.Silver;
			this.positionPanel.VisibleChanged += new EventHandler(positionPanel_VisibleChanged);
			// 
			// posEditor
			// 
			this.posEditor.BackColor = System.Drawing.Color.Silver;
			this.posEditor.Name = "posEditor";
			this.posEditor.Padding = new System.Windows.Forms.Padding(5);
			// 
			// button1 .. 9 and 0
			// 
			MultiButton[] buttons = new MultiButton[] { button0, button1, button2, button3, button4, button5, button6, button7, button8, button9 };
			this.SuspendLayout();
			this.positionPanel.Controls.Add(posEditor);
			for (int i = 0; i < buttons.Length; i++)
			{
				MultiButton btn = buttons[i];
				btn.Text = i.ToString();

				btn.Name = "button" + i;
				btn.Size = new System.Drawing.Size(75, 44);
				btn.IsFocusable = false;
				positionPanel.Controls.Add(btn);
			}

			// Toggle button and add controls to panel
			btnToggleNSEW.Text = LT.Get("Toggle|NSEW");
			btnToggleNSEW.Name = "btnToggleNSEW";
			btnToggleNSEW.Size = new System.Drawing.Size(75, 44);
			btnToggleNSEW.IsFocusable = false;

			positionPanel.Controls.Add(btnToggleNSEW);
			_backPanel.Controls.Add(positionPanel);
			this.ResumeLayout(false);

			// 
			// NavPositionEditForm
			// 
			this.Name = "NavPositionEditForm";
			this.BackColor = System.Drawing.Color.Silver;
			this.Padding = new System.Windows.Forms.Padding(5);
			this.Text = "NavPositionEditForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		 }

		void positionPanel_VisibleChanged(object sender, EventArgs e)
		{
			// Redraws the editor whenever the panel is shown or hidden.
			posEditor.Invalidate();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
            
			}
			base.Dispose(disposing);
		}



		#endregion

		/// <summary>
		/// Shows or hides the whole keypad, NSEW included; the soft keys are not affected.
		/// </summary>
		internal void UseButtons(bool visible)
		{
			button0.Visible = visible;
			button1.Visible = visible;
			button2.Visible = visible;
			button3.Visible = visible;
			button4.Visible = visible;
			button5.Visible = visible;
			button6.Visible = visible;
			button7.Visible = visible;
			button8.Visible = visible;
			button9.Visible = visible;
			btnToggleNSEW.Visible = visible;
		}
	}

	#region EventArgs related Classes
	/// <summary>
	/// Holds event arguments for a completed position edit
	/// </summary>
	public class PositionEditEventArgs : EventArgs
	{
		/// <summary>
		/// The position handed to PositionEditComplete; it is read-only after construction.
		/// </summary>
		private GlobePoint _position;

		/// <summary>
		/// The edited position
		/// </summary>
		public GlobePoint Position
		{
			get { return _position; }
		}

		/// <summary>
		/// Initializes a new instance of the PositionEditEventArgs class.
		/// </summary>
		/// <param name="pos">The Position that this event holds</param>
		public PositionEditEventArgs(GlobePoint pos)
		{
			_position = pos;
		}
	}
	#endregion
}
