/*
 * Attribute carrying FilterKind flags. Match succeeds when the argument has no flags or shares at
 * least one flag with this instance.
 */
using System;

namespace RaceCon.GuiLayer
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class FilterAttribute : Attribute
    {
        private readonly FilterKind mFilterFlags;

        public FilterAttribute()
            : base()
        {
            mFilterFlags = FilterKind.None;
        }

        public FilterAttribute(FilterKind filterFlags)
            : base()
        {
            mFilterFlags = filterFlags;
        }

        public override bool Match(object obj)
        {
            FilterAttribute val = obj as FilterAttribute;
            if (val != null)
            {
                // Only the argument's None acts as a wildcard. When this instance is None and the
                // argument is not, the AND yields None and Match returns false.
                if (val.mFilterFlags==FilterKind.None) return true;
                return (val.mFilterFlags & mFilterFlags) != FilterKind.None;
            }
            return base.Match(obj);
        }
    }
}
