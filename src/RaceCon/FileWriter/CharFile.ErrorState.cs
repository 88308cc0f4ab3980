using RaceCon.Model.Devices;

namespace RaceCon.FileWriter
{
    public sealed partial class CharFile
    {
        public abstract partial class BaseValue
        {
            /// <summary>
            /// Result of checking this value against a control unit's characteristic before import
            /// (Valid until checked); the second state is that of the value's axis.
            /// </summary>
            public Ecu.CharValueState FirstErrorState { get; set; }

            public Ecu.CharValueState SecondErrorState { get; set; }
        }
    }
}
