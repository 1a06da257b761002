/*
 * Combines a row of NavEnumBox controls into one editable value, such as a signed decimal number,
 * and treats the row as a unit. CreateControls builds one box per pattern character, and the
 * constructor lays the boxes out left to right. When a group validator is given, each box's
 * validation runs ValidateGroup. ValidateGroup calls that validator and then copies the sign of
 * the parsed content into every box. A box that overflows reports through HandleCarryBorrow, which
 * steps the box to its left or, at the front, exposes the carry to the validator through
 * LastCarry. GetContent, SetContent and ForceContent read and write the whole row as one string.
 */
namespace Torrimex.Navsuite.Common.UI
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using Torrimex.Navsuite.Common.UI;
    using Torrimex.Navsuite.Logging;
    using Torrimex.Navsuite.UI;
    using Torrimex.Toolkit.LanguageTranslation;

    #endregion

    public class NavEnumGroup : NavPanel
    {
        #region Fields

        /// <summary>
        /// ValidateGroup calls this with the whole group. When it is null, group validation returns
        /// false and the boxes get no group validator.
        /// </summary>
        NavEnumGroupValidator _groupValidator;
        NavEnumGroupKeyHandler _tickKeyHandler;
        NavEnumGroupKeyHandler _crossKeyHandler;
        /// <summary>
        /// This is nonzero only while HandleCarryBorrow runs ValidateGroup for a carry out of the
        /// front of the row, and it is reset to 0 straight afterwards.
        /// </summary>
        int _lastCarry;

        #endregion

        #region Construction

        // validate one or more navboxes which form a longer name
        // controls are sequential and child controls obey exact sizes decided outside of this class
        public NavEnumGroup(Control[] controls, NavEnumGroupValidator groupValidator)
        {
            SuspendLayout();
            _groupValidator = groupValidator;
            for (int i = 0; i < controls.Length; i++)
            {
                Control c = controls[i];
                // Box i is placed at x = i * its own width, so with 22-pixel boxes the third box
                // sits at x = 44; the row only has no gaps or overlaps when all boxes share one
                // width.
                c.Location = new Point(i * c.Width, 0);
                // Every NavEnumBox then validates through the whole group, so a change in any one
                // box rechecks the full value.
                if (groupValidator != null)
                    if (c is NavEnumBox)
                        ((NavEnumBox)c).Validator = new NavEnumBoxValidator(Validate);
            }
            Controls.AddRange(controls);
            ResumeLayout(true);
        }

        #endregion

        #region Validation

        // when individual control validation occurs, validate entire group
        private bool Validate(NavEnumBox box)
        {
            // The box argument is ignored, because any single change is judged by the whole row.
            return ValidateGroup();
        }

        // see if set of controls makes a valid sequence
        private bool ValidateGroup()
        {
            bool valid = _groupValidator != null ? _groupValidator(this) : false;
            // This runs after the validator whatever it returned, so the boxes' sign follows the
            // content even for an invalid value.
            CheckSign();
            return valid;
        }

        internal void CheckSign()
        {
            string content = GetContent();
            decimal val;
            // Only content that parses as a decimal in the current culture updates the sign. A
            // leading '-' gives -1, '+' gives 1, and anything else gives 0, so for "-00012.5"
            // every box gets -1.
            if (decimal.TryParse(content, out val))
                Sign = content[0] == '+' ? 1 : (content[0] == '-' ? -1 : 0);
        }

        #endregion


        #region Properties

        public bool HasSign
        {
            // Only the first box is checked, and an empty group has no sign; a first child that is
            // not a NavEnumBox makes the cast throw.
            get { return (Controls.Count == 0) ? false : ((NavEnumBox)Controls[0]).IsSign; } 
        }
        

        internal int Sign
        {
            // This is read from the first box, while the setter writes every box, which requires
            // all children to be NavEnumBox.
            get { return (Controls.Count > 0) ? ((NavEnumBox)Controls[0]).Sign : 0; }
            set
            {
                foreach (NavEnumBox box in Controls)
                    box.Sign = value;
            }
        }


        #endregion

        #region Carry/Borrow

        // determine whether individual control should carry to a previous one in the group 
        // eg change in some rhs digit of decimal place should alter integral part
        public void HandleCarryBorrow(NavEnumBox box, int carry)
        {
            // IndexOf gives -1 for a box outside the group, which falls into the carry-out branch
            // the same way index 0 does.
            int iThis = Controls.IndexOf(box);
            int iCarry = iThis - 1;
            if (iCarry < 0)
            {
                // For a carry out of the front, LastCarry holds it for one group validation so the
                // validator can act on it.
                _lastCarry = carry;
                ValidateGroup();
                _lastCarry = 0;
                return;
            }
           
            NavEnumBox boxCarry = (NavEnumBox)Controls[iCarry];
            // A decimal separator is skipped. For "00012.9", a carry from the 9 at index 6 passes
            // over the separator at index 5 and increments the 2 at index 4 to 3.
            if (boxCarry.IsDecimalSeparator)
                boxCarry = (NavEnumBox)Controls[iCarry - 1];
            if (boxCarry.IsDigits)
            {
                // Any carry that is not positive, including 0, is treated as a borrow.
                if (carry > 0)
                    boxCarry.Increment();
                else
                    boxCarry.Decrement();
                Invalidate();
            }
            else if (iCarry == 0 && boxCarry.IsSign)
            {
                _lastCarry = carry;
                ValidateGroup();
                _lastCarry = 0;
            }
        }

        // used in validation to determine whether carry function did a change in group that necessitates external change
        // like simple box validation functions, result needs to get interpreted externally
        public int LastCarry { get { return _lastCarry; } }

        #endregion

        #region Access



        public string GetContent()
        {
            // Each box's selected value is appended left to right, and children that are not
            // NavEnumBox are skipped.
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < Controls.Count; i++)
            {
                NavEnumBox box = Controls[i] as NavEnumBox;
                if (box != null)
                    builder.Append(box.SelectedValue);
            }
            return builder.ToString();
        }

        // set content without validation
        public void ForceContent(string text)
        {
            SetContent(text, true);
        }

        // return digits to zero with validation disabled while changing
        internal void Zero()
        {
            // Every box has its sign cleared and each digit box goes to index 0 with validation
            // off, so no intermediate state triggers validation; ValidationEnabled is set to true
            // afterwards.
            foreach (NavEnumBox box in Controls)
            {
                box.Sign = 0;
                box.ValidationEnabled = false;
                if(box.IsDigits) box.Index = 0;
                box.ValidationEnabled = true;
            }
        }

        // set content and validate the group
        public void SetContent(string text)
        {
            SetContent(text, false);
        }

        // puts value into group, optionally without triggering validation
        private void SetContent(string text, bool suppressValidation)
        {
            try
            {
                // Character i goes to control i, so the text must follow the pattern the row was
                // built from. A longer text throws on Controls[i], which is caught below after the
                // earlier boxes have already been set.
                char[] digits = text.ToCharArray();
                for (int i = 0; i < digits.Length; i++)
                {
                    char digit = digits[i];
                    NavEnumBox box = Controls[i] as NavEnumBox;
                    string s = digit.ToString();
                    if (box != null)
                    {
                        // The separator position is skipped whatever character the text has there,
                        // so "00000.0" and "00000,0" fill the same boxes.
                        if (box.IsDecimalSeparator)
                        {
                            // do nothing
                        }
                        else if (box.Contains(s))
                        {
                            // The previous ValidationEnabled value is restored rather than forced
                            // on, so a box that was already disabled stays disabled.
                            bool save = box.ValidationEnabled;
                            if (suppressValidation)
                                box.ValidationEnabled = false;
                            box.SelectedValue = s;
                            if (suppressValidation)
                                box.ValidationEnabled = save;
                        }
                    }
                }
                // Group validation runs once after all boxes are filled, not once per character.
                if (!suppressValidation)
                    ValidateGroup();
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers get no signal and the row may be
                // partly updated.
                TraceLogFilter.Default.WriteLine(TraceLevel.Error, "NavEnumGroup.SetContent({0},{1})", text, suppressValidation);
                TraceLogFilter.Default.WriteLine(TraceLevel.Warning, ex.ToString());
            }
        }


        #endregion

        #region Leading Zeros

        public void CheckLeadingZeros()
        {
            // The last box is never blanked, so an all-zero value still shows its final digit, and
            // an empty group does nothing.
            int lastDigitIndex = Controls.Count - 1, firstNonZeroIndex = lastDigitIndex;
            for (int i = 0; i < lastDigitIndex; i++)
            {
                NavEnumBox box = Controls[i] as NavEnumBox;
                if (box == null || box.IsSign || box.SelectedValue == "0") continue;
                // If the scan stops on the separator, the zero before it stays visible: "00000.0"
                // stops at index 5, so boxes 0 to 3 blank and box 4 keeps its 0. "+00012.5" stops
                // at the 1 at index 4 and blanks indices 0 to 3, the sign box included.
                firstNonZeroIndex = box.IsDecimalSeparator ? i - 1 : i;
                break;
            }
            for(int i = 0; i < lastDigitIndex; i++)
            {
                NavEnumBox box = Controls[i] as NavEnumBox;
                if (box == null) continue;
                box.ShowSpaceForZero = i < firstNonZeroIndex;
            }
            Invalidate();
        }

        #endregion


        #region Public Members

        // when carry/borrow set, use group validation to chase changes through the group
        public bool CarryBorrowHandlingEnabled
        {
            set
            {
                // One shared delegate goes to every current box, and false removes it; boxes added
                // later are not covered.
                CarryBorrowHandler handler = value ? new CarryBorrowHandler(HandleCarryBorrow) : null;
                foreach(NavEnumBox box in Controls)
                    box.CarryBorrowHandler = handler;
            }
        }


        /// <summary>
        /// NavEnumBox.CurrentTheme is static, so this sets the theme for boxes in every group, not
        /// only this one.
        /// </summary>
        public new Theme CurrentTheme { set { NavEnumBox.CurrentTheme = value; Invalidate(); } }


        #endregion

        public void SetTickKeyHandler(NavEnumGroupKeyHandler h)
        {
            _tickKeyHandler = h;
        }

        public void SetCrossKeyHandler(NavEnumGroupKeyHandler h)
        {
            _crossKeyHandler = h;
        }
        
        
        #region Static Members

        public static NavEnumBox[] CreateControls(string pattern, Size size)
        {
            // Only the first character of LT.DecimalSeparator is compared, and '.' is accepted as
            // a separator as well.
            char decSep = LT.DecimalSeparator[0];
            List<NavEnumBox> list = new List<NavEnumBox>();
            for (int i = 0; i < pattern.Length; i++)
            {
                NavEnumBox box = null;
                char c = pattern[i];
                // A digit starts a 0-9 box at that digit, and '-' or '+' starts a sign box at
                // index 0 or 1. A separator makes a separator box, and any other character becomes
                // a fixed box holding just that value, so "+012.5" yields six boxes.
                if (c >= '0' && c <= '9')
                    box = new NavEnumBox(NavEnumBox.Digits_0to9, c - '0', " ");
                else if (c == '-' || c == '+')
                    box = new NavEnumBox(NavEnumBox.MinusPlus, c == '-' ? 0 : 1);
                else if (c == decSep || c == '.')
                    box = new NavEnumBox(true);
                else
                    box = new NavEnumBox(new string[] { c.ToString() }, 0);
                // Every box gets the same size, which the constructor's layout relies on.
                box.Size = size;
                list.Add(box);
            }
            return list.ToArray();
        }

        #endregion

        #region Key Handling

        internal bool HandleTickKey()
        {
            // With no handler set, the key is reported as not handled.
            return _tickKeyHandler != null ? _tickKeyHandler() : false;
        }

        internal bool HandleCrossKey()
        {
           return _crossKeyHandler != null ? _crossKeyHandler() : false;
        }

        #endregion

        internal bool LeadingZerosInclusive(NavEnumBox focusBox)
        {
            // Boxes are walked up to and including focusBox, returning false at the first digit
            // box whose text is not "0". For "00012.5", focus on index 2 gives true and focus on
            // index 4 gives false, because the focus box is checked before the match.
            foreach (NavEnumBox box in Controls)
            {
                if (box.IsDigits && box.Text != "0")
                    return false;
                if (box == focusBox)
                    return true;
            }
            return true;
        }
    }

}
