/*
 * Serves as the base control for selectors shown in a SelectorPopup. Derived panels call CloseForm
 * to record whether the choice was confirmed and to close the popup, and they may override
 * NotifyClient.
 */
namespace Torrimex.Navsuite.Common.UI
{
    #region Using Directives

    using System.ComponentModel;
    using System.Windows.Forms;

    #endregion

  	/// <summary>
  	/// Base class for option & value selection
  	/// </summary>
	public class SelectionPanel : UserControl
	{
    #region Field Members

    private bool _Confirmed;
    private bool _Tracking;

    #endregion

    #region Main code path

    public SelectionPanel()
		{
      InitializeComponent();
		}

    #endregion

    #region Protected/Private Members

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    protected internal void CloseForm(bool confirmed)
    {
      // The flag is recorded before closing, so Confirmed is already set when the form's closing
      // handlers run; outside a SelectorPopup nothing is closed.
      _Confirmed = confirmed;

      if (this.ParentForm is SelectorPopup)
      {
        this.ParentForm.Close();
      }
    }

    #endregion

    #region Public Properties

    [Description("False if Escape was pressed or user clicked outside selector, True otherwise")]
    public bool Confirmed
    {
      // This stays false until CloseForm(true) is called.
      get { return _Confirmed; }
    }

    [Description("True activates change-events while selecting; False disables firing these events")]
    public bool Tracking
    {
      get { return _Tracking; }
      // The flag is only stored here, and derived panels decide how to use it.
      set { _Tracking = value; }
    }

    #endregion

	    #region Windows Form Designer generated code

    private IContainer components = null;
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    #endregion
        #region Overridable members

        /// <summary>
        /// This is empty by default, so any behaviour comes from derived panels.
        /// </summary>
        protected internal virtual void NotifyClient()
        {
        }

        #endregion
    }
}
