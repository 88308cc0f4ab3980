/*
 * Builds filter trees over an element's display name, element type and function membership, and
 * leaves their evaluation to visitors. The Builder holds the UI settings and turns each one that
 * is set into a leaf filter through the static factories. It then folds those leaves into
 * AndFilter nodes, starting from a FilterNothing seed. Each node's Accept calls the IVisitor
 * overload for its own type, so any new node kind needs a new Visit overload. The search factories
 * compile their regexes inside TryMakeFilter, so a bad pattern gives a FilterEverything node
 * instead of an exception. ChannelFilterUIHelper maps the search mode, the function selection and
 * the checked toolbar buttons onto Builder settings.
 */
using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace RaceCon.Model
{
    public abstract class ElementFilter
    {
        public abstract T Accept<T>(IVisitor<T> visitor);

        /// <summary>
        /// Escapes every regex metacharacter first, then turns the escaped wildcards back into
        /// patterns: "\?" becomes "." and "\*" becomes ".*". For example, "rpm*1?" escapes to
        /// "rpm\*1\?" and ends as "rpm.*1.".
        /// </summary>
        private static string ConvertGlobToRegex(string glob)
        {
            return Regex.Escape(glob).Replace("\\?", ".").Replace("\\*", ".*");
        }

        public static ElementFilter And(ElementFilter left, ElementFilter right)
        {
            return new AndFilter(left, right);
        }

        /// <summary>
        ///     If the passed function fails, it returns a filter that filters everything out.
        /// </summary>
        private static ElementFilter TryMakeFilter(Func<ElementFilter> builder)
        {
            // The bare catch takes any exception the builder throws, such as an ArgumentException
            // from an invalid pattern like "a(" or a null search string. Instead of throwing, it
            // returns a FilterEverything node.
            try
            {
                return builder();
            }
            catch
            {
                return FilterEverythingOut();
            }
        }

        public static ElementFilter RegexSearch(string searchString)
        {
            // The user text is used as the pattern unchanged and without IgnoreCase, so this is
            // the only search mode that is case-sensitive.
            return TryMakeFilter(() => new DisplayNameRegexFilter(new Regex(searchString)));
        }

        public static ElementFilter ContainsSearch(string searchString)
        {
            // Splits on spaces, drops empty entries and builds one unanchored, case-insensitive
            // glob regex per word. All of them are ANDed onto FilterNothing, so every word must
            // appear somewhere in the name, in any order. For example, "oil temp" gives
            // And(And(Nothing, /oil/), /temp/). Text made only of spaces gives a lone
            // FilterNothing.
            return TryMakeFilter(() => searchString
                .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(glob => new DisplayNameRegexFilter(new Regex(ConvertGlobToRegex(glob), RegexOptions.IgnoreCase)))
                .Aggregate(DontFilterAnythingOut(), (ElementFilter f, DisplayNameRegexFilter x) => f.And(x)));
        }

        public static ElementFilter StartsWithSearch(string searchString)
        {
            // The pattern is anchored only at the start and the text is not split on spaces:
            // "eng*" becomes "^eng.*", which matches any name that begins with "eng" in any case.
            return TryMakeFilter(() => new DisplayNameRegexFilter(new Regex("^" + ConvertGlobToRegex(searchString),
                    RegexOptions.IgnoreCase)));
        }

        public static ElementFilter EndsWithSearch(string searchString)
        {
            // The pattern is anchored only at the end: "*speed" becomes ".*speed$".
            return TryMakeFilter(
                () => new DisplayNameRegexFilter(new Regex(ConvertGlobToRegex(searchString) + "$",
                    RegexOptions.IgnoreCase)));
        }

        public static ElementFilter ExactSearch(string searchString)
        {
            // Uses plain Regex.Escape with no glob conversion, so "*" and "?" are literal
            // characters here. The whole name must equal the text, ignoring case.
            return TryMakeFilter(
                () => new DisplayNameRegexFilter(new Regex("^" + Regex.Escape(searchString) + "$",
                    RegexOptions.IgnoreCase)));
        }

        public static ElementFilter WithFunction(string function)
        {
            return new FunctionFilter(function);
        }

        public static ElementFilter WithoutFunction()
        {
            return new NoFunctionFilter();
        }

        public static ElementFilter WithType(FilterElementType t)
        {
            return new TypeFilter(t);
        }

        public static ElementFilter DontFilterAnythingOut()
        {
            return new FilterNothing();
        }

        public static ElementFilter FilterEverythingOut()
        {
            return new FilterEverything();
        }

        /// <summary>
        /// A private constructor means only the nested classes can derive, so the IVisitor
        /// overloads cover every possible node.
        /// </summary>
        private ElementFilter() { }

        public ElementFilter And(ElementFilter other)
        {
            return And(this, other);
        }

        public class Builder
        {
            public string Search { get; set; }

            public ChannelFilterUIHelper.SearchMode SearchMode { get; set; }

            public FilterElementType ElementType { get; set; }

            public bool WithoutFunction { get; set; }

            public string Function { get; set; }

            public ElementFilter Build()
            {
                // Folds left-deep onto a FilterNothing seed. With search text, a type and a
                // function all set, the result is And(And(And(Nothing, search), type), function).
                // With nothing set, the result is a lone FilterNothing.
                return GetFilters()
                    .Aggregate(DontFilterAnythingOut(), (ElementFilter f1, ElementFilter f2) => f1.And(f2));
            }

            private IEnumerable<ElementFilter> GetFilters()
            {
                // A null or empty Search adds no text filter. A SearchMode value outside the five
                // cases also adds none.
                if (!string.IsNullOrEmpty(Search))
                    switch (SearchMode)
                    {
                        case ChannelFilterUIHelper.SearchMode.Contains:
                            yield return ContainsSearch(Search);
                            break;
                        case ChannelFilterUIHelper.SearchMode.StartsWith:
                            yield return StartsWithSearch(Search);
                            break;
                        case ChannelFilterUIHelper.SearchMode.EndsWith:
                            yield return EndsWithSearch(Search);
                            break;
                        case ChannelFilterUIHelper.SearchMode.Exact:
                            yield return ExactSearch(Search);
                            break;
                        case ChannelFilterUIHelper.SearchMode.Regex:
                            yield return RegexSearch(Search);
                            break;
                    }

                // Unfiltered means no type restriction. Any other value, including flags combined
                // by GetTypeFilter, becomes a single TypeFilter.
                if (ElementType != FilterElementType.Unfiltered)
                    yield return WithType(ElementType);

                // WithoutFunction takes precedence over Function, so at most one function-related
                // filter is produced.
                if (WithoutFunction)
                    yield return ElementFilter.WithoutFunction();
                else if (!string.IsNullOrEmpty(Function))
                    yield return WithFunction(Function);
            }
        }


        public class FilterNothing : ElementFilter
        {
            public override T Accept<T>(IVisitor<T> visitor)
            {
                return visitor.Visit(this);
            }
        }

        public class FilterEverything : ElementFilter
        {
            public override T Accept<T>(IVisitor<T> visitor)
            {
                return visitor.Visit(this);
            }
        }

        public class DisplayNameRegexFilter : ElementFilter
        {
            /// <summary>
            /// The case options and any anchors are set by the factory that built this filter, not
            /// by the visitor.
            /// </summary>
            public readonly Regex Regex;

            public DisplayNameRegexFilter(Regex regex)
            {
                Regex = regex;
            }

            public override T Accept<T>(IVisitor<T> visitor)
            {
                return visitor.Visit(this);
            }
        }

        public class AndFilter : ElementFilter
        {
            public readonly ElementFilter Left;

            public readonly ElementFilter Right;

            public AndFilter(ElementFilter left, ElementFilter right)
            {
                Left = left;
                Right = right;
            }

            public override T Accept<T>(IVisitor<T> visitor)
            {
                return visitor.Visit(this);
            }
        }

        public class FunctionFilter : ElementFilter
        {
            public readonly string FunctionName;

            public FunctionFilter(string functionName)
            {
                FunctionName = functionName;
            }

            public override T Accept<T>(IVisitor<T> visitor)
            {
                return visitor.Visit(this);
            }
        }

        public class NoFunctionFilter : ElementFilter
        {
            public override T Accept<T>(IVisitor<T> visitor)
            {
                return visitor.Visit(this);
            }
        }

        public class TypeFilter : ElementFilter
        {
            public readonly FilterElementType ElementType;

            public TypeFilter(FilterElementType elementType)
            {
                ElementType = elementType;
            }

            public override T Accept<T>(IVisitor<T> visitor)
            {
                return visitor.Visit(this);
            }
        }

        /// <summary>
        /// Declares one overload per concrete node type. Each node's Accept picks the right
        /// overload through its static type, and T is covariant.
        /// </summary>
        public interface IVisitor<out T>
        {
            T Visit(DisplayNameRegexFilter f);

            T Visit(AndFilter f);

            T Visit(FilterEverything f);

            T Visit(FilterNothing f);

            T Visit(FunctionFilter f);

            T Visit(NoFunctionFilter f);

            T Visit(TypeFilter f);
        }
    }

    public static class ChannelFilterUIHelper
    {
        public enum SearchMode
        {
            Contains,
            /// <summary>
            /// Only StartsWith and EndsWith carry a Description attribute; Contains, Exact and
            /// Regex have none.
            /// </summary>
            [Description("Starts with")]
            StartsWith,
            [Description("Ends with")]
            EndsWith,
            Exact,
            Regex
        }

        public static IEnumerable<string> GetSearchTypeNames()
        {
            return RaceCon.GuiLayer.EnumDesc.GetDescriptionArray(typeof(SearchMode));
        }

        public static IEnumerable<string> GetFunctionNames(IEnumerable<Device> devices)
        {
            // The two fixed resource entries always come first. After them come the distinct
            // function-group key names of all devices, in sorted order. WithFunctionFilter tells
            // these entries apart from function names by comparing the strings exactly.
            return new[]
                {
                    App.Properties.Resources.strNoFunctionFilter,
                    App.Properties.Resources.strVariablesWithoutFunctionReference
                }
                .Concat(devices
                    .SelectMany(d => d.FunctionGroups)
                    .Select(fg => fg.Key.Name)
                    .Distinct()
                    .OrderBy(x => x));
        }

        public static ElementFilter.Builder WithFunctionFilter(this ElementFilter.Builder builder, string selected)
        {
            // The "no function filter" entry clears both settings, so Build adds no function
            // filter. The "without function reference" entry sets only WithoutFunction. Any other
            // text, null included, is stored as Function, and a null or empty value then adds no
            // filter either. The builder is returned so calls can be chained.
            if (selected == App.Properties.Resources.strNoFunctionFilter)
            {
                builder.Function = null;
                builder.WithoutFunction = false;
            }
            else if (selected == App.Properties.Resources.strVariablesWithoutFunctionReference)
            {
                builder.Function = null;
                builder.WithoutFunction = true;
            }
            else
            {
                builder.Function = selected;
                builder.WithoutFunction = false;
            }

            return builder;
        }

        public static FilterElementType GetTypeFilter(this ToolStrip toolStrip)
        {
            // Counts only checked ToolStripButtons whose Tag is a FilterElementType. Their flags
            // are ORed together starting from Unfiltered, so when no button is checked the result
            // is Unfiltered and Build adds no TypeFilter.
            return toolStrip.Items.Cast<object>()
                .Where(i => (i is ToolStripButton) && (i as ToolStripButton).Checked && (i as ToolStripButton).Tag is FilterElementType)
                .Select(b => (FilterElementType)(b as ToolStripButton)?.Tag)
                .Aggregate(FilterElementType.Unfiltered, (FilterElementType f1, FilterElementType f2) => f1 | f2);
        }
    }
}
