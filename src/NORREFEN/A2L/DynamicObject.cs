using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Security.Permissions;

namespace NORREFEN.A2L
{
    /// <summary>
    /// The A2L DynamicObject element.
    /// Use objects of this class to construct a dynamic metadata type.
    /// </summary>
    [Serializable]
    public class DynamicObject : Dictionary<string, DynamicObject>, ICloneable
    {
        /// <summary>
        /// Holds the SerializationInfo from the serialization constructor until OnDeserialization.
        /// The extra fields are read there, after base.OnDeserialization has restored the
        /// dictionary entries.
        /// </summary>
        SerializationInfo Info;

        /// <summary>
        /// Creates a new instance of the <see cref="DynamicObject"/> class.
        /// </summary>
        public DynamicObject()
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="DynamicObject"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="DynamicObject"/>.
        /// </param>
        public DynamicObject(string name)
            : this()
        {
            mName = name;
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected DynamicObject(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Only stored here. Reading the fields is deferred to OnDeserialization.
            Info = info;
        }

        private string mName;
        /// <summary>
        /// The name of the dynamic object.
        /// </summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        private Type mDataType;
        /// <summary>
        /// The .NET data type of the value object.
        /// </summary>
        public Type DataType
        {
            get { return mDataType; }
            set { mDataType = value; }
        }

        private object mValue;
        /// <summary>
        /// The current value.
        /// </summary>
        public object Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        private bool mIsEnum;
        /// <summary>
        /// If true, the current value is an enumeration.
        /// </summary>
        public bool IsEnum
        {
            get { return mIsEnum; }
            set { mIsEnum = value; }
        }

        /// <summary>
        /// Replaced wholesale during deserialization, so code that keeps a reference to this
        /// collection across deserialization holds the old instance.
        /// </summary>
        private Collection<DynamicEnumValue> mEnumValues =
            new Collection<DynamicEnumValue>();
        /// <summary>
        /// Gets the enumeration values.
        /// </summary>
        public Collection<DynamicEnumValue> EnumValues
        {
            get { return mEnumValues; }
        }

        /// <summary>
        /// Checks whether a dynamic object exsits.
        /// </summary>
        /// <param name="keys">
        /// Keys to search.
        /// </param>
        public bool Exists(params string[] keys)
        {
            // A null or empty key path never matches. The result is false rather than a check of
            // this object itself.
            if (keys == null || keys.Length == 0)
            {
                return false;
            }
            // The keys form a path from this object downwards. Exists("a", "b") is true only if
            // child "a" exists and has a child "b".
            return Exists(0, keys);
        }

        /// <summary>
        /// Get an dynamic object of the dictionary.
        /// </summary>
        /// <param name="keys">
        /// Keys to search.
        /// </param>
        /// <returns>
        /// The searched <see cref="NORREFEN.A2L.DynamicObject"/> object or null if the object 
        /// isn´t exiting.
        /// </returns>
        public DynamicObject GetDynamicObject(params string[] keys)
        {
            if (keys == null || keys.Length == 0)
            {
                return null;
            }
            // Resolves the same kind of key path. Returns null as soon as any step is missing.
            return GetDynamicObject(0, keys);
        }

        /// <summary>
        /// Get an value of the dictionary.
        /// </summary>
        /// <param name="keys">
        /// Keys to search.
        /// </param>
        /// <returns>
        /// The searched value or null if the value does´t exist.
        /// </returns>
        public object GetValue(params string[] keys)
        {
            if (keys == null || keys.Length == 0)
            {
                return null;
            }
            // Returns the Value of the object at the end of the path. Null means either the path
            // is missing or that object's Value is null; the two cases are not distinguished.
            return GetValue(0, keys);
        }

        /// <summary>
        /// Get a print string of the dictionary. 4 spaces are used to visualize 
        /// the hierarchy of the dictionary items.
        /// </summary>
        /// <returns>
        /// A print string of the <see cref="NORREFEN.A2L.DynamicObject"/>.
        /// </returns>
        public string Print()
        {
            // Uses 4 spaces per level, so a grandchild line starts with 8 spaces.
            return Print(4);
        }

        /// <summary>
        /// Get a print string of the dictionary.
        /// </summary>
        /// <param name="indentSize">
        /// The number of spaces used to visualize the hierarchy of the
        /// dictionary items.
        /// </param>
        /// <returns>
        /// A print string of the <see cref="NORREFEN.A2L.DynamicObject"/>.
        /// </returns>
        public string Print(int indentSize)
        {
            return Print(0, indentSize);
        }

        /// <summary>
        /// Get the name of the enum value if the current object is an enumeration.
        /// </summary>
        public string GetEnumName(long value)
        {
            // Linear search in insertion order. If two entries share a value, the first one's name
            // is returned. Returns null when there is no match.
            foreach (DynamicEnumValue item in mEnumValues)
            {
                if (item.Value == value)
                {
                    return item.Name;
                }
            }
            return null;
        }

        /// <summary>
        /// Get the value of the enum name if the current object is an enumeration.
        /// </summary>
        public long GetEnumValue(string name)
        {
            foreach (DynamicEnumValue item in mEnumValues)
            {
                // Ordinal, case-sensitive comparison, so "On" does not match "ON".
                if (string.CompareOrdinal(item.Name, name) == 0)
                {
                    return item.Value;
                }
            }
            // long.MinValue marks "not found". An entry whose real value is long.MinValue cannot
            // be told apart from a miss.
            return long.MinValue;
        }

        /// <summary>
        /// Get the description of the enum value if the current object is an enumeration.
        /// </summary>
        public string GetEnumDescription(long value)
        {
            // The first entry with a matching value wins. Returns null when nothing matches.
            foreach (DynamicEnumValue item in mEnumValues)
            {
                if (item.Value == value)
                {
                    return item.Description;
                }
            }
            return null;
        }

        /// <summary>
        /// Get the description of the enum value if the current object is an enumeration.
        /// </summary>
        public string GetEnumDescription(string name)
        {
            foreach (DynamicEnumValue item in mEnumValues)
            {
                // Ordinal, case-sensitive match on the name. The first match wins.
                if (string.CompareOrdinal(item.Name, name) == 0)
                {
                    return item.Description;
                }
            }
            return null;
        }

        #region Privates
        private bool Exists(int index, string[] keys)
        {
            // The last key is checked with ContainsKey. Only intermediate keys need the child
            // object to recurse into.
            if (index == keys.Length - 1)
            {
                return ContainsKey(keys[index]);
            }
            else
            {
                DynamicObject obj;
                if (TryGetValue(keys[index], out obj))
                {
                    // Each recursion step moves one key and one level down.
                    return obj.Exists(index + 1, keys);
                }
                return false;
            }
        }

        private DynamicObject GetDynamicObject(int index, string[] keys)
        {
            DynamicObject obj;
            if (TryGetValue(keys[index], out obj))
            {
                // A missing key at any level ends the search with null.
                if (index == keys.Length - 1)
                {
                    return obj;
                }
                else
                {
                    return obj.GetDynamicObject(index + 1, keys);
                }
            }
            return null;
        }

        private object GetValue(int index, string[] keys)
        {
            DynamicObject obj;
            if (TryGetValue(keys[index], out obj))
            {
                if (index == keys.Length - 1)
                {
                    // Returns the Value property of the final object, not the object itself.
                    return obj.Value;
                }
                else
                {
                    return obj.GetValue(index + 1, keys);
                }
            }
            return null;
        }

        private string Print(int indentLevel, int indentSize)
        {
            StringBuilder result = new StringBuilder(100);
            // This object's own line comes first, then its children one indent level deeper,
            // recursively.
            result.Append(PrintProperties(indentLevel, indentSize));
            result.AppendLine();
            result.Append(PrintValues(indentLevel + 1, indentSize));
            return result.ToString();
        }

        private string PrintProperties(int indentLevel, int indentSize)
        {
            StringBuilder result = new StringBuilder(100);
            // The indent is level times size spaces. For example, level 2 with size 4 gives 8
            // spaces.
            string identSpace = string.Empty.PadLeft(
                indentLevel * indentSize);
            result.Append(identSpace);
            result.Append(mName);
            if (mDataType != null)
            {
                result.Append(" ");
                result.Append(mDataType.ToString());
            }
            // The value and the enum annotation are written only when Value is set.
            if (mValue != null)
            {
                result.Append(" ");
                result.Append(mValue.ToString());
                if (mIsEnum)
                {
                    result.Append(" IsEnum");
                    try
                    {
                        // Only InvalidCastException is caught. A string that is not a number
                        // raises FormatException, and an out-of-range value raises
                        // OverflowException; both propagate out of Print.
                        long dval = Convert.ToInt64(mValue, 
                            CultureInfo.InvariantCulture);
                        result.Append(" (");
                        // GetEnumName returns null for an unmatched value, and appending null adds
                        // nothing. Value 5 with no matching entry therefore prints " 5 IsEnum ()".
                        result.Append(GetEnumName(dval));
                        result.Append(")");
                    }
                    catch (InvalidCastException)
                    {
                        // ignore
                    }
                }
            }
            return result.ToString();
        }

        private string PrintValues(int indentLevel, int indentSize)
        {
            StringBuilder result = new StringBuilder(100);
            // Children print in the dictionary's enumeration order, which is not a sort order.
            foreach (DynamicObject item in Values)
            {
                result.Append(item.Print(indentLevel, indentSize));
            }
            return result.ToString();
        }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Serialization.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand,
            Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info,
            StreamingContext context)
        {
            // The base writes the dictionary entries. The five extra fields are added under fixed
            // names, and those names must match the ones read in OnDeserialization.
            base.GetObjectData(info, context);
            info.AddValue("Name", mName);
            info.AddValue("DataType", mDataType);
            info.AddValue("Value", mValue);
            info.AddValue("IsEnum", mIsEnum);
            // Stored with its declared collection type, the same type OnDeserialization asks for.
            info.AddValue("EnumValues", mEnumValues,
                typeof(Collection<DynamicEnumValue>));
        }

