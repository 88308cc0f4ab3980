namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Baseclass for sheets that want to make use of *.Design.Common to get consistent interface presentation
    /// </summary>
    public class NORREFENMeasurementBaseSheet : MeasurementBaseSheet
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="view">Dockingview owning this sheet.</param>
        /// <param name="element">Viewmodel of the entity to display in this sheet.</param>
        public NORREFENMeasurementBaseSheet(BaseView view, Model.BoxElement element) : base(view, element)
        {
        }

        /// <summary>
        /// If sheet is bound to data then context menu will be available.
        /// </summary>
        public sealed override bool HasContextMenu => BoxElement != null;
    }
}
