using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    ///<summary>
    /// Custom panel that lives in the UI controls DLL rather than the theme
    /// implementation DLL
    ///</summary>
    public class NavsuitePanel : Panel
    {
        ///<summary>
        /// Constructs a new panel object
        ///</summary>
        public NavsuitePanel()
        {
            // UserPaint with AllPaintingInWmPaint and DoubleBuffer together make painting happen
            // off-screen in WM_PAINT only, which avoids flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            // Repaints the whole panel on every resize rather than only the newly exposed strip.
            ResizeRedraw = true;
        }
    }
}
