/*
 * Asap2ElementType is a read-only view over one element-scheme record reached through an unmanaged
 * TElement pointer. Each property reads a field of that record on every call and wraps linked
 * records as Asap2BlockType, Asap2Symbol or Asap2EnumType. Requests that don't fit the element's
 * data type throw Asap2ParserException. Equality and hashing use the pointer alone, so two views
 * of the same record compare equal.
 */
namespace ValreRex.ASAP2.Parser
{
    public unsafe partial struct Asap2ElementType
    {
        internal Asap2ElementType(TElement* pScheme)
        {
            this.m_pScheme = pScheme;
        }

        /// <summary>
        /// A default-constructed view holds a null pointer. Every other property dereferences it
        /// unchecked, so callers test this first.
        /// </summary>
        public bool IsNULL
        {
            get
            {
                return m_pScheme == null;
            }
        }

        public Asap2BlockType Parent
        {
            get
            {
                return new Asap2BlockType(m_pScheme->Parent);
            }
        }

        public Asap2Symbol TypeName
        {
            get
            {
                return new Asap2Symbol(m_pScheme->TypeName);
            }
        }

        public bool IsList
        {
            get
            {
                return m_pScheme->StructureRec != 0;
            }
        }

        /// <summary>
        /// A negative stored size marks a non-array element, so a size of zero still counts as an
        /// array.
        /// </summary>
        public bool IsArray
        {
            get
            {
                return m_pScheme->ArraySize >= 0;
            }
        }

        public uint ArraySize
        {
            get
            {
                if (m_pScheme->ArraySize < 0)
                {
                    throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUEST_INVALID_ON_DATATYPE);
                }
                return (uint)m_pScheme->ArraySize;
            }
        }

        public bool IsInteger
        {
            get
            {
                // Tests bit 5 (0x20) of DATATYPE; the ByteSize and IsSigned fields are unrelated
                // to this flag.
                return (m_pScheme->DATATYPE >> 5 & 1) != 0;
            }
        }

        public bool IsReal
        {
            get
            {
                return m_pScheme->DATATYPE == 0x54 || m_pScheme->DATATYPE == 0x58;
            }
        }

        public bool IsString
        {
            get
            {
                return m_pScheme->m_eDataType == TElementDataType.STRING;
            }
        }


        /// <summary>
        /// True for both references and enumerators, i.e. whenever IsRef or IsEnum is true.
        /// </summary>
        public bool IsIdent
        {
            get
            {
                return m_pScheme->m_eDataType == TElementDataType.REFERENCE || m_pScheme->m_eDataType == TElementDataType.ENUMERATOR;
            }
        }
        

        public bool IsEmbeddedBlock
        {
            get
            {
                return m_pScheme->m_eDataType == TElementDataType.EMBEDDEDBLOCK;
            }
        }

        public bool IsSubBlock
        {
            get
            {
                return m_pScheme->SubstructureRec != 0;
            }
        }

        public bool IsRef
        {
            get
            {
                return m_pScheme->m_eDataType == TElementDataType.REFERENCE;
            }
        }

        public bool IsEnum
        {
            get
            {
                return m_pScheme->m_eDataType == TElementDataType.ENUMERATOR;
            }
        }

        public uint ByteSize
        {
            get
            {
                // Bit 6 (0x40) must be set for the low nibble to hold a size; otherwise the
                // request is rejected. For example, 0x52 yields 2.
                int dataType = m_pScheme->DATATYPE;
                if ((dataType & 0x40) != 0)
                {
                    return (uint)(dataType & 15);
                }
                throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUEST_INVALID_ON_DATATYPE);
            }
        }

        public bool IsSigned
        {
            get
            {
                // Uses the same 0x40 gate as ByteSize, then reads bit 4: for 0x52 that bit is set,
                // so the result is true.
                int dataType = m_pScheme->DATATYPE;
                if ((dataType & 0x40) != 0)
                {
                    return (dataType >> 4 & 1) != 0;
                }
                throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUEST_INVALID_ON_DATATYPE);
            }
        }

        public Asap2BlockType BlockType
        {
            get
            {
                // DataRec holds a block record for embedded blocks and references, but an enum
                // record for enumerators (see EnumType), so the data type decides how it is read.
                switch (m_pScheme->m_eDataType)
                {
                    case TElementDataType.EMBEDDEDBLOCK:
                    case TElementDataType.REFERENCE:
                        return new Asap2BlockType(m_pScheme->DataRec);
                }
                throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUEST_INVALID_ON_DATATYPE);
            }
        }

        public Asap2EnumType EnumType
        {
            get
            {
                if (m_pScheme->m_eDataType == TElementDataType.ENUMERATOR)
                {
                    return new Asap2EnumType(m_pScheme->DataRec);
                }
                throw new Asap2ParserException(ErrorCodes.A2PARSER_E_REQUEST_INVALID_ON_DATATYPE);
            }
        }

        public override int GetHashCode()
        {
            // Hashing uses the pointer value alone, which matches the pointer comparison in == and
            // !=.
            return (int)m_pScheme;
        }

        public static bool operator ==(Asap2ElementType x, Asap2ElementType y)
        {
            return x.m_pScheme == y.m_pScheme;
        }

        public static bool operator !=(Asap2ElementType x, Asap2ElementType y)
        {
            return x.m_pScheme != y.m_pScheme;
        }

        public override string ToString()
        {
            // Description is read from the same record, alongside the type name.
            return this.TypeName + ": " + this.Description;
        }
        
        private unsafe TElement* m_pScheme;
    }
}
