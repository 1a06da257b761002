/*
 * Event data for a tab label click. It carries the clicked label's code string, which is fixed at
 * construction and exposed read-only.
 */
using System;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// NavTabLabelClickArgs for use with NavTabView..
	/// </summary>
	public class NavTabLabelClickedArgs : EventArgs
	{
		private string _labelCode;

		public string LabelCode
		{
			get
			{
				return _labelCode;
			}
		}

		public NavTabLabelClickedArgs(string labelCode)
		{
			_labelCode = labelCode;
		}
	}
}
