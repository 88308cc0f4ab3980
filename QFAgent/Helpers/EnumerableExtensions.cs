using System;
using System.Collections.Generic;

namespace QFAgent.Helpers
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item in order; an exception stops the loop at that item.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }
    }
}
