using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// This is a label with a code, and a delegate event to call when clicked.
	/// Owned by NavTabView.
	/// </summary>
	public class NavTabLabel : System.Windows.Forms.Label
	{
		private System.ComponentModel.Container components = null;
		private NavTabLabelClickedEventHandler _labelClicked;

		/// <summary>
		/// Code starts empty rather than null.
		/// </summary>
		private string _code = "";

		public event NavTabLabelClickedEventHandler LabelClicked
		{
			// Add and remove lock on the label instance, so concurrent subscriptions don't lose
			// handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_labelClicked += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_labelClicked -= value;
			}
		}

		public string Code
		{
			set
			{
				this._code = value;
			}
			get
			{
				return this._code;
			}
		}

		public NavTabLabel()
		{
			InitializeComponent();			
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			// The event is only raised when someone has subscribed. It carries the label's current
			// Code.
			if (_labelClicked != null)
			{
				_labelClicked(this, new NavTabLabelClickedArgs(this._code));
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
