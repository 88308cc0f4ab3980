using System;

namespace RaceCon.Model
{
    /// <summary>
    /// Thrown when converting a project written by an older version is cancelled or fails; opening
    /// the project then stops.
    /// </summary>
    public sealed class MigrationException : Exception
    {
        public MigrationException(string message) : base(message)
        {
        }
    }
}
