namespace RaceCon.Model.Signals
{
    public sealed partial class PinChannelMsi
    {
        /// <summary>
        /// Stores the vector of base channel coefficients internally.
        /// </summary>
        private double[] BCOutputCoeffs;
    }
}
