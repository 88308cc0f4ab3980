using System;

namespace RaceCon.Model
{
    /// <summary>
    /// Hands the progress of long running device operations to whoever observes it (a progress
    /// dialog).
    /// </summary>
    public sealed class ProgressNotifier
    {
        /// <summary>
        /// Raised with the maximum count, the current count and the message.
        /// </summary>
        public event Action<int, int, string> ProgressUpdated;

        public bool HasObservers => ProgressUpdated != null;

        public void NotifyOnProgressUpdate(int maxCount, int currentCount, string message)
        {
            ProgressUpdated?.Invoke(maxCount, currentCount, message);
        }
    }
}
