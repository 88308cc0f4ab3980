namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// Outcome of a call into a protection or seed-and-key library: IsValid is set only when the
    /// call succeeded, ErrorMessage tells why it did not.
    /// </summary>
    public abstract class ResultBase
    {
        // Fields, as the devices hand ErrorMessage on as an out argument.
        public bool IsValid;

        public string ErrorMessage;
    }
}
