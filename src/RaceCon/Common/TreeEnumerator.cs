/*
 * Builds lazy depth-first, pre-order walks over any tree whose children come from a selector. An
 * explicit stack is used instead of recursion.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaceCon.Common {
    public static class TreeEnumerator {
        public static Func<T1, IEnumerable<T2>> MakeDepthFirst<T1, T2>(Func<T1, IEnumerable<T1>> childrenSelector, Func<T1, T2> elementSelector) {
            return root => EnumerateDepthFirst(root, childrenSelector, elementSelector);
        }

        private static IEnumerable<T2> EnumerateDepthFirst<T1, T2>(T1 root, Func<T1, IEnumerable<T1>> childrenSelector, Func<T1, T2> elementSelector) {
            // A null root yields an empty sequence rather than throwing.
            if (root == null) yield break;
            var s = new Stack<T1>();
            s.Push(root);
            var current = default(T1);
            while (s.Any()) {
                current = s.Pop();
                yield return elementSelector(current);
                // Children are pushed in reverse so the first child is popped first; for A with
                // children B and C, and B with child D, the order is A, B, D, C.
                foreach (var child in childrenSelector(current).Reverse()) s.Push(child);
            }
        }

        public static Func<T, IEnumerable<T>> MakeDepthFirst<T>(Func<T, IEnumerable<T>> childrenSelector) => MakeDepthFirst(childrenSelector, x => x);
    }
}
