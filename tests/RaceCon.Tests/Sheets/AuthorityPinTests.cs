using System.Collections.Generic;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer.Authority;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Sheets
{
    /// <summary>
    /// The authority system's unlock (AuthoritySystem.doUnlock, behind the unlock dialogs): the PINs
    /// stored with the device in the project are sent per section to the unit, which checks them
    /// against its own.
    /// </summary>
    [Collection("Project model")]
    public class AuthorityPinTests
    {
        /// <summary>A unit with a PIN per section, all locked; it unlocks a section on its own PIN only.</summary>
        private sealed class PinUnit : IProtectedDevice
        {
            /// <summary>
            /// One PIN per section. The indexer throws if a section was never given one.
            /// </summary>
            public readonly Dictionary<PEPResource, uint> Pins = new Dictionary<PEPResource, uint>();
            /// <summary>
            /// Starts with all three sections locked and a PIN present for each.
            /// </summary>
            public PEPPinState State = PEPPinState.DAQLocked | PEPPinState.CALLocked | PEPPinState.PGMLocked
                                       | PEPPinState.DAQPinExists | PEPPinState.CALPinExists | PEPPinState.PGMPinExists;

            public ResultGetEcuStatusByPEP getEcuStatusByPEP() => new ResultGetEcuStatusByPEP { IsValid = true, Data = new ResultGetEcuStatusByPEP.sPin { Status = State } };

            public ResultUnlockByPEP unlockEcuSectionsByPEP(sArgumentUnlockByPEP pinInfo)
            {
                // Only an exact match unlocks.
                bool ok = Pins[pinInfo.PinType] == pinInfo.Password;
                if (ok)
                    State &= ~(pinInfo.PinType == PEPResource.DAQ ? PEPPinState.DAQLocked : pinInfo.PinType == PEPResource.CAL ? PEPPinState.CALLocked : PEPPinState.PGMLocked);
                return new ResultUnlockByPEP { IsValid = ok };
            }

            public DeviceState DeviceState => default;
            public string SeedFile => null;
            public void registerObserver(IDeviceControllerObserver observer) { }
            public void removeObserver(IDeviceControllerObserver observer) { }
            public bool isTransferPending() => false;
            public bool disconnect() => true;
            /// <summary>
            /// The remaining members throw, so any call to them fails the test.
            /// </summary>
            public ResultConvertPassword convertPassword(string password) => throw new System.NotSupportedException();
            public ResultGetEcuStatus getEcuStatus() => throw new System.NotSupportedException();
            public ResultUnlockBySAK unlockEcuSectionsBySAK(sArgumentUnlockBySAK pinInfo) => throw new System.NotSupportedException();
            public ResultGetFeaturesStatusByPEP getFeaturesStatusByPEP() => throw new System.NotSupportedException();
            public ResultGetFeatureInfoByPEP getFeatureInfoByPEP(byte featureNumber) => throw new System.NotSupportedException();
            public ResultUnlockFeatureByPEP unlockFeatureByPEP(sArgumentUnlockFeatureByPEP featureInfo) => throw new System.NotSupportedException();
            public ResultSetPinByPEP setPinByPEP(sArgumentSetPinByPEP pinInfo) => throw new System.NotSupportedException();
            public ResultLockByPEP lockEcuSectionsByPEP(sArgumentLockByPEP sectionInfo) => throw new System.NotSupportedException();
            public ResultGetVersionPEP getVersionPEP() => throw new System.NotSupportedException();
            public void continueConnectAfterUnlock() { }
        }

        [Fact]
        public void The_stored_PINs_unlock_each_section_of_the_unit()
        {
            var device = new DeviceMS6
            {
                ECU = new MS6DeviceDescription.ECU { PepAuthEnabled = ECC.BoolType.True },
                PasswordDAQ = 1111, PasswordCAL = 2222, PasswordPGM = 4444,
            };
            using var model = new BoxModel();
            var vehicle = new Vehicle("Test car");
            model.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            // Cleared so that the device's add is the only command on the stack.
            CmdStack.clear();
            CmdStack.add(new CmdAddNode(vehicle, device), true);
            var unit = new PinUnit();
            unit.Pins[PEPResource.DAQ] = 1111;
            unit.Pins[PEPResource.CAL] = 2222;
            unit.Pins[PEPResource.PGM] = 4444;
            var authority = new AuthoritySystem(device, unit);

            Assert.True(authority.HasSavedPasswords);
            Assert.False(authority.doUnlock(ProtSections.DAQ | ProtSections.CAL));
            Assert.True(authority.AtLeastOnePinExists);
            // Only the sections asked for are opened.
            Assert.Equal(PEPPinState.PGMLocked, unit.State & (PEPPinState.DAQLocked | PEPPinState.CALLocked | PEPPinState.PGMLocked));
            // The status read back from the unit agrees: PGM alone is locked.
            Assert.Equal(ProtSections.PGM, authority.EcuStatus.LockedSections);
            CmdStack.clear();
        }
    }
}
