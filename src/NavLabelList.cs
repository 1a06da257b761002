/*
 * Displays a fixed number of rows, each made of two borderless NavLabels side by side, with an
 * optional full-width title label on top. The row count, the presence of a title and the share of
 * width given to the left column are all fixed at construction. The setters then restyle or change
 * the text of the title, all items, one column or one cell. OnResize divides the height evenly
 * among the rows plus the title, and splits the width by that share.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	public class NavLabelList : System.Windows.Forms.UserControl
	{
        private System.ComponentModel.IContainer components;
        private NavLabel _titleLabel;
        /// <summary>
        /// Indexed as [row, column] with exactly two columns: column 0 is the left cell and column
        /// 1 the right.
        /// </summary>
        private NavLabel[,] _listItems;
        /// <summary>
        /// This is the fraction of the control's width given to column 0, with the rest going to
        /// column 1. Constructors that omit it use 0.5.
        /// </summary>
        private float _column0Proportion;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        /// <summary>
        /// Chains to the main constructor with an even 0.5 split.
        /// </summary>
        public NavLabelList(int numRows, bool hasTitle)
            : this(numRows, hasTitle, 0.5f)
        {
        }

        /// <summary>
        /// Chains to the main constructor with a title always present.
        /// </summary>
        public NavLabelList(int numRows, float column0Proportion)
            : this(numRows, true, column0Proportion)
        {
        }

        /// <summary>
        /// The title is created before the row labels, so it is the first entry in Controls.
        /// numRows must be at least 1, because OnResize reads _listItems[0, 0], which is out of
        /// range for an empty array.
        /// </summary>
        public NavLabelList(int numRows, bool hasTitle, float column0Proportion)
        {
            if (hasTitle)
            {
                _titleLabel = new NavLabel();
                _titleLabel.BorderStyle = BorderStyle.None;
                Controls.Add(_titleLabel);
            }
            _listItems = new NavLabel[numRows, 2];
            _column0Proportion = column0Proportion;

            InitializeComponent();

            //Initialisation
            for (int i = 0; i < numRows; i++)
            {
                _listItems[i, 0] = new NavLabel();
                _listItems[i, 0].BorderStyle = BorderStyle.None;
                Controls.Add(_listItems[i, 0]);

                _listItems[i, 1] = new NavLabel();
                _listItems[i, 1].BorderStyle = BorderStyle.None;
                Controls.Add(_listItems[i, 1]);
            }

            // User painting, painting only in WM_PAINT and double buffering are switched on
            // together so the control redraws without flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }
        /// <summary>
        /// The title setters are write-only, and on a list built without a title they silently do
        /// nothing.
        /// </summary>
        public string TitleText
        {
            set
            {
                if (_titleLabel != null)
                {
                    _titleLabel.Text = value;
                }
            }
        }

        public Color TitleForeColor
        {
            set
            {
                if (_titleLabel != null)
                {
                    _titleLabel.ForeColor = value;
                }
            }
        }

        public Color TitleBackColor
        {
            set
            {
                if (_titleLabel != null)
                {
                    _titleLabel.BackColor = value;
                }
            }
        }

        public Font TitleFont
        {
            set
            {
                if (_titleLabel != null)
                {
                    _titleLabel.Font = value;
                }
            }
        }

        /// <summary>
        /// Applies to every row in both columns; the per-cell setters can still override single
        /// items afterwards.
        /// </summary>
        public Color GlobalItemForeColor
        {
            set
            {
                for (int i = 0; i < _listItems.GetLength(0); i++)
                {
                    _listItems[i, 0].ForeColor = value;
                    _listItems[i, 1].ForeColor = value;
                }
            }
        }

        public Color GlobalItemBackColor
        {
            set
            {
                for (int i = 0; i < _listItems.GetLength(0); i++)
                {
                    _listItems[i, 0].BackColor = value;
                    _listItems[i, 1].BackColor = value;
                }
            }
        }

        public Font GlobalItemFont
        {
            set
            {
                for (int i = 0; i < _listItems.GetLength(0); i++)
                {
                    _listItems[i, 0].Font = value;
                    _listItems[i, 1].Font = value;
                }
            }
        }

        public ContentAlignment GlobalItemAlignment
        {
            set
            {
                for (int i = 0; i < _listItems.GetLength(0); i++)
                {
                    _listItems[i, 0].TextAlign = value;
                    _listItems[i, 1].TextAlign = value;
                }
            }
        }

        /// <summary>
        /// rowIndex must be below the row count and colIndex must be 0 or 1; anything else throws
        /// IndexOutOfRangeException from the array.
        /// </summary>
        public void SetIndividualItemForeColor(int rowIndex, int colIndex, Color newColor)
        {
            _listItems[rowIndex, colIndex].ForeColor = newColor;
        }


        public void SetIndividualItemBackColor(int rowIndex, int colIndex, Color newColor)
        {
            _listItems[rowIndex, colIndex].BackColor = newColor;
        }

        public void SetIndividualItemFont(int rowIndex, int colIndex, Font newFont)
        {
            _listItems[rowIndex, colIndex].Font = newFont;
        }

        public void SetIndividualItemAlignment(int rowIndex, int colIndex, ContentAlignment newAlignment)
        {
            _listItems[rowIndex, colIndex].TextAlign = newAlignment;
        }

        /// <summary>
        /// Aligns one column across all rows; colIndex must be 0 or 1.
        /// </summary>
        public void SetColumnAlignment(int colIndex, ContentAlignment newAlignment)
        {
            for (int i = 0; i < _listItems.GetLength(0); i++)
            {
                _listItems[i, colIndex].TextAlign = newAlignment;
            }
        }

        public void SetItemText(int rowIndex, int colIndex, string newText)
        {
            _listItems[rowIndex, colIndex].Text = newText;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Resizes can arrive before the constructor's loop has created the labels, and they
            // are skipped until the first cell exists.
            if (_listItems[0, 0] == null)
            {
                return;
            }

            int rowHeight;
            // Example: Width 300 with proportion 0.3 gives column0Width (int)90 = 90 and
            // column1Width 210. Truncation loses no pixel, because column 1 takes whatever is
            // left.
            int column0Width = (int)(Width * _column0Proportion);
            int column1Width = Width - column0Width;
            bool hasTitle = _titleLabel != null;

            if (hasTitle)
            {
                // The title takes one share of the height, like a row. Example: Height 203 with 4
                // rows gives 203/5 = 40, so the title spans 0 to 40 and rows start at 40, 80, 120
                // and 160. The 3 pixels left over by integer division stay empty at the bottom.
                rowHeight = Height / (_listItems.GetLength(0) + 1);
                _titleLabel.Height = rowHeight;
                _titleLabel.Width = Width;
                _titleLabel.Location = new Point(0, 0);
            }
            else
            {
                // Without a title, all of the height goes to the rows and the first row starts at
                // y = 0.
                rowHeight = Height / _listItems.GetLength(0);
            }

            for (int i = 0; i < _listItems.GetLength(0); i++)
            {
                _listItems[i, 0].Size = new Size(column0Width, rowHeight);
                _listItems[i, 1].Size = new Size(column1Width, rowHeight);

                int locationY;
                if (hasTitle)
                {
                    // Offset by one row so the items sit below the title.
                    locationY = rowHeight * (i + 1);
                }
                else
                {
                    locationY = rowHeight * i;
                }

                _listItems[i, 0].Location = new Point(0, locationY);
                // The right cell starts where the left cell ends, so the two columns tile the full
                // width.
                _listItems[i, 1].Location = new Point(column0Width, locationY);
            }
        }
    }
}
