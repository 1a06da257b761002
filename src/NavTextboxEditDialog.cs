using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.Logging;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Creates and runs a custom wrap-around aware edit textbox with a visual keyboard.
	/// </summary>
	public partial class NavTextboxEditDialog : NavEditDialog
	{
		#region Private Fields

		private const int NUM_BUTTON_ROWS = 5;
		private const int NUM_BUTTON_COLUMNS = 10;
		private const int LAST_ROW_INDEX = 4;
		private const int LAST_COLUMN_INDEX = 9;

		///Shift state flag		
		private bool _shiftClicked;
		
		///Special Characters state flag
		private bool _moreCharsClicked;

		///Caps Lock on/off flag
		private bool _capsLockOn;

		///Multi-select is on/off flag
		private bool _multiSelectOn;

		///Keyboard buttons against which possible cursor movements are handled.
		private NavOnscreenKBButton[,] _buttons = new NavOnscreenKBButton[NUM_BUTTON_ROWS, NUM_BUTTON_COLUMNS];

		///Font shared by the keyboard buttons
		private Font _buttonFont = new System.Drawing.Font("Arial", 16F, FontStyle.Bold);

		///Text the dialog was opened with
		private string _originalValue = string.Empty;

		///Button that toggles shift-status
		private NavOnscreenKBButton btnShift;
		
		///Button that toggles additional character set availability
		private NavOnscreenKBButton btnMoreChars;

		///Button that emits an empty character
		private NavOnscreenKBButton btnSpace;

		///Button that sends cursor to next unselected character in textbox
		private NavOnscreenKBButton btnRightArrow;

		///Button that deletes a character in the textbox
		private NavOnscreenKBButton btnDelete;

		///Button that sends cursor to previous unselected character in textbox
		private NavOnscreenKBButton btnLeftArrow;

		///Button that deletes a character and moves the cursor back one space
		private NavOnscreenKBButton btnBackspace;
	
		//set once the keyboard buttons have been created
		private bool _buttonsInitialised;
		
		private int _currentButtonRowIndex;
		private int _currentButtonColumnIndex;

		private System.Windows.Forms.RichTextBox txtContent;
		private System.Windows.Forms.Panel keyPadPanel;
		private System.Windows.Forms.Label lblMessage;
		private MultiButton btnOK;
		private MultiButton btnCancel;

		private MultiButton btnSelectVKeyboard;
		private MultiButton btnClear;
		private MultiButton btnCapsLock;

		private char[,] _keyboard;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Statics

		//Special character sets
		internal static char[,] _abcLayout = new char[NUM_BUTTON_ROWS, NUM_BUTTON_COLUMNS]
			{
				{'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j'},
				{'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't'},
				{'u', 'v', 'w', 'x', 'y', 'z', '.', ',', ':', ';'},
				{'1', '2', '3', '4', '5', '6', '7', '8', '9', '0'},
				{'(', ')', '<', '>', '/', '-', '+', '*', '=', '#'}
			};

		internal static char[,] _usLayout = new char[NUM_BUTTON_ROWS, NUM_BUTTON_COLUMNS]
			{
				{'q', 'w', 'e', 'r', 't', 'y', 'u', 'i', 'o', 'p'},
				{'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 'l', ';'},
				{'z', 'x', 'c', 'v', 'b', 'n', 'm', ',', '.', '/'},
				{'1', '2', '3', '4', '5', '6', '7', '8', '9', '0'},
				{'(', ')', '<', '>', ':', '-', '+', '*', '=', '#'}
			};

		internal static char[,] _moreCharacters = new char[,]
			{
				{'å', 'ä', 'ë', 'ï', 'ö', 'ü', 'ç', 'ð', 'þ', 'ß'},
				{'æ', 'à', 'è', 'ì', 'ò', 'ù', '[', ']', '%', '^'},
				{'œ', 'â', 'ê', 'î', 'ô', 'û', '!', '?', '²', '\\'},
				{'ý', 'á', 'é', 'í', 'ó', 'ú', '±', '\'', '"', '°'},
				{'@', 'ã', '€', 'ø', 'õ', 'ñ', '¤', '$', '£', '§'}
			};

		#endregion

		#region Constructor, Finalizer & Dispose

		public NavTextboxEditDialog(string content)
		{
			InitializeComponent();

			_originalValue = content ?? string.Empty;

			#region set-up menu buttons
			// SoftKeyMenu BUTTONS
			//

			// Select Keyboard
			this.btnSelectVKeyboard = new MultiButton();
			btnSelectVKeyboard.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
			btnSelectVKeyboard.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
			btnSelectVKeyboard.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
			btnSelectVKeyboard.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			btnSelectVKeyboard.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			btnSelectVKeyboard.KeyFontMain = "BtnTextFontMainDefault";
			btnSelectVKeyboard.Type = ButtonType.Toggle;
			btnSelectVKeyboard.Name = "btnSelectVKeyboard";
			btnSelectVKeyboard.Text = LT.Get("Keyboard");
			btnSelectVKeyboard.DomainData = "";
			btnSelectVKeyboard.StateChanged += new MultiChangedEventHandler(this.OnSelectVKeyboard);
			btnSelectVKeyboard.Visible = true;
			MultiButtonTemplate bt1 = new MultiButtonTemplate("abc"  ,ButtonState.Enabled, "abc", new System.Drawing.Point(-1,-1));
			btnSelectVKeyboard.AddChild(bt1);
			MultiButtonTemplate bt2 = new MultiButtonTemplate("qwerty"  ,ButtonState.Enabled, "qwerty", new System.Drawing.Point(-1,-1));
			btnSelectVKeyboard.AddChild(bt2);

			// The product code picks the starting layout: alphabetical for one product, QWERTY for
			// the rest. The softkey value is set to match.
			if( AppSettingsHelper.Product == ProductCode.IS )
			{
				_keyboard = _abcLayout;
				btnSelectVKeyboard.SetValue("abc");
			}
			else
			{
				_keyboard = _usLayout;
				btnSelectVKeyboard.SetValue("qwerty");
			}
			//

			// Clear Button
			this.btnClear = new MultiButton();
			btnClear.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
			btnClear.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
			btnClear.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
			btnClear.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			btnClear.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			btnClear.KeyFontMain = "BtnTextFontMainDefault";
			btnClear.Type = ButtonType.Toggle;
			btnClear.Name = "btnClear";
			btnClear.Text = LT.Get("Clear");
			btnClear.DomainData = "";
			btnClear.StateChanged += new MultiChangedEventHandler(this.OnClear);
			btnClear.Visible = true;
			btnClear.Type = ButtonType.Toggle;
			//

			// Select Caps Lock
			this.btnCapsLock = new MultiButton();
			btnCapsLock.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
			btnCapsLock.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
			btnCapsLock.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
			btnCapsLock.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			btnCapsLock.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			btnCapsLock.KeyFontMain = "BtnTextFontMainDefault";
			btnCapsLock.Type = ButtonType.Toggle;
			btnCapsLock.Name = "btnCapsLock";
			btnCapsLock.Text = LT.Get("Caps Lock");
			btnCapsLock.DomainData = "";
			btnCapsLock.StateChanged += new MultiChangedEventHandler(this.OnCapsLock);
			btnCapsLock.Visible = true;
			MultiButtonTemplate btn3 = new MultiButtonTemplate("On"  ,ButtonState.Enabled, LT.Get("On"), new System.Drawing.Point(-1,-1));
			btnCapsLock.AddChild(btn3);
			MultiButtonTemplate btn4 = new MultiButtonTemplate("Off"  ,ButtonState.Enabled, LT.Get("Off"), new System.Drawing.Point(-1,-1));
			btnCapsLock.AddChild(btn4);
			btnCapsLock.SetValue("Off");


			// OK Button
			this.btnOK = new MultiButton();
			btnOK.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
			btnOK.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
			btnOK.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
			btnOK.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			btnOK.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			btnOK.KeyFontMain = "BtnTextFontMainDefault";
			btnOK.Name = "btnOk";
			btnOK.Text = LT.Get("Ok");
			btnOK.DomainData = "";
			btnOK.StateChanged += new MultiChangedEventHandler(this.DoOk);
			btnOK.Visible = true;	

			//  Cancel Button
			this.btnCancel = new MultiButton();
			btnCancel.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
			btnCancel.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
			btnCancel.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
			btnCancel.KeyTextColorEnabled = "BtnTextColorDefaultActive";
			btnCancel.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
			btnCancel.KeyFontMain = "BtnTextFontMainDefault";
			btnCancel.Name = "btnCancel";
			btnCancel.Text = LT.Get("Cancel");
			btnCancel.DomainData = "";
			btnCancel.StateChanged += new MultiChangedEventHandler(this.DoCancel);
			btnCancel.Visible = true;	
			btnCancel.IsReturn = true;
			#endregion			

			// User painting with double buffering reduces flicker while the keyboard is redrawn.
			this.SetStyle(ControlStyles.UserPaint, true );
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle(ControlStyles.DoubleBuffer, true );

			InitializeButtons(content, _keyboard);

			// Delete is the control the base dialog treats as last focused.
			_DialogLastFocus = btnDelete;
		}

		//Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
			// The keyboard buttons that use the font are disposed with the dialog.
			if(disposing)
				_buttonFont.Dispose();
		}

		#endregion

		#region Initialisation

		///<summary>
		///Call to initialise this widget: its elements are created and laid out here.
		///The default/current theme is applied after everything is laid out.
		///</summary>
		private void InitializeComponent()
		{
			this.keyPadPanel = new System.Windows.Forms.Panel();
			this.txtContent = new System.Windows.Forms.RichTextBox();
			this.btnShift = new Torrimex.Navsuite.Common.UI.NavOnscreenKBButton();
			this.btnMoreChars = new Torrimex.Navsuite.Common.UI.NavOnscreenKBButton();
			this.btnSpace = new Torrimex.Navsuite.Common.UI.NavOnscreenKBButton();
			this.btnDelete = new Torrimex.Navsuite.Common.UI.NavOnscreenKBButton();
			this.btnRightArrow = new Torrimex.Navsuite.Common.UI.NavOnscreenKBButton();
			this.btnLeftArrow = new Torrimex.Navsuite.Common.UI.NavOnscreenKBButton();
			this.btnBackspace = new Torrimex.Navsuite.Common.UI.NavOnscreenKBButton();
			this.lblMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// keyPadPanel
			// 
			this.keyPadPanel.BackColor = System.Drawing.Color.Silver;
			this.keyPadPanel.Controls.Add(this.lblMessage);
			this.keyPadPanel.Controls.Add(this.btnLeftArrow);
			this.keyPadPanel.Controls.Add(this.btnRightArrow);
			this.keyPadPanel.Controls.Add(this.btnDelete);
			this.keyPadPanel.Controls.Add(this.btnSpace);
			this.keyPadPanel.Controls.Add(this.btnShift);
			this.keyPadPanel.Controls.Add(this.btnMoreChars);
			this.keyPadPanel.Controls.Add(this.btnBackspace);
			this.keyPadPanel.Controls.Add(this.txtContent);
			this.keyPadPanel.Cursor = System.Windows.Forms.Cursors.Arrow;
			// 
			// txtContent
			// 
			this.txtContent.DetectUrls = false;
			this.txtContent.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtContent.HideSelection = false;
			this.txtContent.MaxLength = 100;
			this.txtContent.Multiline = false;
			this.txtContent.Name = "txtContent";
			this.txtContent.TabIndex = 1;
			this.txtContent.Text = "";
			// 
			// btnShift
			// 
			this.btnShift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnShift.Character = 'a';
			this.btnShift.Name = "btnShift";
			this.btnShift.Text = LT.Get("Shift");
			this.btnShift.Click += new System.EventHandler(this.btnShift_Click);
			// 
			// btnMoreChars
			// 
			this.btnMoreChars.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnMoreChars.Character = 'a';
			this.btnMoreChars.IsUpper = false;
			this.btnMoreChars.Name = "btnMoreChars";
			this.btnMoreChars.Text = LT.Get("More...");
			this.btnMoreChars.Click += new System.EventHandler(this.btnMoreChars_Click);
			// 
			// btnSpace
			// 
			this.btnSpace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnSpace.Character = 'a';
			this.btnSpace.IsUpper = false;
			this.btnSpace.Name = "btnSpace";
			this.btnSpace.Text = LT.Get("Space");
			this.btnSpace.Click += new System.EventHandler(this.btnSpace_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDelete.Character = 'a';
			this.btnDelete.IsUpper = false;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Text = LT.Get("Delete");
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnBackspace
			// 
			this.btnBackspace.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnBackspace.Character = 'a';
			this.btnBackspace.IsUpper = false;
			this.btnBackspace.Text = LT.Get("<--Backspace");
			this.btnBackspace.Click += new System.EventHandler(this.btnBackspace_Click);
			// 
			// btnRightArrow
			// 
			this.btnRightArrow.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnRightArrow.Character = 'a';
			this.btnRightArrow.IsUpper = false;
			this.btnRightArrow.Name = "btnRightArrow";
			this.btnRightArrow.Text = LT.Get("->");
			this.btnRightArrow.Click += new System.EventHandler(this.btnRightArrow_Click);
			// 
			// btnLeftArrow
			// 
			this.btnLeftArrow.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnLeftArrow.Character = 'a';
			this.btnLeftArrow.IsUpper = false;
			this.btnLeftArrow.Name = "btnLeftArrow";
			this.btnLeftArrow.Text = LT.Get("<-");
			this.btnLeftArrow.Click += new System.EventHandler(this.btnLeftArrow_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.AutoSize = true;
			this.lblMessage.ForeColor = System.Drawing.Color.Red;
			this.lblMessage.Location = new System.Drawing.Point(0, 32);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// NavTextboxEditDialog
			// 
			this.BackColor = System.Drawing.Color.Silver;
			this._backPanel.Controls.Add(this.keyPadPanel);
			this.Name = this.Text = "NavTextboxEditForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion		

		#region NavEditDialog Overrides

		///<summary>
		///Overriden handler to deal with Home and End key-presses
		///</summary>
		public override bool HandleAppKeys(System.Windows.Forms.Keys keyCode)
		{
			// The text box takes focus for any key, including ones this method does not handle and
			// returns false for.
			txtContent.Focus();

			switch (keyCode)
			{
				case Keys.Home:
					txtContent.SelectionStart = 0;
					txtContent.SelectionLength = 0;
					break;

				case Keys.End:
					txtContent.SelectionStart = txtContent.Text.Length;
					txtContent.SelectionLength = 0;
					break;

				default:
					return false;
			}

			return true;
		}


		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout (e);

			//Grab focus for the textbox once the dialog's bounds are set
			if(e.AffectedControl == this && e.AffectedProperty == "Bounds")
			{
				FocusHelper f = new FocusHelper(txtContent, 1);
				f.TryGrabFocus();
			}
		}

		///<summary>
		///Checks the edited text against a possible regular expression.
		///If result is true, textbox content is considered validated
		///If result is false, textbox content is considered unvalidated, 
		///cursor is returned to the textbox and a
		///message is displayed alerting the user.
		///</summary>
		private bool TextIsValid()
		{
			bool result = false;

			// With no pattern every entry passes, including an empty one.
			if (_ValidationString == string.Empty)
					return true;

			try
			{
				// Attempt to check if given content matches regular expression pattern.
				if (Regex.IsMatch(txtContent.Text, _ValidationString) == true)
				{
					result = true;
				}
			}
			catch
			{
				TraceLogFilter.Default.WriteLine(TraceLevel.Verbose, "Could not evaluate regular expression against: " + _ValidationString);
			}

			return result;
		}
		#endregion

		#region Button handling

		/// <summary>
		/// Creates 50 [final index [4,9]] NavButtons with initial
		/// character values from given arrays.
		/// Layout is handled in PositionButtons().
		/// </summary>
		private void InitializeButtons(string content, char[,] buttonChars)
		{
			// The loops take their bounds from the button array, so a layout array must have at
			// least as many rows and columns (5 by 10) or indexing throws.
			int upperColumn = _buttons.GetUpperBound(1);

			for (int i = 0; i <= _buttons.GetUpperBound(0); i++)
			{
				for (int j = 0; j <= upperColumn; j++)
				{
					NavOnscreenKBButton button = new NavOnscreenKBButton();
					_buttons[i, j] = button;
								
					button.Font = _buttonFont;
					button.Character = buttonChars[i, j];
					button.Click += new System.EventHandler(this.CharacterButtonClick);
					button.TabStop = false;
					button.Tag = "CHARBTN";
					button.TabStop = false;
					button.TabIndex = 999;
				
					this.keyPadPanel.Controls.Add(button);
				}
			}

			// Opening text is fully selected and multi-select is set, so the first key typed
			// replaces it.
			if (content != null && content.Length > 0)
			{
				txtContent.Text = content;
				txtContent.SelectionStart = content.Length;
				txtContent.SelectAll();
				_multiSelectOn = true;
			}

			btnLeftArrow.TabStop = false;
			// OnResize only lays out the keys once this flag is set, because layout can run inside
			// InitializeComponent before the keys exist.
			_buttonsInitialised = true;
		}

		/// <summary>
		/// Reads and sets the set of characters
		/// to appear on each button after toggling
		/// the Shift or More Chars buttons.
		/// </summary>
		private void SetCharacterSet()
		{
			// The more-characters set replaces the current layout for all 50 keys, and the shift
			// and caps state still applies to it.
			char[,] chars = _moreCharsClicked ? _moreCharacters : _keyboard;
			int upperColumn = _buttons.GetUpperBound(1);

			for (int i = 0; i <= _buttons.GetUpperBound(0); i++)
			{
				for (int j = 0; j <= upperColumn; j++)
				{
					NavOnscreenKBButton button = (NavOnscreenKBButton) _buttons.GetValue(i, j);
					// Shift and caps lock cancel each other: the XOR gives upper case when exactly
					// one is on, so with caps lock on a shifted key types lower case.
					button.SetCharacter(chars[i, j], _shiftClicked ^ _capsLockOn);
				}
			}
		}

		///<summary>
		///Lays out all buttons to the size of the form.
		///Also positions all buttons and their characters.
		///</summary>
		private void PositionButtons() 
		{
			// position text area.
			txtContent.Size = new Size((int)(keyPadPanel.Width * 0.9f), 32);
			txtContent.Location = new Point((int)(keyPadPanel.Width * NavEditDialog.MARGIN), 0);

			lblMessage.Size = txtContent.Size;
			lblMessage.Location = new Point(txtContent.Left, txtContent.Bottom);

			// grab panel size and say they all have to be the same
			// width x height
			Size keySize = new Size(keyPadPanel.Width / 15, keyPadPanel.Height / NUM_BUTTON_COLUMNS);

			// define the separation between buttons
			Size interval = new Size(
				(keyPadPanel.Width - (keySize.Width * NUM_BUTTON_COLUMNS)) / (NUM_BUTTON_COLUMNS+1),
				keySize.Height/4
				);

			// take into account the top text area
			int top = txtContent.Height + lblMessage.Height + interval.Height;
			
			int upperColumn = _buttons.GetUpperBound(1);

			//arrange all alphanumeric buttons
			for (int i = 0; i <= _buttons.GetUpperBound(0); i++)
			{
				for (int j = 0; j <= upperColumn; j++)
				{
					_buttons[i, j].Size = keySize;
					_buttons[i, j].Location = new Point(interval.Width + j * (keySize.Width + interval.Width), top + i * (keySize.Height + interval.Height));
				}
			}

			// The function keys are two character keys wide and leave out the gaps.
			Size functionKeySize = new Size(keySize.Width * 2, keySize.Height);
			btnBackspace.Size = functionKeySize;
			btnDelete.Size = functionKeySize;
			btnSpace.Size = functionKeySize;
			btnShift.Size = functionKeySize;
			btnMoreChars.Size = functionKeySize;
			btnLeftArrow.Size = functionKeySize;
			btnRightArrow.Size = functionKeySize;

			// The wide function keys sit one row below the 5 rows of character keys, and the arrow
			// keys one row below those, starting under Space.
			int bottomRowTop = top + (_buttons.GetUpperBound(0) + 1) * (keySize.Height + interval.Height);
			btnBackspace.Location = new Point(interval.Width, bottomRowTop);
			btnDelete.Location = new Point(btnBackspace.Right + interval.Width, bottomRowTop);
			btnSpace.Location = new Point(btnDelete.Right + interval.Width, bottomRowTop);
			btnShift.Location = new Point(btnSpace.Right + interval.Width, bottomRowTop);
			btnMoreChars.Location = new Point(btnShift.Right + interval.Width, bottomRowTop);

			int arrowRowTop = bottomRowTop + keySize.Height + interval.Height;
			btnLeftArrow.Location = new Point(btnSpace.Left, arrowRowTop);
			btnRightArrow.Location = new Point(btnLeftArrow.Right + interval.Width, arrowRowTop);
		}

		#endregion

		#region SoftKeyMenu Button Handlers		
		private void OnSelectVKeyboard(Object sender, MultiChangedEventArgs e)
		{
			btnSelectVKeyboard.SetValue(e.EventTemplate.DomainData);
			_keyboard = (e.EventTemplate.DomainData == "abc") ? _abcLayout : _usLayout;
			// Changing layout turns shift, more-characters and caps lock off, the caps lock softkey
			// included.
			_moreCharsClicked = _shiftClicked = _capsLockOn = false;
			btnCapsLock.SetValue("Off");
			_multiSelectOn = false;
			SetCharacterSet();
		}

		private void OnClear(Object sender, MultiChangedEventArgs e)
		{
			// Clear empties the text but leaves the multi-select flag as it was.
			txtContent.Clear();
		}

		private void DoOk( object sender, MultiChangedEventArgs e )
		{
			bool valid = true;
			
			// Validate the given text here against regex expression, if any
			if (TextIsValid())
			{
				// Only text that passes the check is reported to listeners, and this happens
				// before the dialog closes.
				OnContentChanged(new NavTextboxContentChangedArgs(txtContent.Text));
			}
			else
			{				
				valid = false;
				// A failed check puts back the text the dialog was opened with, not the rejected
				// entry, and selects all of it so that the next key replaces it.
				txtContent.Text = _originalValue;
				// The caret is moved to the end before SelectAll, so the whole text ends up
				// selected either way.
				txtContent.SelectionStart = _originalValue.Length;
				txtContent.SelectAll();
				_multiSelectOn = true;
				lblMessage.Text = _ErrorMessage;
			}

			if (valid)
			{
				// The dialog only closes after a successful check; on failure it stays open and
				// shows the error message.
				Close();
			}
		}

		///<summary>
		///Overriden to ensure form is laid out in its entirety.
		///</summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			if (keyPadPanel == null)
				return;

			// The keypad fills the region the base dialog leaves free, and it must be resized
			// before the keys are laid out against its size.
			keyPadPanel.Location = _availableRegion.Location;
			keyPadPanel.Size = _availableRegion.Size;

			if (txtContent != null && this.lblMessage != null && _buttonsInitialised)
			{
				PositionButtons();
			}
		}

		///<summary>
		///Overriden to refresh properties to this widget's theme on the keypad as well.
		///</summary>
		protected override void RefreshTheme()
		{
			base.RefreshTheme ();

			btnSelectVKeyboard.CurrentTheme = _currentTheme;
			btnClear.CurrentTheme = _currentTheme;
			btnCapsLock.CurrentTheme = _currentTheme;
			btnCancel.CurrentTheme = _currentTheme;
			btnOK.CurrentTheme = _currentTheme;

			// All softkeys share the theme's softkey size; slot 4 is left unused.
			System.Drawing.Size bsize = _currentTheme.GetSize(Torrimex.Navsuite.UI.ThemeSize.SoftKeyButton);
			btnSelectVKeyboard.Location = _currentTheme.GetLocation(Torrimex.Navsuite.UI.ThemeLocation.SoftKeyMenuSoftkey1);
			btnSelectVKeyboard.Size = bsize;
			btnClear.Location = _currentTheme.GetLocation(Torrimex.Navsuite.UI.ThemeLocation.SoftKeyMenuSoftkey2);
			btnClear.Size = bsize;
			btnCapsLock.Location = _currentTheme.GetLocation(Torrimex.Navsuite.UI.ThemeLocation.SoftKeyMenuSoftkey3);
			btnCapsLock.Size = bsize;
			btnOK.Location = _currentTheme.GetLocation(Torrimex.Navsuite.UI.ThemeLocation.SoftKeyMenuSoftkey5);		
			btnOK.Size = bsize;
			btnCancel.Location = _currentTheme.GetLocation(Torrimex.Navsuite.UI.ThemeLocation.SoftKeyMenuSoftkey6);			
			btnCancel.Size = bsize;
		}

		#endregion	

		/// <summary>
		/// Toggles the "Shift" character set
		/// </summary>
		private void btnShift_Click(object sender, EventArgs e)
		{
			HandleShift();
		}

		private void HandleShift()
		{
			_shiftClicked = !_shiftClicked;
			SetCharacterSet();
			txtContent.Focus();
		}

		/// <summary>
		/// Toggles the "More Chars" character set
		/// </summary>
		private void btnMoreChars_Click(object sender, EventArgs e)
		{
			_moreCharsClicked = !_moreCharsClicked;
			SetCharacterSet();
			txtContent.Focus();
		}

		/// <summary>
		/// Toggles the "CapsLock" character set
		/// </summary>
		private void OnCapsLock(Object sender, MultiChangedEventArgs e)
		{
			btnCapsLock.SetValue(e.EventTemplate.DomainData);
			// The flag is read from the value the softkey now shows.
			_capsLockOn = e.EventTemplate.DomainData == "On";
			SetCharacterSet();
			txtContent.Focus();
		}

		/// <summary>
		/// Inserts given text string into the content text-box
		/// at the current cursor position
		/// </summary>
		private void InsertContentText(string textToAdd)
		{
			// The caret is saved before the text is replaced, because setting Text resets the
			// selection.
			int originalStart = txtContent.SelectionStart;

			txtContent.Focus();

			// At position 0 the selection, if any, sits at the start of the text, so the text
			// after it begins at SelectionLength. Example: "abc" with "ab" selected and "x" typed
			// gives "xc".
			if (txtContent.SelectionStart == 0)
			{
				txtContent.Text = (textToAdd)
					+ txtContent.Text.Substring(txtContent.SelectionLength, txtContent.TextLength - txtContent.SelectionLength) ;
			}
			else
			{
				txtContent.Text = txtContent.Text.Substring(0, txtContent.SelectionStart)
					+ textToAdd
					+ txtContent.Text.Substring(txtContent.SelectionStart + txtContent.SelectionLength) ;
			}

			txtContent.Focus();
			// The caret goes just past the inserted text. When the old caret was at or past the
			// new end, it is clamped to the end instead.
			if (originalStart < txtContent.TextLength)
			{
				txtContent.SelectionStart = originalStart + textToAdd.Length;
			}
			else
				txtContent.SelectionStart = txtContent.TextLength;
			
			txtContent.SelectionLength = 0;
		}

		#region Button Handler methods
		/// <summary>
		/// Appends a character to the text-box and resets the charactor set if shift
		/// or morechars were previously selected.
		/// </summary>
		/// <param name="sender">Button that was selected</param>
		/// <param name="e">Arguments to the button event: in this case empty</param>
		private void CharacterButtonClick(object sender, EventArgs e)
		{
			NavOnscreenKBButton originalButton = (NavOnscreenKBButton) sender;
			InsertContentText(originalButton.Character.ToString());

			if (_shiftClicked)
			{
				// A shifted or more-characters key is one-shot: after one character the board
				// returns to the plain layout, while caps lock stays as it was.
				_moreCharsClicked = _shiftClicked = false;
				SetCharacterSet();
			}
			else if (_moreCharsClicked)
			{
				_moreCharsClicked = _shiftClicked = false;
				SetCharacterSet();
			}

			if (_multiSelectOn)
			{
				_multiSelectOn = false;
				btnRightArrow.Text = LT.Get("->");
				btnLeftArrow.Text = LT.Get("<-");
			}
		}

		/// <summary>
		/// Deletes a character in the text-box and moves the cursor back.
		/// <seealso cref="btnDelete_Click" />
		/// </summary>
		private void btnBackspace_Click(object sender, EventArgs e)
		{
			if(txtContent.TextLength == 0)
			{
				txtContent.Focus();
				return;
			}
			else
			{
				string before = string.Empty;
				string after = string.Empty;
				string between = string.Empty;

				// A selection is deleted as a block. With multi-select on but nothing selected,
				// the flag is only cleared and nothing is deleted.
				if (_multiSelectOn || txtContent.SelectedText != string.Empty)
				{
					if (txtContent.SelectionLength == 0)
					{
						_multiSelectOn = false;
						return;
					}
					else if(txtContent.SelectionStart > 0)
						before = txtContent.Text.Substring(0, txtContent.SelectionStart);

					if (txtContent.SelectionLength > 0)
						between = txtContent.Text.Substring(txtContent.SelectionStart, txtContent.SelectionLength);

					if (txtContent.SelectionStart + txtContent.SelectionLength < txtContent.TextLength)
						after = txtContent.Text.Substring(txtContent.SelectionStart + txtContent.SelectionLength);
				}
					// otherwise just delete the character before, if any
				else
				{
					if(txtContent.SelectionStart == 0)
					{
						txtContent.Focus();
						return;
					}
					else if(txtContent.SelectionStart > 0)
						before = txtContent.Text.Substring(0, txtContent.SelectionStart-1);

					if (txtContent.SelectionStart >= 1)
					{													
						between = txtContent.Text.Substring(txtContent.SelectionStart-1, 1);
						// The caret is moved back first, so the after-substring below begins one
						// past the removed character.
						txtContent.SelectionStart = txtContent.SelectionStart - 1;
					}
					else
						between = txtContent.Text.Substring(0, 1);

					if (txtContent.SelectionStart+1 < txtContent.TextLength)
						after = txtContent.Text.Substring(txtContent.SelectionStart+1);
				}
			
				// The between string is built but never used; only before and after make up the
				// new text.
				txtContent.Text = before + after;

				if (_multiSelectOn)
				{
					_multiSelectOn = false;
					btnRightArrow.Text = LT.Get("->");
					btnLeftArrow.Text = LT.Get("<-");
				}

				txtContent.Focus();
				txtContent.SelectionLength = 0;
				if (before.Length > 0)
					txtContent.SelectionStart = before.Length;
				else
					txtContent.SelectionStart = 0;
			}
		}

		/// <summary>
		/// Simulates a cursor-key move left.
		/// If the text-box was multiselcted, deselect the content.
		/// If the cursor was left of the end of the text, move it left one
		/// space if no selection was present.
		/// <see cref="btnRightArrow_Click"/>
		/// </summary>
		private void btnLeftArrow_Click(object sender, EventArgs e)
		{
			// With no text there is nowhere to move, so the text box does not even get focus.
			if(txtContent.TextLength == 0)
				return;
			txtContent.Focus();

			if (_multiSelectOn)
			{
				_multiSelectOn = false;
			}
			// Left from position 0 wraps round to the end of the text, and Right below wraps from
			// the end back to 0.
			if (txtContent.SelectionStart == 0)
			{
				txtContent.SelectionStart = txtContent.TextLength;
			}
			else 
			{
				txtContent.SelectionStart = txtContent.SelectionStart - 1;
			}
			txtContent.SelectionLength = 0;
		}

		/// <summary>
		/// Simulates a cursor-key move right.
		/// If the text-box was multiselcted, deselect the content.
		/// If the cursor was left of the end of the text, move it right one
		/// space if no selection was present.
		/// <see cref="btnLeftArrow_Click"/>
		/// </summary>
		private void btnRightArrow_Click(object sender, EventArgs e)
		{
			if (txtContent.TextLength == 0)
				return;

			if (_multiSelectOn)
			{
				_multiSelectOn = false;
			}
			txtContent.Focus();
			
			if (txtContent.SelectionStart == txtContent.TextLength)
			{
				txtContent.SelectionStart = 0;
			}
			else 
			{
				txtContent.SelectionStart = txtContent.SelectionStart + 1;
			}
			
			txtContent.SelectionLength = 0;		
		}

		/// <summary>
		/// Adds a space character at the selected cursor position.
		/// If other selection was present it is overwritten.
		/// </summary>
		private void btnSpace_Click(object sender, EventArgs e)
		{
			if (_multiSelectOn)
			{
				_multiSelectOn = false;
				btnRightArrow.Text = LT.Get("->");
				btnLeftArrow.Text = LT.Get("<-");
			}
			InsertContentText(" ");
		}

		///<summary>
		/// Deletes a character in the text-box, ie the character at the cursor
		/// position or the highlighted character or group of characters.
		/// If no characters are present or the cursor is at the end of the
		/// text-box, no action is taken.
		///</summary>
		private void btnDelete_Click(object sender, EventArgs e)
		{
			if(txtContent.TextLength == 0)
			{
				txtContent.Focus();
				return;
			}
			else 
			{
				string before = string.Empty;
				string after = string.Empty;
				string between = string.Empty;

					// find the highlighted characters, if any
				if (_multiSelectOn || txtContent.SelectedText != string.Empty)
				{
					if (txtContent.SelectionLength == 0)
					{
						_multiSelectOn = false;
						return;
					}
					else if(txtContent.SelectionStart > 0)
						before = txtContent.Text.Substring(0, txtContent.SelectionStart);

					if (txtContent.SelectionLength > 0)
						between = txtContent.Text.Substring(txtContent.SelectionStart, txtContent.SelectionLength);

					if (txtContent.SelectionStart + txtContent.SelectionLength < txtContent.TextLength)
						after = txtContent.Text.Substring(txtContent.SelectionStart + txtContent.SelectionLength);
				}
					// otherwise just delete the character at the cursor, if any
				else                               
				{
						// At the end of the text there is no character to the right of the caret,
						// so Delete does nothing.
						if(txtContent.SelectionStart == txtContent.TextLength)
						{
							txtContent.Focus();
							return;
						}
						else if(txtContent.SelectionStart > 0)
							before = txtContent.Text.Substring(0, txtContent.SelectionStart);

						if (txtContent.SelectionStart >= 1 )
						{
							between = txtContent.Text.Substring(txtContent.SelectionStart, 1);
						}
						else
							between = txtContent.Text.Substring(0, 1);

						// Delete removes the character at the caret. Example: "abcd" with the
						// caret at 1 gives "a" + "cd" = "acd", and the caret stays at 1.
						if (txtContent.SelectionStart < txtContent.TextLength)
							after = txtContent.Text.Substring(txtContent.SelectionStart+1);
				}

				// reset the textbox content, excluding the deleted character,
				// and keep the cursor at the same position.
				txtContent.Text = before + after;
	
				if (_multiSelectOn)
				{
					_multiSelectOn = false;
					btnRightArrow.Text = LT.Get("->");
					btnLeftArrow.Text = LT.Get("<-");
				}
				txtContent.Focus();
				txtContent.SelectionLength = 0;
				// Putting the caret at the length of before keeps it where the removed text used
				// to start.
				if (before.Length > 0)
					txtContent.SelectionStart = before.Length;
				else
					txtContent.SelectionStart = 0;
			}
		}

		#endregion

		/// <summary>
		/// Toggles multi-select mode and updates the arrow button captions.
		/// </summary>
		private void btnMulti_Click(object sender, EventArgs e)
		{
			_multiSelectOn = !_multiSelectOn;

			if (_multiSelectOn)
			{
				btnRightArrow.Text = LT.Get("->(+)");
				btnLeftArrow.Text = LT.Get("(+)<-");
			}
			else 
			{
				btnRightArrow.Text = LT.Get("->");
				btnLeftArrow.Text = LT.Get("<-");			
			}
		}

		///<summary>
		///Raises the edit-form-closed notification and closes the dialog.
		///</summary>
		private void DoCancel( object sender, MultiChangedEventArgs e )
		{
			// Cancel reports that the form closed without raising a content change, so the caller
			// keeps its old value.
			OnEditFormClosed(EventArgs.Empty);
			this.Close();
		}

		/// <summary>
		/// Returns <see langword="true"/> if the keypad button images needs
		/// handling by this class.
		/// </summary>
		private bool KeybuttonsHaveFocus()
		{
			// This throws if no control is active. The Tag marks the 50 character keys, which are
			// the only ones given "CHARBTN" in InitializeButtons.
			return (string)this.ActiveControl.Tag == "CHARBTN";
		}

		/// <summary>
		/// Used to inhibit the KeyPress event of the buttons.
		/// <seealso cref="CharacterButtonClick"/>
		/// </summary>
		private void NavTextboxEditForm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (KeybuttonsHaveFocus())
				e.Handled = true;
		}

		/// <summary>
		/// Used to simulate tabbing around the kb-buttons.
		/// </summary>
		private void NavTextboxEditForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (KeybuttonsHaveFocus())
			{
				bool advance = true;
				
				// compile potential movements
				switch (e.KeyCode)
				{
					case Keys.Left:
						// Left and Right stop at the edges rather than wrapping, unlike the text
						// caret.
						if (_currentButtonColumnIndex > 0)
							_currentButtonColumnIndex--;
					break;

					case Keys.Right:
						if (_currentButtonColumnIndex < LAST_COLUMN_INDEX)
							_currentButtonColumnIndex++;
					break;

					// Up from the top row leaves the grid for the text box, and Down from the
					// bottom row goes to the Delete key, so the grid index is not moved.
					case Keys.Up:
						if (_currentButtonRowIndex > 0)
							_currentButtonRowIndex--;
						else
						{
							txtContent.Focus();
							advance = false;
						}
					// The tracked row and column are only changed here, so they can differ from
					// the key that really has focus after a mouse click.
					break;

					case Keys.Down:
						if (_currentButtonRowIndex < LAST_ROW_INDEX)
							_currentButtonRowIndex++;
						else
						{
							btnDelete.Focus();
							advance = false;
						}
					break;
				}
				// simulate advance to potential movement.
				if (advance)
					_buttons[_currentButtonRowIndex, _currentButtonColumnIndex].Focus();
			}
		}

		/// <summary>
		/// Returns <see langword="true"/> if the focus is on the content textbox.
		/// </summary>
		public bool ContentTextBoxFocused()
		{
			return this.txtContent.Focused;
		}

		/// <summary>
		/// Overriden Handler: assigns the buttons on this dialog to softkeys.
		/// </summary>
		public override void SetupSoftKeyMenu()
		{
			// The base menu is set up first, and then this dialog's panel is made current so its
			// softkeys are shown.
			base.SetupSoftKeyMenu ();
			
			DialogMenu.AddPanel("MainPanel");
			DialogMenu.CurrentTheme = _currentTheme;

			DialogMenu.AddButton("MainPanel", btnSelectVKeyboard);
			DialogMenu.AddButton("MainPanel", btnClear);
			DialogMenu.AddButton("MainPanel", btnCapsLock);
			DialogMenu.AddButton("MainPanel", btnOK);
			DialogMenu.AddButton("MainPanel", btnCancel);			

			DialogMenu.SetCurrentPanel("MainPanel");
		}
	}	
}
