/*
 * Binds raw command-line strings onto an arguments object by running them through argument
 * definitions, and collects every problem as a message instead of stopping at the first one. Flag
 * definitions are matched first, one string at a time. The strings left over are read as
 * name/value pairs for the value definitions. Last, each value definition gets a chance to apply
 * its default or report that it is missing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive;

namespace RaceCon.Common.CmdLine {
    public static class Argument {

        public static Result<Unit, List<string>> Parse<T>(IEnumerable<ArgumentDefinition> argumentDefinitions, IEnumerable<string> rawArguments, T arguments) {

            var validationErrors = new List<string>();

            // Flags are pulled out first so they can appear anywhere on the command line without
            // shifting the name/value pairing of the remaining strings.
            var flagArguments = argumentDefinitions.OfType<FlagArgumentDefinition>().ToList();

            var unmatchedArguments = new List<string>();

            // Each raw string must equal a flag's Argument exactly; every string that matches no
            // flag is kept in order for pair matching.
            foreach (var argument in rawArguments) {
                var flagArgument = flagArguments.FirstOrDefault(d => d.Argument == argument);
                if (flagArgument != null) flagArgument.Set(arguments);
                    else unmatchedArguments.Add(argument);
            }

            var valueArguments = argumentDefinitions.Where(d => !(d is FlagArgumentDefinition)).ToList();

            // Pairs are taken strictly by position, so with the flag "-v" the input "-in -v a.txt"
            // leaves "-in a.txt", one pair. An unknown name still uses up the string after it,
            // which keeps the later pairs aligned.
            foreach (var argumentPair in unmatchedArguments.ChunkBySize(2)) {

                var argumentDefinition = valueArguments.FirstOrDefault(d => d.Argument == argumentPair.First());
                if (argumentDefinition == null) {
                    validationErrors.Add(argumentPair.First() + " is not a supported argument.");
                }
                else {
                    // A trailing name with no value gives a one-element pair; it is then neither
                    // set nor reported here, and the default check below decides its outcome.
                    var argumentValue = argumentPair.ElementAtOrDefault(1);
                    if (argumentValue != null) argumentDefinition.Set(arguments, argumentValue);
                }

            }

            foreach (var valueArgument in valueArguments) {
                // Errors from the default check go into the shared list, and Unit is returned so
                // that both branches of Either produce the same type.
                valueArgument.CheckAndSetDefaultValueIfUnset(arguments)
                    .Either(
                        x => x,
                        error =>
                        {
                            validationErrors.Add(error);
                            return new Unit();
                        }
                    );
            }

            // The bare Unit is turned into the success case of the Result, which is only used when
            // no error was collected.
            return validationErrors.Any()
                ? Result<Unit, List<string>>.Error(validationErrors)
                : new Unit();

        }
    }
}
