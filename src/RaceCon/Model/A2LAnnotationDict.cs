/*
 * Maps string keys, compared case-sensitively, to arrays of annotations.
 */
using System.Collections.Generic;

using RaceCon.A2L;

namespace RaceCon.Model
{
    public sealed class A2LAnnotationDict : Dictionary<string, A2LAnnotation[]>
    {
        public A2LAnnotationDict() : base()
        {
        }
    }
}
