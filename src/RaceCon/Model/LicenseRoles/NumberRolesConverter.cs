/*
 * Converts between role names and single-bit ulong values in both directions, using a name-to-bit
 * map and a bit-to-name map supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaceCon.Model.LicenseRoles
{
    public class NumberRolesConverter
    {
        public NumberRolesConverter(IReadOnlyDictionary<string, ulong> roleMap, IReadOnlyDictionary<ulong, string> reverseRoleMap)
        {
            RoleMap = roleMap;
            ReverseRoleMap = reverseRoleMap;
        }
        public IReadOnlyDictionary<ulong, string> ReverseRoleMap { get; set; }
        public IReadOnlyDictionary<string, ulong> RoleMap { get; }
        /// <summary>
        /// Yields the bits 2^0 through 2^62 in ascending order, skipping those already assigned in
        /// the reverse map.
        /// </summary>
        public IEnumerable<ulong> AvailableRoles => Enumerable.Range(0, 63).Select(x => (ulong)Math.Pow(2, x)).Where(x => !ReverseRoleMap.ContainsKey(x));

        /// <summary>
        /// ORs the bits of the given names together; a name missing from the map adds 0.
        /// </summary>
        public ulong RolesListToNumber(IEnumerable<string> roles) => roles.Select(r => { RoleMap.TryGetValue(r, out var ul); return ul; }).Aggregate(0UL, (l, r) => l | r);

        /// <summary>
        /// Tests bits from the lowest upward and stops once no set bit remains; a set bit with no
        /// assigned name is skipped.
        /// </summary>
        public IEnumerable<string> NumberToRolesList(ulong roles)
        {
            var remainingRoles = roles;
            for (int i = 0; i < 64; i++)
            {
                if (remainingRoles == 0) yield break;
                var bitmask = (ulong)Math.Pow(2, i);
                if ((remainingRoles & bitmask) == bitmask)
                {
                    remainingRoles &= ~bitmask;
                    if (ReverseRoleMap.TryGetValue(bitmask, out var result))
                    {
                        yield return result;
                    }
                }
            }
        }

    }
}
