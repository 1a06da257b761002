/*
 * Plain data holders for a tree. A leaf holds text, a code, a selection flag and image details; a
 * branch holds a title, a code, an expanded flag and an ArrayList of leaves. Branch selection
 * either cascades, which is the default, or is a stand-alone flag. When cascading, the branch's
 * selection is read from its leaves and writes go down to every leaf; otherwise the branch keeps
 * its own flag and its leaves are left alone.
 */
using System.Windows.Forms;
using System.Collections;

namespace Torrimex.Navsuite.Common.UI
{
    public class NavsuiteTreeLeaf
    {

        private string  _LeafText = string.Empty; 
        private bool    _LeafSelected;
        private string  _LeafCode = string.Empty;
        private string  _ImagePath = string.Empty;
        private float   _ImageWidth;

        public string LeafText
        {
            get { return _LeafText; }
            set { _LeafText = value; }
        }

        public bool LeafSelected
        {
            get { return _LeafSelected; }
            set { _LeafSelected = value; }
        }

        public string LeafCode
        {
            get { return _LeafCode; }
            set { _LeafCode = value; }
        }

        public string ImagePath
        {
            get { return _ImagePath; }
            set { _ImagePath = value; }
        }

        public float ImageWidth
        {
            get { return _ImageWidth; }
            set { _ImageWidth = value; }
        }
    }




    public class NavsuiteTreeBranch
    {
        private string      _BranchTitle = string.Empty;
        private bool        _Expanded;
        /// <summary>
        /// The loops here cast every element to NavsuiteTreeLeaf, so any other element type throws
        /// InvalidCastException.
        /// </summary>
        private ArrayList   _Leaves = new ArrayList();
        private bool        _BranchSelected;
        private bool        _BranchSelectCascades = true;
        private string      _BranchCode = string.Empty;

        public string BranchTitle
        {
            get { return _BranchTitle; }
            set { _BranchTitle = value; }
        }

        public bool Expanded
        {
            get { return _Expanded; }
            set { _Expanded = value; }
        }

        public ArrayList Leaves
        {
            get { return _Leaves; }
            set { _Leaves = value; }
        }

        public bool BranchSelectCascades
        {
            get { return _BranchSelectCascades; }
            set { _BranchSelectCascades = value; }
        }

        public bool BranchSelected
        {
            get 
            {
                // When cascading, the result is true as soon as any leaf is selected: leaves
                // [false, true] give true. No leaves, or a null list, give false whatever the
                // stored flag says.
                if (_BranchSelectCascades)
                {
                    if (_Leaves != null)
                    {                        
                        foreach(NavsuiteTreeLeaf leaf in _Leaves)
                        {
                            if (leaf.LeafSelected) 
                                return true;
                        }
                    }
                    return false;
                }
                else
                {
                    return _BranchSelected; 
                }
            }

            set
            {
                // The stored flag is written in both modes, so turning cascading off later exposes
                // the last value that was set.
                if (_BranchSelectCascades)
                {
                    if (_Leaves != null)
                    {
                        foreach(NavsuiteTreeLeaf leaf in _Leaves)
                        {
                            leaf.LeafSelected = value;
                        }
                    }
                }
                _BranchSelected = value;
            }
        }

        public string BranchCode
        {
            get { return _BranchCode; }
            set { _BranchCode = value; }
        }

        /// <summary>
        /// Touches only the stored flag, which the getter ignores while cascading is on.
        /// </summary>
        public void SetBranchOnlySelected(bool selected)
        {
            this._BranchSelected = selected;
        }

        /// <summary>
        /// Unlike the BranchSelected setter, this writes every leaf regardless of the cascading
        /// setting and does not check the list for null.
        /// </summary>
        public void SetAllLeavesSelected(bool selected)
        {
            this._BranchSelected = selected;
            for (int i =0; i < _Leaves.Count; i++)
            {
                ((NavsuiteTreeLeaf)_Leaves[i]).LeafSelected = selected;
            }
        }
    }
}
