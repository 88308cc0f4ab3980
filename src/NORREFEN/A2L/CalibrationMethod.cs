using System;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
{
    /// <summary>
    /// The A2L CalibrationMethod element. 
    /// Use objects of this class to construct a calibration method. 
    /// </summary>
    [Serializable]
    public class CalibrationMethod : A2LObject
    {
        /// <summary>
        /// The name of the method.
        /// </summary>
        public string Method
        {
            get { return mMethod; }
            set { mMethod = value; }
        }
        private string mMethod;

        /// <summary>
        /// The method version.
        /// </summary>
        public int Version
        {
            get { return mVersion; }
            set { mVersion = value; }
        }
        private int mVersion;

        /// <summary>
        /// Gets the collection holding the <see cref="CalibrationHandle"/> objects.
        /// </summary>
        public Collection<CalibrationHandle> Handles
        {
            get { return mHandles; }
        }
        /// <summary>
        /// The collection is created with the object and has no setter, so Handles is never null.
        /// Callers add handles to it rather than replacing it.
        /// </summary>
        private Collection<CalibrationHandle> mHandles = new Collection<CalibrationHandle>();

        /// <summary>
        /// Creates a new instance of the <see cref="CalibrationMethod"/> class.
        /// </summary>
        public CalibrationMethod()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CalibrationMethod"/> class.
        /// </summary>
        /// <param name="method">
        /// The name of the method (<see cref="Method"/>).
        /// </param>
        public CalibrationMethod(string method)
            : this()
        {
            // Only the name is set here. Version stays 0 until the two-argument constructor or the
            // setter assigns it.
            mMethod = method;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CalibrationMethod"/> class.
        /// </summary>
        /// <param name="method">
        /// The name of the method (<see cref="Method"/>).
        /// </param>
        /// <param name="version">
        /// The method version (<see cref="Version"/>).
        /// </param>
        public CalibrationMethod(string method, int version)
            : this(method)
        {
            // Chains through the one-argument constructor, so the name is already set when the
            // version is stored.
            mVersion = version;
        }
    }
}
