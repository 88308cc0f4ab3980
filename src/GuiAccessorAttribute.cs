using System;

/// <summary>
/// Marks a member of the model that only the user interface calls, and by which path; like
/// CoverageExclude, it is read by no code.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
public sealed class GuiAccessorAttribute : Attribute
{
    public GuiAccessorAttribute(GuiActivationReason reason)
    {
        Reason = reason;
    }

    public GuiActivationReason Reason { get; }
}

/// <summary>
/// Marks a member of the model that the user interface calls to test whether an action may start.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
public sealed class GuiActivationAttribute : Attribute
{
}

/// <summary>
/// The path by which the user interface reaches a member marked GuiAccessor.
/// </summary>
public enum GuiActivationReason
{
    ContextMenu,
    PropertyGrid
}
