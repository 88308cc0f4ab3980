namespace RaceCon.Common
{
    /// <summary>
    /// The one value of a result that carries no data, as in Result&lt;Unit, TError&gt;.
    /// </summary>
    public readonly struct Unit
    {
        public static readonly Unit Default = default;

        public static readonly Unit Value = default;
    }
}
