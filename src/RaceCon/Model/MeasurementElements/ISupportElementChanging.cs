using System;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// Interface, implemented by measurement channel elements, which allow type changing.
    /// </summary>
    public interface ISupportElementChanging
    {
        /// <summary>
        /// gets an array of element alternatives.
        /// </summary>
        Type[] getElementAlternatives();
    }
}
