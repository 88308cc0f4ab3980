/*
 * Controls the program-archive file usage override for one device: whether the button is shown or
 * enabled, reading and writing the device flag, and widening the licensed file types while the
 * override is active. Writes go onto CmdStack as value-change commands that carry both the old and
 * the new flag. Device types in the multi-archive list are switched on their own. Any other device
 * is switched together with every sibling in the same vehicle that shares its DevicePartGuid,
 * after the user confirms through the injected operations object.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Licensing;

namespace RaceCon.Core
{
    public class PSTVRulesOverrideOperations : IPSTVRulesOverrideOperations
    {
        /// <summary>
        /// Returns true only when the user picks Yes; every other dialog result counts as a
        /// refusal.
        /// </summary>
        public bool AskForUserConfirmation(string message)
        {
            var answer = TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, message, string.Empty, TaskDialogButtons.YesNo);
            return answer == DialogResult.Yes;
        }
    }

    public class PSTVRulesOverrideController
    {
        /// <summary>
        /// The default and single-argument constructors use the dialog-based implementation; the
        /// third constructor accepts any implementation.
        /// </summary>
        private readonly IPSTVRulesOverrideOperations Operations;
        public Device Device { get; set; }

        /// <summary>
        /// Matched by exact runtime type, so a subclass of a listed type is treated as a multi-part
        /// device.
        /// </summary>
        static readonly Type[] DeviceTypesWithMultipleProgramArchives =
        {
            typeof(DeviceVCU),
            typeof(DeviceMS55),
            typeof(DeviceMS56),
            typeof(PlatformLoggerMS55),
            typeof(PlatformLoggerMS56),
            typeof(PlatformLoggerVCU)
        };

        public PSTVRulesOverrideController()
        {
            // Uses the parent Device of the first selected element. Device is null when nothing is
            // selected or that element has no Device parent, which disables the button and makes
            // the setter do nothing.
            Device = SelectionController.SelectedElements.Keys.FirstOrDefault()?.getParent<Device>();
            Operations = new PSTVRulesOverrideOperations();
        }

        public PSTVRulesOverrideController(Device device) : this(device, new PSTVRulesOverrideOperations())
        {}

        public PSTVRulesOverrideController(Device device, IPSTVRulesOverrideOperations operations)
        {
            Operations = operations;
            Device = device;
        }

        public bool ShowOverrideButton => LicenseVerifier.LicenseProperties.ShowPSTVOverrideButton;

        public bool EnableOverrideButton =>
            LicenseVerifier.LicenseProperties.EnablePSTVOverrideButton && Device != null;

        public bool OverrideActive
        {
            get
            {
                // The device's own flag must be set before any sibling is looked at.
                if (Device == null || !Device.OverrideProgramArchiveFileUsageRules)
                {
                    return false;
                }

                Type deviceType = Device.GetType();
                if (DeviceTypesWithMultipleProgramArchives.Contains(deviceType))
                {
                    return true;
                }

                // Siblings are the other direct Device children of the same vehicle that have an
                // equal DevicePartGuid.
                var relatedDevices =
                    Device.getVehicle().getDirectBoxElementList<Device>()
                        .Where(d => d != Device && d.DevicePartGuid == Device.DevicePartGuid)
                        .ToList();

                // All on an empty list is true, so a single-part device counts as active with just
                // its own flag. With two siblings, both must also have the flag set.
                return relatedDevices.All(d => d.OverrideProgramArchiveFileUsageRules);
            }

            set
            {
                if (Device == null)
                {
                    return;
                }

                Type deviceType = Device.GetType();

                string command = value ? "Set" : "Reset";
                // Records the current flag as the old value; the description reads, for example,
                // "Set PSV rules override for X.".
                var mainActionCmd = new CmdValueChanged(Device, "OverrideProgramArchiveFileUsageRules",
                    Device.OverrideProgramArchiveFileUsageRules, value, command + " PSV rules override for " + Device.Name + ".");

                if (DeviceTypesWithMultipleProgramArchives.Contains(deviceType))
                {
                    // Multi-archive types get a single command for this device and no confirmation
                    // prompt.
                    CmdStack.add(mainActionCmd);
                    return;
                }

                var relatedDevices = Device.getVehicle().getDirectBoxElementList<Device>()
                    .Where(d => d != Device && d.DevicePartGuid == Device.DevicePartGuid)
                    .ToList();

                // The prompt appears only when siblings exist; answering No leaves every flag
                // unchanged and pushes nothing.
                if (relatedDevices.Any())
                {
                    var answer = Operations.AskForUserConfirmation("The currently selected device is composed of multiple parts. Changing the override will affect all parts. Are you sure you want to continue?");
                    if (!answer)
                    {
                        return;
                    }
                }

                var relatedActionCmds =
                    relatedDevices.Select(d => new CmdValueChanged(d, "OverrideProgramArchiveFileUsageRules",
                        d.OverrideProgramArchiveFileUsageRules, value));

                // Sibling commands come first and the main command last. They are wrapped in one
                // CmdActionList that uses the main description, so the whole change is one stack
                // entry.
                var commands = relatedActionCmds.Append(mainActionCmd).Cast<ICmd>().ToList();

                var cmd = new CmdActionList(commands, mainActionCmd.Description);

                CmdStack.add(cmd);
            }
        }

        /// <summary>
        /// Returns computed set of allowed file types depending on the state of the override
        /// </summary>
        public Licensing.FileExtensions FileUsageWithOverride
        {
            get
            {
                Device device = Device;
                if (device == null)
                {
                    // With no device there is nothing to allow, whatever the license says.
                    return Licensing.FileExtensions.NULL;
                }


                var licensed = LicenseVerifier.computeAllowedDataFileTypes(Licensing.FileTypeCategory.ProgramArchiveContent);

                // Without an active override, the licensed set is returned unchanged.
                if (!OverrideActive)
                {
                    return licensed;
                }

                var fileTypes = licensed;

                // Each licensed type adds its companion type. For example, licensed SWCF|TTERM
                // with the override active gives SWCF|DESC|TTERM|TTERM_H.
                if (licensed.HasFlag(Licensing.FileExtensions.SWCF))
                {
                    fileTypes |= Licensing.FileExtensions.DESC;
                }

                if (licensed.HasFlag(Licensing.FileExtensions.SWCFG))
                {
                    fileTypes |= Licensing.FileExtensions.DESCG;
                }

                if (licensed.HasFlag(Licensing.FileExtensions.TTERM))
                {
                    fileTypes |= Licensing.FileExtensions.TTERM_H;
                }

                return fileTypes;
            }
        }
    }
}
