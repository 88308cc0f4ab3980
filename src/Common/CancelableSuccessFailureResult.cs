namespace Common
{
    /// <summary>
    /// Class specifying success, failure or cancelable result.
    /// </summary>
    public class CancelableSuccessFailureResult
    {
        /// <summary>
        /// Gets a value indicating whether the operation completed successfully
        /// </summary>
        public bool IsSuccess { get; private set; }

        /// <summary>
        ///  Gets a value indicating whether the operation failed to execute
        /// </summary>
        public bool IsFailure { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the operation was cancelled
        /// </summary>
        public bool IsCancelled { get; private set; }

        /// <summary>
        /// Exactly one of the three flags is true on any instance, because the private constructor
        /// leaves the factory methods as the only way to create one.
        /// </summary>
        public static CancelableSuccessFailureResult Success()
        {
            return new CancelableSuccessFailureResult { IsSuccess = true };
        }

        /// <summary>
        /// A failure carries no reason or exception, so callers must log any detail themselves
        /// before returning this.
        /// </summary>
        public static CancelableSuccessFailureResult Failure()
        {
            return new CancelableSuccessFailureResult { IsFailure = true };
        }

        /// <summary>
        /// Cancelled is kept apart from failure so callers can tell a user abort from an error.
        /// </summary>
        public static CancelableSuccessFailureResult Cancelled()
        {
            return new CancelableSuccessFailureResult { IsCancelled = true };
        }

        private CancelableSuccessFailureResult()
        { }
    }
}
