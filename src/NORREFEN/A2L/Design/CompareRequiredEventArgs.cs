using System;

namespace NORREFEN.A2L.Design
{
    public class CompareRequiredEventArgs : EventArgs
    {
        private int mIndex;
        /// <summary>
        /// Read-only, set only through the constructor.
        /// </summary>
        public int Index {get => mIndex;}
        public CompareRequiredEventArgs(int index) { mIndex = index; }
    }
}
