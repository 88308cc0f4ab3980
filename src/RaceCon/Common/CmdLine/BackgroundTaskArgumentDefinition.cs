using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace RaceCon.Common.CmdLine;

/// <summary>
/// Represents a command line argument definition.
/// </summary>
/// <typeparam name="T"><see langword="string"/> List-type.</typeparam>
/// <param name="Argument">The Argument (including the trigger character).</param>
/// <param name="IsRequired">Flag indicating if this is a required argument.</param>
public record MultipleArgumentDefinition<T>(string Argument, bool IsRequired = false) : ArgumentDefinition(Argument, IsRequired)
{
    /// <summary>
    /// Checks whether the mapped list property holds at least one value.
    /// </summary>
    protected override bool IsSet(object instance)
    {
        object value = PropertyInfo.GetValue(instance, null);
        return value != null && ((ICollection<T>)value).Any();
    }

    /// <summary>
    /// Adds a value to the mapped list property, creating the list if needed.
    /// </summary>
    public override void Set(object instance, string value)
    {
        var values = (ICollection<string>)PropertyInfo.GetValue(instance, null);
        if (values == null)
        {
            values = new List<string>();
            PropertyInfo.SetValue(instance, values, null);
        }
        values.Add(value);
    }

    /// <summary>
    /// Maps this argument to a list property.
    /// </summary>
    public ArgumentDefinition MapMultiple<T1>(Expression<Func<T1, List<string>>> propertyExpression)
    {
        PropertyInfo = PropertyMapperHelpers.GetPropertyInfoFromLambda(propertyExpression);
        return this;
    }
}

/// <summary>
/// Represents a command line flag definition.
/// </summary>
/// <param name="Argument">The Argument (including the trigger character).</param>
public record FlagArgumentDefinition(string Argument) : ArgumentDefinition(Argument)
{
    /// <summary>
    /// Maps this flag to a nullable boolean property.
    /// </summary>
    public FlagArgumentDefinition Map<T1>(Expression<Func<T1, bool?>> propertyExpression)
    {
        PropertyInfo = PropertyMapperHelpers.GetPropertyInfoFromLambda(propertyExpression);
        return this;
    }

    /// <summary>
    /// Sets the mapped property to true.
    /// </summary>
    public virtual void Set(object instance)
    {
        PropertyInfo.SetValue(instance, true, null);
    }
}
