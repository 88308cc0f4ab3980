using System;
using System.Linq;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Turns an element filter (search text, type, function) into a predicate over elements of
    /// type T. The converter tells the compiler the names, type and device of an element.
    /// </summary>
    public class SimpleFilterCompiler<T> : ElementFilter.IVisitor<Func<T, bool>>
    {
        public interface IConverter
        {
            string GetA2LName(T element);
            BoxElement GetDevice(T element);
            string GetDisplayName(T element);
            FilterElementType GetFilterType(T element);
        }

        private readonly IConverter mConverter;

        public SimpleFilterCompiler(IConverter converter)
        {
            mConverter = converter;
        }

        public Func<T, bool> Visit(ElementFilter.DisplayNameRegexFilter f) =>
            element => f.Regex.IsMatch(mConverter.GetDisplayName(element) ?? string.Empty);

        public Func<T, bool> Visit(ElementFilter.AndFilter f)
        {
            var left = f.Left.Accept(this);
            var right = f.Right.Accept(this);
            return element => left(element) && right(element);
        }

        public Func<T, bool> Visit(ElementFilter.FilterEverything f) => element => false;

        public Func<T, bool> Visit(ElementFilter.FilterNothing f) => element => true;

        public Func<T, bool> Visit(ElementFilter.FunctionFilter f) =>
            element => functionGroups(element).Contains(f.FunctionName);

        public Func<T, bool> Visit(ElementFilter.NoFunctionFilter f) =>
            element => !functionGroups(element).Any();

        /// <summary>
        /// The type flags are combined: an element passes when its type is one of the chosen ones.
        /// No flag at all lets everything pass.
        /// </summary>
        public Func<T, bool> Visit(ElementFilter.TypeFilter f) =>
            element => f.ElementType == FilterElementType.Unfiltered || (mConverter.GetFilterType(element) & f.ElementType) != 0;

        /// <summary>
        /// The A2L function groups of the element's device that hold the element.
        /// </summary>
        private string[] functionGroups(T element)
        {
            var device = mConverter.GetDevice(element) as Device;
            var groups = device?.getFunctionGroupString(mConverter.GetA2LName(element)) ?? string.Empty;
            return groups.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
        }
    }

    /// <summary>
    /// Filter converter for box elements: display name, filter type and device come from the
    /// element itself, the A2L name from the A2L channel or characteristic it is.
    /// </summary>
    public class BoxElementFilterConverter : SimpleFilterCompiler<BoxElement>.IConverter
    {
        public virtual string GetA2LName(BoxElement element)
        {
            switch (element)
            {
                case Model.Signals.Characteristic characteristic:
                    return characteristic.A2LName;
                case Model.Signals.ChannelA2L channel:
                    return channel.A2LName;
                default:
                    return element.Name;
            }
        }

        public virtual BoxElement GetDevice(BoxElement element) => element.getDevice();

        public virtual string GetDisplayName(BoxElement element) => element.DisplayName;

        public virtual FilterElementType GetFilterType(BoxElement element) => element.getFilterType();
    }
}
