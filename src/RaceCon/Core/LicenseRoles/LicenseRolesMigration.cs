/*
 * Converts a project's legacy visibility and protection settings, and its legacy "OEM" and
 * "Restricted" role numbers, into the role bitmasks that the license defines. MigrateProject is
 * the entry point: it runs the property migration only when the project has no role list, then
 * always tries the role renumbering. Each step builds a temporary LicenseRolesController over the
 * project to read license data. Whenever the migrated project is BoxElement.mBox, the shared
 * controller is cleared afterwards. ConvertRolesFromAnotherProject separately renumbers role masks
 * in an imported tree to match the current project, using AddMissingRoles to give unknown role
 * names free numbers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.LicenseRoles;

namespace RaceCon.Core.LicenseRoles
{
    /// <summary>
    /// Holds no state; every method works directly on the Box and BoxElement trees it is given, or
    /// on BoxElement.mBox.
    /// </summary>
    public static class LicenseRolesMigration
    {
        /// <summary>
        /// Migrates legacy properties and legacy OEM and team roles of the given project.
        /// </summary>
        /// <param name="currentProject">The project to analyze.</param>
        /// <returns>True if legacy properties (<see cref="Box.Roles"/> was null) or legacy OEM and team roles were migrated,
        /// otherwise false.</returns>
        public static bool MigrateProject(Box currentProject) 
        {
            bool migratedLegacyProperties = false;

            // A null role list marks a project saved before roles existed, so only such projects
            // get their legacy visibility and protection flags converted.
            if (currentProject.Roles.Roles == null)
            {
                MigrateLegacyProperties(currentProject, currentProject);
                migratedLegacyProperties = true;
            }

            // Runs even after the property migration, so a project that was just given an "OEM"
            // entry can be renumbered to the license's targets in the same call.
            bool migratedLegacyOemAndTeam = MigrateLegacyOEMAndTeamRoles(currentProject);

            bool migratedAtLeastOnce = migratedLegacyProperties || migratedLegacyOemAndTeam;

            // The shared controller is cleared only when the changed project is the one held in
            // BoxElement.mBox, because that controller reflects mBox's roles as they were before
            // migration.
            if (migratedAtLeastOnce && currentProject == BoxElement.mBox)
            {
                BoxElement.ClearLicenseRolesController();
            }

            return migratedAtLeastOnce;
        }

        /// <summary>
        /// Migrates <see cref="Licensing.VisibilityState"/> and <see cref="BoxElement.Protected_MIGRATION_USE_ONLY"/> to <see cref="BoxElement.ElementVisibleTo"/>,
        /// <see cref="BoxElement.ElementDataVisibleTo"/>, and <see cref="BoxElement.ElementProtected"/>.
        /// </summary>
        /// <param name="currentProject">Project whose roles are used for the migration.</param>
        /// <param name="root">Element tree to migrate.</param>
        public static void MigrateLegacyProperties(Box currentProject, BoxElement root)
        {
            bool projectWithoutRoles = false;

            if (currentProject.Roles.Roles == null)
            {
                // Gives the controller an empty role list to read and gives the later "OEM" entry
                // a list to join.
                currentProject.Roles.Roles = new List<KeyValuePair<string, ulong>>();

                projectWithoutRoles = true;
            }

            var tempRolesController = new LicenseRolesController(LicenseVerifier.LicenseProperties, currentProject);

            // Zero means the license names no migration target for OEM roles, so a key has to come
            // from the project's own role map instead.
            ulong OEMRoleKey = tempRolesController.MigrationOEMRoles;

            // Main tree (License without roles)
            if (OEMRoleKey == 0)
            {
                if (tempRolesController.NumberRolesConverter.RoleMap.TryGetValue("OEM", out ulong k))
                {
                    OEMRoleKey = k;
                }
                else // Test project
                {
                    // With no "OEM" entry, the first free role number is used, and the flag makes
                    // sure that number is saved under the name "OEM" below.
                    OEMRoleKey = tempRolesController.NumberRolesConverter.AvailableRoles.First();

                    projectWithoutRoles = true;
                }
            }

            bool migrateSuccess = false;

            foreach (var element in BoxElement.enumerate(root))
            {
                // ObjectInvisible hides both the element and its data from everyone but the OEM
                // key, while DataInvisible hides only the data. After conversion the legacy state
                // is reset to Visible, so running this again changes nothing.
                if (element.Visibility_MIGRATION_USE_ONLY == VisibilityState.ObjectInvisible)
                {
                    migrateSuccess = true;

                    element.ElementVisibleTo = OEMRoleKey;
                    element.ElementDataVisibleTo = OEMRoleKey;

                    element.Visibility_MIGRATION_USE_ONLY = VisibilityState.Visible;
                }
                else if (element.Visibility_MIGRATION_USE_ONLY == VisibilityState.DataInvisible)
                {
                    migrateSuccess = true;

                    element.ElementDataVisibleTo = OEMRoleKey;

                    element.Visibility_MIGRATION_USE_ONLY = VisibilityState.Visible;
                }

                // Legacy protection carried no role information, so it becomes ulong.MaxValue,
                // which the import code treats as "Protected" and never renumbers.
                if (element.Protected_MIGRATION_USE_ONLY)
                {
                    element.ElementProtected = ulong.MaxValue;

                    element.Protected_MIGRATION_USE_ONLY = false;
                }
            }

            // The "OEM" entry is added only if an element actually used the key; a project whose
            // elements had no hidden flags keeps its empty role list.
            if (migrateSuccess && projectWithoutRoles) // Main tree (License without roles) with elements using visibility or test project
            {
                currentProject.Roles.Roles.Add(new KeyValuePair<string, ulong>("OEM", OEMRoleKey));

                if (currentProject == BoxElement.mBox)
                {
                    BoxElement.ClearLicenseRolesController();
                }
            }
        }

        private static bool MigrateLegacyOEMAndTeamRoles(Box project)
        {
            var tmpLicenseRolesCtrl = new LicenseRolesController(LicenseVerifier.LicenseProperties, project);

            // Legacy licenses give no migration targets, so nothing is renumbered.
            if (tmpLicenseRolesCtrl.UsingLegacyLicense)
            {
                return false;
            }

            // ToDictionary throws if the project's role list holds the same name twice.
            var projectRoles = tmpLicenseRolesCtrl.CurrentProject.Roles.Roles.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            ulong? oem = projectRoles.TryGetValue("OEM", out ulong oemKey) ? oemKey : (ulong?)null;
            ulong? oemTeam = projectRoles.TryGetValue("Restricted", out ulong oemTeamKey) ? oemTeamKey : (ulong?)null;

            if (oem == null && oemTeam == null)
            {
                return false;
            }

            ulong migrationOemRoles = tmpLicenseRolesCtrl.MigrationOEMRoles;
            ulong migrationOemTeamRoles = tmpLicenseRolesCtrl.MigrationTeamRoles;

            // A master license missing either target skips the migration without error; any other
            // license missing a target stops the load with an exception.
            if (migrationOemRoles == 0 || migrationOemTeamRoles == 0)
            {
                if (tmpLicenseRolesCtrl.License.IsMasterLicense)
                {
                    return false;
                }

                throw new RcLicenseException(tmpLicenseRolesCtrl.CurrentProject, "Role migration is missing from license. Please contact your NORTHWIND representative for a license update.");
            }

            // Both roles already carry the target numbers (or one is absent while the other
            // matches), so the tree is left untouched.
            if (oem == migrationOemRoles && oemTeam == migrationOemTeamRoles)
            {
                return false;
            }

            var importElements = BoxElement.enumerate(tmpLicenseRolesCtrl.CurrentProject);

            if (oem != null && oem != migrationOemRoles)
            {
                ulong oemRoleKey = oem.Value;

                foreach (var element in importElements)
                {
                    // A mask qualifies only if it contains every bit of the old key; the target
                    // bits are then added and the old bits removed. Example: mask 0b00101, old OEM
                    // key 0b00100, target 0b11000 gives (0b00101 | 0b11000) & ~0b00100 = 0b11001.
                    if (element.ElementVisibleTo != 0 && (element.ElementVisibleTo & oemRoleKey) == oemRoleKey)
                    {
                        element.ElementVisibleTo = (element.ElementVisibleTo | migrationOemRoles) & ~oemRoleKey;
                    }

                    if (element.ElementDataVisibleTo != 0 && (element.ElementDataVisibleTo & oemRoleKey) == oemRoleKey)
                    {
                        element.ElementDataVisibleTo = (element.ElementDataVisibleTo | migrationOemRoles) & ~oemRoleKey;
                    }

                    if (element.ElementProtected != 0 && (element.ElementProtected & oemRoleKey) == oemRoleKey)
                    {
                        element.ElementProtected = (element.ElementProtected | migrationOemRoles) & ~oemRoleKey;
                    }
                }
            }

            // The same rewrite as above, now turning the old "Restricted" key into the team target
            // on the masks that were already rewritten for OEM.
            if (oemTeam != null && oemTeam != migrationOemTeamRoles)
            {
                ulong restrictedRoleKey = oemTeam.Value;

                foreach (var element in importElements)
                {
                    if (element.ElementVisibleTo != 0 && (element.ElementVisibleTo & restrictedRoleKey) == restrictedRoleKey)
                    {
                        element.ElementVisibleTo = (element.ElementVisibleTo | migrationOemTeamRoles) & ~restrictedRoleKey;
                    }

                    if (element.ElementDataVisibleTo != 0 && (element.ElementDataVisibleTo & restrictedRoleKey) == restrictedRoleKey)
                    {
                        element.ElementDataVisibleTo = (element.ElementDataVisibleTo | migrationOemTeamRoles) & ~restrictedRoleKey;
                    }

                    if (element.ElementProtected != 0 && (element.ElementProtected & restrictedRoleKey) == restrictedRoleKey)
                    {
                        element.ElementProtected = (element.ElementProtected | migrationOemTeamRoles) & ~restrictedRoleKey;
                    }
                }
            }

            // Reached only after at least one set of masks was rewritten, which is why the method
            // then reports true.
            tmpLicenseRolesCtrl.PersistUsedRoles();

            return true;
        }

        public static void ConvertRolesFromAnotherProject(NumberRolesConverter originalRolesConverter, BoxElement root)
        {
            NumberRolesConverter projectRolesConverter = BoxElement.LicenseRolesController.NumberRolesConverter;

            // Nothing needs translating when both converters are the same object, or when every
            // role of the source maps to the same number in the project.
            if (originalRolesConverter == projectRolesConverter ||
                originalRolesConverter != null && originalRolesConverter.RoleMap.All(kvp => projectRolesConverter.RoleMap.TryGetValue(kvp.Key, out ulong number) && number == kvp.Value))
            {
                return;
            }

            // Role names known to the source but missing from the project get free project numbers
            // here; the project converter itself is left unchanged.
            NumberRolesConverter newProjectRoles = AddMissingRoles(projectRolesConverter, originalRolesConverter.RoleMap.Keys);

            // Pairs every element in the tree with every property listed in
            // LicenseRolesController.RoleProperties, so each role mask on each element is checked
            // once.
            var projectElements = from importElement in BoxElement.enumerate(root)
                                  from property in LicenseRolesController.RoleProperties
                                  select (importElement, property);

            foreach ((BoxElement element, PropertyInfo property) in projectElements)
            {
                ulong originalRoleKey = (ulong)property.GetValue(element);

                if (originalRoleKey == 0 || originalRoleKey == ulong.MaxValue) // Public or Protected
                {
                    continue;
                }

                // Translation goes by role name: the source number is split into names, and the
                // names are joined again using the project's numbering.
                var originalRoles = originalRolesConverter.NumberToRolesList(originalRoleKey);

                var currentRoleKey = newProjectRoles.RolesListToNumber(originalRoles);

                if (originalRoleKey != currentRoleKey)
                {
                    property.SetValue(element, currentRoleKey);
                }
            }

            // A different converter object means AddMissingRoles added roles, so the project role
            // list is replaced with the expanded map and the shared controller is cleared to pick
            // it up.
            if (newProjectRoles != projectRolesConverter)
            {
                // Imported roles are new as yet, but used in project tree
                // Also skipping CheckProject routine, since licensed roles should be in project roles already
                Box project = (Box)BoxElement.mBox;
                project.Roles.Roles = newProjectRoles.RoleMap.ToList();
                BoxElement.ClearLicenseRolesController();
            }
        }

        private static NumberRolesConverter AddMissingRoles(NumberRolesConverter converter, IEnumerable<string> roles)
        {
            // Zip stops at the shorter sequence, so if there are more new roles than free numbers,
            // the extra roles get no number. Example: free numbers 2 and 4 with new roles A, B and
            // C give A=2 and B=4, and C is dropped.
            var newRolesWithAvailableKeys = roles.Where(x => !converter.RoleMap.ContainsKey(x))
                .Zip(converter.AvailableRoles, (role, number) => (role, number))
                .ToList();

            if (newRolesWithAvailableKeys.Count == 0)
            {
                return converter;
            }

            // The converter is built from new copies of both maps, one by name and one by number,
            // so the caller's converter is never changed.
            Dictionary<string, ulong> expandedRoleMap = converter.RoleMap.ToDictionary(x => x.Key, x => x.Value);
            Dictionary<ulong, string> expandedNumberMap = expandedRoleMap.ToDictionary(x => x.Value, x => x.Key);

            foreach ((string role, ulong number) in newRolesWithAvailableKeys)
            {
                expandedRoleMap.Add(role, number);
                expandedNumberMap.Add(number, role);
            }

            return new NumberRolesConverter(expandedRoleMap, expandedNumberMap);
        }
    }
}
