using System.ComponentModel;

namespace RaceCon.FileWriter.DDUXMLSupport
{
    /// <summary>
    /// The types a DDU XML display configuration is built from: modes, elements, pages, verbal tables.
    /// </summary>
    public static partial class DDUXMLDisplay
    {
        /// <summary>
        /// When an element of a DDU XML display shows. The alarm screens offer all but always.
        /// </summary>
        public enum VisMode
        {
            [Description("Always")]
            always,
            [Description("While the limit is exceeded")]
            limit,
            [Description("Until reset")]
            limit_resetable
        }

        /// <summary>
        /// How an alphanumeric element shows its value.
        /// </summary>
        public enum DispMode
        {
            [Description("Numeric")]
            normal,
            [Description("ASCII")]
            ascii,
            [Description("Verbal")]
            verbal,
            [Description("hh:mm:ss")]
            time_hh_mm_ss,
            [Description("mm:ss.ms")]
            time_mm_ss_ms,
            [Description("s.sss ms")]
            time_s_sss_ms,
            [Description("us.sss ms")]
            time_u_sss_ms
        }

        public enum BlinkModes
        {
            [Description("Off")]
            off,
            [Description("Slow")]
            slow,
            [Description("Fast")]
            fast
        }
    }
}
