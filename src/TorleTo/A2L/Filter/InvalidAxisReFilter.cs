using System.Collections.Generic;
using TorleTo.A2L.Parser;
using RaceCon.Model;

namespace TorleTo.A2L.Filter
{
    /// <summary>
    /// Filters A2L characteristics that are not valid because they do not have a reference to an a2l axis.
    /// </summary>
    internal sealed class InvalidAxisReFilter : IA2LFilter
    {
        /// <summary>
        /// This Filter removes Items having a missing AXIS_PTS_REF as characteristic's component
        /// from the Characteristic's Dictionary of A2L-Parser.
        /// </summary>
        /// <param name="parserInstance">Reference to A2lParser-Instance with loaded DLL.</param>
        /// <returns>A2L Filter Result containing List of messages. These messages are: 
        /// "AXIS_PTS_REF missing for axis 'axis(x|y|z)' of A2L Characteristic: 'CharacteristicName'"
        /// </returns>
        A2LFilterResult IA2LFilter.PerformFiltering(A2LParser parserInstance)
        {
            // The parser is not checked for null here, unlike the other filters.
            var filterKeys = new List<string>();
            var filterResultMsgs = new List<string>();

            foreach (var characteristic in parserInstance.Characteristics)
            {
                var curCharacteristic = characteristic.Value;
                if (curCharacteristic.A2LCharacteristicType == A2LCharacteristicType.Value
                    || curCharacteristic.A2LCharacteristicType == A2LCharacteristicType.Curve
                    || curCharacteristic.A2LCharacteristicType == A2LCharacteristicType.Map)
                {
                    // The number of axes checked is the integer value of the characteristic type,
                    // so that enum's values must equal the axis count of Value, Curve and Map.
                    for (var i = 0; i < (int)curCharacteristic.A2LCharacteristicType; ++i)
                    {
                        var axisX = curCharacteristic.AxisDescription[i];
                        var A2LAxisType = axisX.AxisType;

                        // Only common axes refer to a separate AXIS_PTS entry. Other axis types
                        // are never removed by this filter.
                        if (A2LAxisType == A2LAxisType.ComAxis)
                        {
                            if (!parserInstance.A2LAxisPts.ContainsKey(axisX.AxisPtsRef))
                            {
                                // (char)('X' + i) names the axis: 0 gives X, 1 gives Y, 2 gives Z.
                                filterResultMsgs.Add(string.Format(App.Properties.Resources.strA2LMissingAxisRef, (char)('X' + i),
                                    axisX.AxisPtsRef, characteristic.Key));
                                // A characteristic with two missing axis references is added
                                // twice; the second Remove finds nothing and does no harm, but
                                // each axis keeps its own message.
                                filterKeys.Add(characteristic.Key);
                            }
                        }
                    }
                }
            }

            foreach (var key in filterKeys)
            {
                // Removal happens after the loop because the dictionary cannot change while it is
                // enumerated.
                parserInstance.Characteristics.Remove(key);
            }

            return A2LFilterResult.Success(filterResultMsgs.ToArray());
        }
    }
}
