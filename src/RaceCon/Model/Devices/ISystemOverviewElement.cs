using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Authority;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Is implemented by all objects that can be used within the System-Overview, like loggers or  (sub) vehicles.
    /// Carries all methods, that are needed to bridge (back) from the object's representation in the view (gui) 
    /// to it's contexts handler class (model).
    /// e.g.: show property dialog
    /// </summary>
    public interface ISystemOverviewElement
    {
        /// <summary>
        /// Gets a description of a supported device type
        /// </summary>
        /// <returns>name of device type as string</returns>
        string GetDeviceTypeName();

        /// <summary>
        /// Checks, if the element has a representation in the system-overview syste
        /// </summary>
        /// <returns>true, if repesentation is available, otherwise false</returns>
        bool HasSystemOverviewRepresentation { get; }

        /// <summary>
        /// gets the location where the element's representation is positioned within the system-overview grid
        /// </summary>
        /// <returns></returns>
        Point ScreenLocation { get; }

        /// <summary>
        /// gets the vehicle's current connection state
        /// </summary>
        ConnectionState ConnectionState { get; }

        /// <summary>
        /// Direction of the element.
        /// </summary>
        DirectionType Direction { get; }

        /// <summary>
        /// Device PID of the element.
        /// </summary>
        DevicePids MsiType { get; }

        string Name { get; }

        /// <summary>
        /// gets the the device's image that representing it's 2D view
        /// </summary>
        /// <returns></returns>
        Image getImageDevice2D();

        /// <summary>
        /// checks whether the given data can be dropped onto the element from the gui
        /// </summary>
        /// <returns></returns>
        bool canDropFromGui(DragDropEffects effect, IDataObject data);

        /// <summary>
        /// Gets the device controller for the device. can be applied for all vehicle, device and app elements.
        /// If the element does not own a controller, it should return the next level upwards, until
        /// it reaches project level: each project owns a DLP (which is the project's device controller)
        /// </summary>
        /// <returns></returns>
        IDeviceController GetDeviceController();
        /// <summary>
        /// provide device informatioin about this element (role, config)
        /// </summary>
        /// <returns></returns>
        BoxElement.DeviceDataType getDeviceData();

        /// <summary>
        /// gets the element's "authority", that means, if it is the focus of current edit functions and which edit type it's letting.
        /// This function should be overriden, if the element has own occurences, when edited.
        /// </summary>
        /// <returns></returns>
        AuthoritySystem getAuthoritySystem();

        /// <summary>
        /// gets the the state image index for this device
        /// </summary>
        /// <returns></returns>
        Int32 getStateImageIndex();

        /// <summary>
        /// gets the the state color for this device
        /// </summary>
        /// <returns></returns>
        Color getStateColor();

        /// <summary>
        /// gets the device's context menu items
        /// </summary>
        /// <param name="ribbonView"></param>
        /// <returns></returns>
        List<ToolStripItem> getCMItems(RibbonPageType ribbonView);
    }
}
