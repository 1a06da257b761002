/*
 * A text-box control that shows a TD pair as two fixed-format lines and opens an edit form to
 * change it. The edit button either raises ConfirmationToEditNeeded so a caller can ask the user,
 * or calls ConfirmToEdit directly with a ready confirmation. ConfirmToEdit builds the
 * NavTDsEditForm, sizes, places and themes it, then opens it and focuses its first entry. When the
 * form reports completion, the box stores the new pair, closes the editor and raises
 * TDsEditComplete.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Torrimex.Toolkit.LanguageTranslation;
using System.Drawing;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.Common.UI
{
    public class NavTDsBox : NavTextBoxBase
    {
        private string _decimalSeparator;
        private TDPair   _currentTDPair;
        /// <summary>
        /// Used as the starting pair for editing when the current pair IsNull; it can only be set
        /// from outside, through the write-only TDsCalculated.
        /// </summary>
        private TDPair   _calculatedTDPair;

        public event TDsChangedEventHandler TDsEditComplete;
        public NavMessageResponseDelegate ConfirmationToEditNeeded;

        public TDPair TDs
        {
            get { return this._currentTDPair; }
            set
            {
                this._currentTDPair = value;
                this.UpdateContent();
            }
        }

        public TDPair TDsCalculated
        {
            set { this._calculatedTDPair = value; }
        }

        public NavTDsBox()
        {
            this._decimalSeparator = LT.Get("_decimalSeperator");

            // These are width fractions handed to the base text box layout: a quarter for the
            // title and half for the content.
            this._titleWidth = 0.25f;
            this._contentWidth = 0.5f;
        }

        private void UpdateContent()
        {
            // Each value is zero-padded to five integer digits and rounded to one decimal, one per
            // line: 1234.56 displays as "01234.6".
            this.Content = string.Format("{0}{1}{2}",
                                            this._currentTDPair.TDa.ToString("00000.0"),
                                            Environment.NewLine,
                                            this._currentTDPair.TDb.ToString("00000.0"));
        }

        public void ConfirmToEdit(object sender,
                                  NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
            {
                // A null pair is replaced by the calculated pair before the editor opens, and the
                // replacement persists even if the edit is later abandoned.
                if (_currentTDPair.IsNull == true)
                {
                    _currentTDPair = _calculatedTDPair;
                }

                NavTDsEditForm edit_form = new NavTDsEditForm(_currentTDPair);
                edit_form.DialogMenu = new SoftKeyMenu();
                edit_form.PositionEditComplete += new TDsChangedEventHandler(_editForm_PositionEditComplete);
                edit_form.EditFormClosed += new EditFormClosedDelegate(_editForm_EditFormClosed);
                edit_form.Cursor = this.Cursor;

                // This default size is replaced in both branches below.
                edit_form.Size = this.Parent.ClientSize;

                // Inside a NavTree, the editor covers only the tree's visible window. Otherwise it
                // fills the parent's client area, placed at the explicit edit-form location if one
                // was given, or else at the screen position of the grandparent's client area.
                NavTree tree = this.Parent.Parent as NavTree;
                if (null != tree)
                {
                    edit_form.Location = tree.VisibleWindowLocation;
                    edit_form.Size = new Size(tree.Width, tree.VisibleWindowHeight);
                }
                else
                {
                    edit_form.Size = this.Parent.ClientSize;
                    if (this._editFormLocation == Point.Empty)
                        edit_form.Location = this.Parent.Parent.PointToScreen(this.Parent.Parent.ClientRectangle.Location);
                    else
                        edit_form.Location = this._editFormLocation;
                }

                edit_form.CurrentTheme = this._currentTheme;
                edit_form.SetupSoftKeyMenu();

                OpenEditor(edit_form);

                // The form must already be open before focus is directed to its field named
                // "entryA".
                FocusManager.FindFocusManager(edit_form).SetFocusName("entryA");
            }
        }

        protected override void btnEdit_Click(object sender, 
                                              MultiChangedEventArgs e)
        {
            // The message key names the pending change; the receiver is expected to route the
            // user's answer back to ConfirmToEdit.
            if (ConfirmationToEditNeeded != null)
            {
                ConfirmationToEditNeeded(this,
                                                new NavMessageResponseEventArgs("_TDsWouldBeChanged"));
            }
            else
            {
                ConfirmToEdit(this,
                                 NavMessageResponseEventArgs.Confirmation);
            }

        }

        private void _editForm_EditFormClosed(object sender, 
                                              EventArgs e)
        {
            this.CloseEditor();
        }

        private void _editForm_PositionEditComplete(object sender,
                                                    TDsEditEventArgs e)
        {
            // Assigning through TDs refreshes the displayed text before the editor closes and
            // listeners are notified.
            this.TDs = e.TDPair;

            CloseEditor();

            if (this.TDsEditComplete != null)
            {
                this.TDsEditComplete(this, e);
            }
        }


        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // NavTDsBox
            // 
            this.Name = "NavTDsBox";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
