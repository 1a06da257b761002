/*
 * Holds a dialog's DialogResult and one untyped parameter, both set in the constructor and
 * read-only after that.
 */
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
	public class DialogEventArgs
	{
		private DialogResult  _Result;
		private object  _Parameter;

		public DialogEventArgs(DialogResult  result,object par)
		{
			_Result = result;
			_Parameter = par;		
		}

		public DialogResult Result
		{
			get{return _Result;}
		}

		public object Parameter
		{
			get{return _Parameter;}
		}
	}
}
