/*
 * Applies the visibilities read from a visibility file to the box elements under a chosen root and
 * returns the resulting commands in a Result. ProcessVisibilities indexes the file's rows by
 * device name and rejects a file whose legacy flag differs from the license in use. It then hands
 * a key lookup to one of two lazy generators: the legacy one sets one state per element, and the
 * new one folds one state per role column. Each successful lookup removes its key, so the keys
 * left afterwards are reported as warnings about items not found under the element.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.LicenseRoles;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace RaceCon.Core.LicenseRoles;

public static class VisibilityFileSetter
{
    /// <summary>
    /// The private constructor leaves the two shared failure instances and Success as the only ways
    /// to obtain a Result.
    /// </summary>
    public record Result
    {
        public static readonly Result NoChangesWereMade = new Result
        {
            IsSuccess = false,
            ErrorMessage =
                "Although the selected file is completely valid, it contains no visibilities applicable to the selected element. No changes were made."
        };

        public static readonly Result WrongFile = new Result
        {
            IsSuccess = false,
            ErrorMessage = "The selected visibility file is valid but cannot be used with the currently selected license."
        };

        public bool IsSuccess { get; private set; }
        public string? ErrorMessage { get; private set; }
        public IEnumerable<string>? Warnings { get; private set; }
        public IEnumerable<ICmd>? Commands { get; set; }

        private Result()
        {
        }

        public static Result Success(IEnumerable<ICmd> commands, IEnumerable<string>? warnings = null)
            => new Result() { IsSuccess = true, Warnings = warnings, Commands = commands };
    }

    public static Result ProcessVisibilities(LicenseRolesController licenseRolesController,
        VisibilityFile.HeaderInfo headerInfo,
        List<(string DeviceName, List<VisibilityState> Visibilities)> visibilities,
        BoxElement root)
    {
        // A lazy query that visits only elements allowing visibility changes and passing
        // isObjectVisible(true); it runs only when a generator below is enumerated.
        var elementsWeCanChange = BoxElement.enumerate(root).Where(be => be.CanChangeVisibility && be.isObjectVisible(true));
        var visibilitiesDictionary = new Dictionary<string, List<VisibilityState>>();
        foreach (var (deviceName, listOfVis) in visibilities)
        {
            // A later row with the same device name overwrites an earlier one.
            visibilitiesDictionary[deviceName] = listOfVis;
        }

        // A legacy file is accepted only under a legacy license, and a new-style file only under a
        // new-style license.
        if (licenseRolesController.UsingLegacyLicense != headerInfo.FileIsLegacyVisibilityFile)
        {
            return Result.WrongFile;
        }

        // Keys are removed as they are matched, so comparing against this count shows whether any
        // key was used.
        var originalCountOfVisibilities = visibilitiesDictionary.Count;

        List<ICmd> commands;
        if (headerInfo.FileIsLegacyVisibilityFile)
        {
            commands = ProcessOldVisibilityFile(licenseRolesController,
                key =>
                {
                    // A legacy row contributes only its first state.
                    if (visibilitiesDictionary.TryGetValue(key, out var visList))
                    {
                        visibilitiesDictionary.Remove(key);
                        return visList.FirstOrDefault();
                    }

                    return null;
                }, elementsWeCanChange).ToList();
        }
        else
        {
            Func<string, Func<int, VisibilityState>?> visGetter = key =>
            {
                if (visibilitiesDictionary.TryGetValue(key, out var visList))
                {
                    visibilitiesDictionary.Remove(key);
                    // The returned function picks a state from the row by role column index.
                    return i => visList[i];
                }

                return null;
            };
            commands = ProcessNewVisibilitiesFile(licenseRolesController, elementsWeCanChange, licenseRolesController.RolesUserCanImpersonate, headerInfo.Roles,
                visGetter).ToList();
        }

        // Fails only when no commands came out and no key matched; a key that matched but yielded
        // no commands still leads to success.
        if (commands.Count == 0 && visibilitiesDictionary.Count == originalCountOfVisibilities)
        {
            return Result.NoChangesWereMade;
        }

        // Leftover keys belong to rows that no element under root matched.
        var problems = visibilitiesDictionary.Keys.OrderBy(x => x).ToList();

        if (!problems.Any())
        {
            return Result.Success(commands);
        }

        // Example: leftovers "B" and "A" give the warnings "Total of 2 items…", then "A", then
        // "B".
        var problemsString = problems.Prepend($"Total of {problems.Count} items were not changed, because they were not found under the selected element:\n");
        return Result.Success(commands, problemsString);
    }

    /// <summary>
    /// A lazy iterator that does nothing until enumerated and looks up each element's key only
    /// once.
    /// </summary>
    [SuppressMessage("csharpsquid", "S2971:\"IEnumerables\" should be simplified", Justification = "Seems like a bug with analyzers.")]
    private static IEnumerable<ICmd> ProcessNewVisibilitiesFile(LicenseRolesController licenseRolesController,
        IEnumerable<BoxElement> elementsToConsiderChanging, IEnumerable<string> columnsToConsider,
        IEnumerable<string> actualColumns, Func<string, Func<int, VisibilityState>?> visibilities)
    {
        // The roles the user can impersonate become one bit mask.
        var columnsToConsiderNumber = licenseRolesController.RolesListToNumber(columnsToConsider);
        // Pairs each header role with its column index and maps it to a role number. A role is
        // kept only if it is known and all its bits lie within the mask: with mask 0b0110, a role
        // numbered 0b0010 is kept and one numbered 0b1000 is dropped.
        var roleColumnsToUse = actualColumns
            .Select((role, index) => (role, index))
            .Select(x => new { x, x.role })
            .Select(a => new { a, roleNumber = licenseRolesController.NumberRolesConverter.RoleMap.TryGetValue(a.role, out var n) ? n : (ulong?)null })
            .Where(a => a.roleNumber is not null &&
                (columnsToConsiderNumber & a.roleNumber) == a.roleNumber)
            .Select(a => (roleNumber: a.roleNumber!.Value, roleColumnIndex: a.a.x.index)).ToList();

        foreach (var boxElement in elementsToConsiderChanging)
        {
            var key = VisibilityFile.KeySelector(boxElement, null);
            var visibilityGetter = visibilities(key);
            if (visibilityGetter is null)
            {
                continue;
            }

            // Starts from the element's current visible-to and data-visible-to numbers and folds
            // in each kept column in order, so each column builds on the previous result.
            var ev = boxElement.ElementVisibleTo;
            var ed = boxElement.ElementDataVisibleTo;
            foreach (var (roleNumber, roleColumnIndex) in roleColumnsToUse)
            {
                var visibilityForColumn = visibilityGetter(roleColumnIndex);
                var (evNew, edNew) = licenseRolesController.ComputeNewVisibilityNumbersForNewStyleLicense(roleNumber,
                    visibilityForColumn, ev, ed);
                ev = evNew;
                ed = edNew;
            }

            // One SetVisibilities call per matched element, using the folded numbers.
            var cmds = licenseRolesController.SetVisibilities(boxElement, ev, ed);
            foreach (var item in cmds)
            {
                yield return item;
            }
        }
    }

    [SuppressMessage("csharpsquid", "S2971:\"IEnumerables\" should be simplified", Justification = "Seems like a bug with analyzers.")]
    private static IEnumerable<ICmd> ProcessOldVisibilityFile(LicenseRolesController licenseRolesController,
        Func<string, VisibilityState?> visibilitiesReader, IEnumerable<BoxElement> elementsToConsiderChanging)
    {
        // Lazy as well: each matched element gets one SetVisibility call with its row's single
        // state.
        foreach (var boxElement in elementsToConsiderChanging)
        {
            var key = VisibilityFile.KeySelector(boxElement, null);
            var visibility = visibilitiesReader(key);
            if (visibility is null)
            {
                continue;
            }

            var cmds = licenseRolesController.SetVisibility(visibility.Value, boxElement);

            foreach (var item in cmds)
            {
                yield return item;
            }
        }
    }
}
