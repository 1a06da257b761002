/*
 * Hosts one caller-supplied control in a generic dialog and provides a borderless popup form.
 * NavGenericDialog places an inner panel on the base dialog's back panel and keeps that panel on
 * the base's available region each time the region changes. The hosted control fills the panel.
 * Focus goes first to the base dialog's first button, or to the dialog menu's current panel if
 * there is none. SelectorPopup uses Pink as both its background and its transparency key, so only
 * its content shows; it takes the content's size and closes when it is deactivated.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Torrimex.Navsuite.Common.UI {
    public class NavGenericDialog : NavDialog {
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Holds at most one app control, because SetAppControl clears the panel before it adds.
        /// </summary>
        private System.Windows.Forms.Panel _Panel = new Panel ();

        public NavGenericDialog(string key)
            : base(key) {
            InitializeComponent();

            _backPanel.Controls.Add(_Panel);
        }

        /// <summary>
        /// Clearing detaches the previous control but does not dispose it, so the caller still owns
        /// it; call DisposeAppControl first if it should be released.
        /// </summary>
        public void SetAppControl(Control ctl) {
            _Panel.Controls.Clear();

            ctl.Dock = DockStyle.Fill;

            // add the now theme update control
            _Panel.Controls.Add(ctl);
        }

        /// <summary>
        /// Throws if SetAppControl has not been called, since index 0 does not exist yet.
        /// </summary>
        public Control GetAppControl() {
            return _Panel.Controls[0];
        }

        /// <summary>
        /// Clears the panel before disposing, so the panel never holds a disposed child; this
        /// throws if the panel is empty.
        /// </summary>
        public void DisposeAppControl() {
            Control control = _Panel.Controls[0];

            _Panel.Controls.Clear();

            control.Dispose();
        }

        /// <summary>
        /// The base dialog supplies _availableRegion, and this copies it so the hosted control
        /// follows every resize.
        /// </summary>
        protected override void DialogRegionChanged() {
            _Panel.Location = _availableRegion.Location;
            _Panel.Size = _availableRegion.Size;
        }

        protected override IFocusable GetFirstButton() {
            IFocusable firstButton = base.GetFirstButton();
            if (firstButton != null) {
                return firstButton;
            }
            return DialogMenu.CurrentPanel.GetFirstButton();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.Name = "NavGenericDialog";
        }


        #endregion
    }

    /// <summary>
    /// Borderless popup that closes when it loses focus.
    /// </summary>
    public class SelectorPopup : System.Windows.Forms.Form {
        #region Properties
        internal bool HasSubMenus { get { return _HasSubMenus; } set { _HasSubMenus = value; } }

        #endregion

        #region Member Variables

        protected System.Windows.Forms.Control _Content;
        private bool _HasSubMenus = false;
        private System.ComponentModel.Container components = null;

        #endregion

        #region Constructors
        public SelectorPopup()
            : base() {
            InitializeComponent();
        }


        /// <summary>
        /// Content keeps its own size and is not docked, so the form is sized to it once here.
        /// </summary>
        public SelectorPopup(Control content)
            : this() {
            Controls.Add(_Content = content);
            Size = _Content.Size;
        }
        #endregion

        #region Component Designer Generated Code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Pink;
            this.ClientSize = new System.Drawing.Size(98, 304);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectorPopup";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TransparencyKey = System.Drawing.Color.Pink;
        }
        #endregion

        #region Event Handlers
        protected override void OnDeactivate(EventArgs e) {
            base.OnDeactivate(e);
            this.Close();
        }
        #endregion

        #region Constructors and Destructors
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
