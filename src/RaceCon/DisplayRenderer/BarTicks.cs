/*
 * Stores labelled tick values in a list that deep-copies itself and orders ticks by numeric value;
 * because BarTicks is its own comparer, an instance can be passed to its own Sort.
 */
using System;
using System.Collections.Generic;

namespace RaceCon.DisplayRenderer
{
    public sealed class BarTick : ICloneable
    {
        public BarTick()
        {
        }

        public BarTick(double value, string valueText)
        {
            Value = value;
            ValueText = valueText;
        }

        public object Clone()
        {
            return new BarTick(Value, ValueText);
        }

        public double Value
        {
            get;
            set;
        }

        public string ValueText
        {
            get;
            set;
        }
    }

    public sealed class BarTicks : List<BarTick>, ICloneable, IComparer<BarTick>
    {
        public object Clone()
        {
            BarTicks barTicks = new BarTicks();

            for (int i = 0; i < Count; i++)
            {
                // Each tick is cloned, so editing ticks in the copy leaves this list's ticks
                // unchanged.
                barTicks.Add((BarTick)this[i].Clone());
            }

            return barTicks;

        }

        public int Compare(BarTick x, BarTick y)
        {
            // Compares by Value alone and ignores ValueText, so ticks with equal values tie.
            return x.Value.CompareTo(y.Value);
        }
    }

}
