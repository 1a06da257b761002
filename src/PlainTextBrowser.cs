/*
 * Shows plain text in a read-only text box one page at a time, with a panel of theme-styled scroll
 * buttons on its right. SetText stores the text and Format wraps it. Format estimates how many
 * characters fit across the box, splits the text at CRLF and breaks each paragraph at whitespace,
 * indenting continuation lines. The wrapped lines are kept in _Lines, and ShowText puts the page
 * starting at _Top into the box. Button clicks move _Top and redraw, so paging has nothing to show
 * until Format has run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Torrimex.Navsuite.UI;


namespace Torrimex.Navsuite.Common.UI
{
    public class PlainTextBrowser : UserControl
    {
        /// <summary>
        /// Wrapped lines from the last Format; null before any text is formatted and after
        /// ClearText.
        /// </summary>
        private string[] _Lines;
        /// <summary>
        /// Index into _Lines of the first visible line.
        /// </summary>
        private int _Top;
        /// <summary>
        /// Lines shown per page, capped at _Lines.Length so the largest scroll position is never
        /// negative.
        /// </summary>
        private int _LinesPerPage;
        private NavScrollButtons _Buttons;
        private string _Text;
        private bool _AllCapital;
        private System.ComponentModel.IContainer components;
        private TextBox _TextBox;
        private Panel _ButtonPanel;
        /// <summary>
        /// Eight spaces, used both to expand tabs and to prefix wrapped continuation lines.
        /// </summary>
        static string Indent = "        ";

        public PlainTextBrowser()
        {
            InitializeComponent();
            AddButtons();
        }

        private void AddButtons()
        {
            // The buttons fill the right-hand panel, and their clicks drive ButtonClicked.
            _Buttons = new NavScrollButtons();
            _ButtonPanel.Controls.Add(_Buttons);
            _Buttons.Dock = DockStyle.Fill;
            PerformLayout();
            _Buttons.ButtonClicked += new NavScrollButtonClickedDelegate(ButtonClicked);
            _Buttons.CurrentTheme = ThemeController.Instance.CurrentTheme;
        }

        public void SetText(string text)
        {
            _Text = text;
            Format();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            int buttonWidth = ThemeController.Instance.CurrentTheme.GetDimension(ThemeDimension.ScrollButtonWidth);
            // The text box fills this control, less the width kept for the scroll buttons.
            _TextBox.Size = new Size(Width - buttonWidth, Height);
            _ButtonPanel.Location = new Point(_TextBox.Right, _TextBox.Top);
            _ButtonPanel.Size = new Size(buttonWidth, _TextBox.Height);
        }

        public void ClearText()
        {
            _Text = null;
            _Lines = null;
            _TextBox.Text = String.Empty;
        }

        public void Format()
        {
            if (String.IsNullOrEmpty(_Text))
            {
                _TextBox.Text = string.Empty;
                return;
            }

            // For example, a 300-pixel box with a 20-pixel font gives 15 lines per page.
            int linesPerPage = _TextBox.Height/_TextBox.Font.Height;
            using (Graphics g = Graphics.FromHwnd(Handle))
            {
                int charsPerLine = GetCharsPerLine(g);
                // Double spaces are collapsed before tabs are expanded, so the eight spaces from a
                // tab survive.
                string text = _Text.Replace("|", " ").Replace("  ", " ").Replace("\t", Indent);
                _Lines = TextWrap(text, charsPerLine);
                // New text always starts on its first page.
                _Top = 0;
                _LinesPerPage = Math.Min(_Lines.Length, linesPerPage);
                ShowText();
            }
        }

        /// <summary>
        /// Picks the upper-case sample in GetCharsPerLine; it takes effect on the next Format.
        /// </summary>
        public bool AllCapital
        {
            set
            {
                _AllCapital = value;
            }
        }

        private int GetCharsPerLine(Graphics g)
        {
            string sample = _AllCapital ? "FFFFNNNN" : "ffffnnnn";
            SizeF sizeF = g.MeasureString(sample, _TextBox.Font);
            // The sample's width over 8 gives an average character width; if the sample is 80
            // pixels wide, a 400-pixel box fits 40 characters.
            int charsPerLine = (int)(_TextBox.Width / (sizeF.Width / 8));
            return charsPerLine;
        }

        private void ShowText()
        {
            // The last page may hold fewer lines.
            int lines = Math.Min(_LinesPerPage, _Lines.Length - _Top);
            _TextBox.Text = String.Join("\r\n", _Lines, _Top, lines);
            // Puts the caret at the start with nothing selected.
            _TextBox.SelectionStart = 0;
            _TextBox.SelectionLength = 0;
        }

        /// <summary>
        /// Wraps one paragraph into list. lineEnd holds the index of the last whitespace since
        /// lineStart, and once the loop runs more than lineWidth past lineStart, the text up to
        /// that whitespace is emitted. At width 30 the first break falls at the last space within
        /// the first 31 characters, and later lines get the indent and a width of 22.
        /// </summary>
        private static void LineWrap(string s, int lineWidth, List<string> list)
        {
            int lineStart = 0;
            int lineEnd = 0;

            string line;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];

                if (i - lineStart > lineWidth)
                {
                    // No whitespace in the span, so the text is cut hard at lineWidth characters.
                    if (lineEnd == lineStart)
                        lineEnd = lineStart + lineWidth;
                    line = s.Substring(lineStart, lineEnd - lineStart);
                    if (lineStart > 0)
                        line = Indent + line;
                    else
                        // Adjust line width after the first line to take into account the indent
                        lineWidth -= Indent.Length;
                    list.Add(line);
                    // The next line starts at the break position, so the whitespace that caused
                    // the break begins the next line, and no whitespace has been seen since.
                    lineStart = lineEnd;
                }
                else if (char.IsWhiteSpace(c))
                    lineEnd = i;
            }
            // The remainder is always added, so an empty paragraph yields one empty line.
            line = s.Substring(lineStart);
            if (lineStart > 0)
                line = Indent + line;
            list.Add(line);
        }

    
        private static string[] TextWrap(string text, int lineWidth)
        {
            // Only CRLF separates paragraphs, and each is wrapped on its own.
            string[] lines = text.Split(new string[] { "\r\n" }, StringSplitOptions.None);

            List<string> list = new List<string>();
            for (int i = 0; i < lines.Length; i++)
                LineWrap(lines[i], lineWidth, list);

            return list.ToArray();
        }

        private void ButtonClicked(object sender, NavScrollButtonClickedEventArgs e)
        {
            // Any exception is discarded, such as the one raised when _Lines is still null, which
            // leaves the view unchanged.
            try
            {
                int top = _Top;
                switch (e.Button)
                {
                    case NavScrollButton.Home:
                        top = 0;
                        break;
                    case NavScrollButton.PageUp:
                        top -= _LinesPerPage;
                        break;
                    case NavScrollButton.Up:
                        top -= 5;
                        break;
                    case NavScrollButton.PageDown:
                        top += _LinesPerPage;
                        break;
                    case NavScrollButton.Down:
                        top += 5;
                        break;
                    case NavScrollButton.End:
                        top = int.MaxValue;
                        break;
                }

                if (top < 0)
                    top = 0;
                else
                {
                    int maxTop = _Lines.Length - _LinesPerPage;
                    if (top > maxTop)
                        top = maxTop;
                }

                _Top = top;
                ShowText();
            }
            catch (Exception)
            {}
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// WordWrap is off because TextWrap does the wrapping, and the anchors keep the box and
        /// panel sized with the control.
        /// </summary>
        private void InitializeComponent()
        {
            _TextBox = new TextBox();
            _ButtonPanel = new Panel();
            SuspendLayout();
            // 
            // _TextBox
            // 
            _TextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _TextBox.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            _TextBox.Multiline = true;
            _TextBox.Name = "_TextBox";
            _TextBox.ReadOnly = true;
            _TextBox.WordWrap = false;
            // 
            // _ButtonPanel
            // 
            _ButtonPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            _ButtonPanel.Name = "_ButtonPanel";
            // 
            // PlainTextBrowser
            // 
            Controls.Add(_ButtonPanel);
            Controls.Add(_TextBox);
            Name = "PlainTextBrowser";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
