using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
{
    /// <summary>
    /// The A2L Frame element.
    /// Use objects of this class to construct a frame.
    /// </summary>
    /// <seealso cref="Measurement"/>
    [Serializable]
    public class Frame : UniqueA2LObject
    {
        private ScalingUnits mScalingUnit;
        /// <summary>
        /// The scaling unit. 
        /// </summary>
        public ScalingUnits ScalingUnit
        {
            get { return mScalingUnit; }
            set { mScalingUnit = value; }
        }

        private int mRate;
        /// <summary>
        /// The rate.
        /// </summary>
        public int Rate
        {
            get { return mRate; }
            set { mRate = value; }
        }

        /// <summary>
        /// Holds names only. They are resolved to Measurement objects by GetMeasurements, and
        /// duplicates are kept.
        /// </summary>
        private Collection<string> mMeasurements = new Collection<string>();
        /// <summary>
        /// Gets the collection of names of the affected <see cref="Measurement"/>
        /// objects.
        /// </summary>
        public Collection<string> Measurements
        {
            get { return mMeasurements; }
        }  

        /// <summary>
        /// Created with the frame and has no setter, so IfData is never null.
        /// </summary>
        private IfData mIfData = new IfData();
        /// <summary>
        /// Gets the interface specific data container.
        /// </summary>
        public IfData IfData
        {
            get { return mIfData; }
        }      

        /// <summary>
        /// Get the required <see cref="NORREFEN.A2L.Measurement"/> objects.
        /// </summary>
        /// <returns>
        /// A list of required measurement objects.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Only correct for <see cref="NORREFEN.A2L.Module"/> created
        /// with the <see cref="NORREFEN.A2L.A2LFile.ParseModule"/> method.
        /// </para>
        /// <para>
        /// If any name of the required measurements is not found
        /// (all missing names are null), otherwise null.
        /// </para>
        /// </remarks>
        /// <seealso cref="GroupRelatedCharacteristic.GetCharacteristics()"/>
        public Dictionary<string, Measurement> GetMeasurements()
        {
            // Without an owning module there is nothing to resolve names against, so the result is
            // null.
            if (Module == null || mMeasurements == null)
            {
                return null;
            }
            Dictionary<string, Measurement> measurements = new Dictionary<string, Measurement>();
            foreach (string name in mMeasurements)
            {
                Measurement ch;
                // A name missing from the module leaves ch null. That name is still added, so
                // there is one key per listed name.
                Module.Measurements.TryGetValue(name, out ch);
                // Dictionary.Add throws ArgumentException if the same measurement name is listed
                // twice.
                measurements.Add(name, ch);
            }
            return measurements;
        }
    }
}
