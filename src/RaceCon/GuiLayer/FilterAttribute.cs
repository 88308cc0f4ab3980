/*
 * Tags properties or fields with FilterKind flags so attribute-based property filtering can select
 * them by shared bits.
 */
using System;

namespace RaceCon.GuiLayer
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class FilterAttribute : Attribute
	{
        public FilterAttribute()
        {
            mFilterFlags = FilterKind.None;
        }

        public FilterAttribute(FilterKind filterFlags)
	    {
	        mFilterFlags = filterFlags;
	    }

        readonly FilterKind mFilterFlags;

        public override bool Match(object obj)
        {
            // Matches when the other attribute's flags are zero, so an empty filter accepts
            // everything, or when both share a bit: A|B against B matches, A against B does not.
            if (obj is FilterAttribute other)
            {
                // 空の属性を全てのプロパティやフィールドに適用したい
                return other.mFilterFlags == 0 || (other.mFilterFlags & mFilterFlags) != 0;
            }

            return base.Match(obj);
        }
    }
}