        /// <summary>
        /// Deserialization.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            // The base restores the dictionary entries first. The extra fields are read
            // afterwards.
            base.OnDeserialization(sender);
            // Info is null when the object was not built by the serialization constructor, or when
            // it has already been processed. In both cases nothing is read.
            if (Info != null)
            {
                mName = Info.GetString("Name");
                mDataType = (Type)Info.GetValue("DataType",
                    typeof(Type));
                mValue = Info.GetValue("Value", typeof(object));
                mIsEnum = Info.GetBoolean("IsEnum");
                // Replaces the collection created by the field initializer with the deserialized
                // one.
                mEnumValues = (Collection<DynamicEnumValue>)
                    Info.GetValue("EnumValues",
                    typeof(Collection<DynamicEnumValue>));
                // Cleared so that a second OnDeserialization call does not read the stored data
                // again.
                Info = null;
            }
        }
        #endregion

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the 
        /// <see cref="DynamicObject"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the 
        /// <see cref="DynamicObject"/>. 
        /// </returns>
        public override string ToString()
        {
            string result = base.ToString();
            result += ", Name: " + mName;
            if (mDataType != null)
            {
                result += ", DataType: " + mDataType.ToString();
            }
            if (mValue != null)
            {
                result += ", Value: " + mValue.ToString();
            }
            return result;
        }

