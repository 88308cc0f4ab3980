/*
 * Gives read access to a native file-info record through a pointer. Each member reads a field at a
 * fixed byte offset: the parent link at 0, the path name at 4, header length and text at 8 and 12,
 * the read-only flag at 16 and the embedded include set at 20.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ValreRex.ASAP2.Parser
{
    public struct FileInfo
    {
        private unsafe TFileInfo* m_pFileInfo;

        internal unsafe FileInfo(TFileInfo* pFileInfo)
        {
            this.m_pFileInfo = pFileInfo;
        }

        /// <summary>
        /// True for a default FileInfo or for the Parent of a record whose link is null; the other
        /// members read through the pointer without a null check, so test this first.
        /// </summary>
        public unsafe bool IsNULL
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_pFileInfo == null ? true : false;
            }
        }

        public unsafe string PathName
        {
            get
            {
                char* ptr;
                // Length and text come from the same embedded string; a null text gives an empty
                // string whatever the length.
                uint length = (uint)TStringHelper.Length((TString*)((byte*)this.m_pFileInfo + 4));
                ptr = TStringHelper.Str((TString*)((byte*)this.m_pFileInfo + 4));
                string result;
                if (ptr != null)
                {
                    result = new string(ptr, 0, (int)length);
                }
                else
                {
                    result = string.Empty;
                }
                return result;
            }
        }

        public unsafe string GetFileHeader()
        {
            char* ptr;
            // Example: length 5 with a non-null pointer yields the first 5 chars; a null pointer
            // yields an empty string.
            uint length = (uint)(*(int*)((byte*)this.m_pFileInfo + 8));
            ptr = *(char**)((byte*)this.m_pFileInfo + 12);
            string result;
            if (ptr != null)
            {
                result = new string(ptr, 0, (int)length);
            }
            else
            {
                result = string.Empty;
            }
            return result;
        }

        public unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return *(int*)((byte*)this.m_pFileInfo + 16) != 0;
            }
        }

        public unsafe FileSet GetIncludeFiles()
        {
            // The include set lies inside this record, so the returned FileSet points into it and
            // is usable only while this record is.
            return new FileSet((TFileSet*)((byte*)this.m_pFileInfo + 20));
        }

        public unsafe FileInfo Parent
        {
            get
            {
                FileInfo result;
                // The record's first pointer-sized field links to its parent record.
                result.m_pFileInfo = *(TFileInfo**)this.m_pFileInfo;
                return result;
            }
        }

        public unsafe override int GetHashCode()
        {
            return (int)this.m_pFileInfo;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool operator ==(FileInfo x, FileInfo y)
        {
            // Two wrappers are equal only when they point at the same record, not when their
            // contents match.
            return x.m_pFileInfo == y.m_pFileInfo ? true : false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool operator !=(FileInfo x, FileInfo y)
        {
            return x.m_pFileInfo != y.m_pFileInfo ? true : false;
        }
    }
}
