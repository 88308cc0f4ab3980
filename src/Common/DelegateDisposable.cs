using System;

namespace Common
{
    /// <summary>
    /// This class determines how the use of the <c>using</c> keyword. When creating it with a Dispose method reference
    /// the Dipose method is automatically called at the end of the <code>using</code> block.
    /// </summary>
    public class DelegateDisposable : IDisposable
    {
        /// <summary>
        /// Stored as given and never checked for null, so a null action only fails when Dispose
        /// runs.
        /// </summary>
        private readonly Action Delegate;

        /// <summary>
        /// Create a new instance of the <c>DelegateDisposable</c>
        /// </summary>
        /// <param name="delegate">A pointer to the Dispose method which does the real work.</param>
        public DelegateDisposable(Action @delegate)
        {
            Delegate = @delegate;
        }

        /// <summary>
        /// Calls the supplied Disposable function that <code>DelegateDisposable</code>
        /// is responsible for in it's constructor.
        /// </summary>
        public void Dispose()
        {
            // Runs the action on every call, so disposing twice runs it twice.
            Delegate();   
        }
    }
}
