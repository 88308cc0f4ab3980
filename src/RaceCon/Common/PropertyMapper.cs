/*
 * Maps properties between two types in pairs so that their values can be compared and copied.
 * Pairs come from two lambdas that each build an object array of property accesses, matched by
 * position; SelfMapper<T> uses one lambda for both sides or takes every public settable property.
 * Each PropertyMapping holds both PropertyInfo objects, a comparer run on the raw values, and
 * converters that run only when copying. Assign walks the pairs whose values differ and writes the
 * converted source value into the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace RaceCon.Common
{
    public static class PropertyMapperHelpers
    {
        /// <summary>
        /// Unwraps one Convert node first, because in an object[] initializer a value-type property
        /// such as an int is boxed, so its access arrives as a UnaryExpression around the
        /// MemberExpression. Fields and method calls throw.
        /// </summary>
        public static PropertyInfo GetPropertyInfoFromMemberExpression(Expression expression)
        {
            if (expression is UnaryExpression expressionUnaryOp) expression = expressionUnaryOp.Operand;

            if (expression is MemberExpression expressionMemberOp &&
                expressionMemberOp.Member is PropertyInfo expressionPropertyInfoMember)
            {
                return expressionPropertyInfoMember;
            }

            throw new ArgumentException($"Expression '{expression}' is invalid.");
        }

        public static PropertyInfo GetPropertyInfoFromLambda(LambdaExpression expression) =>
            GetPropertyInfoFromMemberExpression(expression.Body);
    }

    public class PropertyMapper<TLeft, TRight>
    {
        /// <summary>
        /// Appended to by AddMappings and, directly, by the SelfMapper factory.
        /// </summary>
        protected readonly List<PropertyMapping> mappings = new List<PropertyMapping>();

        public PropertyMapper()
        {
        }

        public PropertyMapper(Expression<Func<TLeft, object[]>> left, Expression<Func<TRight, object[]>> right,
            Func<object, object, bool> comparer = null, Func<object, object> leftConverter = null,
            Func<object, object> rightConverter = null)
        {
            AddMappings(left, right, comparer, leftConverter, rightConverter);
        }

        public void AddMappings(Expression<Func<TLeft, object[]>> left, Expression<Func<TRight, object[]>> right,
            Func<object, object, bool> comparer = null, Func<object, object> leftConverter = null,
            Func<object, object> rightConverter = null)
        {
            // Both lambda bodies must be array creations, for example x => new object[] { x.Name,
            // x.Age }; anything else throws before any pair is added.
            if (!(left.Body is NewArrayExpression arrayLeft))
            {
                throw new ArgumentException($"Expression '{left}' is invalid.");
            }

            if (!(right.Body is NewArrayExpression arrayRight))
            {
                throw new ArgumentException($"Expression '{right}' is invalid.");
            }

            // Pairs are matched by index: with { a.X, a.Y } and { b.P, b.Q } the pairs are X with
            // P and Y with Q.
            if (arrayLeft.Expressions.Count != arrayRight.Expressions.Count)
            {
                throw new ArgumentException($"Left and right arrays do not have the same count.");
            }

            mappings.AddRange(arrayLeft.Expressions
                .Zip(arrayRight.Expressions, Tuple.Create)
                .Select(t => new PropertyMapping(
                    PropertyMapperHelpers.GetPropertyInfoFromMemberExpression(t.Item1),
                    PropertyMapperHelpers.GetPropertyInfoFromMemberExpression(t.Item2),
                    comparer,
                    leftConverter,
                    rightConverter
                )));
        }

        /// <summary>
        /// Lazy: the comparer runs when the result is enumerated, on the property values at that
        /// moment, not when this method is called.
        /// </summary>
        public IEnumerable<PropertyMapping> GetChangedMappings(TLeft left, TRight right)
        {
            return mappings.Where(mapping => !mapping.PropertiesAreEqual(left, right));
        }

        public IEnumerable<PropertyMapping> GetEqualMappings(TLeft left, TRight right)
        {
            return mappings.Where(mapping => mapping.PropertiesAreEqual(left, right));
        }

        /// <summary>
        /// Copies right to left only for pairs whose values differ, passing each value through the
        /// right converter; pairs the comparer calls equal are left untouched.
        /// </summary>
        public void Assign(TLeft target, TRight source)
        {
            foreach (var mapping in GetChangedMappings(target, source))
            {
                mapping.AssignRightToLeft(target, source);
            }
        }

        /// <summary>
        /// The same copy in the other direction: source is the left object, and the left converter
        /// runs before the value is written to the right property.
        /// </summary>
        public void Assign(TRight target, TLeft source)
        {
            foreach (var mapping in GetChangedMappings(source, target))
            {
                mapping.AssignLeftToRight(source, target);
            }
        }
    }

    public class SelfMapper<T> : PropertyMapper<T, T>
    {
        public SelfMapper()
        {
        }

        /// <summary>
        /// Takes public instance properties whose setter is public, so a property with a private or
        /// missing setter is skipped. Each pair uses the default comparer and no conversion.
        /// </summary>
        public static SelfMapper<T> FromAllPublicPropertiesWithSetter()
        {
            var mapping = new SelfMapper<T>();
            mapping.mappings.AddRange(typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetSetMethod() != null)
                .Select(info => new PropertyMapping(info, info, null, null, null)));
            return mapping;
        }

        /// <summary>
        /// One expression feeds both sides, and the single converter serves both directions.
        /// </summary>
        public SelfMapper(Expression<Func<T, object[]>> expressions, Func<object, object, bool> comparer = null,
            Func<object, object> converter = null) : base(expressions, expressions, comparer, converter, converter)
        {
        }

        public void AddMappings(Expression<Func<T, object[]>> expressions, Func<object, object, bool> comparer = null,
            Func<object, object> converter = null) => AddMappings(expressions, expressions, comparer, converter,
            converter);
    }

    public class PropertyMapping
    {
        private readonly PropertyInfo Left;
        private readonly PropertyInfo Right;

        private readonly Func<object, object> LeftConverter;
        private readonly Func<object, object> RightConverter;
        private readonly Func<object, object, bool> Comparer;

        /// <summary>
        /// A null item1, or any reference-type instance, is compared by reference, so two distinct
        /// but equal strings count as different; boxed value types go through Equals, so boxed 5
        /// and boxed 5 are equal. Example: null and null gives true, while 0 and null gives false.
        /// </summary>
        public static bool DefaultComparer(object item1, object item2) =>
            item1?.GetType().IsClass ?? true ? item1 == item2 : object.Equals(item1, item2);

        public static object Identity(object input) => input;

        public PropertyMapping(PropertyInfo left, PropertyInfo right, Func<object, object, bool> comparer,
            Func<object, object> leftConverter, Func<object, object> rightConverter)
        {
            Func<object, object, bool> selectedComparer = comparer;
            Comparer = selectedComparer ?? DefaultComparer;
            Func<object, object> selectedLeftConverter = leftConverter;
            LeftConverter = selectedLeftConverter ?? Identity;
            Func<object, object> selectedRightConverter = rightConverter;
            RightConverter = selectedRightConverter ?? Identity;
            this.Left = left;
            this.Right = right;
        }

        public string LeftName
        {
            get { return this.Left.Name; }
        }

        public object GetLeft(object left) => LeftConverter(Left.GetValue(left));

        public object GetRight(object right) => RightConverter(Right.GetValue(right));

        /// <summary>
        /// Compares the unconverted values, so converters have no effect on which pairs count as
        /// changed.
        /// </summary>
        public bool PropertiesAreEqual(object leftOwner, object rightOwner) =>
            Comparer(Left.GetValue(leftOwner), Right.GetValue(rightOwner));

        public void AssignRightToLeft(object leftOwner, object rightOwner) =>
            Left.SetValue(leftOwner, GetRight(rightOwner));

        public void AssignLeftToRight(object leftOwner, object rightOwner) =>
            Right.SetValue(rightOwner, GetLeft(leftOwner));
    }
}
