/*
 * Declares a 4-byte native COM reference slot. Its copy construction and destruction forward to
 * native routines that copy and release the reference, with callers passing raw pointers to the
 * slots.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct ComReference
    {
        public static unsafe void CopyConstruct(ComReference* target, ComReference* source)
        {
            NativeMethods.ComReferenceCopy(target, source);
        }

        public static unsafe void Destruct(ComReference* target)
        {
            NativeMethods.ComReferenceRelease(target);
        }
    }
}
