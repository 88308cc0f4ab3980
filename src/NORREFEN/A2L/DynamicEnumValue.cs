using System;
using System.Runtime.InteropServices;

namespace NORREFEN.A2L
{
    /// <summary>
    /// Dynamic read-only enumeration structure supporting .NET serialization.
    /// </summary>
    /// <seealso cref="NORREFEN.A2L.DynamicObject"/>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct DynamicEnumValue
    {
        /// <summary>
        /// The fields have getters only, so a value is fixed once constructed.
        /// default(DynamicEnumValue) has a null name and null description.
        /// </summary>
        private string mName;
        /// <summary>
        /// The enumeration name.
        /// </summary>
        public string Name
        {
            get { return mName; }
        }

        private long mValue;
        /// <summary>
        /// The enumeration value.
        /// </summary>
        public long Value
        {
            get { return mValue; }
        }

        private string mDescription;
        /// <summary>
        /// The enumeration description.
        /// </summary>
        public string Description
        {
            get { return mDescription; }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DynamicEnumValue"/> structure.
        /// </summary>
        public DynamicEnumValue(string name, long value)
        {
            mName = name;
            mValue = value;
            // Starts Description as an empty string, not null. Equality and ToString therefore
            // treat a value built this way differently from one built with a null description.
            mDescription = string.Empty;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DynamicEnumValue"/> structure.
        /// </summary>
        public DynamicEnumValue(string name, long value,
            string description)
            : this(name, value)
        {
            // Overwrites the empty default. An explicit null description is kept as null.
            mDescription = description;
        }

        /// <summary>
        /// Provides a hash function for the 
        /// <see cref="NORREFEN.A2L.DynamicEnumValue"/> structure.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash comes from ValueType's default implementation and is not built from the ==
            // operator below.
            return base.GetHashCode();
        }

        /// <summary>
        /// Tests whether this <see cref="NORREFEN.A2L.DynamicEnumValue"/> structure is
        /// equal to a specified object.
        /// </summary>
        /// <param name="obj">
        /// An object to compare to this instance.
        /// </param>
        /// <returns>
        /// <b>true</b> if <i>obj</i> is a 
        /// <see cref="NORREFEN.A2L.DynamicEnumValue"/> structure equivalent 
        /// to this instance; otherwise, <b>false</b>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Any other object, or null, goes to ValueType.Equals and yields false.
            if (obj is DynamicEnumValue)
            {
                return this == (DynamicEnumValue)obj;
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Tests if two <see cref="NORREFEN.A2L.DynamicEnumValue"/> structures
        /// are equal.
        /// </summary>
        /// <param name="left">
        /// A <see cref="NORREFEN.A2L.DynamicEnumValue"/> structure.
        /// </param>
        /// <param name="right">
        /// A <see cref="NORREFEN.A2L.DynamicEnumValue"/> structure.
        /// </param>
        /// <returns>
        /// <b>true</b> if <i>left</i> and <i>right</i> represent 
        /// the same <see cref="NORREFEN.A2L.DynamicEnumValue"/> structure; 
        /// otherwise, <b>false</b>.
        /// </returns>
        public static bool operator ==(DynamicEnumValue left,
            DynamicEnumValue right)
        {
            // All three fields must match, and strings are compared ordinally and
            // case-sensitively. ("Off", 0, "") equals ("Off", 0, ""), but ("Off", 0, "") does not
            // equal ("Off", 0, null).
            return left.Name == right.Name
                && left.Value == right.Value
                && left.Description == right.Description;
        }

        /// <summary>
        /// Tests if two <see cref="NORREFEN.A2L.DynamicEnumValue"/> structures
        /// are not equal.
        /// </summary>
        /// <param name="left">
        /// A <see cref="NORREFEN.A2L.DynamicEnumValue"/> structure.
        /// </param>
        /// <param name="right">
        /// A <see cref="NORREFEN.A2L.DynamicEnumValue"/> structure.
        /// </param>
        /// <returns>
        /// <b>true</b> if <i>left</i> and <i>right</i> do not represent
        /// the same <see cref="NORREFEN.A2L.DynamicEnumValue"/> structure; 
        /// otherwise, <b>false</b>.
        /// </returns>
        public static bool operator !=(DynamicEnumValue left,
            DynamicEnumValue right)
        {
            // The exact negation of ==, so the same string rules apply.
            return !(left == right);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the 
        /// <see cref="NORREFEN.A2L.DynamicEnumValue"/> structure.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the 
        /// <see cref="NORREFEN.A2L.DynamicEnumValue"/> structure.
        /// </returns>
        public override string ToString()
        {
            // Starts from the full type name. Value is always appended after it, and null name or
            // description parts are left out. An empty description still prints ", Description: ".
            string result = base.ToString();
            result += (", Value: " + mValue.ToString());
            if (mName != null)
            {
                result += ", Name: " + mName;
            }
            if (mDescription != null)
            {
                result += ", Description: " + mDescription;
            }
            return result;
        }
    }
}
