using System.Collections.Generic;
using TorleTo.A2L.Parser;
using RaceCon.Model;
using RaceCon.FunctionLayer.BoxModel;

namespace TorleTo.A2L.Filter
{
    /// <summary>
    /// Filters A2L characteristics that are not valid because they do not have a valid DataType.
    /// </summary>
    public sealed class InvalidChannelFilter : IA2LFilter
    {
        /// <summary>
        /// Parser instance that contains the loaded A2L data.
        /// </summary>
        private A2LParser mA2LParserInstance;

        /// <summary>
        /// Filters invalid A2L channels.
        /// </summary>
        /// <param name="parserInstance">A2L parser instance</param>
        /// <returns>A <see cref="A2LFilterResult"/> candtaing the results of the filtering.</returns>
        public A2LFilterResult PerformFiltering(A2LParser parserInstance)
        {
            if (parserInstance != null)
            {
                mA2LParserInstance = parserInstance;

                // Measurements with unknown data types are removed first; characteristics with
                // missing compu methods are handled only if that pass succeeds.
                A2LFilterResult XResultFilterFloat64Channels =
                    this.FilterInvalidDataTypesFromMeasurements(A2LFilterResult.Empty);

                if (!XResultFilterFloat64Channels.IsError)
                {
                    XResultFilterFloat64Channels = this.FilterMissingCompuMethodReferences(XResultFilterFloat64Channels);
                }

                return XResultFilterFloat64Channels;
            }

            return A2LFilterResult.Error("Unable to access the necessary parser instance.");
        }

        /// <summary>
        /// Removes the measurement channels that have an invalid (e.g. <see cref="ChannelDataType.UNKNOWN"/>)
        /// data type. The one-dimension <see cref="string"/> <see cref="System.Array"/> contains the
        /// messages created during the filtering.
        /// </summary>
        /// <param name="baseResult">Filter result that contains data from another filter.</param>
        private A2LFilterResult FilterInvalidDataTypesFromMeasurements(A2LFilterResult baseResult)
        {
            if (mA2LParserInstance != null && mA2LParserInstance.Measurements != null)
            {
                // Starts from the messages of the incoming result so the final result holds those
                // of both passes.
                List<string> XFilterResultMessages = new List<string>(baseResult.FilterMessages);

                // Keys are gathered before removal because the dictionary cannot be modified
                // during enumeration.
                List<string> XFilterKeys = new List<string>();

                #region look for elements to be deleted
                foreach (KeyValuePair<string, A2LMeasurement> XMeasurement in
                    mA2LParserInstance.Measurements)
                {
                    if (XMeasurement.Value.DataType == ChannelDataType.UNKNOWN)
                    {
                        XFilterKeys.Add(XMeasurement.Key);

                        XFilterResultMessages.Add(
                            string.Format(
                                "Filtered measurement \"{0}\", because the its datatype is not supported.",
                                XMeasurement.Key));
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

        /// <summary>
        /// Removes all characteristics that have reference to a compmethod that does not exist.
        /// </summary>
        /// <param name="baseResult">Filter result that contains data from another filter.</param>
        private A2LFilterResult FilterMissingCompuMethodReferences(A2LFilterResult baseResult)
        {
            if (mA2LParserInstance != null 
                && mA2LParserInstance.Characteristics != null
                && mA2LParserInstance.ComputMethods != null)
            {
                // Carries forward the messages from the measurement pass.
                List<string> XFilterResultMessages = new List<string>(baseResult.FilterMessages);
                List<string> XFilterKeys = new List<string>();

                #region look for elements to be deleted
                foreach (KeyValuePair<string, A2LCharacteristic> XCharacteristic in
                    mA2LParserInstance.Characteristics)
                {
                    // Every characteristic needs a compu method that exists in ComputMethods; any
                    // other is removed, whatever its type.
                    if (!mA2LParserInstance.ComputMethods.ContainsKey(XCharacteristic.Value.CompuMethodName))
                    {
                        XFilterKeys.Add(XCharacteristic.Key);

                        XFilterResultMessages.Add(
                            string.Format(
                                "Filtered Characteristic \"{0}\", because it references to the unkown Compu Method \"{1}\".",
                                XCharacteristic.Key, XCharacteristic.Value.CompuMethodName));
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
    }
}
