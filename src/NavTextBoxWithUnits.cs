using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Overridden version of NavTextBoxBase.  Provides some default behaviour.
    /// 
    /// This version has units which can be accessed separately to the value.
    /// </summary>
    public partial class NavTextBoxWithUnits : NavTextBox
    {
        #region Variables
        // member variables to store the connected list contents
        private string _Unit = string.Empty;
        /// <summary>
        /// Kept apart from the unit and the base control's text, so editing never changes the unit.
        /// </summary>
        private string _Value = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructorr
        /// </summary>
        public NavTextBoxWithUnits()
        {
            // required by Visual Studio's control designer
            InitializeComponent();
        }

        /// <summary>
        /// Event for handling the unit and value change
        /// </summary>
        public event NavTextboxContentChangedEventHandler ValueChanged;
        #endregion

        #region Properties
        /// <summary>
        /// Storage for the unit in the control
        /// </summary>
        public string UnitString
        {
            get { return _Unit; }
            set { _Unit = value; }
        }

        public string ValueString
        {
            get { return _Value; }
            set { _Value = value; }
        }
        #endregion

        /// <summary>
        /// Event handler for the textboxes' edit button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void btnEdit_Click(object sender, MultiChangedEventArgs e)
        {
            // construct the text editing pop up
            NavTextboxEditDialog editForm = new NavTextboxEditDialog(_Value);
            editForm.DialogMenu = new SoftKeyMenu();

            // custom error message (if provided)
            if (this.ErrorMessage != string.Empty)
                editForm.ErrorMessage = this.ErrorMessage;

            // are we doing a standard validation pass
            if (this.ValidationType != ValidationType.None)
                editForm.ValidationType = this.ValidationType;
            // or a custom one?
            else if (this.ValidationString != string.Empty)
                editForm.ValidationString = this.ValidationString;

            // do form maintenance before showing it
            editForm.Cursor = this.Cursor;
            editForm.ContentChanged += new NavTextboxContentChangedEventHandler(_editForm_ContentChanged);
            editForm.EditFormClosed += new EditFormClosedDelegate(_editForm_EditFormClosed);

            // When this box sits two levels inside a NavTree, the editor covers the tree's visible
            // window; otherwise it fills the immediate parent.
            NavTree tree = this.Parent.Parent as NavTree;
            if (tree != null)
            {
                editForm.Location = tree.VisibleWindowLocation;
                editForm.Size = new Size(tree.Width, tree.VisibleWindowHeight);
            }
            else
            {
                // Parent must be set here, since Parent.ClientSize and PointToScreen are read
                // without a null check.
                editForm.Size = this.Parent.ClientSize;
                // An empty _editFormLocation means no location was set, so the editor is placed at
                // the parent's client origin in screen coordinates.
                if (_editFormLocation == Point.Empty)
                    editForm.Location = this.Parent.PointToScreen(this.Parent.ClientRectangle.Location);
                else
                    editForm.Location = _editFormLocation;
            }

            // The theme is assigned before SetupSoftKeyMenu, the same order NavTextBox uses.
            editForm.CurrentTheme = _currentTheme;
            editForm.SetupSoftKeyMenu();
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
            // Updatin the value at this point, and the shown text with its unit
            ValueString = e.NewContent;
            Content = e.NewContent + " " + _Unit;

            // pass the event along
            if (ValueChanged != null)
                ValueChanged(this, e);

            CloseEditor();
        }
        #endregion
    }
}
