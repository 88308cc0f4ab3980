/*
 * Holds a characteristic's values either as numbers or as enum strings. Each constructor sets one
 * collection and leaves the other null, and IsEnum reports which one was set.
 */
using System.Collections.Generic;
using static RaceCon.Common.Extensions;
using RaceCon.Common;

namespace RaceCon.Api.CharacteristicService
{
    public class CharacteristicValues
    {
        /// <summary>
        /// Passing null to the string constructor leaves both collections null and IsEnum false.
        /// </summary>
        public bool IsEnum => EnumValues != null;
        public IReadOnlyCollection<double> PhysicalValues { get; }
        public IReadOnlyCollection<string> EnumValues { get; }

        public CharacteristicValues(IReadOnlyCollection<double> physicalValues)
        {
            PhysicalValues = physicalValues;
        }

        public CharacteristicValues(IReadOnlyCollection<string> enumValues)
        {
            EnumValues = enumValues;
        }
    }
}
