using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Common
{
    /// <summary>
    ///  Provides helper methods for the <see cref="PropertyMapper"/> class.
    /// </summary>
    public static class PropertyMapperHelpers
    {
        /// <summary>
        ///  Gets <see cref="PropertyInfo"/> from a given <paramref name="expression"/>.
        /// </summary>
        /// <param name="expression">The expression to extract property information from.</param>
        /// <returns>A <see cref="PropertyInfo"/> instance.</returns>
        /// <exception cref="ArgumentException">
        ///  Occurs when a member could not be retrieved from the supplied <paramref name="expression"/>
        ///  because the <paramref name="expression"/> is invalid.
        /// </exception>
        public static PropertyInfo GetPropertyInfoFromMemberExpression(Expression expression)
        {
            // A property of value type inside an object[] initializer is wrapped in a Convert
            // node, so that wrapper is removed first.
            if (expression is UnaryExpression unaryExpression)
                expression = unaryExpression.Operand;

            // Only property access is accepted, so fields, method calls and constants all throw.
            if (!(expression is MemberExpression memberExpression) || !(memberExpression.Member is PropertyInfo result))
                throw new ArgumentException($"Expression '{expression}' is invalid.");

            return result;
        }

        /// <summary>
        ///  Gets <see cref="PropertyInfo"/> from a given <paramref name="expression"/>.
        /// </summary>
        /// <param name="expression">The expression to extract property information from.</param>
        /// <returns>A <see cref="PropertyInfo"/> instance.</returns>
        /// <exception cref="ArgumentException">
        ///  Occurs when a member could not be retrieved from the supplied <see cref="LambdaExpression.Body"/>
        ///  because the <see cref="LambdaExpression"/> is invalid.
        /// </exception>
        public static PropertyInfo GetPropertyInfoFromLambda(LambdaExpression expression)
        {
            // Reads only the lambda body, so the lambda's parameters are never checked.
            return PropertyMapperHelpers.GetPropertyInfoFromMemberExpression(expression.Body);
        }
    }

    /// <summary>
    ///  Provides functionality about a group of properties of two different types that are mapped
    ///  between each other. These properties may then be assigned from one instance to the other.
    /// </summary>
    /// <typeparam name="TLeft">
    ///  The left type. This type is used as the owner of <see cref="PropertyMapper.Assign(TLeft, TRight)"/>
    ///  property selectors.
    /// </typeparam>
    /// <typeparam name="TRight">
    ///  The right type. This type is used as the owner of <see cref="PropertyMapper.Assign(TRight, TLeft)"/>
    ///  property selectors.
    /// </typeparam>
    public class PropertyMapper<TLeft, TRight>
    {
        /// <summary>
        ///  The list of all mappings between left and right properties.
        /// </summary>
        protected readonly List<PropertyMapping> mappings = new List<PropertyMapping>();

        /// <summary>
        ///  Instantiates a new instance of the <see cref="PropertyMapper{TLeft, TRight}"/> class.
        /// </summary>
        public PropertyMapper()
        {
        }

        /// <summary>
        ///  Instantiates a new instance of the <see cref="PropertyMapper{TLeft, TRight}"/> class.
        /// </summary>
        /// <param name="left">An expression that supplies one or more left properties to map.</param>
        /// <param name="right">An expression that supplies one or more right properties to map.</param>
        /// <param name="comparer">The comparer to use on both left and right properties.</param>
        /// <param name="leftConverter">The converter to use when retrieving the value of the left property.</param>
        /// <param name="rightConverter">The converter to use when retrieving the value of the right property.</param>
        public PropertyMapper(Expression<Func<TLeft, object[]>> left, Expression<Func<TRight, object[]>> right,
            Func<object, object, bool> comparer = null, Func<object, object> leftConverter = null, Func<object, object> rightConverter = null)
        {
            // The expressions must be array initializers such as x => new object[] { x.A, x.B },
            // otherwise this throws.
            AddMappings(left, right, comparer, leftConverter, rightConverter);
        }

        /// <summary>
        ///  Adds a set of mappings to the current collection of mappers.
        /// </summary>
        /// <param name="left">An expression that supplies one or more left properties to map.</param>
        /// <param name="right">An expression that supplies one or more right properties to map.</param>
        /// <param name="comparer">The comparer to use on both left and right properties.</param>
        /// <param name="leftConverter">The converter to use when retrieving the value of the left property.</param>
        /// <param name="rightConverter">The converter to use when retrieving the value of the right property.</param>
        /// <exception cref="ArgumentException">
        ///  Occurs when a member could not be found because the value of an <paramref name="left"/> or
        ///  <paramref name="right"/> expression is invalid.
        /// </exception>
        public void AddMappings(Expression<Func<TLeft, object[]>> left, Expression<Func<TRight, object[]>> right,
            Func<object, object, bool> comparer = null, Func<object, object> leftConverter = null, Func<object, object> rightConverter = null)
        {
            // Only the array initializer form can be read here; a lambda that returns an existing
            // array variable throws.
            if (!(left.Body is NewArrayExpression newLeftArray))
                throw new ArgumentException($"Expression '{left}' is invalid.");

            // The right side follows the same array initializer rule as the left.
            if (!(right.Body is NewArrayExpression newRightArray))
                throw new ArgumentException($"Expression '{right}' is invalid.");

            // Properties pair up by position, so both arrays need the same count; for example { A,
            // B } maps A to the right's first item and B to its second.
            if (newLeftArray.Expressions.Count != newRightArray.Expressions.Count)
                throw new ArgumentException("Left and right arrays do not have the same count.");

            // One comparer and one pair of converters are shared by every pair from this call, and
            // each call appends, so adding the same property twice maps it twice.
            mappings.AddRange(
                newLeftArray
                .Expressions
                .Zip(newRightArray.Expressions, Tuple.Create)
                .Select(t => new PropertyMapping(
                    PropertyMapperHelpers.GetPropertyInfoFromMemberExpression(t.Item1),
                    PropertyMapperHelpers.GetPropertyInfoFromMemberExpression(t.Item2),
                    comparer,
                    leftConverter,
                    rightConverter))
            );
        }

        /// <summary>
        /// Gets an enumerable collection of <see cref="PropertyMapping"/> that are not equal.
        /// </summary>
        /// <param name="left">The left instance from which to retrieve property values.</param>
        /// <param name="right">The right instance from which to retrieve property values.</param>
        /// <returns>An <see cref="IEnumerable{PropertyMapping}"/> instance listing all changed mappings.</returns>
        public IEnumerable<PropertyMapping> GetChangedMappings(TLeft left, TRight right)
        {
            // Lazy query, so the comparison runs on enumeration, against the instances' values at
            // that time.
            return mappings.Where(mapping => !mapping.PropertiesAreEqual(left, right));
        }

        /// <summary>
        /// Gets an enumerable collection of <see cref="PropertyMapping"/> that are equal.
        /// </summary>
        /// <param name="left">The left instance from which to retrieve property values.</param>
        /// <param name="right">The right instance from which to retrieve property values.</param>
        /// <returns>An <see cref="IEnumerable{PropertyMapping}"/> instance listing all unchanged mappings.</returns>
        public IEnumerable<PropertyMapping> GetEqualMappings(TLeft left, TRight right)
        {
            return mappings.Where(mapping => mapping.PropertiesAreEqual(left, right));
        }

        /// <summary>
        /// Assigns the mapped value of properties of <paramref name="source"/> into the mapped properties on <paramref name="target"/>.
        /// </summary>
        /// <param name="target">The target instance to assign property values to.</param>
        /// <param name="source">The source instance from which to retrieve property values.</param>
        public void Assign(TLeft target, TRight source)
        {
            // Only mappings that compare unequal are written, so setters of equal properties are
            // not called.
            foreach (var mapping in GetChangedMappings(target, source))
                mapping.AssignRightToLeft(target, source);
        }

        /// <summary>
        /// Assigns the mapped value of properties of <paramref name="source"/> into the mapped properties on <paramref name="target"/>.
        /// </summary>
        /// <param name="target">The target instance to assign property values to.</param>
        /// <param name="source">The source instance from which to retrieve property values.</param>
        public void Assign(TRight target, TLeft source)
        {
            // The owners are passed as (left, right) to match each mapping's orientation, the
            // reverse of this method's parameter order.
            foreach (var mapping in GetChangedMappings(source, target))
                mapping.AssignLeftToRight(source, target);
        }
    }

    /// <summary>
    ///  Provides functionality about a group of properties that may then be assigned from one instance to another.
    /// </summary>
    /// <typeparam name="T">The type to operate on.</typeparam>
    public class SelfMapper<T> : PropertyMapper<T, T>
    {
        /// <summary>
        ///  Gets a new instance with mappings built from all available public instance properties on type
        ///  <typeparamref name="T"/> that have a public setter.
        /// </summary>
        /// <returns>Returns a new <see cref="SelfMapper{T}"/> instance.</returns>
        public static SelfMapper<T> FromAllPublicPropertiesWithSetter()
        {
            // Reaches the protected mappings list directly, because each property maps to itself
            // with no expression to read.
            var mapper = new SelfMapper<T>();
            // Read-only properties are skipped since Assign has to set them; a public setter is
            // enough even when the getter is not public, and the getter is still used in
            // comparison.
            mapper.mappings.AddRange(
                from p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                where p.GetSetMethod() != null
                select new PropertyMapping(p, p, null, null, null)
            );

            return mapper;
        }

        /// <summary>
        ///  Instantiates a new instance of the <see cref="SelfMapper{T}"/> class.
        /// </summary>
        public SelfMapper()
        { }

        /// <summary>
        ///  Instantiates a new instance of the <see cref="SelfMapper{T}"/> class.
        /// </summary>
        /// <param name="expressions">One or more expressions that each point to a property to map.</param>
        /// <param name="comparer">The comparer to use on both left and right properties.</param>
        /// <param name="converter">
        ///  A converter to use when retrieving the value of the left or right property during comparison.
        /// </param>
        public SelfMapper(Expression<Func<T, object[]>> expressions, Func<object, object, bool> comparer = null,
            Func<object, object> converter = null) : base(expressions, expressions, comparer, converter, converter)
        { }

        /// <summary>
        ///  Adds a set of mappings to the current collection of mappers.
        /// </summary>
        /// <param name="expressions">One or more expressions that each point to a property to map.</param>
        /// <param name="comparer">The comparer to use on both left and right properties.</param>
        /// <param name="converter">
        ///  A converter to use when retrieving the value of the left or right property during comparison.
        /// </param>
        /// <exception cref="ArgumentException">
        ///  Occurs when a member could not be found because the value of an <paramref name="expressions"/> expression is invalid.
        /// </exception>
        public void AddMappings(Expression<Func<T, object[]>> expressions, Func<object, object, bool> comparer = null,
            Func<object, object> converter = null)
        {
            // The same expression serves both sides, so every property maps to itself.
            AddMappings(expressions, expressions, comparer, converter, converter);
        }
    }

    /// <summary>
    /// Provides functionality about a parameler property on two instances of different types.
    /// </summary>
    public class PropertyMapping
    {
        private readonly PropertyInfo Left;
        private readonly PropertyInfo Right;

        private readonly Func<object, object> LeftConverter;
        private readonly Func<object, object> RightConverter;

        private readonly Func<object, object, bool> Comparer;

        /// <summary>
        /// Compares two instances of a value for equality using <see cref="Object.Equals(object)"/>
        /// or by comparing their references for classes.
        /// </summary>
        /// <param name="item1">The first object to compare</param>
        /// <param name="item2">The second object to compare</param>
        /// <returns>True if they items are equal, false otherwise.</returns>
        public static bool DefaultComparer(object item1, object item2)
        {
            // A null first item, or any reference type, is compared by reference, so two equal but
            // separate strings or objects count as changed; value types use Equals, so boxed 5
            // equals boxed 5.
            return (item1?.GetType().IsClass ?? true)
                ? (item1 == item2)
                : object.Equals(item1, item2);
        }

        /// <summary>
        /// Identity function, returns the input as output.
        /// </summary>
        /// <param name="input">Object to "convert".</param>
        /// <returns>The same value as <paramref name="input"/>.</returns>
        public static object Identity(object input)
        {
            return input;
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="PropertyMapping"/> class.
        /// </summary>
        /// <param name="left">The left property to map.</param>
        /// <param name="right">The right property to map.</param>
        /// <param name="comparer">The comparer to use on this mapping.</param>
        /// <param name="leftConverter">The converter to use when retrieving the value of the left property.</param>
        /// <param name="rightConverter">The converter to use when retrieving the value of the right property.</param>
        public PropertyMapping(PropertyInfo left, PropertyInfo right, Func<object, object, bool> comparer,
            Func<object, object> leftConverter, Func<object, object> rightConverter)
        {
            // Missing delegates fall back to reference or value comparison and to the identity
            // conversion.
            Comparer = comparer ?? DefaultComparer;
            LeftConverter = leftConverter ?? Identity;
            RightConverter = rightConverter ?? Identity;

            Left = left;
            Right = right;
        }

        /// <summary>
        /// Gets the name of the left property.
        /// </summary>
        public string LeftName => Left.Name;

        /// <summary>
        /// Gets the value of the left property on the supplied owner.
        /// </summary>
        /// <param name="left">The owner to retrieve the property value from.</param>
        /// <returns>The value of the property on the supplied <paramref name="left"/> object.</returns>
        public object GetLeft(object left)
        {
            // The converter is applied both when reading for assignment and in PropertiesAreEqual.
            return LeftConverter(Left.GetValue(left, null));
        }

        /// <summary>
        /// Gets the value of the right property on the supplied owner.
        /// </summary>
        /// <param name="right">The owner to retrieve the property value from.</param>
        /// <returns>The value of the property on the supplied <paramref name="right"/> object.</returns>
        public object GetRight(object right)
        {
            return RightConverter(Right.GetValue(right, null));
        }

        /// <summary>
        /// Compares the equality between a value of a left and right property from different owners.
        /// </summary>
        /// <param name="leftOwner">The left owner to retrieve the left value from.</param>
        /// <param name="rightOwner">The right owner to retrieve the right value from.</param>
        /// <returns>True if the two values are equal, false otherwise.</returns>
        public bool PropertiesAreEqual(object leftOwner, object rightOwner)
        {
            // Compares the converted values, so a converter changes both what is written and
            // whether a mapping counts as changed.
            return Comparer(GetLeft(leftOwner), GetRight(rightOwner));
        }

        /// <summary>
        /// Assigns the value of a right property to a left property.
        /// </summary>
        /// <param name="leftOwner">The left owner's property to assign the new value to.</param>
        /// <param name="rightOwner">The right owner's property to retrieve the original value from.</param>
        public void AssignRightToLeft(object leftOwner, object rightOwner)
        {
            // The right value passes through the right converter before it is set, so its result
            // must fit the left property's type or SetValue throws.
            Left.SetValue(leftOwner, GetRight(rightOwner), null);
        }

        /// <summary>
        /// Assigns the value of a right property to a left property.
        /// </summary>
        /// <param name="leftOwner">The left owner's property to retrieve the original value from.</param>
        /// <param name="rightOwner">The right owner's property to assign the new value to.</param>
        public void AssignLeftToRight(object leftOwner, object rightOwner)
        {
            // The left value passes through the left converter before it is set on the right
            // property.
            Right.SetValue(rightOwner, GetLeft(leftOwner), null);
        }
    }
}
