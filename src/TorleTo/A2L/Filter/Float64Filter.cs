using System.Collections.Generic;
using TorleTo.A2L.Parser;
using RaceCon.Model;
using RaceCon.FunctionLayer.BoxModel;

namespace TorleTo.A2L.Filter
{
    /// <summary>
    /// Removes A2L characteristics from the A2L file that would be for 64-bit IEEE-float
    /// datatypes, which is not supported by the logger.
    /// </summary>
    public sealed class Float64Filter : IA2LFilter
    {
        /// <summary>
        /// Parser instance that contains the loaded A2L data.
        /// </summary>
        private A2LParser mA2LParserInstance;

        /// <summary>
        /// Filters invalid A2L characteristics with a datatype that is not supported.
        /// </summary>
        /// <param name="parserInstance">A2L parser instance containing the loaded A2L data.</param>
        /// <returns>An <see cref="A2LFilterResult"/> containg the results of the filtering.</returns>
        public A2LFilterResult PerformFiltering(A2LParser parserInstance)
        {
            // Stores the parser for the private passes below, which read it from the field rather
            // than taking it as an argument.
            if (parserInstance != null)
            {
                mA2LParserInstance = parserInstance;

                // Characteristics run first; their messages seed the measurement pass, so the
                // final result lists both in that order.
                A2LFilterResult XFilterResult = FilterFloat64FromCharacteristics(A2LFilterResult.Empty);

                // An error from the first pass stops the chain, and its error result replaces the
                // collected messages.
                if (!XFilterResult.IsError)
                {
                    XFilterResult = this.FilterFloat64FromMeasurements(XFilterResult);
                }

                return XFilterResult;
            }
            else
            {
                return A2LFilterResult.Error("Unable to access the necessary parser instance.");
            }
        }

        /// <summary>
        /// Removes characteristic channels that have a datatype not supported by the logger.
        /// </summary>
        /// <param name="baseResult">Base filtering result</param>
        /// <returns>Filtering result containing the deleted elements.</returns>
        private A2LFilterResult FilterFloat64FromCharacteristics(A2LFilterResult baseResult)
        {
            if (mA2LParserInstance != null && mA2LParserInstance.Characteristics != null)
            {
                // Copies earlier messages so this pass appends to them instead of replacing them.
                List<string> XFilterResultMessages = new List<string>(baseResult.FilterMessages);

                // Keys are collected first and removed after the loop, because a dictionary cannot
                // be changed while it is being enumerated.
                List<string> XFilterKeys = new List<string>();

                #region look for elements to be deleted
                A2LRecordLayout XRecordLayout = null;

                foreach (KeyValuePair<string, A2LCharacteristic> XCharacteristic in
                    mA2LParserInstance.Characteristics)
                {
                    // Characteristics with no record layout name, or one not found in
                    // RecordLayouts, are kept.
                    if (!string.IsNullOrEmpty(XCharacteristic.Value.RecordLayoutName))
                    {
                        if (mA2LParserInstance.RecordLayouts.ContainsKey(XCharacteristic.Value.RecordLayoutName))
                        {
                            XRecordLayout = mA2LParserInstance.RecordLayouts[XCharacteristic.Value.RecordLayoutName];

                            // A single FLOAT64_IEEE among the function values, X axis points or Y
                            // axis points removes the whole characteristic.
                            if (XRecordLayout.FncValues.DataType == A2LDataType.FLOAT64_IEEE ||
                                XRecordLayout.AxisPtsX.DataType == A2LDataType.FLOAT64_IEEE ||
                                XRecordLayout.AxisPtsY.DataType == A2LDataType.FLOAT64_IEEE)
                            {
                                XFilterKeys.Add(XCharacteristic.Key);

                                XFilterResultMessages.Add(
                                    string.Format(
                                        "Filtered characterstic \"{0}\", because the datatype {1} is not supported.",
                                        XCharacteristic.Key, A2LDataType.FLOAT64_IEEE));
                            }
                        }
                    }
                }
                #endregion

                // delete the elements
                foreach (string XKey in XFilterKeys)
                {
                    mA2LParserInstance.Characteristics.Remove(XKey);
                }

                return A2LFilterResult.Success(XFilterResultMessages.ToArray());
            }
            else
            {
                return A2LFilterResult.Error("Unable to access the A2L characteristic list.");
            }
        }

        /// <summary>
        /// Filter the A2L measurements that have a datatype that is not supported by the logger.
        /// </summary>
        /// <param name="baseResult">Base filtering result</param>
        /// <returns>Filtering result containing the deleted elements.</returns>
        private A2LFilterResult FilterFloat64FromMeasurements(A2LFilterResult baseResult)
        {
            if (mA2LParserInstance != null && mA2LParserInstance.Measurements != null)
            {
                List<string> XFilterResultMessages = new List<string>(baseResult.FilterMessages);

                List<string> XFilterKeys = new List<string>();

                #region look for elements to be deleted
                foreach (KeyValuePair<string, A2LMeasurement> XMeasurement in
                    mA2LParserInstance.Measurements)
                {
                    // Measurements are tested with the channel data type, while the message
                    // reports the A2L type name.
                    if (XMeasurement.Value.DataType == ChannelDataType.FLOAT64)
                    {
                        XFilterKeys.Add(XMeasurement.Key);

                        XFilterResultMessages.Add(
                            string.Format(
                                "Filtered measurement \"{0}\", because the datatype {1} is not supported.",
                                XMeasurement.Key, A2LDataType.FLOAT64_IEEE));
                    }
                }
                #endregion

                // delete the elements
                foreach (string XKey in XFilterKeys)
                {
                    mA2LParserInstance.Measurements.Remove(XKey);
                }

                return A2LFilterResult.Success(XFilterResultMessages.ToArray());
            }
            else
            {
                return A2LFilterResult.Error("Unable to access the A2L measurement list.");
            }
        }
    }
}
