/*
 * Shows one value from a fixed string list in a label and lets the focus system step it up and
 * down. The Index setter is the central path: it range-checks, runs the optional validator, rolls
 * back on rejection and redraws Text through GetValue. Increment and Decrement toggle two-value
 * lists and wrap longer lists, reporting the wrap through CarryBorrowHandler; without a handler
 * they stop at the ends. The box's parent must be a NavEnumGroup, which provides sign handling and
 * the tick and cross keys.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI
{
	public class NavEnumBox : Label, IFocusable
	{
		/// <summary>
		/// Shared by every box; while it is null, ShowFocus falls back to white and black for the
		/// unfocused colours.
		/// </summary>
		public static Theme CurrentTheme = null;

		private bool _showFocus = false;
		private string[] _values;
		/// <summary>
		/// -1 means no value has been chosen yet.
		/// </summary>
		private int _index = -1;
		/// <summary>
		/// Restore point for the Index setter when the validator rejects a new index.
		/// </summary>
		private int _previousIndex;
		private NavEnumBoxValidator _validator;
		/// <summary>
		/// Text shown instead of the value while _useNullValue is set; null here makes SetNull do
		/// nothing.
		/// </summary>
		private string _nullValue;
		private bool _useNullValue;
		private bool _validate;
		private bool _showSpaceForZero;
		private int _sign; // +1 or -1 for use by NavEnumGroup object
		/// <summary>
		/// Only the constructors set this, so a box never changes kind after creation.
		/// </summary>
		EnumBoxType _type;

		/// <summary>
		/// Called with +1 or -1 after Increment or Decrement wraps a list of three or more values.
		/// </summary>
		public CarryBorrowHandler CarryBorrowHandler;
		/// <summary>
		/// While true, a Left request returns false so the focus manager can move on to the next
		/// control.
		/// </summary>
		public bool ExitLeft = true;
		public bool ExitRight = true;

		/// <summary>
		/// The values list is empty, so Count is 0 and CanGetFocus is false; with
		/// isDecimalSeparator set, the index and value setters ignore writes.
		/// </summary>
		public NavEnumBox(bool isDecimalSeparator)
		{
			_values = new string[0];
			_index = -1;
			this.Text = LT.DecimalSeparator;			
			if (isDecimalSeparator)
			{
				_type = EnumBoxType.DecimalSeparator;
			}
		}

		/// <summary>
		/// Boxes are typed as digits only when they are given this exact array instance, because
		/// the constructor compares references; an equal copy is not recognised.
		/// </summary>
		public static readonly string[] Digits_0to9
			= new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

		public static readonly string[] MinusPlus
			= new string[] { "-", "+" };

		/// <summary>
		/// index must be a valid position in values, because GetValue reads _values[index] before
		/// the constructor returns; validation starts enabled.
		/// </summary>
		public NavEnumBox(string[] values, int index, string nullValue)
		{
			_values = values;
			if (_values == Digits_0to9)
			{
				_type = EnumBoxType.Digits;
			}
			else if (_values == MinusPlus)
			{
				_type = EnumBoxType.Sign;
			}
			// Current and previous index start equal, so a first rejected change restores the
			// initial value.
			_index = _previousIndex = index;
			this.Text = GetValue();
			_nullValue = nullValue;
			_validate = true;

			this.MouseMove += new MouseEventHandler(NavEnumBox_MouseMove);
		}

		/// <summary>
		/// With no null value, SetNull and an out-of-range Index have no visible effect.
		/// </summary>
		public NavEnumBox(string[] values, int index)
			: this(values, index, null)
		{
		}

		/// <summary>
		/// Display text only: with ShowSpaceForZero a "0" shows as " ", while SelectedValue still
		/// returns "0".
		/// </summary>
		private string GetValue()
		{
			if (IsDecimalSeparator)
			{
				return LT.DecimalSeparator;
			}
			else
			{
				string s = _values[_index];
				if (_showSpaceForZero && s == "0")
				{
					return " ";
				}
				return s;
			}
		}

		public bool ShowSpaceForZero
		{
			get { return _showSpaceForZero; }
			set
			{
				_showSpaceForZero = value;
				this.Text = GetValue();
			}
		}

		/// <summary>
		/// Hovering over an unfocused box asks the nearest FocusManager to focus it, so a later
		/// press changes the value instead of moving focus.
		/// </summary>
		private void NavEnumBox_MouseMove(object sender, MouseEventArgs e)
		{
			// prevent mouse down events from stealing control so
			// the focus manager can handle the focus mechanism.
			// and allow user to use trackball/dpad to change values
			// without having to use the down events to focus, instead of change value.
			this.Capture = false;

			if (!ShowFocus)
			{
				FocusManager fm = FocusManager.FindFocusManager(this);
				if (fm != null)
				{
					fm.SetFocus(this);
				}
			}
		}

		/// <summary>
		/// Passing false brings back the current value text; nothing happens if the box was built
		/// without a null value.
		/// </summary>
		public void SetNull(bool b)
		{
			if (_nullValue != null)
			{
				_useNullValue = b;
				this.Text = _useNullValue ? _nullValue : GetValue();
				this.Invalidate();
			}
		}


		public bool ValidationEnabled
		{
			get { return _validate; }
			set
			{
				_validate = value;
			}
		}

		/// <summary>
		/// An out-of-range value leaves _index unchanged and only switches to the null text.
		/// Example: digits box at 3, validator rejects 7; setting 7 stores 7, IsValid fails, _index
		/// returns to 3 and Text is redrawn as "3".
		/// </summary>
		public int Index
		{
			get { return _index; }
			set
			{
				if (IsDecimalSeparator)
				{
					return;
				}
				if (value < 0 || value >= _values.Length)
				{
					SetNull(true);
				}
				else
				{
					_previousIndex = _index;
					_index = value;
					if (_validate)
					{
						if (IsValid())
						{
							_useNullValue = false;
							this.Invalidate();
						}
						else
						{
							_index = _previousIndex;
						}
					}
					else
					{
						_useNullValue = false;
						this.Invalidate();
					}

					// Runs after an accepted change and after a rollback, so Text always matches
					// _index.
					this.Text = GetValue();
				}
			}
		}

		public int Count
		{
			get { return _values.Length; }
		}

		/// <summary>
		/// Getter returns the null text while it is shown; the setter looks the string up ignoring
		/// case, ignores strings not in the list, and goes through Index so the validator still
		/// applies.
		/// </summary>
		public string SelectedValue
		{
			get
			{
				if (_useNullValue)
				{
					return _nullValue;
				}
				else
				{
					if (IsDecimalSeparator)
					{
						return LT.DecimalSeparator;
					}
					else
					{
						return _values[_index];
					}
				}
			}
			set
			{
				if (IsDecimalSeparator)
				{
					return;
				}
				int i = IndexOf(value);
				if (i >= 0)
				{
					Index = i;
				}
			}
		}

		public bool Contains(string x)
		{
			if (IsDecimalSeparator)
			{
				return (x == LT.DecimalSeparator);
			}
			return IndexOf(x) != -1;
		}

		/// <summary>
		/// Returns the first case-insensitive match, or -1 when nothing matches, including when the
		/// list is empty.
		/// </summary>
		private int IndexOf(string s)
		{
			for (int i = 0; i < _values.Length; ++i)
			{
				if (String.Compare(s, _values[i], true) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The validator sees this box with the candidate index already stored, so it can read
		/// SelectedValue; no validator means every index is accepted.
		/// </summary>
		public bool IsValid()
		{
			return (_validator == null || _validator(this));
		}

		public bool IsDecimalSeparator
		{
			get { return (_type == EnumBoxType.DecimalSeparator); }
		}

		public bool IsDigits
		{
			get { return (_type == EnumBoxType.Digits); }
		}

		public bool IsSign
		{
			get { return (_type == EnumBoxType.Sign); }
		}

		public NavEnumBoxValidator Validator
		{
			set { _validator = value; }
		}

		#region IFocusable Members

		/// <summary>
		/// The cast throws if the parent is not a NavEnumGroup, so PrepareSign and the tick and
		/// cross key handlers require that parent.
		/// </summary>
		private NavEnumGroup Group
		{
			get
			{
				return (NavEnumGroup)this.Parent;
			}
		}

		public Size FocusSize
		{
			get { return ClientSize; }
		}

		/// <summary>
		/// Centre of the box in screen coordinates; for example, Location (10,4) and size 20x30
		/// give (20,19) in the parent, which is then converted. Without a parent it returns
		/// Point.Empty.
		/// </summary>
		public Point FocusCenter
		{
			get
			{
				Point p = this.Location;
				p.Offset(this.Width >> 1, this.Height >> 1);
				if (this.Parent != null)
				{
					return this.Parent.PointToScreen(p);
				}
				return Point.Empty;
			}
		}

		/// <summary>
		/// Needs at least two values, so decimal separators and single-value boxes are skipped.
		/// </summary>
		public bool CanGetFocus
		{
			get { return (this.Visible && _values.Length > 1); }
		}

		/// <summary>
		/// Up and Down are always consumed and step the value; when _sign is -1 the two directions
		/// are swapped. Left and Right are consumed only when the matching Exit flag is false.
		/// </summary>
		public bool HandleFocusRequest(FocusRequest req)
		{
			switch (req)
			{
				case FocusRequest.Up:
					PrepareSign(req);
					if (_sign == -1)
					{
						Decrement();
					}
					else
					{
						Increment();
					}
					return true;

				case FocusRequest.Down:
					PrepareSign(req);
					if (_sign != -1)
					{
						Decrement();
					}
					else
					{
						Increment();
					}
					return true;

				case FocusRequest.Left:
					return !ExitLeft; // allow the request to be forwarded

				case FocusRequest.Right:
					return !ExitRight; // allow the request to be forwarded
			}
			return false; // allow the request to be forwarded
		}
		
		/// <summary>
		/// When the group has a sign and LeadingZerosInclusive returns true for this box, the
		/// group's sign is set to +1 for Up or -1 for Down before the step.
		/// </summary>
		private void PrepareSign(FocusRequest req)
		{
			NavEnumGroup g = Group;
			if (g.HasSign)
			{
				if (g.LeadingZerosInclusive(this))
				{
					g.Sign = ((req == FocusRequest.Up) ? 1 : -1);
				}
			}			
		}

		/// <summary>
		/// Increment the value; with a carry/borrow handler the value wraps
		/// around and the carry is passed on, otherwise it stops at the last value
		/// </summary>
		internal void Increment()
		{
			if (_values.Length < 2)
			{
				return;
			}
			else if (_values.Length == 2)
			{
				// With two values the index toggles 0 and 1 through the validated setter.
				Index = 1 - Index;
			}
			else if (CarryBorrowHandler != null)
			{
				// The wrap writes _index directly, skipping the validator: 9 becomes 0, Text shows
				// "0", then the handler receives +1.
				if (_index+1 == _values.Length)
				{
					_index = 0;
					this.Text = GetValue();
					CarryBorrowHandler(this, +1);
					return;
				}

				Index += 1;
			}
			else
			{
				// With no handler the value is clamped at the last entry, so Increment at the top
				// does nothing visible.
				Index = Math.Min(_index + 1, _values.Length - 1);
			}
		}

		/// <summary>
		/// Decrement the value; with a carry/borrow handler the value wraps
		/// around and the borrow is passed on, otherwise it stops at the first value
		/// </summary>
		internal void Decrement()
		{
			if (_values.Length < 2)
			{
				return;
			}
			else if (_values.Length == 2)
			{
				Index = 1 - Index;
			}
			else if (CarryBorrowHandler != null)
			{
				if (_index == 0)
				{
					// The mirror of Increment's wrap: 0 becomes the last entry without validation,
					// then the handler receives -1.
					_index = _values.Length - 1;
					this.Text = GetValue();
					CarryBorrowHandler(this, -1);
					return;
				}

				Index -= 1;
			}
			else
			{
				Index = Math.Max(0, _index - 1);

			}
		}

		/// <summary>
		/// Stores the sign; a two-value box currently showing "+" or "-" is then moved to the
		/// matching symbol, whichever order its list uses.
		/// </summary>
		internal int Sign
		{
			get { return _sign; }
			set
			{
				_sign = value;
				if (_values.Length== 2)
				{
					string s = SelectedValue;
					if (s == "+" || s == "-")
					{
						string v = (_sign < 0) ? "-" : "+";
						// Moves the sign box to match _sign without validating it, and redraws
						// its Text.
						_index = (_values[0] == v) ? 0 : 1;
						this.Text = GetValue();
					}
				}
			}
		}

		/// <summary>
		/// The focused colours are fixed; the unfocused colours come from CurrentTheme when one is
		/// set.
		/// </summary>
		public bool ShowFocus
		{
			get { return _showFocus; }
			set
			{
				_showFocus = value;
				if (_showFocus)
				{
					this.BackColor = Color.CornflowerBlue;
					this.ForeColor = Color.Black;
				}
				else if(CurrentTheme != null)
				{
					this.BackColor = CurrentTheme.GetColor("DialogFieldValueBackColor");
					this.ForeColor = CurrentTheme.GetColor("DialogFieldValueForeColor");
				}
				else
				{
					// For running test form without using theme
					this.BackColor = System.Drawing.Color.White;
					this.ForeColor = System.Drawing.Color.Black;
				}
				this.Invalidate();
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// A box shows its focus colours from the time it is shown, not its parent's.
			ShowFocus = _showFocus;
		}
		#endregion

		#region floating point commands
		/// <summary>
		/// Forwards the tick key to the parent group, which handles it for all of its boxes.
		/// </summary>
		public bool HandleTickKey()
		{
			NavEnumGroup g = Group;
			return g.HandleTickKey();
		}

		/// <summary>
		/// Forwards the cross key to the parent group.
		/// </summary>
		public bool HandleCrossKey()
		{
			NavEnumGroup g = Group;
			return g.HandleCrossKey();
		}
		#endregion

		public override string ToString()
		{
			String valueStr = IsDecimalSeparator ? LT.DecimalSeparator : ((_index >= 0) ? _values[_index] : string.Empty)
                    + ' ' + (_useNullValue ? _nullValue : string.Empty);
			return "NavEnumBox(" + valueStr + ")";
		}
		#region IFocusable Members


		///<summary>This method exists to update the text on receiving focus.
		///</summary>
		///<param name="previous"></param>
		public void ReceiveFocusFrom(IFocusable previous)
		{
			// Rewrites Text from the current value even while the null text is shown;
			// _useNullValue stays set, so SelectedValue still returns the null text.
			this.Text = GetValue();
		}

		/// <summary>
		/// Explicit interface implementation that exposes the control's own Parent to the focus
		/// system.
		/// </summary>
		Control IFocusable.Parent
		{
			get { return this.Parent; }
		}

		#endregion
	}
}
