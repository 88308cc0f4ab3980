/*
 * Wraps a pointer to a parsed enumeration record whose members form a singly linked list that
 * starts at the record's first-member link. Counting and indexed lookup both walk that list from
 * its start on every call.
 */
using System;

namespace ValreRex.ASAP2.Parser
{
    unsafe public struct Asap2EnumType
    {

        TEnum* m_pSchemeEnum;

        internal Asap2EnumType(TEnum* pSchemeEnum)
        {
            this.m_pSchemeEnum = pSchemeEnum;
        }

        public Asap2Symbol TypeName { get { return new Asap2Symbol(((TAsapHead*)m_pSchemeEnum)->HName); } }
        /// <summary>
        /// Recomputed on every read by walking the whole list, so cache it rather than reading it
        /// inside a loop.
        /// </summary>
        public uint CountMembers
        {
            get
            {
                uint dwResult = 0;
                TEnumMember* pEM = m_pSchemeEnum->HEnumMemberFirst;
                while (pEM != null)
                {
                    dwResult++;
                    pEM = pEM->HNext;
                }
                return dwResult;

            }
        }

        /// <summary>
        /// Steps forward while decrementing the index, so index 2 returns the third member. An
        /// index at or past the member count throws ArgumentOutOfRangeException.
        /// </summary>
        public Asap2EnumMember GetEnumMember(uint dwIndex)
        {
            TEnumMember* pEM = m_pSchemeEnum->HEnumMemberFirst;
            while (pEM != null)
            {
                if (dwIndex == 0)
                {
                    return new Asap2EnumMember(pEM);
                }
                dwIndex--;
                pEM = pEM->HNext;
            }
            throw new ArgumentOutOfRangeException("dwIndex");
        }

        public override int GetHashCode()
        {
            return (int)m_pSchemeEnum;
        }
        public static bool operator ==(Asap2EnumType x, Asap2EnumType y) { return x.m_pSchemeEnum == y.m_pSchemeEnum; }
        public static bool operator !=(Asap2EnumType x, Asap2EnumType y) { return x.m_pSchemeEnum != y.m_pSchemeEnum; }
        public override string ToString() { return TypeName.String; }
    }
}
