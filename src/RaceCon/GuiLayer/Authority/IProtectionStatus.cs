namespace RaceCon.GuiLayer.Authority
{
    using System;

    using RaceCon.DeviceLayer;
    using RaceCon.Common;

    /// <summary>
    /// Tiny interface for querying the status of the unlocked protection sections.
    /// </summary>
    public interface IProtectionStatus
    {
        /// <summary>
        /// Gets a bit mask of all currently locked sections.
        /// </summary>
        ProtSections LockedSections { get; }

        /// <summary>
        /// Determines whether the specified sections are all unlocked.
        /// </summary>
        /// <param name="sections">Sections to unlock.</param>
        /// <returns>
        /// <c>true</c> if the specified sections are all unlocked; otherwise, <c>false</c>.
        /// </returns>
        bool AreSectionsUnlocked(ProtSections sections);

        /// <summary>
        /// Determines whether the specified sections are all locked.
        /// </summary>
        /// <param name="sections">Sections to lock.</param>
        /// <returns>
        /// <c>true</c> if the specified sections are all locked; otherwise, <c>false</c>.
        /// </returns>
        bool AreSectionsLocked(ProtSections sections);

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        string ToString();
    }
}
