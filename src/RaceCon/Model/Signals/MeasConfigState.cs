/*
 * Holds the outcome of a measurement configuration step as a success flag plus a message, created
 * only through the Success and Error factories, which never leave Message null.
 */
using System;
using App.Properties;

namespace RaceCon.Model.Signals
{
    public struct MeasConfigState
    {
        public static MeasConfigState Success()
        {
            return new MeasConfigState(true, String.Empty);
        }

        public static MeasConfigState Error(string message)
        {
            return new MeasConfigState(false, message ?? String.Empty);
        }

        /// <summary>
        /// Chaining to this() assigns the auto-property backing fields first, which a struct
        /// constructor needs before it may call the private setters.
        /// </summary>
        private MeasConfigState(bool isSuccess, string message) : this()
        {
            IsSuccess = isSuccess;
            Message = message;
        }

        public bool IsSuccess { get; private set; }
        public string Message { get; private set; }
    }
}
