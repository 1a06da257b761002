#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


#endregion
namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for NavTab.
	/// </summary>
	public class NavTab : System.Windows.Forms.UserControl
	{
        		/// <summary>
        		/// Holds the designer components released in Dispose.
        		/// </summary>
        		private System.ComponentModel.Container components = null;

        // Maximum number of columns for the Tab's panel
        private const int MAX_ROWS = 10;
        /// <summary>
        /// With one column the panel width equals the control width, and children beyond MAX_ROWS
        /// are placed one full width to the right.
        /// </summary>
        private const int MAX_COLUMNS = 1;

        private NavTabLabel[] _panelLabels;
        private Panel[] _panels;
        private int _currentLabelIndex;

        // This local var is private, but the property setter is public so that NavMainMenu can set the height of the tabs
        private float _tabHeightProportion = 0.10F;
        /// <summary>
        /// Setting this re-lays out the labels and the panels.
        /// </summary>
        public float TabHeightProportion
        {
            set 
            { 
                _tabHeightProportion = value; 
                LayoutPanelLabels();
                LayoutPanels();
            }
        }

        public NavTab()
        {
            InitializeComponent();
        }

        public void AddPanels(string[,] panelDefinitions)
        {
            // Check for the correct signature
            if (panelDefinitions.Rank != 2)
                throw new Exception("Navtab.AddPanels() panelDefinitions must have 2 and only 2 dimensions");

            // Iterate through the list of panel labels, adding each to the control
            int panelCount = panelDefinitions.Length / 2;

            _panelLabels = new NavTabLabel[panelCount];
            _panels = new Panel[panelCount];

            for (int i = 0; i < panelCount; i++)
            {
                _panelLabels[i] = new NavTabLabel();
                _panelLabels[i].Code = panelDefinitions[i, 0];
                _panelLabels[i].Text = panelDefinitions[i, 1];
                _panelLabels[i].TextAlign = ContentAlignment.MiddleCenter;
                _panelLabels[i].LabelClicked += new NavTabLabelClickedEventHandler(NavTab_LabelClicked);
                // Dont use the overall theme colours, as each label/panel combination need to be 'joined'
                // and this is the only way we have
                _panelLabels[i].BackColor = Color.LightGray;
                _panelLabels[i].BorderStyle = BorderStyle.FixedSingle;
                // Dont use the overall theme font; each label needs a bigger font for better accessibility
                _panelLabels[i].Font = new Font("arial", 16, FontStyle.Bold);

                _panels[i] = new Panel();
                // Dont use the overall theme colours, as each label/panel combination need to be 'joined'
                // and this is the only way we have
                _panels[i].BackColor = Color.Silver;
                // The panel Name holds the code, so SetCurrentPanel and AddControls find panels by
                // matching it.
                _panels[i].Name = panelDefinitions[i, 0];
                _panels[i].BorderStyle = BorderStyle.FixedSingle;

                // Add the label and control
                this.Controls.Add(_panelLabels[i]);
                this.Controls.Add(_panels[i]);
            }

            // Set up the initial state of the Nav Tab: panel 0 displayed
            SetCurrentPanel(_panels[0].Name);
        }

        public void AddControls(string panelCode, Control[] newControls)
        {
            Panel p = null;
            int nControls = newControls.Length;

            // Validate the parameters
            if (nControls > MAX_ROWS)
                throw new Exception("Navtab - too many controls for panel");

            // Find the right panel
            for (int x = 0; x < this._panels.Length; x++)
            {
                if (_panels[x].Name == panelCode)
                {
                    p = _panels[x];
                    break;
                }
            }

            if (p == null)
                throw new Exception("Navtab - controls added to non-existent panel");

            // Add the controls
            for (int i = 0; i < nControls; i++)
            {
                p.Controls.Add(newControls[i]);
            }
        }

		public void LayoutPanelLabels()
		{
            if (this._panelLabels == null)
                return;

            // Labels take the top share of the height, e.g. 456 * 0.10 = 45 pixels, and sit side
            // by side at their preferred width.
            int labelHeight = (int)(this.Height * _tabHeightProportion);
            int labelLeft = 0;

            for (int x = 0; x < this._panelLabels.Length; x++)
            {
                _panelLabels[x].Height = labelHeight;
                _panelLabels[x].Width = _panelLabels[x].PreferredWidth;
                _panelLabels[x].Location = new Point(labelLeft, 0);
                labelLeft += _panelLabels[x].Width;
            }
		}

        public void LayoutPanels()
        {
            if (this._panels == null)
                return;

            int panelWidth = this.Width/MAX_COLUMNS;

            float panelHeightProp = 1F - _tabHeightProportion;
            float panelAvailableHeight = (this.Height * panelHeightProp);
            // e.g. height 456: panels get 410.4 pixels, truncated to 410, so each row is 41 pixels
            // high.
            int rowHeight = (int)panelAvailableHeight/MAX_ROWS;

            // This can be calculated more elegantly. Simple, yet inflexible method: 
            // We know how many rows can fit in a panel. So, we loop through each panel,
            // if we have 11 or more children, then the rest have to go in column 2.
            int top = this.Height - (int)panelAvailableHeight;

            int childRow = -1;
            int childLeft = 0;

            Panel p = null;

            Control.ControlCollection childControls = null;

            // Loop through each panel
            for (int panel = 0; panel < this._panels.Length; panel++)
            {
                p = _panels[panel];
                childRow = -1;
                childLeft = 0;

                // !!! Size must be set before locations are set on child controls
                p.Size = new Size(this.Width, (int)panelAvailableHeight);
                p.Location = new Point(0, top);

                childControls = p.Controls;

                for (int child = 0; child < childControls.Count; child++)
                {
                    // Have we need to swich columns?
                    if (child == MAX_ROWS)
                    {
                        childRow = 0;
                        childLeft = panelWidth;
                    }
                    else
                    {
                        childRow ++;
                    }

                    // Set the size and top of the child
                    childControls[child].Size = new Size(panelWidth, rowHeight);
                    childControls[child].Location = new Point(childLeft, childRow*rowHeight);
                }
            }
        }

        #region Event overrides
        protected override void OnResize(EventArgs e)
        {
            base.OnResize (e);
            this.LayoutPanelLabels();
            this.LayoutPanels();
        }
        #endregion

		#region Component Designer generated code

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

		private void InitializeComponent()
		{
            this.BackColor = System.Drawing.Color.Silver;
            this.Name = "NavTab";
            this.Size = new System.Drawing.Size(640, 456);
        }
		#endregion

        private void NavTab_LabelClicked(object sender, NavTabLabelClickedArgs e)
        {
            SetCurrentPanel(e.LabelCode);
        }

        private void SetCurrentLabel(int newCurrentIndex)
        {
            // Deselect the current label
            _panelLabels[this._currentLabelIndex].BackColor = Color.LightGray;
            _currentLabelIndex = newCurrentIndex;

            // Select the new current label
            _panelLabels[this._currentLabelIndex].BackColor = Color.Silver;
        }

        public void SetCurrentPanel(string panelCode)
        {
            Panel p = null;

            // Find the right panel
            for (int x = 0; x < this._panels.Length; x++)
            {
                if (_panels[x].Name == panelCode)
                {
                    p = _panels[x];
                    SetCurrentLabel(x);
                    break;
                }
            }

            // p is null when no panel has the given code, and this then throws a
            // NullReferenceException.
            p.BringToFront();

            // Focus goes to the first child so keyboard input starts inside the shown panel.
            if (p.Controls != null && p.Controls.Count > 0)
                p.Controls[0].Focus();
        }
	}
}
