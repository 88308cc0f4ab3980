/*
 * Fixed string keys for display element properties. Readers and writers share these constants, so
 * every part of the code spells each key the same way.
 */
namespace DraroTorRaceCon.DDUXEditor.DLL.Model
{
    public static class PropertyType
    {
        public const string Template = "TemplateOfCtrl";
        public const string ElementType = "TypeOfDisplayElement";

        /// <summary>
        /// The geometry keys are plain lowercase names, unlike the two CamelCase keys above.
        /// </summary>
        public const string Width = "width";
        public const string Height = "height";
        public const string XPos = "x";
        public const string YPos = "y";

        public const string Text = "text";
        public const string Title = "title";
        public const string Ticks = "ticks";
        public const string Min = "value_min";
        public const string Max = "value_max";
        public const string TickMode = "tick_mode";
        public const string File = "file";
        public const string FgFile = "fg_file";
        public const string Rectangle = "bounds";
        public const string DecimalPlaces = "decimals";

        /// <summary>
        /// Alarm position and size use their own keys, separate from the width, height, x and y
        /// keys.
        /// </summary>
        public const string Alarm_X = "posx";
        public const string Alarm_Y = "posy";
        public const string Alarm_With = "posw";
        public const string Alarm_Height = "posh";
    }
}
