using System;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// Marks code where a code-analysis rule is knowingly not followed; it carries the rule and the
    /// reason for readers and tools, and changes nothing at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    internal sealed class CodeAnalysisSuppressionAttribute : Attribute
    {
        public CodeAnalysisSuppressionAttribute(string rule)
        {
            Rule = rule;
        }

        public string Rule { get; }

        public string Justification { get; set; }
    }
}
