/*
 * Wraps a pointer to a native file set. The count is read as a 32-bit int at byte offset 8, and
 * equality and hashing use the pointer.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ValreRex.ASAP2.Parser
{
    public struct FileSet
    {
        private unsafe TFileSet* m_pFileSet;

        internal unsafe FileSet(TFileSet* pFileSet)
        {
            this.m_pFileSet = pFileSet;
        }

        public unsafe uint Count()
        {
            return (uint)(*(int*)((byte*)this.m_pFileSet + 8));
        }

        public unsafe override int GetHashCode()
        {
            // The hash is the pointer truncated to int, which agrees with the pointer-based == and
            // !=.
            return (int)this.m_pFileSet;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool operator ==(FileSet x, FileSet y)
        {
            return x.m_pFileSet == y.m_pFileSet ? true : false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool operator !=(FileSet x, FileSet y)
        {
            return x.m_pFileSet != y.m_pFileSet ? true : false;
        }
    }
}
