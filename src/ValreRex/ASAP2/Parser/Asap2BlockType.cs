/*
 * Wraps a pointer to a parsed block scheme record and exposes its flags and element counts as
 * read-only properties. Equality and hashing compare the pointer itself, so two wrappers are equal
 * only when they refer to the same record.
 */
namespace ValreRex.ASAP2.Parser
{
    unsafe public partial struct Asap2BlockType
    {
        TBlock* m_pScheme;
        internal Asap2BlockType(TBlock* pScheme)
        {
            m_pScheme = pScheme;
        }

        /// <summary>
        /// Unlike the flag and count properties, this one does not dereference the record, so check
        /// it before calling them.
        /// </summary>
        public bool IsNULL { get { return m_pScheme == null; } }
        public Asap2Symbol TypeName { get { return new Asap2Symbol(((TAsapHead*)m_pScheme)->HName); } }
        public bool IsBlocked { get { return m_pScheme->IBlocked != 0; } }
        public bool IsNamed { get { return m_pScheme->IFNamed != 0; } }
        public bool IsUnion { get { return m_pScheme->IFUnion != 0; } }
        public bool HasFixedElements { get { return m_pScheme->CElement > 0; } }
        public bool HasOptionalElements { get { return m_pScheme->COptElement > 0; } }
        /// <summary>
        /// The sum of fixed and optional elements; for example, 3 fixed and 2 optional give 5.
        /// </summary>
        public uint Count { get { return (uint)(m_pScheme->CElement + m_pScheme->COptElement); } }

        public override int GetHashCode()
        {
            return (int)m_pScheme;
        }
        public static bool operator ==(Asap2BlockType x, Asap2BlockType y) { return x.m_pScheme == y.m_pScheme; }
        public static bool operator !=(Asap2BlockType x, Asap2BlockType y) { return x.m_pScheme != y.m_pScheme; }

        public override string ToString() { return this.TypeName + " (" + this.Description + ")"; }
    }
}
