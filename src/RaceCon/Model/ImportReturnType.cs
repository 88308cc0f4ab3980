/*
 * Records the outcome of an import step: a success flag, a message, actions to run before and
 * after, and extra commands. Fluent With methods change and return the same instance. Join, or the
 * + operator, merges two results by combining their flags, messages, actions and command
 * sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RaceCon.Common;

namespace RaceCon.Model
{
    public class ImportReturnType
    {
        /// <summary>
        /// Shared empty action and the starting value of both processing properties; the combining
        /// code compares against it by reference to avoid wrapping it.
        /// </summary>
        public static readonly Action Noop = () => { };

        public bool IsReplace { get; set; }

        /// <summary>
        /// Each access builds a new instance, so chained With calls never alter a shared object.
        /// </summary>
        public static ImportReturnType Default => new ImportReturnType();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ImportReturnType Success() => new ImportReturnType();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ImportReturnType Error() => new ImportReturnType().WithIsSuccess(false);

        public static ImportReturnType FromBoolean(bool state) => Default.WithIsSuccess(state);
        /// <summary>
        /// A null argument yields the other one. Otherwise left is changed and returned: success
        /// only if both succeed, left's message unless empty (left "" and right "failed" gives
        /// "failed"), actions left then right, and left's commands followed by right's.
        /// </summary>
        public static ImportReturnType Join(ImportReturnType left, ImportReturnType right)
        {
            Action CombineActions(Action leftAction, Action rightAction)
            {
                if (leftAction == null || leftAction == Noop) { return rightAction; }
                if (rightAction == null || rightAction == Noop) { return leftAction; }

                return () =>
                {
                    leftAction();
                    rightAction();
                };
            }

            if (left == null) { return right; }
            if (right == null) { return left; }

            var joined = left
                .WithIsSuccess(left.IsSuccess && right.IsSuccess)
                .WithMessage(string.IsNullOrEmpty(left.Message) ? right.Message : left.Message);
            joined.PreProcessing = CombineActions(left.PreProcessing, right.PreProcessing);
            joined.PostProcessing = CombineActions(left.PostProcessing, right.PostProcessing);
            joined.AdditionalCommands = left.AdditionalCommands.Concat(right.AdditionalCommands);
            return joined;
        }

        public static ImportReturnType operator +(ImportReturnType left, ImportReturnType right) => Join(left, right);

        public ImportReturnType WithMessage(string message)
        {
            this.Message = message;
            return this;
        }

        public ImportReturnType WithIsSuccess(bool isSuccess)
        {
            this.IsSuccess = isSuccess;
            return this;
        }

        public ImportReturnType WithPreProcessing(Action preProcessing)
        {
            var previous = this.PreProcessing;
            // A Noop start is replaced outright; any other existing action runs before the new
            // one.
            this.PreProcessing = previous == Noop ? preProcessing : () =>
            {
                previous();
                preProcessing();
            };
            return this;
        }

        public ImportReturnType WithPostProcessing(Action postProcessing)
        {
            var previous = this.PostProcessing;
            this.PostProcessing = PostProcessing == Noop ? postProcessing : () =>
            {
                previous();
                postProcessing();
            };
            return this;
        }
        public ImportReturnType WithAdditionalCommands(IEnumerable<ICmd> additionalCommands)
        {
            // Concat is lazy, so the added sequence is enumerated only when AdditionalCommands is
            // read.
            this.AdditionalCommands = AdditionalCommands.Concat(additionalCommands);
            return this;
        }

        public bool IsSuccess { get; set; } = true;

        public string Message { get; set; } = string.Empty;

        public Action PreProcessing { get; set; } = Noop;
        public Action PostProcessing { get; set; } = Noop;

        public IEnumerable<ICmd> AdditionalCommands { get; set; } = Enumerable.Empty<ICmd>();
    }
}
