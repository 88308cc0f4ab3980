using System.Collections.ObjectModel;
namespace NORREFEN.A2L
{
    /// <summary>
    /// Represents an axis points.
    /// </summary>
    [System.Serializable]
    public class AxisPoints : UniqueA2LObject, ICloneableA2LObject, System.ICloneable
    {
        #region Private Fields
        /// <summary>
        /// Diese Grenze ist nicht fuer die Plausibilitaetspruefung gedacht.
        /// </summary>
        private double mLowerLimit = double.MinValue;

        /// <summary>
        /// Diese Grenze ist nicht fuer die Plausibilitaetspruefung gedacht.
        /// </summary>
        private double mUpperLimit = double.MaxValue;

        /// <summary>
        /// The address of this object in the Electronic Control Unit (ECU).
        /// </summary>
        private int mEcuAddress;

        /// <summary>
        /// The input quantity of this object.
        /// </summary>
        private string mInputQuantity;

        /// <summary>
        /// The deposit of this object.
        /// </summary>
        private string mDeposit;

        /// <summary>
        /// The max diff of this object.
        /// </summary>
        private double mMaxDiff;

        /// <summary>
        /// The conversion of this object.
        /// </summary>
        private string mConversion;

        /// <summary>
        /// The maximum axis points of this object.
        /// </summary>
        private short mMaximumAxisPoints;

        /// <summary>
        /// The display identifier of this object.
        /// </summary>
        private string mDisplayIdentifier;

        /// <summary>
        /// Indicates whether the item is suitable to calibrate.
        /// </summary>
        private bool mReadOnly;

        /// <summary>
        /// The format of this object.
        /// </summary>
        private string mFormat;

        /// <summary>
        /// The deposit type of this object.
        /// </summary>
        private DepositTypes mDepositType;

        /// <summary>
        /// The byte order of this object.
        /// </summary>
        private ByteOrders mByteOrder;

        /// <summary>
        /// A list that contains all functions of this object.
        /// </summary>
        private Collection<string> mFunctions = new Collection<string>();

        /// <summary>
        /// The memory segment of this object.
        /// </summary>
        private string mMemorySegment;

        /// <summary>
        /// The guard rails of this object.
        /// </summary>
        private bool mGuardRails;

        /// <summary>
        /// The extended limits of this object.
        /// </summary>
        private ExtendedLimits mExtendedLimits;

        /// <summary>
        /// A collection with all annotations of this object.
        /// </summary>
        private Collection<Annotation> mAnnotations = new Collection<Annotation>();

        /// <summary>
        /// The interface specific data of this object.
        /// </summary>
        private IfData mIfData = new IfData();

        /// <summary>
        /// The calibration access of this object;
        /// </summary>
        private CalibrationAccesses mCalibrationAccess;

        /// <summary>
        /// The address extensions of this object.
        /// </summary>
        private short mEcuAddressExtension;

        /// <summary>
        /// The value of this object.
        /// </summary>
        private object[] mValue;
        #endregion Private Fields

        #region Public Properties
        /// <summary>
        /// Gets or sets the address of this object in the Electronic Control Unit (ECU).
        /// </summary>
        public int EcuAddress
        {
            get
            {
                return mEcuAddress;
            }
            set
            {
                mEcuAddress = value;
            }
        }

        /// <summary>
        /// Gets or sets the input quantity of this object.
        /// </summary>
        public string InputQuantity
        {
            get
            {
                return mInputQuantity;
            }
            set
            {
                mInputQuantity = value;
            }
        }

        /// <summary>
        /// Gets or sets the deposit of this object.
        /// </summary>
        public string Deposit
        {
            get
            {
                return mDeposit;
            }
            set
            {
                mDeposit = value;
            }
        }

        /// <summary>
        /// Gets or sets the max diff of this object.
        /// </summary>
        public double MaxDiff
        {
            get
            {
                return mMaxDiff;
            }
            set
            {
                mMaxDiff = value;
            }
        }

