namespace GardeVik
{
    /// <summary>
    /// A list item that the user may edit from the combo box that shows it (its edit button).
    /// </summary>
    public interface IImageListObjectEditable
    {
        bool IsEditable { get; }
    }
}
