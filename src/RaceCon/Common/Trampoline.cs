/*
 * Runs a chain of steps in a loop instead of through nested calls, so long recursive chains do not
 * grow the call stack. A step returns either Done with a result or Continue with the next step.
 * Run keeps calling steps until one is completed. The non-generic Bounce covers steps that produce
 * no value.
 */
using System;

namespace RaceCon.Common
{
    public static class Trampoline
    {
        public class Bounce<T>
        {
            public readonly T Result;
            public readonly Func<Bounce<T>> Next;
            public readonly bool Completed;

            /// <summary>
            /// A completed bounce gets a Next that throws, because Run stops at Completed and never
            /// calls it.
            /// </summary>
            protected Bounce()
            {
                Completed = true;
                Next = () =>
                {
                    throw new Exception("This function should have never been called.");
                };
            }
            public Bounce(T result) : this()
            {
                Result = result;
            }

            public Bounce(Func<Bounce<T>> next)
            {
                Completed = false;
                Next = next;
            }
        }
        public static T Run<T>(Func<Bounce<T>> jumper)
        {
            var currentJumper = jumper;
            // Each step returns before the next one is invoked, so call depth stays constant
            // however many bounces occur.
            for (; ; )
            {
                var currentBounce = currentJumper();
                if (currentBounce.Completed) return currentBounce.Result;
                currentJumper = currentBounce.Next;
            }
        }

        public static Bounce<T> Done<T>(T result) { return new Bounce<T>(result); }
        public static Bounce<T> Continue<T>(Func<Bounce<T>> jumper) { return new Bounce<T>(jumper); }



        /// <summary>
        /// Built on Bounce&lt;object&gt;, so Done() completes with a null Result that the void Run
        /// discards.
        /// </summary>
        public class Bounce : Bounce<object>
        {
            public Bounce() : base() { }
            public Bounce(Func<Bounce> next) : base(next) { }
        }
        public static void Run(Func<Bounce> jumper)
        {
            Run<object>(jumper);
        }
        public static Bounce Done() { return new Bounce(); }
        public static Bounce Continue(Func<Bounce> jumper) { return new Bounce(jumper); }
    }
}
