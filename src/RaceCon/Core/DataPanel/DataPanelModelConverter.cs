/*
 * Turns a BoxElement into a DataPanelModel by reading its protection, visibility, color, filter,
 * document and link state in one pass, plus a coarse kind taken from its runtime type.
 */
using RaceCon.Model;

namespace RaceCon.Core.DataPanel
{
    public static class DataPanelModelConverter
    {
        /// <summary>
        /// Id takes the inner Id of the element's identifier, and IsLoggingGroupECU is true for
        /// LoggingGroupC60ECU instances, including subclasses.
        /// </summary>
        public static DataPanelModel ConvertToDataPanelModel(this BoxElement boxElement)
        {
            return new DataPanelModel
            {
                Id = boxElement.Id.Id,
                IsProtected = boxElement.IsProtected(false),
                IsNameEditable = boxElement.isNameEditable(),
                IsDataVisible = boxElement.isDataVisible(false),
                VisibilityState = boxElement.getVisibilityState(),
                VisibilityType = boxElement.getVisibilityType(true),
                ForegroundColor = boxElement.GetBoxElementForegroundColor(true),
                Type = boxElement.ToDataPanelModelType(),
                FilterType = boxElement.getFilterType(),
                HasDocument = boxElement.hasDocument(),
                LinkType = boxElement.getLinkType(),
                IsLoggingGroupECU = boxElement is Model.Devices.LoggingGroupC60ECU,
            };
        }

        /// <summary>
        /// Vehicle is tested before Device, so an instance of both becomes Vehicle, and every other
        /// element falls back to Element.
        /// </summary>
        private static ModelType ToDataPanelModelType(this BoxElement boxElement)
        {
            if (boxElement is Model.Vehicles.Vehicle)
            {
                return ModelType.Vehicle;
            }

            if (boxElement is Model.Devices.Device)
            {
                return ModelType.Device;
            }

            return ModelType.Element;
        }
    }
}
