/*
 * Works out which named roles a license and the current project grant, gives each role its own bit
 * in a 64-bit mask, and uses those masks to decide visibility, data visibility and protection of
 * box elements. The constructor reads role lists from the license and the project, keeps the
 * project's stored role numbers, hands free bits to roles seen for the first time, and picks an
 * initial impersonated role. The visibility and protection checks combine the masks of an element
 * and all its ancestors. Visibility edits are produced as change commands for the caller to apply,
 * not written to the element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using RaceCon.Common;
using RaceCon.Licensing;

namespace RaceCon.Model.LicenseRoles
{
    public sealed class LicenseRolesController
    {
        // ReSharper disable once InconsistentNaming
        private static readonly Type BoxElementType = typeof(BoxElement);
        /// <summary>
        /// Reflection handles for the three ulong role-mask properties of BoxElement, so
        /// PersistUsedRoles can read every mask of an element in one pass.
        /// </summary>
        internal static readonly List<PropertyInfo> RoleProperties = new[]
        {
            nameof(BoxElement.ElementVisibleTo),
            nameof(BoxElement.ElementDataVisibleTo),
            nameof(BoxElement.ElementProtected)
        }.Select(BoxElementType.GetProperty).ToList();

        // internals of legacy, non-extended licensing
        internal const string LegacyOEMRole = "OEM";
        internal const string LegacyTeamRole = "Restricted";

        internal readonly Box CurrentProject;
        /// <summary>
        /// Mask of the roles the license may read and write; for a master license, every known
        /// role.
        /// </summary>
        internal readonly ulong LicenseRolesNumber;
        internal readonly ulong LicenseCanChangeVisibilityRolesNumber;
        /// <summary>
        /// Masks given to freshly imported A2L elements by InitializeA2LVisibilities; they come
        /// from the project's settings first and the license's second.
        /// </summary>
        private readonly ulong LicenseVisibilityRolesA2LNumber;
        private readonly ulong LicenseDataVisibilityRolesA2LNumber;
        /// <summary>
        /// OR of every assigned role bit, for example 0b11 when OEM is 1 and Restricted is 2; the
        /// visibility math treats a mask equal to this as "everyone".
        /// </summary>
        private readonly ulong AllKnownRolesNumber;
        internal readonly bool UsingLegacyLicense;
        internal readonly ulong MigrationOEMRoles;
        internal readonly ulong MigrationTeamRoles;
        internal readonly LicenseProperties License;
        internal readonly NumberRolesConverter NumberRolesConverter;

        public string ImpersonatedRole { get; private set; }
        public ulong ImpersonatedRoleNumber { get; private set; }

        /// <summary>
        /// True only when at least one role other than the two legacy names can be impersonated.
        /// </summary>
        public bool ShowImpersonateRoleUI => RolesUserCanImpersonate.Any(r => r != LegacyTeamRole && r != LegacyOEMRole);


        internal LicenseRolesController(LicenseProperties license, Box currentProject)
        {
            License = license;

            // An empty role list on the license selects legacy licensing, where the roles come
            // from the license type rather than from text.
            UsingLegacyLicense = string.IsNullOrEmpty(license.LicenseRoles);

            // Migration roles come from the migration list, or from the license's A2L visibility
            // list when that is blank.
            var overrideVisibilityDefinitions = license.LicenseMigrationRoles;
            if (string.IsNullOrWhiteSpace(overrideVisibilityDefinitions))
            {
                overrideVisibilityDefinitions = license.LicenseVisibilityRolesA2L;
            }

            var migrationRoles = SplitRoles(overrideVisibilityDefinitions);

            List<string> readWriteRoles, editVisibilityRoles;
            if (UsingLegacyLicense)
            {
                // A legacy master gets empty lists here; its roles are filled in by the migration
                // step below and it later receives every known role.
                if (license.IsMasterLicense)
                {
                    readWriteRoles = new List<string>();
                    editVisibilityRoles = new List<string>();
                }
                else if (license.IsOEMLicense)
                {
                    readWriteRoles = new List<string>
                    {
                        LegacyOEMRole, LegacyTeamRole
                    };
                    editVisibilityRoles = new List<string>
                    {
                        LegacyTeamRole
                    };
                }
                else
                {
                    readWriteRoles = new List<string>
                    {
                        LegacyTeamRole,
                    };
                    editVisibilityRoles = new List<string>();
                }
            }
            else
            {
                readWriteRoles = SplitRoles(license.LicenseRoles);
                editVisibilityRoles = SplitRoles(license.ChangeLicenseRoles);
            }

            List<string> visibilityRoles = new List<string>();
            List<string> dataVisibilityRoles = new List<string>();
            // Initial A2L visibility only sets a starting list; the project or license A2L lists
            // below replace it when they are present.
            if (license.UseInitialA2LVisibilityState)
            {
                if (license.InitialA2LVisibilityState == VisibilityState.DataOnly)
                {
                    dataVisibilityRoles = migrationRoles;
                }
                else if (license.InitialA2LVisibilityState == VisibilityState.Yes)
                {
                    visibilityRoles = migrationRoles;
                }
            }

            // those only get more specific, they don't matter for
            // a supposedly fresh VarMan before the first A2L import
            if (!string.IsNullOrEmpty(currentProject.LicenseVisibilityRolesA2L))
            {
                visibilityRoles = SplitRoles(currentProject.LicenseVisibilityRolesA2L);
            }
            else if (!string.IsNullOrEmpty(license.LicenseVisibilityRolesA2L))
            {
                visibilityRoles = SplitRoles(license.LicenseVisibilityRolesA2L);
            }

            if (!string.IsNullOrEmpty(currentProject.LicenseDataVisibilityRolesA2L))
            {
                dataVisibilityRoles = SplitRoles(currentProject.LicenseDataVisibilityRolesA2L);
            }
            else if (!string.IsNullOrEmpty(license.LicenseDataVisibilityRolesA2L))
            {
                dataVisibilityRoles = SplitRoles(license.LicenseDataVisibilityRolesA2L);
            }

            CurrentProject = currentProject;

            // retaining order is imperative for established numbers to stay
            // across migration
            var roleMap = currentProject.Roles.Roles?.ToDictionary(x => x.Key, x => x.Value) ?? new Dictionary<string, ulong>();
            var reverseRoleMap = roleMap.ToDictionary(x => x.Value, x => x.Key);
            // The converter holds these same two dictionary instances, so the Add calls below are
            // seen through NumberRolesConverter without rebuilding it.
            NumberRolesConverter = new NumberRolesConverter(roleMap, reverseRoleMap);


            // Every role mentioned anywhere is gathered once, in this order, which sets the order
            // in which new roles receive bits.
            var rolesToKeep = readWriteRoles
                .Concat(editVisibilityRoles)
                .Concat(visibilityRoles)
                .Concat(dataVisibilityRoles)
                .Concat(migrationRoles)
                .Distinct()
                .ToList();

            // actual migration
            if (UsingLegacyLicense && License.IsMasterLicense)
            {
                // no roles have been established yet; have the OEM role win the first slot
                var i = roleMap.Count + rolesToKeep.Count;
                // With no stored or mentioned roles, OEM is added before Restricted, so OEM takes
                // bit 1 and Restricted bit 2; with exactly one role, only Restricted is added.
                if (i == 0)
                {
                    rolesToKeep.AddRange(new[] { LegacyOEMRole, LegacyTeamRole });
                }
                else if (i == 1)
                {
                    rolesToKeep.Add(LegacyTeamRole);
                }
            }

            // assigns numbers to roles - and only those, that are actually mentioned anywhere
            var missingRoles = rolesToKeep.Distinct()
                                          .Where(r => !roleMap.ContainsKey(r))
                                          .Zip(NumberRolesConverter.AvailableRoles, (role, number) => (role, number))
                                          .ToList();

            // AvailableRoles is read inside the ToList above, before these additions; Zip stops at
            // the shorter sequence, so a role left without a free bit gets no number.
            foreach (var (role, number) in missingRoles)
            {
                roleMap.Add(role, number);
                reverseRoleMap.Add(number, role);
            }

            LicenseVisibilityRolesA2LNumber = RolesListToNumber(visibilityRoles);
            LicenseDataVisibilityRolesA2LNumber = RolesListToNumber(dataVisibilityRoles);

            // Bits are taken from the reverse map after the additions, so roles added just now
            // count as known.
            AllKnownRolesNumber = NumberRolesConverter.ReverseRoleMap.Keys.Aggregate(0UL, (l, r) => l | r);
            MigrationOEMRoles = RolesListToNumber(migrationRoles);
            // Team roles are the read-write and edit-visibility roles whose bits are not already
            // in the migration mask.
            MigrationTeamRoles = RolesListToNumber(readWriteRoles.Concat(editVisibilityRoles)) & ~MigrationOEMRoles;

            // Master has impersonate functionality
            // can see and edit all roles
            if (License.IsMasterLicense)
            {
                LicenseRolesNumber = AllKnownRolesNumber;
                LicenseCanChangeVisibilityRolesNumber = AllKnownRolesNumber;
                // For a master license, this is the live key collection of the role map, so every
                // known role can be impersonated.
                RolesUserCanImpersonate = NumberRolesConverter.RoleMap.Keys;
            }
            else
            {
                LicenseRolesNumber = RolesListToNumber(readWriteRoles);
                LicenseCanChangeVisibilityRolesNumber = RolesListToNumber(editVisibilityRoles);
                RolesUserCanImpersonate = editVisibilityRoles;
            }

            // impersonate or .First("Restricted") || [.First("OEM"),] .First(RolesWhichCanBeImpersonated)
            if (UsingLegacyLicense && NumberRolesConverter.RoleMap.ContainsKey(LegacyTeamRole))
            {
                // A legacy license starts as Restricted whenever that role has a number, even for
                // a master.
                ImpersonateRole(LegacyTeamRole);
            }
            else
            {
                // SplitRoles will never produce null notation
                string role = RolesUserCanImpersonate.FirstOrDefault();
                // If neither list yields a role, no impersonation takes place and
                // ImpersonatedRoleNumber stays 0, which fails every bit test against it.
                if (role != null)
                {
                    ImpersonateRole(role);
                }
                else
                {
                    string role2 = readWriteRoles.FirstOrDefault();
                    if (role2 != null)
                    {
                        ImpersonateRole(role2);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only the roles whose bit is fully set in at least one element's mask; masks equal
        /// to 0 or ulong.MaxValue do not count. All elements are enumerated again for each role,
        /// and the cast requires each property to hold a ulong.
        /// </summary>
        public void PersistUsedRoles()
        {
            CurrentProject.Roles.Roles = NumberRolesConverter.RoleMap
                .Where(kvp => BoxElement.enumerate(CurrentProject).SelectMany(e => RoleProperties.Select(p => (ulong)p.GetValue(e))).Any(value => value != 0 && value != ulong.MaxValue && (value & kvp.Value) == kvp.Value))
                .ToList();
        }

        /// <summary>
        /// Splits each non-blank argument on the license delimiter, trims the pieces and removes
        /// duplicates, so the same name from two sources appears once.
        /// </summary>
        private static List<string> SplitRoles(params string[] roles)
        {
            return roles.Where(x => !string.IsNullOrWhiteSpace(x))
                        .SelectMany(x => x.Split(LicenseProperties.LicenceNamesDelimiter, StringSplitOptions.RemoveEmptyEntries))
                        .Select(x => x.Trim())
                        .Distinct()
                        .ToList();
        }

        /// <summary>
        /// Throws KeyNotFoundException when the role has no number, because the dictionary indexer
        /// is used.
        /// </summary>
        public void ImpersonateRole(string role)
        {
            ImpersonatedRoleNumber = NumberRolesConverter.RoleMap[role];
            ImpersonatedRole = role;
        }

        public IEnumerable<string> RolesUserCanImpersonate { get; }

        /// <summary>
        /// For a new-style license, any text in the change-roles list allows edits; a legacy
        /// license uses its ChangeDataVisibility flag.
        /// </summary>
        public bool LicenceAllowsVisibilityChanges()
        {
            if (!UsingLegacyLicense) return !string.IsNullOrEmpty(License.ChangeLicenseRoles);

            return License.ChangeDataVisibility;
        }

        /// <summary>
        /// True when the impersonated role's bit is among the roles that may change visibility;
        /// with no impersonated role the result is false.
        /// </summary>
        public bool CanChangeVisibilityForRole()
        {
            return (ImpersonatedRoleNumber & LicenseCanChangeVisibilityRolesNumber) != 0;
        }

        public ulong RolesListToNumber(IEnumerable<string> roles) => NumberRolesConverter.RolesListToNumber(roles);

        /// <summary>
        /// Collects the non-zero masks of the element and its ancestors. Example: parent 0b11 and
        /// element 0b01 give 0b01 after AND, rendered as the prefix followed by the role on bit 1.
        /// No non-zero mask gives the "always" text, and an empty intersection gives the "never"
        /// text.
        /// </summary>
        internal string Describe(string alwaysDescriptor, string neverDescriptor, string withRolesPrefix, BoxElement element, Func<BoxElement, ulong> visibilityRetriever)
        {
            // if all of the ancestors, including the element itself, are not protected -> "Free"
            // else find the intersection of protections -> "With roles:"

            var rolesList = element.GetAncestors().Select(visibilityRetriever).Append(visibilityRetriever(element)).Where(x => x != 0).ToList();
            // Zero masks were already filtered out, so this is true only when the list is empty.
            if (!rolesList.Any(x => x != 0))
            {
                return alwaysDescriptor;
            }

            var roles = rolesList.Aggregate(ulong.MaxValue, (l, r) => l & r);
            if (roles == 0)
            {
                return neverDescriptor;
            }

            var rolesStrings = NumberRolesConverter.NumberToRolesList(roles);
            return withRolesPrefix + " " + string.Join(", ", rolesStrings);
        }

        /// <summary>
        /// Both current masks are read before the permission check; an impersonated role without
        /// edit rights produces no commands.
        /// </summary>
        public IEnumerable<ICmd> SetVisibility(VisibilityState visibility, BoxElement element)
        {
            var currentElementVisibleTo = element.ElementVisibleTo;
            var currentElementDataVisibleTo = element.ElementDataVisibleTo;

            if ((LicenseCanChangeVisibilityRolesNumber & ImpersonatedRoleNumber) == 0) return Enumerable.Empty<ICmd>();

            var (newRolesNumber, newDataRolesNumber) = ComputeNewVisibilityNumbersForNewStyleLicense(ImpersonatedRoleNumber, visibility, currentElementVisibleTo, currentElementDataVisibleTo);

            return SetVisibilities(element, newRolesNumber, newDataRolesNumber);
        }

        /// <summary>
        /// Example with OEM=1, Restricted=2, all=3 and role 2. No: a visible mask of 1 becomes
        /// 1|2=3, which equals all and is stored as 0; a mask of 0 stays 0. Yes: a visible mask of
        /// 0 starts from all, 3 &amp;~2 = 1, and the data mask likewise becomes 1. DataOnly handles
        /// the visible mask like No and the data mask like Yes. Whenever clearing the role would
        /// leave a mask at 0, the current pair is returned unchanged.
        /// </summary>
        internal (ulong newRolesNumber, ulong newDataRolesNumber) ComputeNewVisibilityNumbersForNewStyleLicense(ulong roleNumber, VisibilityState visibility, ulong currentElementVisibleTo, ulong currentElementDataVisibleTo)
        {
            ulong newRolesNumber = 0, newDataRolesNumber = 0;
            switch (visibility)
            {
            case VisibilityState.No:
                if (currentElementVisibleTo != 0)
                {
                    newRolesNumber = currentElementVisibleTo | roleNumber;
                    if (newRolesNumber == AllKnownRolesNumber) newRolesNumber = 0;
                }

                if (currentElementDataVisibleTo != 0)
                {
                    newDataRolesNumber = currentElementDataVisibleTo | roleNumber;
                    if (newDataRolesNumber == AllKnownRolesNumber) newDataRolesNumber = 0;
                }

                break;
            case VisibilityState.DataOnly:
                if (currentElementVisibleTo != 0)
                {
                    newRolesNumber = currentElementVisibleTo | roleNumber;
                    if (newRolesNumber == AllKnownRolesNumber) newRolesNumber = 0;
                }

                newDataRolesNumber = currentElementDataVisibleTo == 0 ? AllKnownRolesNumber : currentElementDataVisibleTo;
                newDataRolesNumber &= ~roleNumber;
                if (newDataRolesNumber == 0) return (currentElementVisibleTo, currentElementDataVisibleTo);
                break;
            case VisibilityState.Yes:
                newRolesNumber = currentElementVisibleTo == 0 ? AllKnownRolesNumber : currentElementVisibleTo;
                newRolesNumber &= ~roleNumber;
                if (newRolesNumber == 0) return (currentElementVisibleTo, currentElementDataVisibleTo);
                newDataRolesNumber = currentElementDataVisibleTo == 0 ? AllKnownRolesNumber : currentElementDataVisibleTo;
                newDataRolesNumber &= ~roleNumber;
                if (newDataRolesNumber == 0) return (currentElementVisibleTo, currentElementDataVisibleTo);
                break;
            default:
                throw new ArgumentOutOfRangeException();
            }

            return (newRolesNumber, newDataRolesNumber);
        }

        /// <summary>
        /// Iterator: nothing runs until it is enumerated. The element's masks are compared then,
        /// and a command is yielded only for a mask that differs from the new value.
        /// </summary>
        internal IEnumerable<ICmd> SetVisibilities(BoxElement element, ulong newVisibleValue, ulong newDataVisibleValue)
        {
            if (element.ElementVisibleTo != newVisibleValue)
            {
                yield return new CmdValueChanged(element, nameof(BoxElement.ElementVisibleTo), element.ElementVisibleTo, newVisibleValue);
            }

            if (element.ElementDataVisibleTo != newDataVisibleValue)
            {
                yield return new CmdValueChanged(element, nameof(BoxElement.ElementDataVisibleTo), element.ElementDataVisibleTo, newDataVisibleValue);
            }
        }

        /// <summary>
        /// Checks the impersonated role by default, or all of the license's read-write roles when
        /// asked.
        /// </summary>
        internal bool IsVisible(BoxElement element, bool considerImpersonatedRole = true)
        {
            var numberToCheckAgainst = considerImpersonatedRole ? ImpersonatedRoleNumber : LicenseRolesNumber;
            return IsVisible(element, numberToCheckAgainst);
        }

        /// <summary>
        /// ANDs the non-zero ElementVisibleTo masks along the ancestor chain. With none set, the
        /// seed ulong.MaxValue remains and the element is visible; otherwise the result must share
        /// a bit with the given mask, for example 0b01 &amp; 0b10 = 0, so it is hidden.
        /// </summary>
        internal static bool IsVisible(BoxElement element, ulong numberToCheckAgainst)
        {
            var allRolesUnion = element.GetAncestors().Select(x => x.ElementVisibleTo)
                                       .Append(element.ElementVisibleTo)
                                       .Where(x => x != 0)
                                       .Aggregate((ulong)ulong.MaxValue, (l, r) => l & r);

            // if the whole thing is blacklisted (everybody not in that role doesn't see it)
            // and no element has been assigned a to-blacklist-for roles yet
            if (allRolesUnion == ulong.MaxValue)
            {
                return true;
            }
            return (allRolesUnion & numberToCheckAgainst) != 0;
        }

        internal bool IsDataVisible(BoxElement element, bool considerImpersonatedRole)
        {
            var numberToCheckAgainst = considerImpersonatedRole ? ImpersonatedRoleNumber : LicenseRolesNumber;
            return IsDataVisible(element, numberToCheckAgainst);
        }

        /// <summary>
        /// Same computation as IsVisible, applied to the data-visibility masks.
        /// </summary>
        internal static bool IsDataVisible(BoxElement element, ulong numberToCheckAgainst)
        {
            var allRolesUnion = element.GetAncestors().Select(x => x.ElementDataVisibleTo)
                                       .Append(element.ElementDataVisibleTo)
                                       .Where(x => x != 0)
                                       .Aggregate((ulong)ulong.MaxValue, (l, r) => l & r);

            // if the whole thing is blacklisted (everybody not in that role doesn't see it)
            // and no element has been assigned a to-blacklist-for roles yet
            if (allRolesUnion == ulong.MaxValue)
            {
                return true;
            }
            return (allRolesUnion & numberToCheckAgainst) != 0;
        }

        /// <summary>
        /// Protection masks along the chain are ORed, not ANDed. Example: union 0b01 with license
        /// roles 0b11 gives ~0b01 &amp; 0b11 = 0b10, so the element is not protected for this
        /// license, because its Restricted role lies outside the protection mask.
        /// </summary>
        internal bool IsProtected(BoxElement element)
        {
            var allRolesUnion = element.GetAncestors().Select(x => x.ElementProtected)
                                       .Append(element.ElementProtected)
                                       .Where(x => x != 0)
                                       .Aggregate((ulong)0, (l, r) => l | r);

            if (allRolesUnion == 0)
            {
                // nobody mentioned it
                return false;
            }
            if (allRolesUnion == ulong.MaxValue)
            {
                return true;
            }

            // inverted logic here: the permitted roles for protection must cover all roles
            // otherwise somebody would see the element even though his roles aren't permitted for 
            // viewing protected elements
            return (~allRolesUnion & LicenseRolesNumber) == 0;
        }

        /// <summary>
        /// Unlike IsProtected, a single shared bit with the impersonated role is enough: union 0b01
        /// with role 0b01 gives true.
        /// </summary>
        public bool IsProtectedForImpersonatedRole(BoxElement element)
        {
            var allRolesUnion = element.GetAncestors().Select(x => x.ElementProtected)
                                       .Append(element.ElementProtected)
                                       .Where(x => x != 0)
                                       .Aggregate((ulong)0, (l, r) => l | r);

            if (allRolesUnion == 0)
            {
                // nobody mentioned it
                return false;
            }
            if (allRolesUnion == ulong.MaxValue)
            {
                return true;
            }

            return (allRolesUnion & ImpersonatedRoleNumber) != 0;
        }

        [SuppressMessage("ReSharper", "RedundantNameQualifier")]
        internal bool ShouldElementBeDrawnGreyDueToProtection(BoxElement element)
        {
            // The protection masks are ORed along the chain as in IsProtected.
            var allRolesUnion = element.GetAncestors().Select(x => x.ElementProtected)
                                       .Append(element.ElementProtected)
                                       .Where(x => x != 0)
                                       .Aggregate((ulong) 0, (l, r) => l | r);

            if (allRolesUnion == 0)
            {
                // nobody mentioned it
                return false;
            }
            if (allRolesUnion == ulong.MaxValue)
            {
                return true;
            }

            // For a user logged in with a given set of read/write roles, a protected element should only
            // appear grey *if* the logged-in role is 'protected' but the user's own roles are
            // sufficient to see the element.
            // Additional restriction: iff, the user has no protection-exempt read/write role, the element should
            // not be greyed out if the users role is explicitly indicated in the protections
            bool protectionExemptRights = (~allRolesUnion & LicenseRolesNumber) == 0;
            bool roleIsProtected = (allRolesUnion & ImpersonatedRoleNumber) != 0;
            return protectionExemptRights | roleIsProtected;
        }

        /// <summary>
        /// Overwrites both masks with the numbers derived from the A2L role lists in the
        /// constructor.
        /// </summary>
        internal void InitializeA2LVisibilities(BoxElement element)
        {
            element.ElementVisibleTo = LicenseVisibilityRolesA2LNumber;
            element.ElementDataVisibleTo = LicenseDataVisibilityRolesA2LNumber;
        }
    }
}
