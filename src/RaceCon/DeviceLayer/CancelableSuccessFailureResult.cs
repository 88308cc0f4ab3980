namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// Outcome of a transfer step the user may cancel: exactly one of IsSuccess, IsFailure and
    /// IsCancelled is true.
    /// </summary>
    public sealed class CancelableSuccessFailureResult
    {
        private enum State { Success, Failure, Cancelled }

        private readonly State mState;

        private CancelableSuccessFailureResult(State state)
        {
            mState = state;
        }

        public static CancelableSuccessFailureResult Success() => new CancelableSuccessFailureResult(State.Success);

        public static CancelableSuccessFailureResult Failure() => new CancelableSuccessFailureResult(State.Failure);

        public static CancelableSuccessFailureResult Cancelled() => new CancelableSuccessFailureResult(State.Cancelled);

        public bool IsSuccess => mState == State.Success;

        public bool IsFailure => mState == State.Failure;

        public bool IsCancelled => mState == State.Cancelled;
    }
}
