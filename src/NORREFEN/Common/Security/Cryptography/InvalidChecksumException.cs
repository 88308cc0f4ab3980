/*
 * Defines an exception type for checksum mismatches that adds no members of its own; each of its
 * four constructors just passes its arguments to Exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace NORREFEN.Common.Security.Cryptography
{
    [ComVisible(true)]
    [Serializable]
    public class InvalidChecksumException : Exception
    {
        public InvalidChecksumException()
        {
        }

        public InvalidChecksumException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Runs when a serialized instance is rebuilt, which the Serializable attribute permits.
        /// </summary>
        protected InvalidChecksumException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public InvalidChecksumException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
