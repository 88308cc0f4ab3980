using System;

namespace RaceCon.Model
{
    /// <summary>
    /// Defines the properties that are excluded in measurement file
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class MeasurementExcludeAttribute : Attribute
    {
        /// <summary>
        /// With no argument the attribute means "excluded".
        /// </summary>
        public MeasurementExcludeAttribute()
        {
            IsExcluded = true;
        }

        /// <summary>
        /// Passing false explicitly keeps a property in the measurement file despite the attribute.
        /// </summary>
        public MeasurementExcludeAttribute( bool isExcluded )
        {
            IsExcluded = isExcluded;
        }

        public bool IsExcluded { get; private set; }
    }

}
