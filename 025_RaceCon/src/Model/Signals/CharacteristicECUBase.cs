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
    }
}