        #region Methods
        /// <summary>
        /// Low-level member to copy the members of the A2L dynamic
        /// object within the <see cref="Clone()"/> method.
        /// </summary>
        /// <param name="clone">
        /// A new object to fill.
        /// </param>
        protected void Clone(DynamicObject clone)
        {
            clone.mName = mName;
            // The Type reference is shared. Type objects are not copied.
            clone.mDataType = mDataType;
            // The value is copied only if it implements ICloneable. Otherwise the same reference
            // is shared; boxed primitives are immutable, so sharing them is harmless. String.Clone
            // returns the same instance.
            ICloneable value = (mValue as ICloneable);
            if (value != null)
            {
                clone.mValue = value.Clone();
            }
            else
            {
                clone.mValue = mValue;
            }
            clone.mIsEnum = mIsEnum;
            foreach (DynamicEnumValue item in mEnumValues)
            {
                // DynamicEnumValue is a struct, so each Add stores a copy into the clone's own
                // collection.
                clone.mEnumValues.Add(item);
            }
            foreach (KeyValuePair<string, DynamicObject> item in this)
            {
                // Each child is cloned recursively under the same key, so the whole subtree is
                // copied.
                clone.Add(item.Key, item.Value.Clone());
            }
        }
        #endregion

        /// <summary>
        /// Creates a deep copy of the <see cref="DynamicObject"/> instance.
        /// </summary>
        /// <returns>
        /// A new instance.
        /// </returns>
        public DynamicObject Clone()
        {
            // Always creates a plain DynamicObject. A derived type can call the protected
            // Clone(DynamicObject) to fill an instance of its own type.
            DynamicObject clone = new DynamicObject();
            Clone(clone);
            return clone;
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
