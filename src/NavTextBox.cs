using System;
using System.Windows.Forms;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Overridden version of the NavTextboxBase control, providing some defaults 
    /// applicable to a normal text-editing box
    /// </summary>
    public class NavTextBox : NavTextBoxBase
    {
        /// <summary>
        /// An empty string means no custom validation; it is only passed to the dialog when
        /// ValidationType is None.
        /// </summary>
        private string _ValidationString = string.Empty;
        private string _ErrorMessage = string.Empty;
        private ValidationType _ValidationType;

        /// <summary>
        /// Define a ContentChanged event which fires when the edit form closes.
        /// </summary>
        public event NavTextboxContentChangedEventHandler ContentChanged;

        /// <summary>
        /// Used with the ValidationType property, allows a custom validation
        /// string to be specified.  If ValdationType is set to Custom, this 
        /// string must be supplied
        /// </summary>
        public string ValidationString
        {
            get { return _ValidationString; }
            set { _ValidationString = value; }
        }

        /// <summary>
        /// Lets the error message displayed if the validation fails to be changed from the 
        /// default
        /// </summary>
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        /// <summary>
        /// Sets the type of validation to be performed on the contents of the dialog.
        /// </summary>
        public ValidationType ValidationType
        {
            get { return _ValidationType; }
            set { _ValidationType = value; }
        }

        /// <summary>
        /// Event handler for the textboxes' edit button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void btnEdit_Click(object sender, MultiChangedEventArgs e)
        {
            // construct the text editing pop up
            NavTextboxEditDialog editForm = new NavTextboxEditDialog(lblContent.Text);
            editForm.DialogMenu = new SoftKeyMenu();

            // custom error message (if provided)
            if (_ErrorMessage != string.Empty)
                editForm.ErrorMessage = _ErrorMessage;
            
            // are we doing a standard validation pass
            if (ValidationType != ValidationType.None)
                editForm.ValidationType = ValidationType;
            // or a custom one?
            else if (_ValidationString != string.Empty)
                editForm.ValidationString = _ValidationString;

            // do form maintenance before showing it
            editForm.Cursor = this.Cursor;
            // Both handlers are added to a dialog created on every edit-button press, so each
            // press wires a fresh pair to a fresh dialog.
            editForm.ContentChanged += new NavTextboxContentChangedEventHandler(_editForm_ContentChanged);
            editForm.EditFormClosed += new EditFormClosedDelegate(_editForm_EditFormClosed);
            // Size and location come from the current theme, so a theme change only takes effect
            // the next time the editor opens.
            editForm.Size = _currentTheme.GetSize(ThemeSize.StandardForm);
            editForm.Location = _currentTheme.GetLocation(ThemeLocation.Print);
            editForm.CurrentTheme = _currentTheme;
            // Runs after CurrentTheme is assigned, so the soft-key menu is built with this
            // control's theme.
            editForm.SetupSoftKeyMenu();

            // The editor is handed to the base class here; both handlers below call CloseEditor to
            // end that session.
            OpenEditor(editForm);
        }

        #region Form Event Handlers
        /// <summary>
        /// Process a change to the edit form; modify our content, and pass the event
        /// onwards, to be handled by the parent (if any).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _editForm_ContentChanged(object sender, NavTextboxContentChangedArgs e)
        {
            // Content is updated before ContentChanged is raised, so subscribers that read this
            // control see the new text.
            Content = e.NewContent;

            // pass the event along
            if (ContentChanged != null)
                ContentChanged(this, e);

            // A content change also ends the edit, so the editor closes whether the user confirms
            // or only closes the form.
            CloseEditor();
        }

        /// <summary>
        /// Event handler for the custom edit form's closing delegate
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void _editForm_EditFormClosed(object sender, EventArgs e)
        {
            CloseEditor();
        }
        #endregion
    }
}
