/*
 * Holds the element, attribute and value names used to read and write the display XML file. Each
 * constant is a compile-time string, so callers get the literal text. Names must match the file
 * exactly, so changing a value changes the format that is written and expected. Several names
 * repeat across the display, menu and function groups, which means one XML name can mean different
 * things depending on where it appears.
 */
namespace RaceCon.FunctionLayer.BoxModel.Definitions.Xml
{
    public static class DisplayXmlDefinition
    {
        /// <summary>
        /// The file name is stored without a directory, so callers must combine it with a folder
        /// themselves.
        /// </summary>
        public const string DisplayXmlFileName = "display.xml";
        public const string DisplayTag = "Display";
        public const string BrightnessTag = "Brightness";
        public const string PercentTag = "perc";
        public const string BrightnessInputTag = "BrightnessInput";
        public const string ResetInputTag = "ResetInput";
        public const string PageInputTag = "PageInput";
        public const string AlarmInputTag = "AlarmInput";
        /// <summary>
        /// "ChInput" is also the value of MenuItemChannelInput, so both constants name the same XML
        /// element.
        /// </summary>
        public const string ChannelInputTag = "ChInput";
        public const string VerbalTablesTag = "VerbTabs";
        public const string VerbalTableTag = "VerbTab";
        public const string TableTag = "Tab";
        public const string PageSetTag = "PageSet";
        public const string ControlTag = "Control";
        public const string AlarmsTag = "Alarms";
        public const string PageTag = "Page";
        public const string AllPagesTag = "AllPages";
        public const string AlarmAreaTag = "AlarmArea";
        public const string VariableTag = "Var";
        public const string MenuTag = "Menu";
        public const string MenuPageTag = "MenuPage";
        public const string MenuElementTag = "MenuElement";
        public const string MenuShowMenuInput = "StartInput";
        public const string MenuHideMenuInput = "EndInput";
        public const string MenuKeyUpInput = "UpInput";
        public const string MenuKeyDownInput = "DownInput";
        public const string MenuSelectInput = "SelectInput";
        public const string MenuItemChannelInput = "ChInput";
        public const string MenuItemChannelLink = "LinkInput";
        /// <summary>
        /// The version and resolution attributes are read and written as plain strings here, so any
        /// numeric parsing happens wherever they are used.
        /// </summary>
        public const string VersionAttribute = "version";
        public const string VerticalResolutionAttribute = "y_res";
        public const string HorizontalResolutionAttribute = "x_res";
        public const string ValueAttribute = "value";
        public const string TypeAttribute = "type";
        public const string DisplayTypeAttribute = "displayType";
        public const string DecimalsAttribute = "decimals";
        /// <summary>
        /// There are six quantization attributes, named a to f. The same six letters appear in
        /// EventXmlDefinitions, so the two files use one naming scheme.
        /// </summary>
        public const string QuantizationAAttribute = "a";
        public const string QuantizationBAttribute = "b";
        public const string QuantizationCAttribute = "c";
        public const string QuantizationDAttribute = "d";
        public const string QuantizationEAttribute = "e";
        public const string QuantizationFAttribute = "f";
        public const string AddressAttribute = "adr";
        public const string MaskAttribute = "mask";
        public const string NameAttribute = "name";
        public const string DefaultAttribute = "default";
        public const string UnitAttribute = "unit";
        public const string NumberAttribute = "num";
        public const string ParentAttribute = "parent";
        public const string TitleAttribute = "title";
        public const string StringAttribute = "str";
        public const string TemplateAttribute = "template";
        public const string IndexAttribute = "idx";
        public const string BackgroundColorAttribute = "bg_color";
        public const string XPosAttribute = "x";
        public const string YPosAttribute = "y";
        public const string WidthAttribute = "w";
        public const string HeightAttribute = "h";
        public const string VariableTableAttribute = "vtab";
        /// <summary>
        /// Values from here on are attribute contents, not tag names. A type or function attribute
        /// is compared against these strings.
        /// </summary>
        public const string ChannelValue = "channel";
        public const string FunctionLabelValue = "label";
        /// <summary>
        /// "pageset" is also MenuItemPageSetEventNameValue, and "eventname" is also
        /// MenuItemGenericEventNameValue. Function values and menu item values therefore share
        /// these strings.
        /// </summary>
        public const string FunctionPagesetValue = "pageset";
        public const string FunctionNavigationValue = "nav";
        public const string FunctionEventNameValue = "eventname";
        public const string FunctionSpecialFunctionValue = "special_function";
        public const string FunctionResetLapDistValue = "reset_lapdist";
        public const string FunctionResetLapValue = "reset_lap";
        public const string FunctionResetOutingValue = "reset_outing";
        public const string FunctionResetBestLaptimeValue = "reset_best_laptime";
        /// <summary>
        /// These menu item values are matched as raw strings, so the comparison is case-sensitive
        /// unless the caller changes that.
        /// </summary>
        public const string MenuItemLabelNameValue = "text";
        public const string MenuItemNavigationNameValue = "jumpto";
        public const string MenuItemGenericEventNameValue = "eventname";
        public const string MenuItemPageSetEventNameValue = "pageset";
        public const string MenuItemTriggeredEventIndex = "measIdx";
    }
}
