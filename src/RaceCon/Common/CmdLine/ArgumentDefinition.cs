using System;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace RaceCon.Common.CmdLine;

/// <summary>
/// Argument Definition
/// </summary>
/// <param name="Argument">what is public on command line</param>
/// <param name="IsRequired">Set true if the arg is always required</param>
/// <param name="DefaultValue">set a default value for the property if missing</param>
/// <param name="RequiredIf">set this value to the arg that if set, this arg is required</param>
/// <param name="RequiredIfValues">set this to the values that the "required if" is set</param>
public record ArgumentDefinition(
    string Argument,
    bool IsRequired = false,
    string? DefaultValue = null,
    ArgumentDefinition? RequiredIf = null,
    string[]? RequiredIfValues = null)
{
    public PropertyInfo? PropertyInfo { get; set; } = null;
    
    public ArgumentDefinition(
        string Argument,
        ArgumentDefinition RequiredIf,
        string RequiredIfValue,
        bool IsRequired = false,
        string? DefaultValue = null)
        : this(Argument, IsRequired, DefaultValue, RequiredIf, new[] { RequiredIfValue })
    {}
    
    /// <summary>
    /// Map must be called first. Only null counts as unset, so an empty string counts as set.
    /// </summary>
    protected virtual bool IsSet(object arg) => 
        PropertyInfo!.GetValue(arg, null) != null;
    
    public virtual void Set(object arg, string? value) =>
        PropertyInfo!.SetValue(arg, value, null);
    
    /// <summary>
    /// Returns this definition so mapping can be chained.
    /// </summary>
    public ArgumentDefinition Map<T1>(
        System.Linq.Expressions.Expression<Func<T1, string?>> propertyExpression)
    {
        PropertyInfo = PropertyMapperHelpers.GetPropertyInfoFromLambda(propertyExpression);
        return this;
    }

    public Result<Unit, string> CheckAndSetDefaultValueIfUnset(object arg)
    {
        var isSet = IsSet(arg);
        
        // The default is applied before any required check and returns early, so an argument with
        // a default never reports itself as missing.
        if (DefaultValue != null && !isSet)
        {
            Set(arg, DefaultValue);
            return new Unit();
        }

        if (IsRequired && !isSet)
            return Result<Unit, string>.Error($"Argument {this.Argument} was not set");
        
        if (RequiredIf != null && RequiredIf.IsSet(arg) && !isSet)
        {
            // Without listed values, any non-null value of the other argument makes this one
            // required.
            if (RequiredIfValues == null)
                return Result<Unit, string>.Error($"Argument {this.Argument} was not set");

            // The other argument's value is compared as text, ignoring case under the current
            // culture.
            if (RequiredIfValues.Any(requiredIfValue =>
                    string.Equals(requiredIfValue, 
                        RequiredIf.PropertyInfo!.GetValue(arg, null)?.ToString(),
                        StringComparison.CurrentCultureIgnoreCase)))
            {
                return Result<Unit, string>.Error($"Argument {this.Argument} was not set");
            }
        }

        return new Unit();
    }
}
