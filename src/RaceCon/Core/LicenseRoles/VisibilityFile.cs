/*
 * Writes and reads a separator-delimited file that records, for each box element, whether it is
 * object-invisible, data-invisible or visible, either per role or in one legacy column. Serialize
 * picks a writer by license mode. Both writers walk the roots depth-first, drop repeated elements
 * by reference, keep elements whose visibility can change, and yield a sep line, a magic header, a
 * prefix line and column titles, then one row per element keyed by its path below the roots'
 * common ancestor. Reading takes two calls: ParseHeader consumes and checks the header lines, then
 * ParseVisibilityLines parses the remaining rows using the HeaderInfo it built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.LicenseRoles;
using ValidationResult = Common.ValidationResult;

namespace RaceCon.Core.LicenseRoles;

public static class VisibilityFile {
    /// <summary>
    /// Marks files with one column per role; ValidateMagicString compares it exactly, apart from
    /// one trailing-character case.
    /// </summary>
    private const string Header = "RaceCon Visibility File v2";
    private const string LegacyHeader = "RaceCon Visibility File";

    /// <summary>
    /// Built up by the header validators through `with` copies, starting from ParseHeader's
    /// defaults. HeaderLength counts consumed header lines so that row errors can report file line
    /// numbers.
    /// </summary>
    public record HeaderInfo(
        char Separator,
        string LevelOnePrefix,
        string LevelTwoPrefix,
        string RemainingPrefix,
        int HeaderLength,
        bool FileIsLegacyVisibilityFile,
        List<string> Roles) {
        /// <summary>
        /// Rejoins the non-empty prefix parts, so "A/B/C/D" peeled into "A", "B" and "C/D" gives
        /// back "A/B/C/D", while "A//C" peels into "A", "" and "C" and comes back as "A/C".
        /// </summary>
        public string FullPrefix => string.Join("/", new[] { this.LevelOnePrefix, this.LevelTwoPrefix, this.RemainingPrefix }.Where(x => !string.IsNullOrEmpty(x)));
    };

    /// <summary>
    /// Both writers are iterators, so no work happens until the result is enumerated.
    /// </summary>
    public static IEnumerable<string> Serialize(LicenseRolesController licenseRolesController, bool includeVisibleElements,
        IEnumerable<BoxElement> roots) {
        if (!licenseRolesController.UsingLegacyLicense) {
            return SerializeWithRoles(licenseRolesController, includeVisibleElements, roots);
        }

        return SerializeLegacy(licenseRolesController, includeVisibleElements, roots);
    }

    private static IEnumerable<string> SerializeWithRoles(LicenseRolesController licenseRolesController, bool includeVisibleElements,
        IEnumerable<BoxElement> roots) {
        // Maps each role the user can impersonate to its bit through RoleMap and drops names with
        // no entry. The list order fixes the order of both the title columns and the state
        // columns.
        var rolesToInclude = licenseRolesController.RolesUserCanImpersonate
            .Select(roleString => new { roleString, roleNumber = licenseRolesController.NumberRolesConverter.RoleMap.TryGetValue(roleString, out var role) ? role : (ulong?)null })
            .Where(a => a.roleNumber.HasValue)
            .Select(a => (a.roleString, a.roleNumber!.Value))
            .ToList();
        // With no mappable role the output is empty, without even the header lines.
        if (!rolesToInclude.Any()) {
            yield break;
        }

        // ORs the role bits, so roles with bits 1 and 4 give 5.
        var rolesToIncludeNumber = rolesToInclude.Aggregate(0UL, (l, r) => l | r.Item2);
        // An element qualifies when visible elements are wanted, or when a non-zero mask lacks at
        // least one included role bit. With roles 5 and ElementVisibleTo 1, ~1 & 5 is 4, so the
        // element is written. A zero mask never qualifies an element on its own.
        var elements = roots.SelectMany(root => Enumerator(root))
            .Distinct(ReferenceEqualityComparer<BoxElement>.Comparer)
            .Where(be => be.CanChangeVisibility && be.isObjectVisible() && be.getVisibilityType() != VisibilityType.None &&
                         (includeVisibleElements || be.ElementVisibleTo != 0 && (~be.ElementVisibleTo & rolesToIncludeNumber) > 0 ||
                          be.ElementDataVisibleTo != 0 && (~be.ElementDataVisibleTo & rolesToIncludeNumber) != 0));
        // The common ancestor is written as the Prefix line and is also where each row's relative
        // key stops.
        var root = BoxElement.GetCommonAncestor(roots);
        var rootPrefix = KeySelector(root, null);
        yield return "sep=;";
        yield return Header;
        yield return $"Prefix={rootPrefix}";
        yield return "Path;" + string.Join(";", rolesToInclude.Select(r => r.Item1));

        foreach (var be in elements) {
            IEnumerable<string> Columns(BoxElement element) {
                // Only the path column is escaped; ParseLine unescapes it after splitting at the
                // first separator.
                yield return Conversion.EscapeCSV(KeySelector(element, root));
                var never = VisibilityState.ObjectInvisible.ToString();
                var always = VisibilityState.Visible.ToString();
                var data = VisibilityState.DataInvisible.ToString();
                foreach (var (_, roleNumber) in rolesToInclude) {
                    // Object invisibility is checked first, so it wins over data invisibility for
                    // the same role.
                    if (!LicenseRolesController.IsVisible(element, roleNumber)) {
                        yield return never;
                    } else if (!LicenseRolesController.IsDataVisible(element, roleNumber)) {
                        yield return data;
                    } else {
                        yield return always;
                    }
                }
            }

            yield return string.Join(";", Columns(be));
        }
    }

    /// <summary>
    /// Writes a single Visibility column from the controller's own checks. Elements qualify when
    /// visible elements are wanted or when either mask is non-zero.
    /// </summary>
    private static IEnumerable<string> SerializeLegacy(LicenseRolesController licenseRolesController, bool includeVisibleElements, IEnumerable<BoxElement> roots) {
        IEnumerable<BoxElement> elements = roots
            .SelectMany(root => Enumerator(root))
            .Distinct(ReferenceEqualityComparer<BoxElement>.Comparer)
            .Where(be => be.CanChangeVisibility && be.isObjectVisible() && be.getVisibilityType() != VisibilityType.None &&
                         (includeVisibleElements || (be.ElementVisibleTo != 0 || be.ElementDataVisibleTo != 0)));
        var root = BoxElement.GetCommonAncestor(roots);
        var rootPrefix = KeySelector(root, null);
        yield return "sep=;";
        yield return LegacyHeader;
        yield return $"Prefix={rootPrefix}";
        yield return "Path;Visibility";

        foreach (var be in elements) {
            IEnumerable<string> Columns(BoxElement element) {
                yield return Conversion.EscapeCSV(KeySelector(element, root));
                var never = VisibilityState.ObjectInvisible.ToString();
                var always = VisibilityState.Visible.ToString();
                var data = VisibilityState.DataInvisible.ToString();
                // As with roles, object invisibility takes precedence over data invisibility.
                if (!licenseRolesController.IsVisible(element)) {
                    yield return never;
                } else if (!licenseRolesController.IsDataVisible(element, true)) {
                    yield return data;
                } else {
                    yield return always;
                }
            }

            yield return string.Join(";", Columns(be));
        }
    }

    /// <summary>
    /// Joins the names of the ancestors, taken in GetAncestors order until a Box or the given root
    /// is met and then reversed, followed by the element's own name. Names containing "/" are
    /// wrapped in quotes, so a name a/b is written as "a/b" with its quotes. With a null root only
    /// a Box stops the walk, which yields the prefix written to the file.
    /// </summary>
    public static string KeySelector(BoxElement be, BoxElement? root) {
        var untilRoot = root is not null;
        // The root itself has an empty key, which ParseVisibilityLines maps back to the bare
        // prefix.
        if (untilRoot && be == root) {
            return "";
        }

        IEnumerable<string> a = be.GetAncestors().TakeWhile(x => x is not Box && (!untilRoot || x != root)).Reverse().Append(be)
            .Select(a => a.Name.Contains("/") ? $"\"{a.Name}\"" : a.Name);
        var key = string.Join("/", a);
        return key;
    }

    /// <summary>
    /// Orders children by SortLevel and then Name, which keeps row order the same between runs for
    /// the same tree.
    /// </summary>
    private static readonly Func<BoxElement, IEnumerable<BoxElement>> Enumerator = TreeEnumerator.MakeDepthFirst<BoxElement>(x =>
        x.ChildElements.OrderBy(c => (c.SortLevel, c.Name)));

    public static ValidationResult<List<(string, List<VisibilityState>)>, string> ParseVisibilityLines(HeaderInfo headerInfo, IEnumerable<string> lines) {
        return ValidationResult.Sequence(lines.Select((line, index) => {
            var lineIndex = index + headerInfo.HeaderLength;
            return ParseLine(headerInfo.Separator, line, lineIndex)
                .Bind<(string ancestorString, List<VisibilityState> visibilityStates), (string ancestorString, List<VisibilityState> visibilityStates), string>(x => {
                    var (ancestorString, visibilityStates) = x;
                    // A legacy file needs exactly one state per row. A v2 file needs as many
                    // states as the title line named roles.
                    if ((headerInfo.FileIsLegacyVisibilityFile && visibilityStates.Count != 1) ||
                        (!headerInfo.FileIsLegacyVisibilityFile && visibilityStates.Count != headerInfo.Roles.Count)) {
                        return ValidationResult<(string ancestorString, List<VisibilityState> visibilityStates), string>.Error(
                            $"Line {lineIndex + 1} is not valid: Expected {headerInfo.Roles.Count} visibility state(s), but the line has {visibilityStates.Count}.");
                    }

                    var rootString = headerInfo.FullPrefix;
                    // An empty path is the root row itself. Otherwise, prefix "A/B" and path "C/D"
                    // give "A/B/C/D".
                    return (ancestorString == "" ? rootString : rootString + "/" + ancestorString, visibilityStates);
                });
        }));
    }

    public static ValidationResult<(HeaderInfo Header, IEnumerable<string> Lines), string> ParseHeader(string[] lines) {
        // The order matters: the separator must be known before the prefix and title lines are
        // read, and the legacy flag must be set before the titles are checked.
        Func<HeaderInfo, string, ValidationResult<(HeaderInfo, bool), string>>[] headerFuncs = {
            ValidateSep,
            ValidateMagicString,
            ValidatePathPrefix,
            ValidateColumnTitles
        };
        // ';' is the separator used when the file has no sep line.
        var initialHeader = new HeaderInfo(
            Separator: ';',
            LevelOnePrefix: "",
            LevelTwoPrefix: "",
            RemainingPrefix: "",
            HeaderLength: 0,
            FileIsLegacyVisibilityFile: false,
            Roles: new List<string>());

        return headerFuncs.Aggregate(
            ValidationResult<(HeaderInfo, IEnumerable<string>), string>.Success((initialHeader, lines.AsEnumerable())),
            (aggregate, f) => aggregate.Bind(x => {
                var
                    (currentHeader, currentLines) = x;

                var currentLine = currentLines.FirstOrDefault();
                // Running out of lines before every validator has run is an error, so a file needs
                // at least three header lines, or four with a sep line.
                if (currentLine == null) {
                    return ValidationResult<(HeaderInfo, IEnumerable<string>), string>.Error("File is not a RaceCon visibility file");
                }

                ValidationResult<(HeaderInfo, bool), string> fResult = f(currentHeader, currentLine);
                return fResult.Map(innerFResult => {
                    var (newHeader, foundMatch) = innerFResult;
                    // Only ValidateSep can report no match. The line is then left for the next
                    // validator, which makes the sep line optional.
                    if (!foundMatch) {
                        return (newHeader, currentLines);
                    }

                    return (newHeader with { HeaderLength = newHeader.HeaderLength + 1 }, currentLines.Skip(1));
                });
            }));
    }

    private static ValidationResult<(HeaderInfo, bool), string> ValidateSep(HeaderInfo info, string line) {
        // Matches only "sep=" followed by exactly one character, which becomes the separator.
        if (!line.StartsWith("sep=") || line.Length != 5) {
            return ValidationResult<(HeaderInfo, bool), string>.Success((info, false));
        }

        return ValidationResult<(HeaderInfo, bool), string>.Success((info with { Separator = line[4] }, true));
    }

    private static ValidationResult<(HeaderInfo, bool), string> ValidateMagicString(HeaderInfo info, string line) {
        if (line == Header) {
            return ValidationResult<(HeaderInfo, bool), string>.Success((info, true));
        }

        if (line == LegacyHeader) {
            return ValidationResult<(HeaderInfo, bool), string>.Success((info with { FileIsLegacyVisibilityFile = true }, true));
        }

        // Covers header lines where a spreadsheet appended a trailing separator, such as "RaceCon
        // Visibility File v2;". That last character is then adopted as the separator. An empty
        // line is rejected first, because Last needs at least one character.
        if (line.Length == 0) {
            return ValidationResult<(HeaderInfo, bool), string>.Error("File is not a RaceCon visibility file");
        }

        var lastCharacter = line.Last();
        // TrimEnd strips every trailing copy of that character, so "RaceCon Visibility File v2;;;"
        // also matches and sets ';', overriding any sep line.
        var lineWithoutLastCharacter = line.TrimEnd(lastCharacter);
        if (lineWithoutLastCharacter == Header) {
            return ValidationResult<(HeaderInfo, bool), string>.Success((info with { Separator = lastCharacter }, true));
        }

        if (lineWithoutLastCharacter == LegacyHeader) {
            return ValidationResult<(HeaderInfo, bool), string>.Success((info with { Separator = lastCharacter, FileIsLegacyVisibilityFile = true }, true));
        }

        return ValidationResult<(HeaderInfo, bool), string>.Error("File is not a RaceCon visibility file");
    }

    private static ValidationResult<(HeaderInfo, bool), string> ValidatePathPrefix(HeaderInfo info, string line) {
        // Trailing separators are stripped before unescaping, so "Prefix=A/B;;;" becomes
        // "Prefix=A/B".
        line = line.TrimEnd(info.Separator);
        line = Conversion.UnescapeCSV(line);
        if (!line.StartsWith("Prefix=")) {
            return ValidationResult<(HeaderInfo, bool), string>.Error("File is not a RaceCon visibility file. Prefix line is missing.");
        }

        // 7 is the length of "Prefix=".
        var prefix = line.Substring(7);
        var (levelOnePrefix, r) = PeelPrefixLevel(prefix);
        // "Root/Sub/X/Y" yields "Root", "Sub" and "X/Y"; a prefix without "/" leaves the second
        // and third parts empty.
        var (levelTwoPrefix, remainingPrefix) = PeelPrefixLevel(r);

        return ValidationResult<(HeaderInfo, bool), string>.Success((info with {
            LevelOnePrefix = levelOnePrefix,
            LevelTwoPrefix = levelTwoPrefix,
            RemainingPrefix = remainingPrefix
        }, true));

        static (string left, string right) PeelPrefixLevel(string input) {
            // Splits at the first "/" whether or not it lies inside a quoted name.
            var pos = input.IndexOf("/");
            if (pos == -1) {
                return (input, "");
            }

            return (input.Substring(0, pos), input.Substring(pos + 1));
        }
    }

    private static ValidationResult<(HeaderInfo, bool), string> ValidateColumnTitles(HeaderInfo info, string line) {
        if (info.FileIsLegacyVisibilityFile) {
            // In a legacy file the title line must match exactly, using the separator chosen so
            // far.
            if (line == $"Path{info.Separator}Visibility") {
                return ValidationResult<(HeaderInfo, bool), string>.Success((info, true));
            }

            return ValidationResult<(HeaderInfo, bool), string>.Error("File is not a valid RaceCon visibility file. Column titles line is missing or invalid.");
        }

        if (!line.StartsWith($"Path{info.Separator}")) {
            return ValidationResult<(HeaderInfo, bool), string>.Error("File is not a valid RaceCon visibility file. Column titles line is missing or invalid.");
        }

        // Every field after Path becomes a role name, including empty fields from trailing
        // separators, and their count sets how many states each row must have.
        var roleNames = line.Split(info.Separator).Skip(1).ToList();
        return ValidationResult<(HeaderInfo, bool), string>.Success((info with { Roles = roleNames }, true));
    }

    private static ValidationResult<(string ancestorString, List<VisibilityState> visibilityStates), string> ParseLine(char separator, string line, int lineIndex) {
        // Only the first separator ends the path. Split keeps empty fields, which then fail to
        // parse as states.
        var indexOfSeparator = line.IndexOf(separator);
        if (indexOfSeparator == -1) {
            return ValidationResult<(string ancestorString, List<VisibilityState> visibilityStates), string>.Error($"Line {lineIndex + 1} is not valid");
        }

        var ancestorString = line.Substring(0, indexOfSeparator);
        ancestorString = Conversion.UnescapeCSV(ancestorString);

        var visibilityStates = line.Substring(indexOfSeparator + 1)
            .Split(separator);

        return ValidationResult.Sequence(visibilityStates.Select(ParseVisibilityState))
            .MapErrors(error => $"Line {lineIndex + 1} is not valid: {error}")
            .Bind<List<VisibilityState>, (string ancestorString, List<VisibilityState> visibilityStates), string>(vs =>
                ValidationResult<(string ancestorString, List<VisibilityState> visibilityStates), string>.Success((ancestorString, vs)));
    }

    private static ValidationResult<VisibilityState, string> ParseVisibilityState(string visibilityState) {
        // Names match in any case. Like any Enum.TryParse, it also accepts integer text.
        if (!Enum.TryParse(visibilityState, true, out VisibilityState vs)) {
            return ValidationResult<VisibilityState, string>.Error($"\"{visibilityState}\" is not a valid visibility");
        }

        // Becomes a successful result through ValidationResult's implicit conversion from a value.
        return vs;
    }
}
