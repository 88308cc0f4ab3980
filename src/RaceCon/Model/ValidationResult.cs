/*
 * An immutable validation outcome made of a validity flag, a message and an optional device
 * description. Valid without a message stores an empty string, and Error never carries a device
 * description.
 */
using RaceCon.Common;

namespace RaceCon.Model
{
    public class ValidationResult
    {
        public readonly MS6DeviceDescription DeviceDescription;
        public readonly string Message;
        public readonly bool IsValid;

        public static ValidationResult Valid(MS6DeviceDescription devDesc = null)
        {
            return Valid(string.Empty, devDesc);
        }

        public static ValidationResult Valid(string message, MS6DeviceDescription devDesc = null)
        {
            return new ValidationResult(true, message, devDesc);
        }

        public static ValidationResult Error(string message)
        {
            return new ValidationResult(false, message);
        }

        /// <summary>
        /// This constructor is internal, so code outside the assembly goes through Valid or Error.
        /// </summary>
        internal ValidationResult(bool isValid, string message, MS6DeviceDescription devDesc = null)
        {
            Message = message;
            IsValid = isValid;
            DeviceDescription = devDesc;
        }
    }

}
