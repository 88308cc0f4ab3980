/*
 * Lists every index tuple of an array of any rank and any lower bounds, with the last dimension
 * varying fastest. It then uses those lists to test whether a tuple is a position in an array, and
 * to copy values between two arrays at the positions they share. MergeValues builds both lists and
 * copies a source element to each destination tuple found in the source list. Other destination
 * elements are left unchanged. Each membership test is a linear scan, so a merge costs roughly the
 * product of the two arrays' lengths. Null arguments throw ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORREFEN.Common
{
    public static class ArrayOperations
    {
        /// <summary>
        /// The tuples are produced as an odometer that carries from the last dimension inward. For
        /// a 2x2 array with zero lower bounds the steps are {0,0}, {0,1}, then {0,2} overflows to
        /// {1,0}, then {1,1}, and finally {1,2} carries to {2,0}, which ends the loop. The result
        /// is {0,0}, {0,1}, {1,0}, {1,1}.
        /// </summary>
        public static List<int[]> GetAllIndices(Array array)
        {
            List<int[]> result = null;

            if (array != null)
            {
                result = new List<int[]>();

                var numberOfDimensions = array.Rank;
                var indices = new int[numberOfDimensions];
                for (var i = 0; i < numberOfDimensions; i++)
                {
                    indices[i] = array.GetLowerBound(i);
                }

                // Starting one below the last lower bound makes the first increment land exactly
                // on the first tuple, the lower bounds of all dimensions.
                indices[indices.Length - 1]--;
                var isDone = array.Length == 0;
                while (!isDone)
                {
                    indices[numberOfDimensions - 1]++;
                    var index = numberOfDimensions - 1;

                    // Every dimension is checked from last to first on each step, so a carry made
                    // into index-1 is tested in the next pass of this loop.
                    while (index >= 0)
                    {
                        var isOverflow = indices[index] > array.GetUpperBound(index);
                        if (isOverflow)
                        {
                            var isFirstDimension = index == 0;
                            if (isFirstDimension)
                            {
                                // Overflowing the first dimension means every tuple has been
                                // produced. An array with any empty dimension never enters the
                                // loop, giving an empty list.
                                isDone = true;
                            }
                            else
                            {
                                // Resetting this dimension and all later ones to their lower
                                // bounds restarts the inner dimensions before the carry goes
                                // outward.
                                for (var dimension = index; dimension < numberOfDimensions; dimension++)
                                {
                                    indices[dimension] = array.GetLowerBound(dimension);
                                }

                                indices[index - 1]++;
                            }
                        }

                        index--;
                    }

                    if (!isDone)
                    {
                        // A copy is stored because indices keeps being incremented; without
                        // ToArray every list entry would be the same array.
                        result.Add(indices.ToArray());
                    }
                }
            }
            else
            {
                throw new ArgumentNullException(nameof(array));
            }

            return result;
        }

        /// <summary>
        /// Returns true when indices has the array's rank and lies within every dimension's bounds.
        /// The full tuple list is rebuilt on each call.
        /// </summary>
        public static bool ContainsIndices(Array array, int[] indices)
        {
            var result = false;

            if (array != null)
            {
                if (indices != null)
                {
                    var allIndices = GetAllIndices(array);

                    result = ContainsIndices(allIndices, indices);
                }
                else
                {
                    throw new ArgumentNullException(nameof(indices));
                }
            }
            else
            {
                throw new ArgumentNullException(nameof(array));
            }

            return result;
        }

        /// <summary>
        /// Tuples of a different length never match, so a tuple of the wrong rank gives false
        /// rather than an index error.
        /// </summary>
        public static bool ContainsIndices(List<int[]> allIndices,
                                           int[] indices)
        {
            bool result;

            if (allIndices != null)
            {
                if (indices != null)
                {
                    var found = false;

                    var entenumerator = allIndices.GetEnumerator();
                    try
                    {
                        // The scan stops at the first tuple whose elements all match.
                        while (!found &&
                               entenumerator.MoveNext())
                        {
                            var currentIndices = entenumerator.Current;

                            if (currentIndices.Length == indices.Length)
                            {
                                found = true;

                                var i = 0;
                                while (found &&
                                       (i < currentIndices.Length))
                                {
                                    if (currentIndices[i] != indices[i])
                                    {
                                        found = false;
                                    }

                                    i++;
                                }
                            }
                        }
                    }
                    finally
                    {
                        entenumerator.Dispose();
                    }

                    result = found;
                }
                else
                {
                    throw new ArgumentNullException(nameof(indices));
                }
            }
            else
            {
                throw new ArgumentNullException(nameof(allIndices));
            }

            return result;
        }

        /// <summary>
        /// The arrays may differ in shape or lower bounds. For example, with a 2x3 source and a 3x2
        /// destination, both zero-based, only {0,0}, {0,1}, {1,0} and {1,1} are copied. Arrays of
        /// different rank share no tuples, so nothing is copied between them.
        /// </summary>
        public static void MergeValues(Array source,
                                       Array destination)
        {
            if (source != null)
            {
                if (destination != null)
                {
                    var srcAllIndices = GetAllIndices(source);
                    var dstAllIndices = GetAllIndices(destination);

                    foreach (var indices in dstAllIndices)
                    {
                        if (ContainsIndices(srcAllIndices, indices))
                        {
                            // SetValue throws InvalidCastException if the source element cannot be
                            // stored in the destination's element type.
                            destination.SetValue(source.GetValue(indices), indices);
                        }
                    }
                }
                else
                {
                    throw new ArgumentNullException(nameof(destination));
                }
            }
            else
            {
                throw new ArgumentNullException(nameof(source));
            }
        }
    }
}
