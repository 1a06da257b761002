/*
 * Event arguments that carry one MultiButtonTemplate, set in the constructor and exposed read-only
 * through EventTemplate; the reference is stored as given, null included.
 */
using System;

namespace Torrimex.Navsuite.Common.UI
{
    public class MultiChangedEventArgs : EventArgs
    {
        #region Members

        // the template being handled
        private MultiButtonTemplate _template;

        #endregion

        #region Constructor


        public MultiChangedEventArgs(MultiButtonTemplate newTemplate)
            : base()
        {
            _template = newTemplate;
        }


        #endregion


        public MultiButtonTemplate EventTemplate
        {
            get { return _template; }
        }
    }

}
