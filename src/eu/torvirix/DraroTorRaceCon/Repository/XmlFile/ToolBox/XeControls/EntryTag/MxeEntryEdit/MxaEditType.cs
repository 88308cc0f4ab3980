/*
 * Defines the edit-control type names and one option class per kind. MxeEntryEdit wraps a single
 * option object constrained to DynamicEditTypeDictionary, and each subclass adds fixed properties
 * for its kind. The base derives from DynamicObject, so through a dynamic reference the declared
 * properties bind first, and any other member name is stored in or read from a shared per-instance
 * dictionary.
 */
using System;
using System.Collections.Generic;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxaEntryEditType;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.SectionTag;

namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxeEntryEdit
{
    public class MxaEditType
    {
        public const string NUMERIC_UP_DOWN = "NumericUpDown";
        public const string DROP_DOWN = "DropDown";
        public const string CHECK_BOX = "CheckBox";  
        public const string TEXT_BOX = "TextBox";
        public const string SLIDER = "Slider";
        public const string COLOR_BOX = "ColorBox";
        public const string FILE_OPEN = "FileOpen";
        public const string GRID = "Grid";
        public const string TICK_DIALOG_BUTTON = "TickDialogButton";
        public const string RECTANGLE = "Rectangle";
    }

    /// <summary>
    /// Wraps one option object. The constraint restricts T to DynamicEditTypeDictionary subclasses,
    /// and MxaType can be replaced after construction.
    /// </summary>
    public class MxeEntryEdit<T> where T : DynamicEditTypeDictionary
    {
        public MxeEntryEdit(T mxaType)
        {
            MxaType = mxaType;
        }

        public T MxaType { get; set; }
    }

}

namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxaEntryEditType
{
    public class DynamicEditTypeDictionary : System.Dynamic.DynamicObject
    {
        /// <summary>
        /// Backing store for dynamic members, keyed by member name with the default case-sensitive
        /// comparer. It is protected, so subclasses can read it too.
        /// </summary>
        protected Dictionary<string, object> dic = new Dictionary<string, object>();

        /// <summary>
        /// Returns false when no value was stored under the name, and the dynamic call then throws
        /// a RuntimeBinderException. For example, reading item.Foo before any item.Foo assignment
        /// fails.
        /// </summary>
        public override bool TryGetMember(System.Dynamic.GetMemberBinder binder, out object result)
        {
            return dic.TryGetValue(binder.Name, out result);
        }

        public override bool TrySetMember(System.Dynamic.SetMemberBinder binder, object value)
        {
            // The indexer overwrites any earlier value under the same name instead of throwing,
            // and returning true marks the assignment as handled, so every dynamic assignment
            // succeeds, null included.
            dic[binder.Name] = value;
            return true;
        }

    }

    public class MxaEditTypeCheckBox : DynamicEditTypeDictionary
    {
        public string MxaValue { get; set; }
    }

    public class MxaEditTypeColorBox : DynamicEditTypeDictionary
    {
        public string MxaValue { get; set; }
    }

    public class MxaEditTypeComboBox : DynamicEditTypeDictionary
    {
        public MxaEditTypeComboBox()
        {
            // Both lists are created here, so they are not null unless reassigned.
            MxeFilter = new List<String>();
            MxeItem = new List<MxeEntryEditItem>();
        }

        public string MxaSource { get; set; }
        public string MxaStyle { get; set; }
        public string MxaDefaultValue { get; set; }
        public List<string> MxeFilter { get; set; }
        public List<MxeEntryEditItem> MxeItem { get; set; }
    }

    public class MxaEditTypeFileOpen : DynamicEditTypeDictionary
    {
        public string MxaFilemask { get; set; }
    }

    public class MxaEditTypeGrid : DynamicEditTypeDictionary
    {
        /// <summary>
        /// Columns keyed by string. This is a public field that the constructor creates empty.
        /// </summary>
        public Dictionary<string, MxeColumn> MxeColumns;

        public MxaEditTypeGrid()
        {
            MxeColumns = new Dictionary<string, MxeColumn>();
        }

        public string MxaMin { get; set; }
        public string MxaMax { get; set; }
    }

    public class MxaEditTypeNumericUpDown : DynamicEditTypeDictionary
    {
        public string MxaMin { get; set; }
        public string MxaMax { get; set; }
        public string MxaDecimalPlaces { get; set; }
        public string MxaValue { get; set; }
    }

    public class MxaEditTypeRectangle : DynamicEditTypeDictionary
    {
        public MxaEditTypeRectangle()
        {
            // Starts as an empty list of named limits, not null.
            MxeLimit = new List<MxeEntryEditLimit>();
        }

        public List<MxeEntryEditLimit> MxeLimit { get; set; }
    }

    public class MxaEditTypeSlider : DynamicEditTypeDictionary
    {
        public string MxaMin { get; set; }
        public string MxaMax { get; set; }
    }

    public class MxaEditTypeTextBox : DynamicEditTypeDictionary
    {
        public string MxaLength { get; set; }
        public string MxaValue { get; set; }
    }

    public class MxaEditTypeTicDialogButton : DynamicEditTypeDictionary
    {
        /// <summary>
        /// Nested sections keyed by name, of the same MxeSection type that elements use, so a tick
        /// dialog can carry its own section tree.
        /// </summary>
        public Dictionary<string, MxeSection> InnerTicksSection;

        public MxaEditTypeTicDialogButton()
        {
            InnerTicksSection = new Dictionary<string, MxeSection>();
        }
    }
}
