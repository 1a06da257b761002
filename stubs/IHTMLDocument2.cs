// Stands in for the Windows MSHTML interface IHTMLDocument2 (mshtml interop), which exists only on
// Windows. Nothing calls a member, so it declares none.
using System.Runtime.InteropServices;

namespace Torrimex.Navsuite.Common.UI.BrowserWrapper
{
	/// <summary>
	/// The HTML document of a browser control.
	/// </summary>
	[ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IHTMLDocument2
	{
	}
}
