namespace GardeVik
{
    /// <summary>
    /// An item that gives the tooltip shown for it.
    /// </summary>
    public interface IToolTipProvider
    {
        string GetToolTipString();
    }
}
