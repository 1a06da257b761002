/*
 * Holds table rows as lists of cells, and provides a rich text box that switches to the
 * RICHEDIT50W window class when msftedit.dll can be loaded, keeping the base control's class
 * otherwise.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Torrimex.Navsuite.Common.UI
{
	public class RTBTableRow
	{
		// A TableRow has a variable number of cells
		private System.Collections.ArrayList cellvalues;

		public int CellCount
		{ 
			get { return cellvalues.Count; } 
		}

		public System.Collections.ArrayList CellValues
		{
			get { return cellvalues; }
		}

		public RTBTableRow()
		{
			cellvalues = new System.Collections.ArrayList();
		}

		public void Add(RTBCell cell)
		{
			cellvalues.Add(cell);
		}

		public void Remove(RTBCell cell)
		{
			cellvalues.Remove(cell);
		}

	}

	public class NavRichTextEditBox : System.Windows.Forms.RichTextBox
	{
		[DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		static extern IntPtr LoadLibrary(String lpFileName);

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get 
			{
				// Get the base Params	
				CreateParams cp = base.CreateParams;

				// LoadLibrary returns zero when the library cannot be loaded, so the class name
				// changes only on success.
				if (LoadLibrary("msftedit.dll") != IntPtr.Zero) 
				  cp.ClassName = "RICHEDIT50W";

				return cp;
			}
		}
	}
}
