/*
 * Extension methods give Result<T, TError> a monadic toolkit that is built entirely on its Either
 * method, which runs either the success or the error function. Result holds the synchronous
 * combinators, and AsyncResult mirrors them for Task<Result<...>> by awaiting the task first. Bind
 * and Map chain success values and pass errors through unchanged. Traverse and Sequence stop at
 * the first error, and Get, DefaultWith, DefaultValue and Throw unwrap a result. Select and
 * SelectMany allow both kinds to be used in LINQ query syntax.
 */
namespace RaceCon.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class Result
    {
        public static Result<T2, TError> Bind<T1, T2, TError>(
            this Result<T1, TError> m, Func<T1, Result<T2, TError>> f)
            => m.Either(f, Result<T2, TError>.Error);

        public static Result<T2, TError> Map<T1, T2, TError>(
            this Result<T1, TError> m, Func<T1, T2> map)
            => m.Bind(v => (Result<T2, TError>)map(v));

        public static Result<T, TError2> MapError<T, TError1, TError2>(
            this Result<T, TError1> m, Func<TError1, TError2> map)
            => m.Either<Result<T, TError2>>(
                v => v,
                e => Result<T, TError2>.Error(map(e)));

        public static Result<List<T2>, TError> Traverse<T1, T2, TError>(
            this IEnumerable<T1> source, Func<T1, Result<T2, TError>> f)
        {
            // Successes are collected here in source order. The success branch returns null to
            // mean "continue", while the error branch builds a non-null error result that ends the
            // loop. Example: for items 1, 2, 3 where f(2) fails, the list gets f(1)'s value,
            // f(2)'s error is returned and f(3) is never called.
            var results = new List<T2>();
            foreach (var item in source)
            {
                var result = f(item).Either(x =>
                {
                    results.Add(x);
                    return null;
                }, Result<List<T2>, TError>.Error);

                if (result != null) return result;
            }
            // The list converts implicitly into a success; an empty source yields a success with
            // an empty list.
            return results;
        }

        public static Result<List<T>, TError> Sequence<T, TError>(this IEnumerable<Result<T, TError>> source)
            => source.Traverse(x => x);

        /// <summary>
        /// Errors become default(T1) and are then removed by the null filter, so for reference
        /// types both errors and successes that the chooser maps to null are dropped.
        /// </summary>
        public static IEnumerable<T1> Choose<T, TError, T1>(this IEnumerable<Result<T, TError>> source, Func<T, T1> chooser)
            => source.Select(
                element => element.Either<T1>(
                chooser,
                _ => default(T1)))
                .Where(value => value != null);

        public static IEnumerable<T> Choose<T, TError>(this IEnumerable<Result<T, TError>> source)
            => source.Choose(x => x);

        /// <summary>
        /// Both branches have the same type, so either side can be returned unchanged.
        /// </summary>
        public static T Get<T>(this Result<T, T> m)
            => m.Either(x => x, x => x);

        public static T DefaultWith<T, TError>(this Result<T, TError> m, Func<TError, T> defaultWith)
            => m.MapError(defaultWith).Get();

        public static T DefaultValue<T, TError>(this Result<T, TError> m, T defaultValue)
            => m.DefaultWith(_ => defaultValue);

        /// <summary>
        /// On success the value is returned; on error the carried exception is thrown.
        /// </summary>
        public static T Throw<T>(this Result<T, Exception> m)
            => m.Either(x => x, x =>
            {
                throw x;
            });

        public static T Throw<T>(this Result<T, string> m)
            => m.MapError(x => new Exception(x)).Throw();


        /// <summary>
        /// The action runs only on success, and the original result is returned in both cases so a
        /// chain can continue.
        /// </summary>
        public static Result<T, TError> Do<T, TError>(this Result<T, TError> m, Action<T> action)
            => m.Either(x =>
            {
                action(x);
                return m;
            }, _ => m);

        // Map

        public static Result<T2, TError> Select<T1, T2, TError>(
            this Result<T1, TError> m, Func<T1, T2> map)
            => m.Map(map);

        // Bind

        public static Result<T3, TError> SelectMany<T1, T2, T3, TError>(
            this Result<T1, TError> m,
            Func<T1, Result<T2, TError>> f,
            Func<T1, T2, T3> mapper)
            => m.Bind(t1 => f(t1).Map(t2 => mapper(t1, t2)));
    }

    /// <summary>
    /// Async versions of the Result combinators: each one awaits the incoming task and then applies
    /// the synchronous logic.
    /// </summary>
    public static class AsyncResult
    {
        public static async System.Threading.Tasks.Task<Result<T2, TError>> Bind<T1, T2, TError>(
            this System.Threading.Tasks.Task<Result<T1, TError>> m,
            Func<T1, System.Threading.Tasks.Task<Result<T2, TError>>> f)
        => await (await m).Either(f, e => System.Threading.Tasks.Task.FromResult(Result<T2, TError>.Error(e)));

        public static System.Threading.Tasks.Task<Result<T2, TError>> Map<T1, T2, TError>(
            this System.Threading.Tasks.Task<Result<T1, TError>> m, Func<T1, T2> map)
            => m.Bind(v => System.Threading.Tasks.Task.FromResult((Result<T2, TError>)map(v)));

        public static async System.Threading.Tasks.Task<Result<T, TError2>> MapError<T, TError1, TError2>(
            this System.Threading.Tasks.Task<Result<T, TError1>> m, Func<TError1, TError2> map)
            => (await m).MapError(map);

        /// <summary>
        /// Tasks are awaited one at a time in source order, and the first error returns at once,
        /// leaving the remaining items unprocessed. Unlike the others, this is a plain static
        /// method, not an extension.
        /// </summary>
        public static async System.Threading.Tasks.Task<Result<List<T2>, TError>> Traverse<T1, T2, TError>
            (IEnumerable<T1> source, Func<T1, System.Threading.Tasks.Task<Result<T2, TError>>> f)
        {
            var results = new List<T2>();
            foreach (var item in source)
            {
                var result = (await f(item)).Either(x =>
                {
                    results.Add(x);
                    return null;
                }, Result<List<T2>, TError>.Error);

                if (result != null) return result;
            }
            return results;
        }

        public static System.Threading.Tasks.Task<Result<List<T>, TError>> Sequence<T, TError>(this IEnumerable<System.Threading.Tasks.Task<Result<T, TError>>> source)
            => Traverse(source, x => x);

        public static async System.Threading.Tasks.Task<T> Get<T>(this System.Threading.Tasks.Task<Result<T, T>> m)
        {
            return (await m).Get();
        }

        public static System.Threading.Tasks.Task<T> DefaultWith<T, TError>(this System.Threading.Tasks.Task<Result<T, TError>> m, Func<TError, T> defaultWith)
            => m.MapError(defaultWith).Get();

        public static System.Threading.Tasks.Task<T> DefaultValue<T, TError>(this System.Threading.Tasks.Task<Result<T, TError>> m, T defaultValue)
            => m.DefaultWith(_ => defaultValue);

        // Map

        public static System.Threading.Tasks.Task<Result<T2, TError>> Select<T1, T2, TError>(
            this System.Threading.Tasks.Task<Result<T1, TError>> m, Func<T1, T2> map)
            => m.Map(map);

        // Bind

        public static System.Threading.Tasks.Task<Result<T3, TError>> SelectMany<T1, T2, T3, TError>(
            this System.Threading.Tasks.Task<Result<T1, TError>> m,
            Func<T1, System.Threading.Tasks.Task<Result<T2, TError>>> f,
            Func<T1, T2, T3> mapper)
            => m.Bind(t1 => f(t1).Map(t2 => mapper(t1, t2)));
    }
}
