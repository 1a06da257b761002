/*
 * Immutable event data for a numeric value change: the new float, whether a user action caused it,
 * and the local clock time at construction.
 */
using System;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    public class ValueChangedEventArgs : EventArgs
    {
        private bool _UserAction;
        private float _NewValue;
        private DateTime _TimeStamp;

        /// <summary>
        /// The single-argument form marks the change as not caused by the user.
        /// </summary>
        public ValueChangedEventArgs(float newValue)
            : this(newValue, false)
        {
        }

        public ValueChangedEventArgs(float newValue, bool userAction)
        {
            this._NewValue = newValue;
            this._UserAction = userAction;
            // Stamped when the args object is created, which can differ from the moment the value
            // actually changed.
            this._TimeStamp = DateTime.Now;
        }

        public float NewValue { get { return this._NewValue; } }
        public bool UserAction { get { return this._UserAction; } }
        public DateTime TimeStamp { get { return this._TimeStamp; } }
    }
}
