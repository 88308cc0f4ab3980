/*
 * Describes one data-set column: internal name, display name, data type, skip flag, default value
 * and visibility. Every constructor chains down to the two-argument one, which sets name, display
 * name and type. Each longer overload then adds its own values on top, in order.
 */
using System;

namespace NORREFEN.A2L.Design
{
    internal class DataSetColumn
    {
        private string mDisplayName = string.Empty;
        private bool mSkip;
        /// <summary>
        /// Every constructor overwrites this initializer with the type argument, even when that
        /// argument is null.
        /// </summary>
        private Type mDataType = typeof(string);
        private string mName = string.Empty;
        private string mDefaultValue = string.Empty;
        private bool mVisible;

        /// <summary>
        /// Chain example: (name, type, true, "0", true) runs the two-argument body, then sets Skip
        /// = true, then DefaultValue = "0", then Visible = true.
        /// </summary>
        public DataSetColumn(string name, Type type, bool skip, string defaultValue, bool visible)
            : this(name, type, skip, defaultValue)
        {
            Visible = visible;
        }
        public DataSetColumn(string name, Type type, bool skip, string defaultValue)
            : this(name, type, skip)
        {
            DefaultValue = defaultValue;
        }
        public DataSetColumn(string name, Type type, bool skip)
            : this(name, type)
        {
            Skip = skip;
        }

        /// <summary>
        /// Leaves DefaultValue null because it skips the overload that sets it.
        /// </summary>
        public DataSetColumn(string name, Type type, bool skip, bool visible)
            : this(name, type, skip)
        {
            Visible = visible;
        }
        public DataSetColumn(string name, Type type, string defaultValue)
            : this(name, type)
        {
            DefaultValue = defaultValue;
        }
        /// <summary>
        /// DefaultValue is set to null here, replacing the string.Empty initializer. Overloads that
        /// take no default value therefore leave it null, not empty. Visible stays false unless an
        /// overload passes it in.
        /// </summary>
        public DataSetColumn(string name, Type type)
        {
            Name = name;
            // The display name starts out as the internal name and can be changed on its own
            // later.
            DisplayName = name;
            DataType = type;
            DefaultValue = null;
        }


        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value; }
        }


        public bool Skip
        {
            get { return mSkip; }
            set { mSkip = value; }
        }

        public Type DataType
        {
            get { return mDataType; }
            set { mDataType = value; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string DefaultValue
        {
            get { return mDefaultValue; }
            set { mDefaultValue = value; }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }
    }
}
