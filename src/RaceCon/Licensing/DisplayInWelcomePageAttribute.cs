using System;

namespace RaceCon.Licensing
{
    /// <summary>
    /// Marks the licence properties that the licence pages list.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DisplayInWelcomePageAttribute : Attribute
    {
    }
}