        /// <summary>
        /// Gets or sets the conversion of this object.
        /// </summary>
        public string Conversion
        {
            get
            {
                return mConversion;
            }
            set
            {
                mConversion = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum axis points of this object.
        /// </summary>
        public short MaximumAxisPoints
        {
            get
            {
                return mMaximumAxisPoints;
            }
            set
            {
                mMaximumAxisPoints = value;
            }
        }

        /// <summary>
        /// Gets or sets the lower limit of this object.
        /// </summary>
        public double LowerLimit
        {
            get
            {
                return mLowerLimit;
            }
            set
            {
                mLowerLimit = value;
            }
        }

        /// <summary>
        /// Gets or sets the upper limit of this object.
        /// </summary>
        public double UpperLimit
        {
            get
            {
                return mUpperLimit;
            }
            set
            {
                mUpperLimit = value;
            }
        }

        /// <summary>
        /// Gets or sets the display identifier of this object.
        /// </summary>
        public string DisplayIdentifier
        {
            get
            {
                return mDisplayIdentifier;
            }
            set
            {
                mDisplayIdentifier = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is suitable to calibrate.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return mReadOnly;
            }
            set
            {
                mReadOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets the format of this object.
        /// </summary>
        public string Format
        {
            get
            {
                return mFormat;
            }
            set
            {
                mFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets the deposit type of this object.
        /// </summary>
        public DepositTypes DepositType
        {
            get
            {
                return mDepositType;
            }
            set
            {
                mDepositType = value;
            }
        }

        /// <summary>
        /// Gets or sets the byte order of this object.
        /// </summary>
        public ByteOrders ByteOrder
        {
            get
            {
                return mByteOrder;
            }
            set
            {
                mByteOrder = value;
            }
        }

        /// <summary>
        /// A list that contains all functions of this object.
        /// </summary>
        public Collection<string> Functions
        {
            get
            {
                return mFunctions;
            }
        }

        /// <summary>
        /// Gets or sets the memory segment of this object.
        /// </summary>
        public string MemorySegment
        {
            get
            {
                return mMemorySegment;
            }
            set
            {
                mMemorySegment = value;
            }
        }

        /// <summary>
        /// Gets or sets the guard rails of this object.
        /// </summary>
        public bool GuardRails
        {
            get
            {
                return mGuardRails;
            }
            set
            {
                mGuardRails = value;
            }
        }

        /// <summary>
        /// Gets or sets the extended limits of this object.
        /// </summary>
        public ExtendedLimits ExtendedLimits
        {
            get
            {
                return mExtendedLimits;
            }
            set
            {
                mExtendedLimits = value;
            }
        }

        /// <summary>
        /// A collection with all annotations of this object.
        /// </summary>
        public Collection<Annotation> Annotations
        {
            get
            {
                return mAnnotations;
            }
        }

        /// <summary>
        /// Gets the interface specific data of this object.
        /// </summary>
        public IfData IfData
        {
            get
            {
                return mIfData;
            }
        }

        /// <summary>
        /// Gets or sets the calibration access of this object.
        /// </summary>
        public CalibrationAccesses CalibrationAccess
        {
            get
            {
                return mCalibrationAccess;
            }
            set
            {
                mCalibrationAccess = value;
            }
        }

        /// <summary>
        /// Gets or sets the address extension of this object.
        /// </summary>
        public short EcuAddressExtension
        {
            get
            {
                return mEcuAddressExtension;
            }
            set
            {
                mEcuAddressExtension = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of this object.
        /// </summary>
        public object[] Value
        {
            get
            {
                return mValue;
            }
            set
            {
                mValue = value;
            }
        }

        /// <summary>
        /// Gets the increment of this object.
        /// </summary>
        public double Increment
        {
            get
            {
                // An EXT_VISUALISATION STEPSIZE entry in the interface data takes precedence over
                // the conversion's quantisation. The cast assumes that the stored entry is boxed
                // as a double.
                object o = mIfData.GetValue("EXT_VISUALISATION", "STEPSIZE");

                if (o != null)
                {
                    return (double)o;
                }

                // This is the second source. It is used only when no step size is set, and only
                // when the conversion resolves and its quantisation is not NaN.
                CompuMethod conversion = GetConversion();

                if (conversion != null)
                {
                    double quantisation = conversion.Quantisation;

                    if (!double.IsNaN(quantisation))
                    {
                        return quantisation;
                    }
                }

                // This is the fallback when neither source gives a step, for example when the
                // conversion name is unresolved or the quantisation is NaN.
                return 1.0d;
            }
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Gets the input quantity of this object.
        /// </summary>
        /// <returns>Returns the input quantity of this object.</returns>
        public Measurement GetInputQuantity()
        {
            // The reference is resolved by name through the owning module, so a detached object or
            // an empty name yields null.
            if ((Module == null) || string.IsNullOrEmpty(mInputQuantity))
            {
                return null;
            }

            // The reserved name NO_INPUT_QUANTITY means that no input quantity exists, so null is
            // returned without a lookup.
            if (string.CompareOrdinal("NO_INPUT_QUANTITY", mInputQuantity) == 0)
            {
                return null;
            }

            Measurement measurement;
            // TryGetValue leaves the out value null when the name is not registered, so an unknown
            // name returns null rather than throwing.
            Module.Measurements.TryGetValue(mInputQuantity, out measurement);
            return measurement;
        }

        /// <summary>
        /// Gets the deposit of this object.
        /// </summary>
        /// <returns>Returns the deposit of this object.</returns>
        public RecordLayout GetDeposit()
        {
            if ((Module == null) || string.IsNullOrEmpty(mDeposit))
            {
                return null;
            }

            RecordLayout recordLayout;
            // An unregistered layout name yields null. Every caller that needs the data type
            // treats that null as a failure.
            Module.RecordLayouts.TryGetValue(mDeposit, out recordLayout);
            return recordLayout;
        }

        /// <summary>
        /// Gets the conversion of this object.
        /// </summary>
        /// <returns>Returns the conversion of this object.</returns>
        public CompuMethod GetConversion()
        {
            if ((Module == null) || string.IsNullOrEmpty(mConversion))
            {
                return null;
            }

            // NO_COMPU_METHOD maps to CompuMethod.Empty rather than null. Callers such as SetValue
            // therefore treat it as a present conversion and not as a missing one.
            if (string.CompareOrdinal("NO_COMPU_METHOD", mConversion) == 0)
            {
                return CompuMethod.Empty;
            }

            CompuMethod compuMethod;
            // An unknown conversion name returns null, and SetValue and GetValidatedValue then
            // refuse to work.
            Module.ConversionMethods.TryGetValue(mConversion, out compuMethod);
            return compuMethod;
        }

        /// <summary>
        /// Returns a dictionary with functions that the object is assigned to.
        /// </summary>
        /// <returns>Returns a dictionary with functions that the object is assigned to.</returns>
        public System.Collections.Generic.Dictionary<string, Function> GetFunctions()
        {
            // Null is returned for a detached object. The dictionary form always returns an
            // instance, even an empty one, when a module is present.
            if ((Module == null) || (mFunctions == null))
            {
                return null;
            }

            System.Collections.Generic.Dictionary<string, Function> functions = new System.Collections.Generic.Dictionary<string, Function>();

            foreach (string functionName in mFunctions)
            {
                Function function;
                // When the name is undefined, function stays null and is still added, so
                // dictionary values may be null. A duplicate name in mFunctions would make Add
                // throw.
                Module.Functions.TryGetValue(functionName, out function);
                // Caution: The control unit may refer to undefined functions.
                functions.Add(functionName, function);
            }

            return functions;
        }

        /// <summary>
        /// Returns a dictionary with functions. This method is more sophisticated.
        /// </summary>
        /// <param name="moduleFunctions">Also the module functions are taken into account.</param>
        /// <returns>Returns a dictionary with functions.</returns>
        public System.Collections.Generic.Dictionary<string, Function> GetFunctions(bool moduleFunctions)
        {
            // Without a module even the object's own functions cannot be resolved, so null is
            // returned regardless of moduleFunctions.
            if (Module == null)
            {
                return null;
            }

            // First get the object specific functions.
            System.Collections.Generic.Dictionary<string, Function> functions = GetFunctions();

            if (!moduleFunctions)
            {
                return functions;
            }

            // If the list is null then create a new one.
            if (functions == null)
            {
                functions = new System.Collections.Generic.Dictionary<string, Function>();
            }

            // Get the module functions.
            bool contains;

            // This scans every module function and adds those whose DEF or REF characteristic
            // lists contain this object's name. Functions already present are skipped, so each
            // name appears once.
            foreach (Function function in Module.Functions.Values)
            {
                contains = false;

                if (!contains)
                {
                    foreach (string characteristic in function.DefineCharacteristics)
                    {
                        if (string.CompareOrdinal(characteristic, Name) == 0)
                        {
                            if (!functions.ContainsKey(function.Name))
                            {
                                functions.Add(function.Name, function);
                            }

                            contains = true;
                            break;
                        }
                    }
                }

                // The REF list is searched only when the DEF list gave no match, which avoids
                // checking the same function twice.
                if (!contains)
                {
                    foreach (string characteristic in function.ReferenceCharacteristics)
                    {
                        if (string.CompareOrdinal(characteristic, Name) == 0)
                        {
                            if (!functions.ContainsKey(function.Name))
                            {
                                functions.Add(function.Name, function);
                            }

                            contains = true;
                            break;
                        }
                    }
                }
            }

            return functions;
        }

        /// <summary>
        /// Gets the memory segment of this object.
        /// </summary>
        /// <returns>Returns the memory segment of this object.</returns>
        public MemorySegment GetMemorySegment()
        {
            if ((Module == null) || string.IsNullOrEmpty(mMemorySegment))
            {
                return null;
            }

            // Memory segments come from the module's Par section. When that section is missing, no
            // lookup is possible.
            if (Module.Par == null)
            {
                return null;
            }

            MemorySegment memorySegment;
            Module.Par.MemorySegments.TryGetValue(mMemorySegment, out memorySegment);
            return memorySegment;
        }

        /// <summary>
        /// Gets the hard limits of this axis.
        /// </summary>
        /// <param name="physical">Indicates whether the physical or internal hard limits should be returned.</param>
        /// <param name="lower">The variable where the lower hard limit is stored in.</param>
        /// <param name="upper">The variable where the upper hard limit is stored in.</param>
        /// <returns>Returns true if the hard limits could be determined.</returns>
        public bool GetHardLimits(bool physical, ref double lower, ref double upper)
        {
            // Get the memory layout of the axis points.
            RecordLayout depositRecordLayout = GetDeposit();

            // Without a record layout the data type is unknown, so no hard limits can be computed.
            if (depositRecordLayout == null)
            {
                // This element is illegal for the calibration tool.
                return false;
            }

            // The data type of the X axis points decides the representable range. Without it the
            // limits stay undetermined.
            if (depositRecordLayout.AxisPointsX == null)
            {
                // No positive infinity can be given, because the data type is not known.
                return false;
            }

            // The memory layout contains the internal limits which are not identical with the hard limits.
            return GetHardLimits(GetConversion(), depositRecordLayout.AxisPointsX.DataType, mLowerLimit, mUpperLimit, mExtendedLimits, physical, ref lower, ref upper);
        }

        /// <summary>
        /// Checks whether the monotony of the value is violated.
        /// </summary>
        /// <returns>Returns true if the value is still monotonous. Otherwise the return value is false.</returns>
        public bool CheckMonotony()
        {
            return CheckMonotony(mValue);
        }

        /// <summary>
        /// Checks whether the monotony of the value is violated.
        /// </summary>
        /// <param name="value">The physical value.</param>
        /// <returns>Returns true if the value is still monotonous. Otherwise the return value is false.</returns>
        public bool CheckMonotony(object[] value)
        {
            // A null value or a missing layout is reported as not monotonous, so SetValue rejects
            // the write.
            if (value == null)
            {
                return false;
            }

            // Get the memory layout of the axis points.
            RecordLayout depositRecordLayout = GetDeposit();

            if (depositRecordLayout == null)
            {
                return false;
            }

            if (depositRecordLayout.AxisPointsX == null)
            {
                return false;
            }

            double lowerLimit = double.NaN;
            double upperLimit = double.NaN;

            // The return value is ignored. When the limits cannot be determined, both stay NaN,
            // the comparison is false, and the check falls back to strictly decreasing.
            GetHardLimits(true, ref lowerLimit, ref upperLimit);

            // The direction follows the limits. For example, physical limits of 0 and 100 require
            // strictly increasing points, while limits of 100 and 0 (a falling conversion) require
            // strictly decreasing points.
            Monotonies monotony = (lowerLimit < upperLimit) ? Monotonies.StrictIncrease : Monotonies.StrictDecrease;

            return CheckMonotony(value, GetConversion(), depositRecordLayout.AxisPointsX.DataType, monotony);
        }

        /// <summary>
        /// Gets the format of this axis.
        /// </summary>
        /// <returns>Returns the format of this axis.</returns>
        public string GetFormat()
        {
            // Check for empty or null.
            if (string.IsNullOrEmpty(mFormat))
            {
                // The conversion's format is used only when no own format is set. If the
                // conversion cannot be resolved, the empty or null own format is returned as it
                // is.
                CompuMethod conversion = GetConversion();
                
                if (conversion != null)
                {
                    return conversion.Format;
                }
            }

            return mFormat;
        }

        #region ICloneable Members
        /// <summary>
        /// Clones the axis points.
        /// </summary>
        /// <param name="module">The module under which the clone should be registered.</param>
        /// <returns>A deep copy of the axis points.</returns>
        public AxisPoints Clone(Module module)
        {
            AxisPoints axisPoints;

            // When the target module already holds an object under this name, that object is
            // returned unchanged. This keeps shared references to a single instance.
            if ((module != null) && module.AxisPoints.TryGetValue(Name, out axisPoints))
            {
                return axisPoints;
            }

            axisPoints = new AxisPoints();

            // Registers the clone under the new module.
            if (module != null)
            {
                // The clone is registered before its fields are filled. A recursive clone that
                // comes back to this name therefore finds it instead of recursing without end.
                module.AxisPoints.Add(Name, axisPoints);
            }

            FillClone(axisPoints, module);

            // Copy private fields.
            axisPoints.mEcuAddress = mEcuAddress;
            axisPoints.mInputQuantity = mInputQuantity;
            axisPoints.mDeposit = mDeposit;
            axisPoints.mMaxDiff = mMaxDiff;
            axisPoints.mConversion = mConversion;

            // Clones the sub-object.
            ICloneableA2LObjectHelper.Clone(module, GetConversion());

            axisPoints.mMaximumAxisPoints = mMaximumAxisPoints;
            axisPoints.mLowerLimit = mLowerLimit;
            axisPoints.mUpperLimit = mUpperLimit;
            axisPoints.mDisplayIdentifier = mDisplayIdentifier;
            axisPoints.mReadOnly = mReadOnly;
            axisPoints.mFormat = mFormat;
            axisPoints.mDepositType = mDepositType;
            axisPoints.mByteOrder = mByteOrder;

            // First get the functions without any more information.
            foreach (string key in (Module != null) ? (System.Collections.Generic.IEnumerable<string>)GetFunctions(true).Keys : mFunctions)
            {
                // Register new functions under the new module that owns no functions.
                if ((module != null) && (!module.Functions.ContainsKey(key)))
                {
                    // Only an empty placeholder that carries the name is created, so that the
                    // copied name resolves. Its characteristic lists are not copied.
                    module.Functions.Add(key, new Function(key));
                }

                // Just take over the name of the function.
                axisPoints.mFunctions.Add(key);
            }

            axisPoints.mMemorySegment = mMemorySegment;
            axisPoints.mGuardRails = mGuardRails;

            if (mExtendedLimits != null)
            {
                axisPoints.mExtendedLimits = mExtendedLimits.Clone(module);
            }

            foreach (Annotation annotation in mAnnotations)
            {
                axisPoints.mAnnotations.Add(annotation.Clone(module));
            }

            axisPoints.mIfData = mIfData.Clone();
            axisPoints.mCalibrationAccess = mCalibrationAccess;
            axisPoints.mEcuAddressExtension = mEcuAddressExtension;

            // The clone takes over the physical values as well.
            if (mValue != null)
            {
                // The array is copied shallowly, so element objects are shared, but writes to
                // slots in one array do not affect the other.
                axisPoints.mValue = (object[])mValue.Clone();
            }

            return axisPoints;
        }

        object ICloneableA2LObject.Clone(Module module)
        {
            return Clone(module);
        }

        object System.ICloneable.Clone()
        {
            // Clone(null) registers the copy nowhere, so references by name in the clone cannot be
            // resolved until it is attached to a module.
            return Clone(null);
        }
        #endregion ICloneable Members

        /// <summary>
        /// Sets a physical axis value.
        /// </summary>
        /// <param name="value">The value to set.</param>
        /// <param name="i">The index.</param>
        /// <param name="copyMode">Indicates how to copy the physical values.</param>
        /// <param name="message">A warning message if specified.</param>
        /// <returns>Returns true if the value has been successfully set.</returns>
        public bool SetValue(object value, int i, CopyModes copyMode, out CopyMessage message)
        {
            // Writes go directly into this object's own value array. If mValue is null, the call
            // throws an ArgumentNullException.
            return SetValue(value, i, this.mValue, copyMode, out message);
        }

        /// <summary>
        /// Sets a physical axis value.
        /// </summary>
        /// <param name="value">The value to set.</param>
        /// <param name="i">The index.</param>
        /// <param name="destinationValue">The value which should be changed.</param>
        /// <param name="copyMode">Indicates how to copy the physical values.</param>
        /// <param name="message">A warning message if specified.</param>
        /// <returns>Returns true if the value has been successfully set.</returns>
        public bool SetValue(object value, int i, object[] destinationValue, CopyModes copyMode, out CopyMessage message)
        {
            // Check the physical value's type.
            if (value == null)
            {
                throw new System.ArgumentNullException("value");
            }

            // Check the value.
            if (destinationValue == null)
            {
                throw new System.ArgumentNullException("destinationValue");
            }

            // Check the copy mode.
            if ((copyMode != CopyModes.Exact) && (copyMode != CopyModes.Tolerant) &&
                (copyMode != CopyModes.Calculated))
            {
                // Only Skip, Tolerant and Calculated are accepted. Any other mode is rejected
                // before the object's state is checked.
                throw new System.NotSupportedException("The copy mode '" + copyMode.ToString() + "' is not supported.");
            }

            // We check for warnings.
            message = new CopyMessage("The value was successfully set at " + i.ToString(System.Globalization.CultureInfo.CurrentCulture));

            // A read-only object is reported as an error through the message and does not throw.
            // The index has not been validated yet at this point.
            if (mReadOnly)
            {
                message.Merge("The axis points is read only.", CopyMessageTypes.Error);
                return false;
            }

            // Get the conversion method.
            CompuMethod compuMethod = this.GetConversion();

            if (compuMethod == null)
            {
                message.Merge("The axis points has no conversion method.", CopyMessageTypes.Error);
                return false;
            }

            RecordLayout recordLayout = GetDeposit();

            if (recordLayout == null)
            {
                message.Merge("The axis points has no record layout.", CopyMessageTypes.Error);
                return false;
            }

            if (recordLayout.AxisPointsX == null)
            {
                message.Merge("The axis points has no x-axis points layout in the record layout.",
                    CopyMessageTypes.Error);
                return false;
            }

            // Index out of range.
            if ((i >= 0) && (i < destinationValue.Length))
            {
                // The same conversion is passed as both source and target. The trailing true is
                // passed through to CopyAxisPointsSingleValue. A null result means that the value
                // was rejected, and the reason is recorded in the message.
                object cellValue = Characteristic.CopyAxisPointsSingleValue(this, recordLayout.AxisPointsX.DataType,
                    compuMethod, compuMethod, value, IsDataTypeFloat(recordLayout.AxisPointsX.DataType), copyMode, message, true);

                if (cellValue == null)
                {
                    return false;
                }

                // Write the axis points value into a clone first.
                object[] clonedValue = ((object[])destinationValue.Clone());
                clonedValue[i] = cellValue;

                // Validate the monotony of the cloned value.
                if (!this.CheckMonotony(clonedValue))
                {
                    message.Merge("The monotony is violated.", CopyMessageTypes.Error);
                    return false;
                }

                // Now assign the cell value to the axis points.
                destinationValue[i] = cellValue;
                return true;
            }
            else
            {
                // The index is validated only after the read-only, conversion and layout checks.
                // An invalid index with one of those failures returns false instead of throwing.
                throw new System.ArgumentOutOfRangeException("i", "Index was out of range. Must be non-negative and less than the size of the value.");
            }
        }

        /// <summary>
        /// Gets the validated axis points value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="copyMode">Indicates how to copy the physical values.</param>
        /// <returns>The validated axis points value.</returns>
        public object GetValidatedValue(object value, CopyModes copyMode)
        {
            // Get the conversion method.
            CompuMethod compuMethod = this.GetConversion();

            if (compuMethod == null)
            {
                return null;
            }

            // Gets the deposit of the axis points.
            RecordLayout recordLayout = GetDeposit();

            if (recordLayout == null)
            {
                return null;
            }

            if (recordLayout.AxisPointsX == null)
            {
                return null;
            }

            // This applies the same conversion and limit handling as SetValue but does not check
            // monotony. The messages are discarded, and null means the value was rejected.
            return Characteristic.CopyAxisPointsSingleValue(this, recordLayout.AxisPointsX.DataType, compuMethod, compuMethod, value,
                IsDataTypeFloat(recordLayout.AxisPointsX.DataType), copyMode, new CopyMessage(), true);
        }

        /// <summary>
        /// Check only monotony.
        /// </summary>
        /// <param name="destinationValue">The value to check.</param>
        /// <param name="copyMode">Indicates how to copy the physical values.</param>
        /// <param name="message">A warning message if specified.</param>
        /// <returns>Returns true if the value has been successfully set.</returns>
        public bool MonotonyCheck(object[] destinationValue, CopyModes copyMode, out CopyMessage message)
        {
            // Check the value.
            if (destinationValue == null)
            {
                throw new System.ArgumentNullException("destinationValue");
            }

            // Check the copy mode.
            if ((copyMode != CopyModes.Exact) && (copyMode != CopyModes.Tolerant) &&
                (copyMode != CopyModes.Calculated))
            {
                throw new System.NotSupportedException("The copy mode '" + copyMode.ToString() + "' is not supported.");
            }
            
            // We check for warnings.
            message = new CopyMessage("The value was successfully set.");

            // Read-only objects are rejected here as well, even though this method does not write
            // anything.
            if (mReadOnly)
            {
                message.Merge("The axis points is read only.", CopyMessageTypes.Error);
                return false;
            }

            // Validate the monotony of the cloned value.
            if (!this.CheckMonotony((destinationValue.Clone() as object[])))
            {
                message.Merge("The monotony is violated.", CopyMessageTypes.Error);
                return false;
            }

            return true;
        }
        #endregion Public Methods
    }
}
