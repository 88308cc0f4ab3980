/*
 * Extension methods that combine validation results, each either a value or an immutable list of
 * errors, by dispatching through their Either method. Apply, Traverse and Combine check both sides
 * and join their error lists rather than stopping at the first failure. Bind and the LINQ
 * SelectMany stop at the first failure, because the continuation only runs on a value. Map, Select
 * and the default helpers are built on Bind and Either, so query syntax works over results.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Common
{
    public static class ValidationResult
    {
        // applicative
        public static ValidationResult<T2, TError> Apply<T1, T2, TError>(this ValidationResult<Func<T1, T2>, TError> func, ValidationResult<T1, TError> arg)
            => func.Either(f =>
                arg.Either(a =>
                    f(a),
                    ValidationResult<T2, TError>.Errors),
                    fErrors => arg.Either(
                        a => ValidationResult<T2, TError>.Errors(fErrors),
                        argErrors => ValidationResult<T2, TError>.Errors(fErrors.AddRange(argErrors))));

        // monad
        public static ValidationResult<T2, TError> Bind<T1, T2, TError>(this ValidationResult<T1, TError> m, Func<T1, ValidationResult<T2, TError>> f)
            => m.Either(x => f(x), ValidationResult<T2, TError>.Errors);

        // monad : functor
        public static ValidationResult<T2, TError> Map<T1, T2, TError>(this ValidationResult<T1, TError> m, Func<T1, T2> map)
            => m.Bind<T1, T2, TError>(v => map(v));

        /// <summary>
        /// Same as the Map above, but with the function as the receiver, for callers that hold the
        /// function.
        /// </summary>
        public static ValidationResult<T2, TError> Map<T1, T2, TError>(this Func<T1, T2> map, ValidationResult<T1, TError> m)
            => m.Bind<T1, T2, TError>(v => map(v));

        // error functor
        public static ValidationResult<T, TError2> MapErrors<T, TError1, TError2>(this ValidationResult<T, TError1> m, Func<ImmutableList<TError1>, ImmutableList<TError2>> map)
            => m.Either(v => v, e => ValidationResult<T, TError2>.Errors(map(e)));

        /// <summary>
        /// Lifts a per-error mapping into the list-level MapErrors above; each error is mapped once
        /// and order is kept.
        /// </summary>
        public static ValidationResult<T, TError2> MapErrors<T, TError1, TError2>(this ValidationResult<T, TError1> m, Func<TError1, TError2> map)
            => m.MapErrors(e => e.Select(map).ToImmutableList());

        // list :: validation(a) -> validation(list(a))
        public static ValidationResult<List<T2>, TError> Traverse<T1, T2, TError>(this IEnumerable<T1> source, Func<T1, ValidationResult<T2,TError>> f)
        {
            // Every item is evaluated even after a failure, so all errors are reported together;
            // an empty source gives a success with an empty list.
            var results = new List<T2>();
            var errors = ImmutableList<TError>.Empty.ToBuilder();
            foreach (var item in source)
            {
                // Either is used only for its side effects; the null it returns is discarded.
                f(item).Either<object>(
                    v => { results.Add(v); return null; },
                    e => { errors.AddRange(e); return null; });
            }

            // Any error discards all collected values: items yielding v1, errors [x], errors [y]
            // give Errors [x, y].
            if (!errors.Any())
                return results;
            return ValidationResult<List<T2>, TError>.Errors(errors.ToImmutable());
        }

        // sequenceE :: list(validation(a)) -> validation(list(a))
        public static ValidationResult<List<T>, TError> Sequence<T, TError>(this IEnumerable<ValidationResult<T, TError>> source)
            => source.Traverse(x => x);

        // alternative
        public static ValidationResult<T2, TError> Combine<T1, T2, TError>(this ValidationResult<T1, TError> left, ValidationResult<T2, TError> right)
            => left.Either(
                _ => right.Either(
                    r => r,
                    ValidationResult<T2, TError>.Errors),
                leftErrors => right.Either(
                    _ => ValidationResult<T2, TError>.Errors(leftErrors),
                    rightErrors => ValidationResult<T2, TError>.Errors(leftErrors.AddRange(rightErrors))));

        // default value
        public static T DefaultWith<T, TError>(this ValidationResult<T, TError> m, Func<ImmutableList<TError>, T> defaultWith)
            => m.Either(x => x, defaultWith);
        /// <summary>
        /// Errors are ignored, and the fallback is returned whatever they were.
        /// </summary>
        public static T DefaultValue<T, TError>(this ValidationResult<T, TError> m, T defaultValue)
            => m.DefaultWith<T, TError>(_ => defaultValue);

        // LINQ
        public static ValidationResult<T2, TError> Select<T1, T2, TError>(this ValidationResult<T1, TError> m, Func<T1, T2> map)
            => m.Map(map);
        /// <summary>
        /// f runs only when m succeeds, so errors from later from clauses never join earlier ones.
        /// </summary>
        public static ValidationResult<T3, TError> SelectMany<T1, T2, T3, TError>(this ValidationResult<T1, TError> m, Func<T1, ValidationResult<T2, TError>> f, Func<T1, T2, T3> mapper)
            => m.Bind(t1 => f(t1).Map(t2 => mapper(t1, t2)));
    }
}
