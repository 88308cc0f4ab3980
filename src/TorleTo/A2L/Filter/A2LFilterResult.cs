namespace TorleTo.A2L.Filter
{
    /// <summary>
    /// Contains the result values or error of one or more a2l filter.
    /// </summary>
    public struct A2LFilterResult
    {
        /// <summary>
        /// Creates a new empty <see cref="A2LFilterResult"/>. No filter messages
        /// and no error.
        /// </summary>
        public static A2LFilterResult Empty
        {
            // Each access builds a new instance, so callers never share one FilterMessages array.
            get
            { return new A2LFilterResult(new string[0], string.Empty); }
        }

        /// <summary>
        /// Creates a new <see cref="A2LFilterResult"/> for a valid filtering result,
        /// e.g. without any error.
        /// </summary>
        public static A2LFilterResult Success()
        { return new A2LFilterResult(new string[0], string.Empty); }

        /// <summary>
        /// Creates a new <see cref="A2LFilterResult"/> for a valid filtering result,
        /// e.g. without any error.
        /// </summary>
        /// <param name="filterMessages">Filter messages that were created by the filtering process.</param>
        public static A2LFilterResult Success(string[] filterMessages)
        { return new A2LFilterResult(filterMessages, string.Empty); }

        /// <summary>
        /// Creates a new <see cref="A2LFilterResult"/> from a filter error.
        /// </summary>
        /// <param name="errorMessage">Filter error message.</param>
        public static A2LFilterResult Error(string errorMessage)
        { return new A2LFilterResult(null, errorMessage); }

        /// <summary>
        /// Creates a new <see cref="A2LFilterResult"/>.
        /// </summary>
        /// <param name="filterMessages">List of result messages from the filtering,
        /// or <c>null</c>.</param>
        /// <param name="errorMessage">Error message, or an empty <see cref="string"/>
        /// if no error.</param>
        private A2LFilterResult(string[] filterMessages, string errorMessage)
        {
            // Resets every auto-property to its default before assignment; a struct constructor
            // must fully assign the instance before its properties can be set.
            this = new A2LFilterResult();
            ErrorMessage = errorMessage ?? string.Empty;
            // Tested on the raw argument, so both null and empty count as "no error".
            IsError = !string.IsNullOrEmpty(errorMessage);
            // An error result built with null messages still exposes an empty array, so callers
            // can read FilterMessages without a null check. Any messages carried by an earlier
            // result are dropped.
            FilterMessages = filterMessages ?? new string[0];
            // Equals the number of messages, which matches removed entries only while each removal
            // adds exactly one message.
            FilterCount = FilterMessages.Length;
        }

        /// <summary>
        /// Gets the filter error message, or an empty <see cref="string"/> if there is
        /// no error.
        /// </summary>
        public string ErrorMessage
        { get; private set; }

        /// <summary>
        /// Gets a value that specifies wether there was an error during filtering or not.
        /// </summary>
        public bool IsError
        { get; private set; }

        /// <summary>
        /// Gets how much A2L entries were removed during filtering.
        /// </summary>
        public int FilterCount
        { get; private set; }

        /// <summary>
        /// Gets a one-dimension list of filter messages, or an empty <see cref="System.Array"/>.
        /// </summary>
        public string[] FilterMessages
        { get; private set; }
    }
}
