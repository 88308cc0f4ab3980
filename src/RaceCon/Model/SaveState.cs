namespace RaceCon.Model
{
    /// <summary>
    /// Auxilary struct used to communicate if a document was saved sucessfully.
    /// </summary>
    public struct SaveState
    {
        #region Public Static Methods

        /// <summary>
        /// Creates a new SaveState instance, taggs it as successful
        /// </summary>
        /// <returns>
        /// </returns>
        public static SaveState Success()
        {

            // A successful state always has an empty Description, never a null one.
            return new SaveState(true);
        }

        /// <summary>
        /// Creates a new SaveState instance, tags it as failed and adds a description
        /// </summary>
        /// <param name="description">
        /// describes the reason why saving file has failed
        /// </param>
        /// <returns>
        /// a failed save state
        /// </returns>
        public static SaveState Failed(string description)
        {

            // A null description is stored as an empty string.
            return new SaveState(false, description);
        }

        /// <summary>
        /// Creates a new SaveState instance, tags it as canceled
        /// </summary>
        /// <returns>
        /// a canceled save state
        /// </returns>
        public static SaveState Canceled()
        {

            // Cancel cannot be told apart from a failure with an empty description: both have
            // IsSuccess false and an empty Description.
            return new SaveState(false);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Success state of saving file
        /// </summary>
        public bool IsSuccess { get; private set; }

        /// <summary>
        /// optional string if saving failed
        /// </summary>
        public string Description { get; private set; }

        #endregion

        #region Private Constructor

        /// <summary>
        /// Private constructor, sets the success state and adds a description
        /// </summary>
        /// <param name="isSuccess">
        /// indicates if saving was successful
        /// </param>
        /// <param name="description">
        /// describes the reason why saving file has failed
        /// </param>
        private SaveState(bool isSuccess, string description)
            : this()
        {


            IsSuccess = isSuccess;
            // Keeps Description non-null, so callers can use it without a null check.
            Description = description ?? string.Empty;
        }

        /// <summary>
        /// Private constructor
        /// </summary>
        /// <param name="isSuccess">
        /// indicates if saving was successful
        /// </param>
        private SaveState(bool isSuccess)
            : this()
        {


            IsSuccess = isSuccess;
            Description = string.Empty;
        }

        #endregion // Constructor
    }
}
