/*
 * Wraps a native symbol pointer. Equality, inequality and hashing use the pointer itself, not the
 * text, while the text is marshalled to a managed string on first request and cached in the
 * struct.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ValreRex.ASAP2.Parser
{
    public partial struct Asap2Symbol
    {
        private unsafe char* m_symbol;
        private string m_string;

        /// <summary>
        /// Writes this symbol's pointer into the first field of the caller's native CSymbol and
        /// returns that same CSymbol pointer.
        /// </summary>
        internal unsafe CSymbol* GetSymbol(CSymbol* a)
        {
            *(char**)a = this.m_symbol;
            return a;
        }

        public unsafe string String
        {
            get
            {
                // As a value type, the cached string stays only in the copy on which String or
                // ToString ran; other copies marshal again.
                if (this.m_string == null)
                {
                    this.m_string = NativeMethods.SymbolStringMarshalCpp(this.m_symbol);
                }
                return this.m_string;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsEqual(ref Asap2Symbol symbol)
        {
            // Two symbols with equal text but different native pointers compare unequal.
            return this.m_symbol == symbol.m_symbol;
        }

        public unsafe override int GetHashCode()
        {
            return (int)this.m_symbol;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool operator ==(Asap2Symbol x, Asap2Symbol y)
        {
            return x.m_symbol == y.m_symbol;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool operator !=(Asap2Symbol x, Asap2Symbol y)
        {
            return x.m_symbol != y.m_symbol;
        }

        public unsafe override string ToString()
        {
            if (this.m_string == null)
            {
                this.m_string = NativeMethods.SymbolStringMarshalCpp(this.m_symbol);
            }
            return this.m_string;
        }
    }
}
