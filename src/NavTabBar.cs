/*
 * Declares the handler signature for tab label clicks, taking a sender and NavTabLabelClickedArgs.
 */
namespace Torrimex.Navsuite.Common.UI
{
    public delegate void NavTabLabelClickedEventHandler(object sender, NavTabLabelClickedArgs e); 
}
