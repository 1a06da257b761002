
namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Tree controls use parent-child cycling for every request except Right; everything else falls
    /// back to the 2D policy.
    /// </summary>
    public class FocusPolicyTreeAnd2D : IFocusTransferPolicy
    {
        public IFocusable GetFocus(IFocusable[] controls, int current, FocusRequest req)
        {
            if (controls.Length == 0)
            {
                return null;
            }

            // ensure we have some current control
            if (current == -1)
                current = 0;

            IFocusable c = controls[current];
            if (c is NavsuiteTreeBranchControl || c is NavsuiteTreeLeafControl)
            {
                if (req != FocusRequest.Right)
                {
                    // the control is in the tree, move focus up and down the list as usual
                    FocusPolicyParentChild pc = new FocusPolicyParentChild(typeof(NavsuiteTreeBranchControl), typeof(NavsuiteTreeLeafControl));
                    return pc.GetFocus(controls, current, req);
                }
            }

            // the control is either not in the tree, or is on the left side of the tree, so 
            // perform 2D policy to determine which object has focus
            FocusPolicy2D p = new FocusPolicy2D();
            return p.GetFocus(controls, current, req);
        }
    }
}
