/*
 * Wraps a pointer to one enumeration member record, reads its name and numeric value on demand,
 * and compares wrappers by the pointer they hold rather than by name or value.
 */
using System;

namespace ValreRex.ASAP2.Parser
{
    unsafe public partial struct Asap2EnumMember
    {
        TEnumMember* m_pSchemeEnumMember;

        internal Asap2EnumMember(TEnumMember* pSchemeEnumMember)
        {
            this.m_pSchemeEnumMember = pSchemeEnumMember;
        }

        public Asap2Symbol MemberName { get { return new Asap2Symbol(m_pSchemeEnumMember->HName); } }
        public long MemberValue { get { return m_pSchemeEnumMember->Value; } }

        public override int GetHashCode()
        {
            return (int)m_pSchemeEnumMember;
        }
        public static bool operator ==(Asap2EnumMember x, Asap2EnumMember y) { return x.m_pSchemeEnumMember == y.m_pSchemeEnumMember; }
        public static bool operator !=(Asap2EnumMember x, Asap2EnumMember y) { return x.m_pSchemeEnumMember != y.m_pSchemeEnumMember; }

        /// <summary>
        /// Formats as the name, a colon and the value, so a member with value 4 ends in " : 4".
        /// </summary>
        public override string ToString() { return MemberName.String + " : " + MemberValue.ToString(); }
    }
}
