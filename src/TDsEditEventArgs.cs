/*
 * Event data carrying one TD pair, taken as given or built from two ints or two doubles through
 * the matching TDPair constructor; it is read-only afterwards.
 */
using System;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.Common.UI
{
    public class TDsEditEventArgs : EventArgs
    {
        private TDPair  _currentTDPair;

        public TDPair TDPair
        {
            get { return this._currentTDPair; }
        }

        public TDsEditEventArgs(TDPair tdPair)
        {
            _currentTDPair = tdPair;
        }

        public TDsEditEventArgs(int va, int vb)
        {
            _currentTDPair = new TDPair(va, vb);
        }

        public TDsEditEventArgs(double tda, double tdb)
        {
            _currentTDPair = new TDPair(tda, tdb);
        }
    }
}
