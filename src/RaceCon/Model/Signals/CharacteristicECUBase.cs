namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Common base for characteristics that belong to an ECU.
    /// </summary>
    public abstract class CharacteristicECUBase : Characteristic
    {
        protected CharacteristicECUBase()
        {
        }

        /// <summary>
        /// Whether axis points keep the order their axis description (MONOTONY) asks for, in the
        /// order given. Only the x and y axes are checked; an axis without a description passes.
        /// </summary>
        public bool IsMonotonous(ValueRequestType requestType, double[] values, ValueObjectFormat format)
        {
            int axis = requestType == ValueRequestType.XAxis ? 0 : requestType == ValueRequestType.YAxis ? 1 : -1;
            var description = axis < 0 ? null : getA2LAxisDescription(axis);
            if (description == null || values == null)
                return true;
            for (int i = 1; i < values.Length; i++)
            {
                double step = values[i] - values[i - 1];
                bool ok;
                switch (description.Monotony)
                {
                    case RaceCon.A2L.MonotonyType.MON_INCREASE: ok = step >= 0; break;
                    case RaceCon.A2L.MonotonyType.MON_DECREASE: ok = step <= 0; break;
                    case RaceCon.A2L.MonotonyType.STRICT_INCREASE: ok = step > 0; break;
                    case RaceCon.A2L.MonotonyType.STRICT_DECREASE: ok = step < 0; break;
                    // either direction, kept over the whole axis
                    case RaceCon.A2L.MonotonyType.MONOTONOUS: ok = step * (values[values.Length - 1] - values[0]) >= 0; break;
                    case RaceCon.A2L.MonotonyType.STRICT_MON: ok = step != 0 && step * (values[values.Length - 1] - values[0]) > 0; break;
                    default: ok = true; break;
                }
                if (!ok)
                    return false;
            }
            return true;
        }
    }
}
