using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Enum converter that, like EnumDesc, shows values by their description, and lists them in the
    /// order of their SortedDescription sort keys (the description where a value has none).
    /// </summary>
    public class SortedEnumDesc : EnumDesc
    {
        public SortedEnumDesc(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// The descriptions of all values of the enum, ordered by sort key, without those named in
        /// excludedDescriptions (which may be null) and those described "_hidden".
        /// </summary>
        public static string[] GetSortedDescriptionArray(Type type, IEnumerable<string> excludedDescriptions)
        {
            var excluded = new HashSet<string>(excludedDescriptions ?? Enumerable.Empty<string>());
            return getSortedFields(type)
                .Select(fi => GetDescription(type, fi.Name))
                .Where(desc => !excluded.Contains(desc))
                .ToArray();
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(getSortedFields(this.mType).Select(fi => fi.GetValue(null)).ToArray());
        }

        private static IEnumerable<FieldInfo> getSortedFields(Type type)
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(fi => GetDescription(type, fi.Name) != "_hidden")
                .OrderBy(fi => getSortKey(type, fi.Name), StringComparer.Ordinal);
        }

        private static string getSortKey(Type type, string name)
        {
            var sorted = (SortedDescriptionAttribute)type.GetField(name).GetCustomAttribute(typeof(SortedDescriptionAttribute), false);
            return sorted != null ? sorted.SortString : GetDescription(type, name);
        }
    }
}
