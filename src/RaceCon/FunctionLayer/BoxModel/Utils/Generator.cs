/*
 * Hands out consecutive integers from a random start below Int32.MaxValue / 2, so values within
 * one process do not repeat.
 */
using System;

namespace RaceCon.FunctionLayer.BoxModel.Utils
{
    public static class Generator
    {
        /// <summary>
        /// The seed is the current millisecond, from 0 to 999.
        /// </summary>
        private static int RandomNumberBase = new Random(DateTime.Now.Millisecond).Next(0, Int32.MaxValue / 2);

        public static int UniqueId()
        {
            //unique Random numbers
            return RandomNumberBase++;
        }
    }
}
