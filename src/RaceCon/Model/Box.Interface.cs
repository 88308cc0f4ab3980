using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.A2L;
using RaceCon.FunctionLayer.BoxModel;

namespace RaceCon.Model
{
    /// <summary>
    /// Project model seen by the editor: identity, file state, links between elements, device pages
    /// and IP conflict checks.
    /// </summary>
    public interface IBox
    {

        /// <summary>
        /// returns the identification of the Boxmodel.
        /// </summary>

        Guid ProjectId { get; }

        /// <summary>
        /// returns zipFileName to identify correct license.
        /// </summary>
        String LicenseNameReference { get; }

        /// <summary>
        /// Contains a bool indicating whether the user changed something since the last save
        /// </summary>
        bool IsDirty { get; set; }

        /// <summary>
        /// Denotes if the box is to work online (communicate via physical interfaces)
        /// or offline (communicate with mock classes).
        /// </summary>
        bool WorkOffline { get; set; }

        /// <summary>
        /// Returns the path to the directory where the boxmodel has been expanded
        /// </summary>
        String ExpandedFilesPath { get; }

        /// <summary>
        /// returns the name of the project
        /// </summary>
        String ProjectName { get; }

        /// <summary>
        /// Returns the name of the opened project file (*.studio), may be null.
        /// </summary>
        string OpenProjectFileName { get; }

        /// <summary>
        /// Returns the version string of the studio version last used to write the project.
        /// </summary>
        String VersionLastWritten { get; }

        /// <summary>
        /// Returns a dictionary of available a2l-compu-method names and definitions read from a previously loaded a2l-file.
        /// </summary>
        IDictionary<string, A2LCompuMethod> getAvailableA2lCompuMethods();

        /// <summary>
        /// returns all Links that depend on the base element.
        /// i.e. child links
        /// </summary>
        List<Link> getChildLinks(BoxElement baseElement);

        /// <summary>
        /// Returns a list of elements that are linked to the source one level deep.
        /// </summary>
        /// <param name="source">Describes a source element that is referenced by other elements via links.</param>
        /// <returns>A list of elements that are linked to the source element one level deep.</returns>
        List<BoxElement> getDirectLinkedElements(BoxElement source);

        /// <summary>
        /// Enforce all the devices to be in workpage 
        /// </summary>
        /// <param name="page">contains the page identifier into which all devices have to be moved to</param>
        void forceDevicesToWorkpage(DevicePage page);

        /// <summary>
        /// Invokes a new IP conflict check.
        /// </summary>
        void checkForIPAddressConflicts();

        /// <summary>
        /// Enables or disables detecting of conflicts between IP addresses of the devices.
        /// </summary>
        /// <param name="enable"></param>
        void EnableIpConflictCheck(bool enable);
    }
}
