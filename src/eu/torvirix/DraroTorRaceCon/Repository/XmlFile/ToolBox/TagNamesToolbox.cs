/*
 * String constants for the toolbox. The ALIAS_ values are display names for element categories,
 * elements, property sections and groups. The PARAM_ values are parameter keys. Because they are
 * const, each value is compiled into every assembly that uses it, so changing a value means
 * rebuilding all of those assemblies.
 */
namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox
{
    public class TagNamesToolbox
    {
        /// <summary>
        /// Category names, each followed by the names of the elements in that category.
        /// </summary>
        public const string ALIAS_NumericalCategory = "Numerical elements";
        public const string ALIAS_SimpleNumericalElement = "Simple numerical";

        public const string ALIAS_GraphCategory = "Graph elements";
        public const string ALIAS_BargraphElement = "Bargraph";

        public const string ALIAS_AlarmCategory = "Alarm elements";
        public const string ALIAS_AlarmElement = "Alarm";
        public const string ALIAS_AlarmIconElement = "Alarm Icon";

        public const string ALIAS_VisualElementsCategory = "Visual elements";
        public const string ALIAS_LabelElement = "Label element";
        public const string ALIAS_ImageElement = "Image element";

        /// <summary>
        /// Names of property sections shown for an element.
        /// </summary>
        public const string ALIAS_SizeAndPosition = "Size and position";
        public const string ALIAS_Appearance = "Appearance";
        public const string ALIAS_Format = "Format";
        public const string ALIAS_ConditionalFormatting = "Conditional formatting";

        /// <summary>
        /// Group names within a section. The upper and lower limit groups correspond to the
        /// PARAM_Upper and PARAM_Lower key sets further down.
        /// </summary>
        public const string ALIAS_GroupDummy = "DummyGroup";
        public const string ALIAS_GroupUpperLimit = "Upper limit";
        public const string ALIAS_GroupLowerLimit = "Lower limit";

        public const string ALIAS_Representation = "Representation";

        /// <summary>
        /// Geometry keys for position and size. The values x and y are the same strings as
        /// ToolboxXmlDefinition.XAtrribute and YAtrribute, but they are separate constants, so
        /// changing one set does not change the other.
        /// </summary>
        public const string PARAM_X = "x";
        public const string PARAM_Y = "y";
        public const string PARAM_W = "w";
        public const string PARAM_H = "h";
        /// <summary>
        /// Appearance keys: font, alignment, border, and colors for the element and for its title,
        /// border and text parts.
        /// </summary>
        public const string PARAM_FontSize = "font_size";
        public const string PARAM_ValueAligment = "alignment";
        public const string PARAM_BorderStyle = "border";
        public const string PARAM_ForegroundColor = "foregclr";
        public const string PARAM_BackgroundColor = "backgclr";
        public const string PARAM_Orientation = "orientation";
        public const string PARAM_Showtics = "showtics";
        public const string PARAM_TitleForegroundColor = "title_foregclr";
        public const string PARAM_TitleBackgroundColor = "title_backgclr";
        public const string PARAM_BorderForegroundColor = "border_foregclr";
        public const string PARAM_BorderBackgroundColor = "border_backgclr";
        public const string PARAM_TextForegroundColor = "text_foregclr";
        public const string PARAM_TextBackgroundColor = "text_backgclr";
        public const string PARAM_Image = "image";
        public const string PARAM_header = "header";
        public const string PARAM_Text = "text";
        /// <summary>
        /// Keys that bind an element to a channel and control how its value is shown: display type,
        /// decimals, range and tics.
        /// </summary>
        public const string PARAM_LinkedChannel = "channel";
        public const string PARAM_DisplayType = "displaytype";
        public const string PARAM_DecimalPlaces = "decimals";
        public const string PARAM_Min = "min";
        public const string PARAM_Max = "max";
        public const string PARAM_Tics = "tics";
        public const string PARAM_condition = "condition";


        /// <summary>
        /// Lower-limit key set. It has the same shape as the upper-limit set below: an enable flag,
        /// the limit, a reset hysteresis, and the border and colors to apply.
        /// </summary>
        public const string PARAM_LowerLimitEnable = "lower_limit_enable";
        public const string PARAM_LowerLimit = "lower_limit";
        public const string PARAM_LowerResetHyst = "lower_reset_hyst";
        public const string PARAM_LowerBorder = "lower_border";
        public const string PARAM_LowerForegclr = "lower_foregclr";
        public const string PARAM_LowerBackgclr = "lower_backgclr";

        public const string PARAM_UpperLimitEnable = "upper_limit_enable";
        public const string PARAM_UpperLimit = "upper_limit";
        public const string PARAM_UpperResetHyst = "upper_reset_hyst";
        public const string PARAM_UpperBorder = "upper_border";
        public const string PARAM_UpperForegclr = "upper_foregclr";
        public const string PARAM_UpperBackgclr = "upper_backgclr";

        /// <summary>
        /// Alarm behavior keys: reset and blink modes, then timing keys that each have an enable
        /// flag paired with a value key, and the channel used for alarm reset.
        /// </summary>
        public const string PARAM_ResetMode = "reset_mode";
        public const string PARAM_BlinkMode = "blink_mode";

        public const string PARAM_MinDisplayTimeEnable = "min_display_time_enable";
        public const string PARAM_MinDisplayTime = "min_display_time";
        public const string PARAM_AutoResetAfterEnable = "auto_reset_after_enable";
        public const string PARAM_AutoResetAfter = "auto_reset_after";
        public const string PARAM_RetriggerLockTimeEnable = "rettrigger_lock_time_enable";
        public const string PARAM_RetriggerLockTime = "rettrigger_lock_time";
        public const string PARAM_AlarmResetChannel = "alarm_reset_channel";


    }
}
