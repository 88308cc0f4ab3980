/*
 * Reads and changes the protection state of one device. That state covers which of the CAL, DAQ
 * and PGM sections are locked and which pins exist. Sections are unlocked either with pins entered
 * in a dialog or saved on the device, or through the controller's seed file, and modal dialogs
 * handle pin, super pin, feature key and emergency key changes. UpdateProtectionStatus refreshes
 * the shared fields mEcuStatus and mAtLeastOnePinExists, and doUnlock and ChangePins base their
 * section checks on them, so a refresh has to come first. The command methods queue their log
 * messages as delegates in a ProcessResult and replay them in a finally block, so messages still
 * go out after an early return. Feature data fetched from the device is cached in mFeatures and
 * looked up by feature number.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using Properties = App.Properties;

namespace RaceCon.GuiLayer.Authority
{
    public sealed class AuthoritySystem
    {
        /// <summary>
        /// Controller for the status, unlock, pin, feature and password conversion calls; the
        /// constructor refuses null.
        /// </summary>
        private readonly IProtectedDevice mDevCon;
        /// <summary>
        /// Holds the saved passwords, name and connection state; not null-checked by the
        /// constructor, and only UpdateProtectionStatus guards it with null-conditional operators.
        /// </summary>
        private readonly Device mDevice;
        /// <summary>
        /// Feature cache: getFeatures rebuilds it from scratch, the private getFeature searches it,
        /// and the internal getFeature appends numbers not yet present.
        /// </summary>
        private readonly List<ResultGetFeatureInfoByPEP.sFeature> mFeatures =
           new List<ResultGetFeatureInfoByPEP.sFeature>();

        /// <summary>
        /// Reset by doUnlock, then filled with the requested sections and device name by
        /// doUnlockSectionsByPEP before the pin dialog is shown.
        /// </summary>
        private PinDlg.sSettings mSettingsPinDlg;
        /// <summary>
        /// Reset at the start of ChangePins; its EnabledPasswords decides which pin inputs the
        /// change dialog offers.
        /// </summary>
        private PinChangeDlg.sSettings mSettingsPinChangeDlg;
        /// <summary>
        /// Reset at the start of ChangeSuperPin; IncorrectPasswordOld is written back after the
        /// device answers.
        /// </summary>
        private SuperPinChangeDlg.sSettings mSettingsSuperPinChangeDlg;
        /// <summary>
        /// Reset at the start of EmergencyUnlock, then filled with the resettable pins and the
        /// status hash read from the device.
        /// </summary>
        private EmergencyUnlockDlg.sSettings mSettingsEmergencyUnlockDlg;
        /// <summary>
        /// Reset at the start of doFeatureUnlock; FeatureName comes from the cached feature entry.
        /// </summary>
        private FeatureUnlockDlg.sSettings mSettingsFeatureUnlockDlg;

        /// <summary>
        /// Starts with all three sections locked, because its constructor calls SetDefault, until
        /// UpdateProtectionStatus overwrites it.
        /// </summary>
        private readonly ProtectionStatus mEcuStatus = new ProtectionStatus();
        /// <summary>
        /// Stays false until UpdateProtectionStatus succeeds; doUnlock gives up at once while it is
        /// false.
        /// </summary>
        private bool mAtLeastOnePinExists = false;

        /// <summary>
        /// Example: buildLogMessage("get info", "x") yields "GET INFO - x".
        /// </summary>
        private static string buildLogMessage(string action, string message) => $"{action.ToUpper()} - {message}";
        /// <summary>
        /// Same format with the result's ErrorMessage appended; used for RcLogger warnings, while
        /// the message model gets the short form.
        /// </summary>
        private static string buildLogMessage(string action, string message, ResultBase details) => $"{action.ToUpper()} - {message} , Details: {details.ErrorMessage}";

        /// <summary>
        /// Zero stands for "no password", both for saved passwords and for converted values that
        /// are skipped at unlock time.
        /// </summary>
        private static bool isValidPassword(uint password) => password != 0;

        /// <summary>
        /// A null controller throws ArgumentException rather than ArgumentNullException;
        /// managedDevice is stored unchecked.
        /// </summary>
        public AuthoritySystem(Device managedDevice, IProtectedDevice controller)
        {
            if (controller == null)
            {
                throw new ArgumentException(@"Parameter must be of type IProtectedDevice", nameof(controller));
            }

            mDevice = managedDevice;
            mDevCon = controller;
        }

        public bool AtLeastOnePinExists => mAtLeastOnePinExists;

        /// <summary>
        /// Read-only view of mEcuStatus: either the last refreshed state or the all-locked default.
        /// </summary>
        public IProtectionStatus EcuStatus => mEcuStatus;

        /// <summary>
        /// The three password properties forward to the Device, so values written here become
        /// device state; DeletePinsFromProject clears them by writing 0.
        /// </summary>
        private uint PasswordDAQ
        {
            get => mDevice.PasswordDAQ;
            set => mDevice.PasswordDAQ = value;
        }
        private uint PasswordCAL
        {
            get => mDevice.PasswordCAL;
            set => mDevice.PasswordCAL = value;
        }
        private uint PasswordPGM
        {
            get => mDevice.PasswordPGM;
            set => mDevice.PasswordPGM = value;
        }

        /// <summary>
        /// True when any one saved password is nonzero. doUnlockSectionsByPEP skips its dialog only
        /// when all three are nonzero: with DAQ=5, CAL=0 and PGM=0 this is true, but the dialog
        /// still appears.
        /// </summary>
        public bool HasSavedPasswords => isValidPassword(PasswordDAQ) ||
                                         isValidPassword(PasswordCAL) ||
                                         isValidPassword(PasswordPGM);

        /// <summary>
        /// Returns true only when doUnlockSectionsByPEP returns true, which happens when the pin
        /// dialog is not confirmed or a typed password fails conversion. Unlock uses that to skip
        /// its disconnect. Every other path, including unlocking nothing and failed attempts,
        /// returns false.
        /// </summary>
        public bool doUnlock(ProtSections sections)
        {
            // Resets status to all locked before the live read. If the PEP status read then fails,
            // the status stays all locked and mAtLeastOnePinExists keeps its previous value.
            mSettingsPinDlg.SetDefaults();
            mEcuStatus.SetDefault();

            UpdateProtectionStatus();

            // Without a pin there is nothing to unlock. On the non-PEP path the flag is true
            // whenever any section is locked.
            if (!mAtLeastOnePinExists)
            {
                return false;
            }

            // Only requested sections that are actually locked are handled. Example: sections =
            // CAL|DAQ and locked = DAQ|PGM gives sectionsLocked = DAQ.
            var sectionsLocked = sections & mEcuStatus.LockedSections;
            if (sectionsLocked == 0)
            {
                // A zero request comes from Unlock when its earlier status had no locked sections;
                // that is reported as "all unlocked".
                if (sections == 0)
                {
                    MessageModel.AddLogMessage(LogLevel.Message, Properties.Resources.strAllSectionsUnlocked, mDevice);
                }
                else
                {
                    MessageModel.AddLogMessage(LogLevel.Message, string.Format(Properties.Resources.strSectionsUnlocked, sections), mDevice);
                }

                return false;
            }

            var result = false;
            // PEP devices go through the pin dialog path. Otherwise the seed-file path runs; its
            // returned ProcessResult is not read here, so result stays false and the status
            // refresh below runs.
            if (mDevice.isPepSupported())
            {
                result = doUnlockSectionsByPEP(sectionsLocked, false);
            }
            else
            {
                doUnlockSectionsBySAK(sectionsLocked);
            }

            if (result)
            {
                return true;
            }

            // Re-read so the message reports the sections still locked after the attempt, not the
            // ones requested.
            UpdateProtectionStatus();

            if (mEcuStatus.LockedSections != 0)
            {
                MessageModel.AddLogMessage(LogLevel.Message, string.Format(Properties.Resources.strSectionsRemain, mEcuStatus.LockedSections), mDevice);
            }
            else
            {
                MessageModel.AddLogMessage(LogLevel.Message, Properties.Resources.strAllSectionsUnlocked, mDevice);
            }

            return false;
        }

        /// <summary>
        /// Works only for a feature already in mFeatures, so getFeatures or getFeature must run
        /// first; an unknown number returns with an empty log queue. The unlock dialog is parented
        /// to the open form named "MainView".
        /// </summary>
        internal void doFeatureUnlock(byte featNumber)
        {
            mSettingsFeatureUnlockDlg.SetDefaults();
            var result = new ProcessResult();
            try
            {
                var feature = new ResultGetFeatureInfoByPEP.sFeature();
                if (!getFeature(featNumber, ref feature))
                {
                    return;
                }
                mSettingsFeatureUnlockDlg.FeatureName = feature.Name;
                using (var dialog = new FeatureUnlockDlg(mDevCon, mSettingsFeatureUnlockDlg))
                {
                    if (dialog.ShowDialog(Application.OpenForms["MainView"]) == DialogResult.OK)
                    {
                        var arg = new sArgumentUnlockFeatureByPEP
                        {
                            Number = featNumber,
                            Password = dialog.Key
                        };
                        var unlockResult = mDevCon.unlockFeatureByPEP(arg);
                        if (!unlockResult.IsValid)
                        {
                            // OperationFailed from the device is recorded as a wrong key in the
                            // stored dialog settings; other failures only log.
                            if (unlockResult.Details == ResultPepWrite.DetailStates.OperationFailed)
                            {
                                mSettingsFeatureUnlockDlg.IncorrectKey = true;
                            }
                            // Queued rather than logged directly; the finally block replays the
                            // queue after this early return.
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Error, buildLogMessage(Properties.Resources.strAuthUnlockFeature, Properties.Resources.strFeatureUnlockFailed), device));
                            return;
                        }

                        // Success goes only to the debug logger, not to the message model.
                        result.Logs.Enqueue(device =>
                        {
                            RcLogger.Debug(this, buildLogMessage(Properties.Resources.strAuthUnlockFeature, $"Unlocked feature '{feature.Name}' successfully"));
                        });
                        result.Status = ProcessResult.States.Successful;
                    }
                    else
                    {
                        result.Status = ProcessResult.States.Aborted;
                    }
                }
            }
            finally
            {
                // Runs on every exit path, including the early returns inside the try block.
                logProcessResult(result);
            }
        }

        /// <summary>
        /// On failure, logs to both the logger and the message model, sets statusData to its
        /// default value and returns false; otherwise copies the device data out.
        /// </summary>
        internal bool getEcuInfo(out ResultGetFeaturesStatusByPEP.sStatusData statusData)
        {
            var featuresStatusResult = mDevCon.getFeaturesStatusByPEP();
            if (!featuresStatusResult.IsValid)
            {
                featuresStatusResult.Data.SetDefault();
                RcLogger.Warn(this, buildLogMessage("get info", Properties.Resources.strFeatuesStatusFailed, featuresStatusResult));
                MessageModel.AddLogMessage(LogLevel.Error, buildLogMessage("get info", Properties.Resources.strFeatuesStatusFailed), mDevice);
                statusData = default(ResultGetFeaturesStatusByPEP.sStatusData);
                return false;
            }
            statusData = featuresStatusResult.Data;
            return true;
        }

        /// <summary>
        /// Always asks the device and returns its data, even after a failed read (then reset with
        /// SetDefault). The cache is appended only when the number is not yet cached, and an
        /// existing entry for the number is left unchanged. Data from a failed read is appended as
        /// well.
        /// </summary>
        internal ResultGetFeatureInfoByPEP.sFeature getFeature(byte featNumber)
        {
            var featInfoResult = mDevCon.getFeatureInfoByPEP(featNumber);
            if (!featInfoResult.IsValid)
            {
                featInfoResult.Data.SetDefault();
                RcLogger.Warn(this, buildLogMessage("get feature", string.Format(Properties.Resources.strNoFeatInfo, featNumber), featInfoResult));
            }

            var foundFeat = new ResultGetFeatureInfoByPEP.sFeature();
            if (!getFeature(featNumber, ref foundFeat))
            {
                // foundFeat is still the default-constructed value here, so Remove drops only an
                // entry equal to that default, if one exists.
                mFeatures.Remove(foundFeat);
                mFeatures.Add(featInfoResult.Data);
            }
            return featInfoResult.Data;
        }

        /// <summary>
        /// Clears the cache, reads the feature count from the status, then fetches numbers 0 to
        /// Count-1 in order. Example: Count = 3 fetches 0, 1 and 2; if number 1 fails, the cache is
        /// cleared and an empty array is returned. A failed status read also returns an empty
        /// array.
        /// </summary>
        internal ResultGetFeatureInfoByPEP.sFeature[] getFeatures()
        {
            mFeatures.Clear();
            var featuresStatusResult = mDevCon.getFeaturesStatusByPEP();
            if (!featuresStatusResult.IsValid)
            {
                RcLogger.Warn(this, buildLogMessage("get features", Properties.Resources.strFeatuesStatusFailed, featuresStatusResult));
                MessageModel.AddLogMessage(LogLevel.Error, buildLogMessage("get features", Properties.Resources.strFeatuesStatusFailed), mDevice);
            }
            else
            {
                for (byte i = 0; i < featuresStatusResult.Data.Count; ++i)
                {
                    var featInfoResult = mDevCon.getFeatureInfoByPEP(i);
                    if (!featInfoResult.IsValid)
                    {
                        featInfoResult.Data.SetDefault();
                        RcLogger.Warn(this, buildLogMessage("get features", string.Format(Properties.Resources.strNoFeatInfo, i), featInfoResult));
                        mFeatures.Clear();
                        break;
                    }
                    mFeatures.Add(featInfoResult.Data);
                }
            }
            return mFeatures.ToArray();
        }

        /// <summary>
        /// Resets one pin by sending a set-pin argument built with 0. PEPResource.None returns true
        /// without any device call. A false result makes EmergencyUnlock stop before the remaining
        /// resets.
        /// </summary>
        private bool resetPinByPEP(ProcessResult result, PEPResource pinState)
        {
            var pep = new sArgumentSetPinByPEP(pinState, 0);

            if (pep.PinType == PEPResource.None)
            {
                return true;
            }

            var resetResult = mDevCon.setPinByPEP(pep);
            if (!resetResult.IsValid)
            {
                result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage(Properties.Resources.strModify, Properties.Resources.strResetPinFailed), device));
                return false;
            }
            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage(Properties.Resources.strModify, Properties.Resources.strResetPin), device));
            return true;
        }

        /// <summary>
        /// Returns true only when the pin dialog ends without OK, including when a typed password
        /// fails conversion; after any unlock attempt, and after a retry, it returns false. The
        /// dialog is skipped when all three saved passwords are nonzero and forceUnlockDlg is
        /// false.
        /// </summary>
        private bool doUnlockSectionsByPEP(ProtSections sections, bool forceUnlockDlg)
        {
            RcLogger.Info(this, $"Do unlock for {mDevice.Name}, Sections={sections}");
            mSettingsPinDlg.EnabledPasswords = sections;
            mSettingsPinDlg.DeviceName = mDevice.Name;

            // A section is attempted only if it is both locked in mEcuStatus and requested.
            // Example: locked = CAL|PGM and sections = CAL|DAQ sets only unlockCAL.
            var unlockCAL = (mEcuStatus.AreSectionsLocked(ProtSections.CAL) &&
                             (sections & ProtSections.CAL) == ProtSections.CAL);

            var unlockDAQ = (mEcuStatus.AreSectionsLocked(ProtSections.DAQ) &&
                             (sections & ProtSections.DAQ) == ProtSections.DAQ);

            var unlockPGM = (mEcuStatus.AreSectionsLocked(ProtSections.PGM) &&
                             (sections & ProtSections.PGM) == ProtSections.PGM);

            // Local copies let the dialog supply passwords for this attempt; saved values change
            // only when SavePins is set.
            var pwCAL = PasswordCAL;
            var pwDAQ = PasswordDAQ;
            var pwPGM = PasswordPGM;

            // All three must be nonzero to unlock silently. Example: CAL=7, DAQ=7, PGM=0 gives
            // false, so the dialog is shown.
            var areAllSavedPasswordsValid = (isValidPassword(PasswordCAL) &&
                                             isValidPassword(PasswordDAQ) &&
                                             isValidPassword(PasswordPGM) &&
                                             !forceUnlockDlg);
            if (!areAllSavedPasswordsValid)
            {
                DialogResult result = DialogResult.None;

                // Send runs the dialog synchronously on the UI synchronization context. The lambda
                // writes result and the pw locals, and the code below reads them after Send
                // returns.
                GlobalSyncHandler.SyncContext.Send(_ =>
                {
                    using (var dialog = new PinDlg(mDevice.DeviceController, mSettingsPinDlg))
                    {
                        result = dialog.ShowDialog(TaskDialog.TopmostFormHandle);
                        if (result != DialogResult.OK)
                        {
                            return;
                        }

                        ResultConvertPassword passwordResult = null;
                        // A single password fills all three locals with one conversion; the return
                        // skips the per-section conversions.
                        if (dialog.UsingOnePassword)
                        {
                            passwordResult = mDevCon.convertPassword(dialog.PasswordAll);
                            if (!passwordResult.IsValid)
                            {
                                result = DialogResult.Cancel;
                                return;
                            }
                            pwCAL = pwDAQ = pwPGM = passwordResult.Password;

                            if (dialog.SavePins)
                            {
                                PasswordCAL = PasswordDAQ = PasswordPGM = passwordResult.Password;
                            }
                            return;
                        }

                        // DAQ and CAL conversion failures set Cancel but carry on; only a PGM
                        // failure returns at once. Passwords that converted are already saved when
                        // SavePins is set. Example: DAQ fails, CAL and PGM convert: PasswordCAL
                        // and PasswordPGM are written, yet the method returns true without
                        // unlocking.
                        passwordResult = mDevCon.convertPassword(dialog.PasswordDAQ);
                        if (!passwordResult.IsValid)
                        {
                            result = DialogResult.Cancel;
                        }
                        else
                        {
                            pwDAQ = passwordResult.Password;
                            if (dialog.SavePins)
                            {
                                PasswordDAQ = pwDAQ;
                            }
                        }

                        passwordResult = mDevCon.convertPassword(dialog.PasswordCAL);
                        if (!passwordResult.IsValid)
                        {
                            result = DialogResult.Cancel;
                        }
                        else
                        {
                            pwCAL = passwordResult.Password;
                            if (dialog.SavePins)
                            {
                                PasswordCAL = pwCAL;
                            }
                        }

                        passwordResult = mDevCon.convertPassword(dialog.PasswordPGM);
                        if (!passwordResult.IsValid)
                        {
                            result = DialogResult.Cancel;
                            return;
                        }
                        pwPGM = passwordResult.Password;

                        if (dialog.SavePins)
                        {
                            PasswordPGM = pwPGM;
                        }
                    }
                }, null);

                // Not confirmed or not converted: report true, so doUnlock returns true and Unlock
                // skips its disconnect.
                if (result != DialogResult.OK)
                {
                    return true;
                }
            }

            // Entries are DAQ, CAL, PGM in that order; sections not attempted stay true.
            var unlockSuccessful = new[] {true, true, true};

            // A zero password skips the attempt, so that section counts as successful.
            if (unlockDAQ && pwDAQ != 0)
            {
                var arg = new sArgumentUnlockByPEP(PEPResource.DAQ, pwDAQ);
                var unlockResult = mDevCon.unlockEcuSectionsByPEP(arg);
                if (!unlockResult.IsValid)
                {
                    unlockSuccessful[0] = false;
                }
            }
            if (unlockCAL && pwCAL != 0)
            {
                var arg = new sArgumentUnlockByPEP(PEPResource.CAL, pwCAL);
                var unlockResult = mDevCon.unlockEcuSectionsByPEP(arg);
                if (!unlockResult.IsValid)
                {
                    unlockSuccessful[1] = false;
                }
            }
            if (unlockPGM && pwPGM != 0)
            {
                var arg = new sArgumentUnlockByPEP(PEPResource.PGM, pwPGM);
                var unlockResult = mDevCon.unlockEcuSectionsByPEP(arg);
                if (!unlockResult.IsValid)
                {
                    unlockSuccessful[2] = false;
                }
            }

            var unlockAll = unlockSuccessful[0] && unlockSuccessful[1] && unlockSuccessful[2];

            // After any failure, when the saved passwords were used silently, the user is asked
            // whether to enter pins manually. When the dialog was already shown, the retry follows
            // without asking, because result stays Yes.
            if (!unlockAll)
            {
                var result = DialogResult.Yes;
                if (areAllSavedPasswordsValid)
                {
                    result = TaskDialog.MessageBox(TaskDialog.MainFormHandle,
                        mDevice.getTypeName(),
                        string.Format(Properties.Resources.strQueMsgMainManually, mDevice.Name),
                        string.Format(Properties.Resources.strQueMsgDescManually, mDevice.Name),
                        TaskDialogButtons.YesNo,
                        SysIcons.Warning);
                }
                if (result == DialogResult.Yes)
                {
                    // The retry re-reads the status, passes only the requested sections still
                    // locked, and forces the dialog. That call in turn retries without asking
                    // after each failure, until every attempted unlock succeeds or the dialog is
                    // cancelled. Its return value is ignored.
                    UpdateProtectionStatus();
                    doUnlockSectionsByPEP(sections & mEcuStatus.LockedSections, true);
                }
            }
            return false;
        }

        /// <summary>
        /// Requires a seed file on the controller; without one it aborts before any device call.
        /// Sections are tried in the order CAL, DAQ, PGM. Status becomes Successful if any one of
        /// them unlocks and otherwise stays Failed.
        /// </summary>
        private ProcessResult doUnlockSectionsBySAK(ProtSections sections)
        {
            var result = new ProcessResult();
            if (string.IsNullOrEmpty(mDevCon.SeedFile))
            {
                result.Status = ProcessResult.States.Aborted;
                result.Logs.Enqueue(device => RcLogger.Error(this, buildLogMessage(Properties.Resources.strUnlock, Properties.Resources.strNoSAKSpecified)));
                return result;
            }

            var unlockCAL = (mEcuStatus.AreSectionsLocked(ProtSections.CAL) &&
                             (sections & ProtSections.CAL) == ProtSections.CAL);

            var unlockDAQ = (mEcuStatus.AreSectionsLocked(ProtSections.DAQ) &&
                             (sections & ProtSections.DAQ) == ProtSections.DAQ);

            var unlockPGM = (mEcuStatus.AreSectionsLocked(ProtSections.PGM) &&
                             (sections & ProtSections.PGM) == ProtSections.PGM);

            if (unlockCAL)
            {
                // CAL is requested through the CAL_PAG resource type; DAQ and PGM use resource
                // types of the same name.
                var arg = new sArgumentUnlockBySAK(DeviceLayer.XCP.ResourceType.CAL_PAG);
                var unlock = mDevCon.unlockEcuSectionsBySAK(arg);
                if (!unlock.IsValid)
                {
                    result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage(Properties.Resources.strUnlock, Properties.Resources.strUnlockFailedCAL), device));
                }
                else
                {
                    result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage(Properties.Resources.strUnlock, Properties.Resources.strUnlockedCAL), device));
                    result.Status = ProcessResult.States.Successful;
                }
            }
            if (unlockDAQ)
            {
                var arg = new sArgumentUnlockBySAK(DeviceLayer.XCP.ResourceType.DAQ);
                var unlock = mDevCon.unlockEcuSectionsBySAK(arg);
                if (!unlock.IsValid)
                {
                    result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage(Properties.Resources.strUnlock, Properties.Resources.strConversionPasswordFailed), device));
                }
                else
                {
                    result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage(Properties.Resources.strUnlock, Properties.Resources.strUnlockedDAQ), device));
                    result.Status = ProcessResult.States.Successful;
                }
            }
            if (unlockPGM)
            {
                var arg = new sArgumentUnlockBySAK(DeviceLayer.XCP.ResourceType.PGM);
                var unlock = mDevCon.unlockEcuSectionsBySAK(arg);
                if (!unlock.IsValid)
                {
                    result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage(Properties.Resources.strUnlock, Properties.Resources.strUnlockFailedPGM), device));
                }
                else
                {
                    result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage(Properties.Resources.strUnlock, Properties.Resources.strUnlockedPGM), device));
                    result.Status = ProcessResult.States.Successful;
                }
            }
            return result;
        }

        /// <summary>
        /// Linear search returning the first cached entry with the number; featFound is left
        /// untouched when nothing matches.
        /// </summary>
        private bool getFeature(byte featNumber, ref ResultGetFeatureInfoByPEP.sFeature featFound)
        {
            foreach (var feat in mFeatures)
            {
                if (feat.Number != featNumber)
                {
                    continue;
                }
                featFound = feat;
                return true;
            }
            return false;
        }

        /// <summary>
        /// PEP devices: a failed read returns WithError and leaves both fields unchanged. A
        /// successful read sets the pin flag and each section bit. A null device or a non-PEP
        /// device uses getEcuStatus instead, and that path returns NoError even after a failed
        /// read.
        /// </summary>
        internal AuthoritySystemError UpdateProtectionStatus()
        {
            RcLogger.Info(this, $"Updating the protection state of the device {mDevice?.Name ?? Properties.Resources.strUnknown}...");

            if (mDevice?.isPepSupported() ?? false)
            {
                var status = mDevCon.getEcuStatusByPEP();
                if (!status.IsValid)
                {
                    RcLogger.Warn(this, buildLogMessage("section status", Properties.Resources.strStatusFailed, status));
                    return AuthoritySystemError.WithError(status.ErrorMessage);
                }

                RcLogger.Info(this, $"Protection State is: {status.Data.Status}");

                // Any one existing pin is enough. Example: flags holding only PGMPinExists set the
                // field to true.
                mAtLeastOnePinExists = (status.Data.hasFlags(PEPPinState.DAQPinExists) ||
                                        status.Data.hasFlags(PEPPinState.CALPinExists) ||
                                        status.Data.hasFlags(PEPPinState.PGMPinExists));

                // Each bit is set or cleared on its own. Example: CALLocked and PGMLocked present,
                // DAQLocked absent gives CAL|PGM.
                if (status.Data.hasFlags(PEPPinState.CALLocked))
                {
                    mEcuStatus.LockedSections |= ProtSections.CAL;
                }
                else
                {
                    mEcuStatus.LockedSections &= ~ProtSections.CAL;
                }

                if (status.Data.hasFlags(PEPPinState.DAQLocked))
                {
                    mEcuStatus.LockedSections |= ProtSections.DAQ;
                }
                else
                {
                    mEcuStatus.LockedSections &= ~ProtSections.DAQ;
                }

                if (status.Data.hasFlags(PEPPinState.PGMLocked))
                {
                    mEcuStatus.LockedSections |= ProtSections.PGM;
                }
                else
                {
                    mEcuStatus.LockedSections &= ~ProtSections.PGM;
                }

                return AuthoritySystemError.NoError;
            }

            var result = mDevCon.getEcuStatus();
            if (!result.IsValid)
            {
                // A failed read is only logged; the fields below are still taken from result.Data.
                RcLogger.Warn(this, buildLogMessage("section status", Properties.Resources.strUnlockFailedECU, result));
            }

            // Without pin flags, any locked section is taken to mean that a pin exists.
            mAtLeastOnePinExists = (result.Data.LockedSections != ProtSections.None);
            mEcuStatus.LockedSections = result.Data.LockedSections;
            return AuthoritySystemError.NoError;
        }

        /// <summary>
        /// Outcome of UpdateProtectionStatus; a null message is stored as an empty string, so
        /// ErrorMsg is never null.
        /// </summary>
        internal struct AuthoritySystemError
        {
            public static AuthoritySystemError NoError => new AuthoritySystemError(false, string.Empty);

            public static AuthoritySystemError WithError(string errMsg) => new AuthoritySystemError(true, errMsg);

            public AuthoritySystemError(bool isError, string errMsg)
                :this()
            {
                IsError = isError;
                ErrorMsg = errMsg ?? string.Empty;
            }

            public bool IsError { get; }
            public string ErrorMsg { get; }
        }

        /// <summary>
        /// Status starts as Failed. Logs holds deferred messages that logProcessResult invokes with
        /// the device in queue order; logProcessResult does not read Status.
        /// </summary>
        private sealed class ProcessResult
        {
            public delegate void ProcessMessage(Device device);

            public enum States
            {
                Failed,
                Aborted,
                Successful
            }
            public States Status { get; internal set;  } = States.Failed;
            public Queue<ProcessMessage> Logs = new Queue<ProcessMessage>();
        }

        private sealed class ProtectionStatus : IProtectionStatus
        {
            /// <summary>
            /// The default state and the value ToString reports as all locked.
            /// </summary>
            private const ProtSections ALL_SECTIONS_LOCKED = ProtSections.CAL | ProtSections.DAQ | ProtSections.PGM;

            private ProtSections mLockedSections;

            public ProtectionStatus()
            {
                SetDefault();
            }

            public ProtSections LockedSections
            {
                get => mLockedSections;
                set => mLockedSections = value;
            }

            /// <summary>
            /// False as soon as any of CAL, DAQ or PGM is both requested and locked. Example:
            /// sections = CAL|DAQ and locked = DAQ gives false; sections = None gives true.
            /// </summary>
            public bool AreSectionsUnlocked(ProtSections sections)
            {
                if (((int)sections & (int)mLockedSections & (int)ProtSections.CAL) == (int)ProtSections.CAL)
                {
                    return false;
                }
                if (((int)sections & (int)mLockedSections & (int)ProtSections.DAQ) == (int)ProtSections.DAQ)
                {
                    return false;
                }
                return ((int)sections & (int)mLockedSections & (int)ProtSections.PGM) != (int)ProtSections.PGM;
            }

            /// <summary>
            /// True when at least one requested section is locked, not only when all of them are.
            /// </summary>
            public bool AreSectionsLocked(ProtSections sections)
            {
                return !AreSectionsUnlocked(sections);
            }

            /// <summary>
            /// All three locked and none locked use resource strings; any other mix uses the enum
            /// description plus " locked".
            /// </summary>
            public override string ToString()
            {
                if (mLockedSections == ALL_SECTIONS_LOCKED)
                {
                    return Properties.Resources.strAllSectionsLocked;
                }
                if (mLockedSections == ProtSections.None)
                {
                    return Properties.Resources.strAllSectionsUnlocked;
                }
                return EnumDesc.GetDescription(mLockedSections) + " locked";
            }

            public void SetDefault()
            {
                mLockedSections = ALL_SECTIONS_LOCKED;
            }
        }

        #region Execution of public commands and logging logic

        /// <summary>
        /// Reads a fresh PEP status for the super pin flags, but checks section locks against
        /// mEcuStatus from the last refresh. Pins are written only for sections unlocked there, and
        /// the status is refreshed at the end.
        /// </summary>
        public void ChangePins(IWin32Window owner)
        {
            mSettingsPinChangeDlg.SetDefaults();
            var result = new ProcessResult();
            try
            {
                // Current pin state has to be known
                var status = mDevCon.getEcuStatusByPEP();
                if (!status.IsValid)
                {
                    result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Error, buildLogMessage("set pins", Properties.Resources.strStatusFailed), device));
                    return;
                }

                // Enable all EnabledPasswords by default.
                mSettingsPinChangeDlg.EnabledPasswords = PEPResource.PGM | PEPResource.CAL | PEPResource.DAQ;

                // The super pin input is offered only when the device already has one.
                if (status.Data.hasFlags(PEPPinState.SuperPinExists))
                {
                    mSettingsPinChangeDlg.EnabledPasswords |= PEPResource.SuperPin;
                }

                using (var dialog = new PinChangeDlg(mDevCon, mSettingsPinChangeDlg))
                {
                    if (dialog.ShowDialog(owner) != DialogResult.OK)
                    {
                        return;
                    }

                    // Convert to numeric format
                    ResultConvertPassword pwResult = null;
                    ResultConvertPassword pwCALResult = null;
                    ResultConvertPassword pwDAQResult = null;
                    ResultConvertPassword pwPGMResult = null;
                    ResultConvertPassword pwSPResult = null;
                    if (dialog.UsingOnePassword)
                    {
                        pwResult = mDevCon.convertPassword(dialog.PasswordAll);
                        if (!pwResult.IsValid)
                        {
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set pins", Properties.Resources.strConversionPasswordFailed), device));
                            return;
                        }
                    }
                    else
                    {
                        pwCALResult = mDevCon.convertPassword(dialog.PasswordCAL);
                        if (!pwCALResult.IsValid)
                        {
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set pins", Properties.Resources.strConversionPasswordFailed), device));
                            return;
                        }
                        pwDAQResult = mDevCon.convertPassword(dialog.PasswordDAQ);
                        if (!pwDAQResult.IsValid)
                        {
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set pins", Properties.Resources.strConversionPasswordFailed), device));
                            return;
                        }
                        pwPGMResult = mDevCon.convertPassword(dialog.PasswordPGM);
                        if (!pwPGMResult.IsValid)
                        {
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set pins", Properties.Resources.strConversionPasswordFailed), device));
                            return;
                        }
                    }
                    
                    // The super pin is converted only while it protects the pins; otherwise
                    // pwSPResult stays null.
                    if (status.Data.hasFlags(PEPPinState.SuperPinProtectingPins))
                    {
                        // Device was set secure
                        pwSPResult = mDevCon.convertPassword(dialog.PasswordSuperPin);
                        if (!pwSPResult.IsValid)
                        {
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set pins", Properties.Resources.strConversionPasswordFailed), device));
                            return;
                        }
                    }

                    // When set, the super pin is unlocked before any pin is written and locked
                    // again after all three sections are handled.
                    var isSuperPin = status.Data.hasFlags(PEPPinState.SuperPinProtectingPins | PEPPinState.SuperPinExists);
                    if (isSuperPin)
                    {
                        var unlockArg = new sArgumentUnlockByPEP(PEPResource.SuperPin, pwSPResult.Password);
                        var unlockResult = mDevCon.unlockEcuSectionsByPEP(unlockArg);
                        if (!unlockResult.IsValid)
                        {
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Error, buildLogMessage("set pins", Properties.Resources.strUnlockFailedSP), device));
                            return;
                        }
                    }

                    var setPinResult = new ResultSetPinByPEP();

                    // Set CAL Pin
                    if (!mEcuStatus.AreSectionsLocked(ProtSections.CAL))
                    {
                        var setPinCalArg = new sArgumentSetPinByPEP(PEPResource.CAL,
                                                    dialog.UsingOnePassword ? pwResult.Password : pwCALResult.Password);
                        // The saved password is written before the device call, so it changes even
                        // if setPinByPEP fails. The same holds for DAQ and PGM.
                        if (dialog.SavePins)
                        {
                            PasswordCAL = setPinCalArg.PasswordNew;
                        }
                        setPinResult = mDevCon.setPinByPEP(setPinCalArg);
                        if (setPinResult.IsValid)
                        {
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set pins", string.Format(Properties.Resources.strSetPin, ProtSections.CAL)), device));
                        }
                    }
                    else
                    {
                        result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set pins", string.Format(Properties.Resources.strSetPinFailedLocked, ProtSections.CAL)), device));
                    }

                    // Set DAQ Pin
                    if (!mEcuStatus.AreSectionsLocked(ProtSections.DAQ))
                    {
                        var setPinDaqArg = new sArgumentSetPinByPEP(PEPResource.DAQ,
                                                    dialog.UsingOnePassword ? pwResult.Password : pwDAQResult.Password);
                        if (dialog.SavePins)
                        {
                            PasswordDAQ = setPinDaqArg.PasswordNew;
                        }
                        setPinResult = mDevCon.setPinByPEP(setPinDaqArg);
                        if (setPinResult.IsValid)
                        {
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set pins", string.Format(Properties.Resources.strSetPin, ProtSections.DAQ)), device));
                        }
                    }
                    else
                    {
                        result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set pins", string.Format(Properties.Resources.strSetPinFailedLocked, ProtSections.DAQ)), device));
                    }

                    // Set PGM Pin
                    if (!mEcuStatus.AreSectionsLocked(ProtSections.PGM))
                    {
                        var setPinPgmArg = new sArgumentSetPinByPEP(PEPResource.PGM,
                                                    dialog.UsingOnePassword ? pwResult.Password : pwPGMResult.Password);
                        if (dialog.SavePins)
                        {
                            PasswordPGM = setPinPgmArg.PasswordNew;
                        }
                        setPinResult = mDevCon.setPinByPEP(setPinPgmArg);
                        if (setPinResult.IsValid)
                        {
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set pins", string.Format(Properties.Resources.strSetPin, ProtSections.PGM)), device));
                        }
                    }
                    else
                    {
                        result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set pins", string.Format(Properties.Resources.strSetPinFailedLocked, ProtSections.PGM)), device));
                    }

                    if (isSuperPin)
                    {
                        var lockArg = new sArgumentLockByPEP(PEPResource.SuperPin);
                        var lockResult = mDevCon.lockEcuSectionsByPEP(lockArg);
                    }

                    result.Status = ProcessResult.States.Successful;
                    // Refreshes mEcuStatus and mAtLeastOnePinExists so later unlocks see the new
                    // pins.
                    UpdateProtectionStatus();
                }
            }
            finally
            {
                logProcessResult(result);
            }
        }

        /// <summary>
        /// Clears only the passwords saved on the Device, leaving the pins on the controller
        /// unchanged; HasSavedPasswords is false afterwards.
        /// </summary>
        public void DeletePinsFromProject()
        {
            PasswordCAL = PasswordDAQ = PasswordPGM = 0;

            MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("delete", "Pins was deleted from project successfully"), mDevice);
        }

        /// <summary>
        /// The old super pin is asked for and converted only when one exists; otherwise 0 is passed
        /// as the old value.
        /// </summary>
        public void ChangeSuperPin(IWin32Window owner)
        {
            mSettingsSuperPinChangeDlg.SetDefaults();
            var result = new ProcessResult();
            try
            {
                var pepStatus = mDevCon.getEcuStatusByPEP();
                if (!pepStatus.IsValid)
                {
                    result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Error, buildLogMessage("set superpin", pepStatus.ErrorMessage), device));
                    return;
                }

                mSettingsSuperPinChangeDlg.ShowInputPasswordOld = false;
                if (pepStatus.Data.hasFlags(PEPPinState.SuperPinExists))
                {
                    mSettingsSuperPinChangeDlg.ShowInputPasswordOld = true;
                }

                using (var dialog = new SuperPinChangeDlg(mSettingsSuperPinChangeDlg))
                {
                    if (dialog.ShowDialog(owner) != DialogResult.OK)
                    {
                        return;
                    }

                    ResultConvertPassword pwResultOld = null;
                    if (pepStatus.Data.hasFlags(PEPPinState.SuperPinExists))
                    {
                        pwResultOld = mDevCon.convertPassword(dialog.PasswordSuperPinOld);
                        if (!pwResultOld.IsValid)
                        {
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set superpin", Properties.Resources.strConversionPasswordFailed), device));
                            return;
                        }
                    }

                    var pwResultNew = mDevCon.convertPassword(dialog.PasswordSuperPinNew);
                    if (!pwResultNew.IsValid)
                    {
                        result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set superpin", Properties.Resources.strConversionPasswordFailed), device));
                        return;
                    }

                    // Example: with no existing super pin, pwResultOld stays null and the argument
                    // carries 0 as the old password.
                    var setPinSuperPinArg = new sArgumentSetPinByPEP(PEPResource.SuperPin, pwResultNew.Password, (pwResultOld != null ? pwResultOld.Password : 0));

                    var setResult = mDevCon.setPinByPEP(setPinSuperPinArg);
                    if (!setResult.IsValid)
                    {
                        // OperationFailed is taken as a wrong old super pin and flagged in the
                        // stored dialog settings; other failures only log.
                        if (setResult.Details == ResultPepWrite.DetailStates.OperationFailed)
                        {
                            mSettingsSuperPinChangeDlg.IncorrectPasswordOld = true;
                        }
                        result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set superpin", Properties.Resources.strSetSuperPinFailed), device));
                        return;
                    }

                    mSettingsSuperPinChangeDlg.IncorrectPasswordOld = false;
                    result.Logs.Enqueue(
                        device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage("set superpin", Properties.Resources.strSetSuperPin), device));
                    result.Status = ProcessResult.States.Successful;
                }
            }
            finally
            {
                logProcessResult(result);
            }
        }

        /// <summary>
        /// Offers resets only for pins that exist and passes the device hash to the dialog. After
        /// the one-time key unlocks the device, the chosen pins are reset in the order CAL, DAQ,
        /// PGM, super pin, stopping at the first failure. Success disconnects the device.
        /// </summary>
        public void EmergencyUnlock(IWin32Window owner)
        {
            mSettingsEmergencyUnlockDlg.SetDefaults();
            var result = new ProcessResult();
            try
            {
                var status = mDevCon.getEcuStatusByPEP();
                if (!status.IsValid)
                {
                    result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Error, buildLogMessage(Properties.Resources.strModify, Properties.Resources.strStatusFailed), device));
                    return;
                }

                mSettingsEmergencyUnlockDlg.EnabledReset = PEPResource.None;
                if (status.Data.hasFlags(PEPPinState.SuperPinExists))
                {
                    mSettingsEmergencyUnlockDlg.EnabledReset |= PEPResource.SuperPin;
                }
                if (status.Data.hasFlags(PEPPinState.CALPinExists))
                {
                    mSettingsEmergencyUnlockDlg.EnabledReset |= PEPResource.CAL;
                }
                if (status.Data.hasFlags(PEPPinState.DAQPinExists))
                {
                    mSettingsEmergencyUnlockDlg.EnabledReset |= PEPResource.DAQ;
                }
                if (status.Data.hasFlags(PEPPinState.PGMPinExists))
                {
                    mSettingsEmergencyUnlockDlg.EnabledReset |= PEPResource.PGM;
                }
                // The hash read with the status goes to the dialog unchanged.
                mSettingsEmergencyUnlockDlg.Hash = status.Data.Hash;

                using (var dialog = new EmergencyUnlockDlg(mDevCon, mSettingsEmergencyUnlockDlg))
                {
                    if (dialog.ShowDialog(owner) == DialogResult.OK)
                    {
                        // Convert to numeric format
                        var key = mDevCon.convertPassword(dialog.OneTimeKey);
                        if (!key.IsValid)
                        {
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage(Properties.Resources.strModify, Properties.Resources.strConversionPasswordFailed), device));
                            return;
                        }

                        var unlockArg = new sArgumentUnlockByPEP(PEPResource.OneTimeKey, key.Password);
                        var unlockResult = mDevCon.unlockEcuSectionsByPEP(unlockArg);
                        if (!unlockResult.IsValid)
                        {
                            // A rejected key is flagged in the stored settings; a conversion
                            // failure above is not.
                            mSettingsEmergencyUnlockDlg.IncorrectOneTimeKey = true;
                            result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage(Properties.Resources.strModify, Properties.Resources.strUnlockFailedECU), device));
                            return;
                        }
                        mSettingsEmergencyUnlockDlg.IncorrectOneTimeKey = false;
                        result.Logs.Enqueue(device => MessageModel.AddLogMessage(LogLevel.Message, buildLogMessage(Properties.Resources.strModify, Properties.Resources.strUnlockedECU), device));

                        if (dialog.ResetCAL && !resetPinByPEP(result, PEPResource.CAL)) return;
                        if (dialog.ResetDAQ && !resetPinByPEP(result, PEPResource.DAQ)) return;
                        if (dialog.ResetPGM && !resetPinByPEP(result, PEPResource.PGM)) return;

                        if (dialog.ResetSuperPin && !resetPinByPEP(result, PEPResource.SuperPin)) return;

                        result.Status = ProcessResult.States.Successful;
                        // Runs only after every chosen reset succeeded.
                        mDevice.disconnectFromDevice(mDevice.DeviceController);
                    }
                    else
                    {
                        result.Status = ProcessResult.States.Aborted;
                    }
                }
            }
            finally
            {
                logProcessResult(result);
            }
        }

        /// <summary>
        /// Passes the sections locked as of the last status read; doUnlock refreshes the status
        /// itself. The connection state is taken before the unlock so a device that was below
        /// ConnectedFailsafe is disconnected again afterwards, unless the pin dialog was cancelled.
        /// </summary>
        public void Unlock()
        {
            var isDeviceConnected = mDevice.ConnectionState >= ConnectionState.ConnectedFailsafe;

            if (doUnlock(mEcuStatus.LockedSections))
            {
                return;
            }

            if (!isDeviceConnected)
            {
                mDevice.disconnectFromDevice(mDevice.DeviceController);
            }
        }

        /// <summary>
        /// Invokes each queued delegate with mDevice in FIFO order; enumerating the queue does not
        /// dequeue.
        /// </summary>
        private void logProcessResult(ProcessResult result)
        {
            foreach (var message in result.Logs)
            {
                message(mDevice);
            }
        }

        #endregion
    }
}
