/*
 * A MultiButton that also implements the WinForms IButtonControl contract, so it can be assigned
 * where a form expects an accept or cancel button. It stores a DialogResult and can raise its own
 * Click from code.
 */
namespace Torrimex.Navsuite.Common.UI
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;


    public class DialogButton : MultiButton, IButtonControl
    {
        private DialogResult _DialogResult;

        private System.ComponentModel.IContainer components;

        public DialogButton():base()
        {
            InitializeComponent();
        }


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

        #region Component Designer generated code
		
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// This is a plain stored value, and nothing in this class acts on it.
        /// </summary>
        public DialogResult DialogResult
        {
            get
            {
                return _DialogResult;
            }
            set
            {
                _DialogResult = value;
            }
        }

        /// <summary>
        /// Raises Click through OnClick only when CanSelect is true, so a hidden or disabled button
        /// ignores the call.
        /// </summary>
        public void PerformClick()
        {
            if (CanSelect)
            {
                OnClick(EventArgs.Empty);
            }
        }


        public void NotifyDefault(bool value)
        {
        }
    }
}
