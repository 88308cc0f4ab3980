/*
 * Lets an existing ImportReturnType be changed fluently. Each extension starts a new Builder
 * seeded from the given value, forwards to the builder method of the same name, and returns the
 * builder so further calls can be chained. Each setting comes in a plain-value form and a selector
 * form.
 */
using System;

namespace RaceCon.Model
{
    public static class ImportReturnTypeExtensions
    {
        public static ImportReturnType.Builder WithIsSuccess(this ImportReturnType entity, bool value)
        {
            return new ImportReturnType.Builder(entity).WithIsSuccess(value);
        }

        /// <summary>
        /// The selector form hands the function to the builder unchanged; the builder decides how
        /// it is applied.
        /// </summary>
        public static ImportReturnType.Builder WithIsSuccess(this ImportReturnType entity, Func<bool, bool> valueSelector)
        {
            return new ImportReturnType.Builder(entity).WithIsSuccess(valueSelector);
        }

        public static ImportReturnType.Builder WithMessage(this ImportReturnType entity, string value)
        {
            return new ImportReturnType.Builder(entity).WithMessage(value);
        }

        public static ImportReturnType.Builder WithMessage(this ImportReturnType entity, Func<string, string> valueSelector)
        {
            return new ImportReturnType.Builder(entity).WithMessage(valueSelector);
        }

        public static ImportReturnType.Builder WithImportAdjustment(this ImportReturnType entity, Tuple<Action, Action> value)
        {
            return new ImportReturnType.Builder(entity).WithImportAdjustment(value);
        }

        public static ImportReturnType.Builder WithImportAdjustment(this ImportReturnType entity, Func<Tuple<Action, Action>, Tuple<Action, Action>> valueSelector)
        {
            return new ImportReturnType.Builder(entity).WithImportAdjustment(valueSelector);
        }

        /// <summary>
        /// The one-time adjustment takes a single Action, whereas WithImportAdjustment takes a pair
        /// of actions as a Tuple.
        /// </summary>
        public static ImportReturnType.Builder WithImportAdjustmentOneTime(this ImportReturnType entity, Action value)
        {
            return new ImportReturnType.Builder(entity).WithImportAdjustmentOneTime(value);
        }

        public static ImportReturnType.Builder WithImportAdjustmentOneTime(this ImportReturnType entity, Func<Action, Action> valueSelector)
        {
            return new ImportReturnType.Builder(entity).WithImportAdjustmentOneTime(valueSelector);
        }
    }
}
