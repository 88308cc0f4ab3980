/*
 * Carries the ComboBoxEdit that raised an event to the event's handlers.
 */
using System;

namespace GardeVik
{
    public sealed class ImageItemEventArgs : EventArgs
    {
        public readonly ComboBoxEdit Control;

        internal ImageItemEventArgs(ComboBoxEdit control)
        {
            Control = control;
        }
    }
}
