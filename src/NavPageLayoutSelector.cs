using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using Torrimex.Navsuite.Common.Enumerations;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// This control is used to select a display form, e.g. one Large Panel.
    /// </summary>
    public class NavPageLayoutSelector : UserControl, IHasFocusableChildren
    {
        // selection width of line around selected panel (in pixels)
        private const int SELECTION_WIDTH = 3;
        // full selection width (in pixels - both sides)
        private const int SELECTION_FULL_WIDTH = SELECTION_WIDTH * 2;

        private IContainer components;
        private List<NavLabel> _panels = new List<NavLabel>();
        private NavLabel _selectedPanel = null;  // The panel that is currently selected
        private DisplayType _displayType;        // Landscape, Portrait or Delux
        private bool _instrumentsBarOn;           // style, i.e. Driver Cluster or Instruments Bar


        public NavPageLayoutSelector()
        {
            InitializeComponent();
            CreatePanels();
        }

        /// <summary>
        /// Clean up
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
        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

        #region Public properties

        public DisplayType DisplayType
        {
            get { return _displayType; }
            set 
            {
                if (_displayType != value)
                {
                    _displayType = value;
                    // Rebuilding replaces every panel, so labels and the selection must be set
                    // again after the type changes.
                    CreatePanels(); // number and arrangement of panels need to be recalculated
                }
            }
        }

        public bool InstrumentsBarOn
        {
            get { return _instrumentsBarOn; }
            set
            {
                // The new value takes effect only on the next rebuild, which happens when
                // DisplayType changes.
                _instrumentsBarOn = value;
            }
        }

        public string SelectedPanelName
        {
            // Throws if there is no selected panel.
            get { return _selectedPanel.Name; }
        }
        public string SelectedPanelLabel
        {
            get { return _selectedPanel.Text; }
            // With no selected panel (no panels) there is no label to set.
            set { if (_selectedPanel != null) _selectedPanel.Text = value; }
        }
        /// <summary>
        /// Null when the selected panel is not in the current list.
        /// </summary>
        public int? SelectedPanelIndex
        {
            get 
            {
                for (int i=0; i<_panels.Count; i++)
                {
                    if (_panels[i] == _selectedPanel)   // is this the selected panel?
                    {
                        return i;
                    }
                }
                return null;
            }
        }

        public int NumPanels
        {
            get { return _panels.Count; }
        }
        #endregion

        #region Public events

        private EventHandler SelectionChangedEvent;
        public event EventHandler SelectionChanged
        {
            add { SelectionChangedEvent += value; }
            remove { SelectionChangedEvent -= value; }
        }
        #endregion

        #region Event functions

        private void newPanel_MouseUp(object sender, MouseEventArgs e)
        {
            NavLabel p = (NavLabel)sender;
            DoSelect(p);
        }


        #endregion

        /// <summary>
        /// Reselecting the current panel does nothing, so listeners are told only of a real change.
        /// The changed panel is the event sender and the args are null.
        /// </summary>
        private void DoSelect(NavLabel clickedPanel)
        {
            if (_selectedPanel != clickedPanel)
            {
                _selectedPanel = clickedPanel;
                // Moves keypad focus to the clicked panel, so mouse and keypad selection stay in
                // step.
                FocusManager.FindFocusManager(this).SetFocus(_selectedPanel);
                // Refresh repaints at once, so the outline moves before listeners run.
                Refresh();
                if (SelectionChangedEvent != null)
                {
                    SelectionChangedEvent(clickedPanel, null);
                }
            }
        }

        /// <summary>
        /// Create panel(s) for the Display Form
        /// </summary>
        private void CreatePanels()
        {
            int numPanels;            // number of panels required

            // remove any existing panels, with their fonts, and forget the focus one of them had
            foreach (Control c in _panels)
            {
                c.MouseUp -= new MouseEventHandler(newPanel_MouseUp);
                this.Controls.Remove(c);
                c.Font.Dispose();
                c.Dispose();
            }
            _panels.Clear();
            _Focus = null;

            // Panel count per display type must match the indices LayoutPanels writes to. A type
            // that gets a count here but no layout case keeps its panels at their default size and
            // position.
            switch (_displayType)
            {
                case DisplayType.LandscapeLandscape:
                    numPanels = 1;
                    break;
                case DisplayType.LandscapeLandscapePortait:
                    numPanels = 2;
                    break;
                case DisplayType.LandscapeLandscapeHybrid:
                    numPanels = 3;
                    break;
                case DisplayType.LandscapeDeluxe:
                case DisplayType.LandscapeDeluxeWithDynamics:
                    numPanels = 4;
                    break;
                default:
                    numPanels = 0;
                    break;
            }

            // add one for Instruments Bar
            if (_instrumentsBarOn)
            {
                numPanels++;
            }

            // Create the Panels to use
            for (int i = 0; i < numPanels; i++)
            {
                NavLabel p = new NavLabel();

                p.TextAlign = ContentAlignment.MiddleCenter;
                p.Font = new Font("Arial", 14f);
                p.BackColor = Color.Wheat;

                // clickable
                p.CanGetFocus = true;
                // The Instruments Bar is always the last panel. Its index is one past the layout's
                // own panels, so LayoutPanels never sizes or places it.
                if (_instrumentsBarOn && (i == numPanels-1))
                {
                    p.Name = "IB"; // Instruments Bar
                }
                else
                {
                    p.Name = "Panel" + i.ToString();
                }
                p.MouseUp += new MouseEventHandler(newPanel_MouseUp);

                _panels.Add(p);
                this.Controls.Add(p);
            }
            LayoutPanels();
            // Always picks the first panel after a rebuild, so the previous selection is lost.
            // With no panels (an unlisted display type and the bar off) nothing is selected.
            _selectedPanel = _panels.Count > 0 ? _panels[0] : null;
        }

        /// <summary>
        /// Layout the panels within this control
        /// </summary>
        private void LayoutPanels()
        {
            // Integer halves and thirds drop the remainder. For Width 301, halfWidth is 150 and
            // thirdWidth is 100, so up to two pixels on the right are left uncovered.
            int halfWidth = Width / 2;
            int thirdWidth = Width / 3;
            switch (_displayType)
            {
                case DisplayType.LandscapeLandscape:
                    // Each panel is inset by SELECTION_WIDTH on every side, which leaves room for
                    // the red outline drawn in OnPaint. For a 200x100 control the panel is 194x94
                    // at (3,3).
                    _panels[0].Size = new Size(Width - SELECTION_FULL_WIDTH, Height - SELECTION_FULL_WIDTH);
                    _panels[0].Location = new Point(SELECTION_WIDTH, SELECTION_WIDTH);
                    break;

                case DisplayType.LandscapeLandscapePortait:
                    // Panel 0 is on the right and the higher indices fill the left side from the
                    // top down. Panel order therefore does not follow screen position.
                    _panels[0].Size = new Size(halfWidth - SELECTION_FULL_WIDTH, Height - SELECTION_FULL_WIDTH);
                    _panels[0].Location = new Point(halfWidth + SELECTION_WIDTH, SELECTION_WIDTH);    // Right

                    _panels[1].Size = _panels[0].Size;
                    _panels[1].Location = new Point(SELECTION_WIDTH, SELECTION_WIDTH);      // Left
                    break;

                case DisplayType.LandscapeLandscapeHybrid:
                    _panels[0].Size = new Size(halfWidth - SELECTION_FULL_WIDTH, Height - SELECTION_FULL_WIDTH);
                    _panels[0].Location = new Point(halfWidth + SELECTION_WIDTH, SELECTION_WIDTH);          // Right

                    // The two left panels share the right panel's height. Each gets half of it
                    // minus SELECTION_WIDTH, so that with the SELECTION_FULL_WIDTH gap below the
                    // bottom edges line up. For Height 100 the right panel is 94 high and each
                    // left panel is 44.
                    _panels[2].Size = new Size(_panels[0].Width, (_panels[0].Height / 2) - SELECTION_WIDTH);
                    _panels[2].Location = new Point(SELECTION_WIDTH, SELECTION_WIDTH);      // Top Left

                    _panels[1].Size = _panels[2].Size;
                    _panels[1].Location = new Point(_panels[2].Left, _panels[2].Bottom + SELECTION_FULL_WIDTH);       // Bottom Left
                    break;

                case DisplayType.LandscapeDeluxe:
                    _panels[0].Size = new Size(halfWidth - SELECTION_FULL_WIDTH, (Height / 2) - SELECTION_FULL_WIDTH);
                    _panels[0].Location = new Point(halfWidth + SELECTION_WIDTH, SELECTION_WIDTH);          // Top Right

                    _panels[1].Size = _panels[0].Size;
                    _panels[1].Location = new Point(_panels[0].Left, _panels[0].Bottom + SELECTION_FULL_WIDTH);       // Bottom Right

                    _panels[3].Size = _panels[0].Size;
                    _panels[3].Location = new Point(SELECTION_WIDTH, SELECTION_WIDTH);      // Top Left

                    _panels[2].Size = _panels[0].Size;
                    _panels[2].Location = new Point(_panels[3].Left, _panels[3].Bottom + SELECTION_FULL_WIDTH);       // Bottom Left
                    break;

                case DisplayType.LandscapeDeluxeWithDynamics:
                    // The main panel takes two thirds of the width and the full height. The left
                    // third is split into three equal rows.
                    _panels[0].Size = new Size(thirdWidth*2 - SELECTION_FULL_WIDTH, (Height) - SELECTION_FULL_WIDTH);
                    _panels[0].Location = new Point(thirdWidth + SELECTION_WIDTH, SELECTION_WIDTH);          // Right

                    _panels[3].Size = new Size(thirdWidth - SELECTION_FULL_WIDTH, (Height / 3) - SELECTION_FULL_WIDTH);
                    _panels[3].Location = new Point(SELECTION_WIDTH, SELECTION_WIDTH);      // Top Left

                    _panels[2].Size = _panels[3].Size;
                    _panels[2].Location = new Point(_panels[3].Left, _panels[3].Bottom + SELECTION_FULL_WIDTH);       // Middle Left

                    _panels[1].Size = _panels[3].Size;
                    _panels[1].Location = new Point(_panels[3].Left, _panels[2].Bottom + SELECTION_FULL_WIDTH);       // Bottom Left
                    break;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            if (_selectedPanel != null)
            {
                // The outline is grown by SELECTION_WIDTH on each side, so it sits in the gap left
                // by LayoutPanels and does not cover the panel.
                int left = _selectedPanel.Left - SELECTION_WIDTH;
                int top = _selectedPanel.Top - SELECTION_WIDTH;
                int width = _selectedPanel.Width + SELECTION_FULL_WIDTH;
                int height = _selectedPanel.Height + SELECTION_FULL_WIDTH;

                using (Pen p = new Pen(Color.Red, SELECTION_WIDTH))
                {
                    g.DrawRectangle(p, left, top, width, height);
                }
            }
        }

        public void SetPanelLabel(int panelIndex, string newLabel)
        {
            // Indices out of range are ignored.
            if (panelIndex >= 0 && panelIndex < _panels.Count)
            {
                _panels[panelIndex].Text = newLabel;    // non-localisable
            }
        }

        public void SetPanelLabels(string newLabel)
        {
            for (int i = 0; i < _panels.Count; i++)
            {
                _panels[i].Text = newLabel;    // non-localisable
            }
            this.Refresh();
        }

        /// <summary>
        /// Layout must follow every resize because panel sizes come from Width and Height.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutPanels();
        }


        /// <summary>
        /// Focus is shown by colour alone: CornflowerBlue while focused and Wheat otherwise, the
        /// colour panels are created with. Losing focus does not clear _Focus.
        /// </summary>
        public void NotifyFocus(IFocusable ctl, bool gotFocus)
        {
            if (gotFocus)
                _Focus = ctl;
            ((Control)ctl).BackColor = gotFocus ? Color.CornflowerBlue : Color.Wheat;
        }

        private IFocusable _Focus;

        /// <summary>
        /// Confirms the panel that last got focus. It returns false when no panel has had focus
        /// since the panels were last built, so the key can be handled elsewhere.
        /// </summary>
        public bool HandleTickKey()
        {
            if (_Focus is NavLabel)
            {
                DoSelect((NavLabel)_Focus);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The cross key is never handled here.
        /// </summary>
        public bool HandleCrossKey()
        {
            return false;
        }
    }
}
