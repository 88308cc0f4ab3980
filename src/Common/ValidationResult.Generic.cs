/*
 * Holds either a success value or a list of errors, and callers read it through Either, which runs
 * the handler for whichever case is present. Force and ForceError build on Either and throw when
 * the other case is held.
 */
using System;
using System.Collections.Immutable;

namespace Common
{
    public record ValidationResult<T, TError>
    {
        private record SuccessCase(T Result) : ValidationResult<T, TError>;

        private record ErrorsCase(ImmutableList<TError> _Errors) : ValidationResult<T, TError>;

        /// <summary>
        /// With a private constructor, only the two nested records can derive from this type, so
        /// Either's switch covers every possible instance.
        /// </summary>
        private ValidationResult()
        {
        }

        public static ValidationResult<T, TError> Success(T value) => new SuccessCase(value);
        /// <summary>
        /// Wraps one error in a one-item list, so both error factories store the same shape.
        /// </summary>
        public static ValidationResult<T, TError> Error(TError error) => new ErrorsCase(ImmutableList.Create(error));

        public static ValidationResult<T, TError> Errors(ImmutableList<TError> errors) => new ErrorsCase(errors);

        public bool IsSuccess => this is SuccessCase;

        public TResult Either<TResult>(Func<T, TResult> onSuccess, Func<ImmutableList<TError>, TResult> onError) =>
            this switch
            {
                SuccessCase(var result) => onSuccess(result),
                ErrorsCase(var errors) => onError(errors),
                _ => throw new ArgumentOutOfRangeException()
            };

        /// <summary>
        /// Lets a method returning this type return a plain T, which becomes a success.
        /// </summary>
        public static implicit operator ValidationResult<T, TError>(T v) => Success(v);

        public T Force() =>
            Either(x => x, _ => throw new Exception("Forced result out of an Error"));

        /// <summary>
        /// Either is given an explicit type argument because the success handler only throws, so no
        /// result type can be inferred from it.
        /// </summary>
        public IImmutableList<TError> ForceError() =>
            Either<ImmutableList<TError>>(_ => throw new Exception("Forced error out of a success"), e => e);
    }
}
