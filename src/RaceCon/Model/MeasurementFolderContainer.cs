/*
 * Models the container that holds a vehicle's measurement folders: it offers the context-menu
 * entry that adds a folder, runs a step-size migration when a project is loaded, and tracks the
 * active MuV device. onAddMeasFolder asks the macro engine whether it may continue, then pushes a
 * CmdAddNode with a new two-sheet folder onto the command stack. For projects last written by
 * rCVersion2_6_1_4 or earlier, checkProjectLoadState makes two passes. The first pass records the
 * smallest increment per characteristic across numeric up-downs, knobs and characteristic
 * containers. The second pass writes that minimum into every characteristic whose controls
 * disagree, logs a warning and reports a change. GetActiveMuVDevice resolves the stored device id
 * against the vehicle's visible ECUs and falls back to the first one.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using static RaceCon.Common.Extensions;
using RaceCon.FunctionLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.Model.MeasurementElements;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Licensing;

namespace RaceCon.Model
{
    /// <summary>
    /// Container class for measurement folders
    /// </summary>
    public sealed class MeasurementFolderContainer : BoxElement, IImportElement {

        #region Get Methods

        #region Get Methods (empty)
        #endregion

        #region Get Methods (General)

        public override bool canExport() {
            return true;
        }

        #endregion

        #region Get Methods (For View)

        /// <summary>
        /// Paste and "add folder" are offered only when the container is unprotected and the
        /// license allows adding measurement folders; otherwise only Properties is added.
        /// </summary>
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView) {
            List<ToolStripItem> result = base.getCMItems(ribbonView);
            if (!IsProtected(false) && LicenseVerifier.LicenseProperties.AddMeasurementFolders) {
                getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, result);
                result.Insert(0, new ToolStripSeparator());
                // Inserted at index 0 after the separator, so the menu starts with the add entry
                // followed by the separator.
                result.Insert(0, new ToolStripMenuItem(Resources.strAddMeasFolder, Resources.NewFolder,
                    new EventHandler(onAddMeasFolder)));
            } else {
                getBasicCMItems(BasicBoxElementTasks.Properties, result);
            }
            return result;
        }
        #endregion

        #region Get Methods (Check Functions)
        #endregion

        #region Get Methods (Properties)

        #endregion

        #endregion

        #region Set Methods (Data)
        #endregion

        #region Get Methods (Analyze)

        /// <summary>
        /// Returns true when the base check or this migration changed anything; the migration only
        /// edits step sizes of characteristics and logs warnings.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Only projects last written by rCVersion2_6_1_4 or earlier are migrated; newer
            // projects pass through with the base result.
            if (versionLastWritten <= rCVersion2_6_1_4)
            {
                // Three maps from characteristic to the smallest step found: one for values, one
                // for the X axis and one for the Y axis.
                Dictionary<Characteristic, double> characteristicValueStepMap = new Dictionary<Characteristic, double>();
                Dictionary<Characteristic, double> characteristicXAxisStepMap = new Dictionary<Characteristic, double>();
                Dictionary<Characteristic, double> characteristicYAxisStepMap = new Dictionary<Characteristic, double>();

                // collect all numeric up downs and knobs in 2.6.1.4 and check if characteristic steps are too big
                List<MeasurementElement> numKnobList = new List<MeasurementElement>();
                numKnobList.AddRange(getBoxElementList<MeasurementNumericUpDownElement>());
                numKnobList.AddRange(getBoxElementList<MeasurementKnobElement>());
                List<MeasurementCharsContainer> measContIList = getBoxElementList<MeasurementCharsContainer>();

                foreach (MeasurementElement controlIter in numKnobList)
                {
                    // Controls that are not linked to a Characteristic are skipped; linked ones
                    // are expected to implement IIncrementSupport.
                    Characteristic linkedChar = controlIter.getLinkedDragDropElement() as Characteristic;
                    if (linkedChar != null)
                    {
                        IIncrementSupport incrementSupport = controlIter as IIncrementSupport;
                        // Keeps a running minimum: the first control seen stores its increment and
                        // later controls only lower it; e.g. a knob with 0.5 and an up-down with
                        // 0.1 on the same characteristic leave 0.1.
                        if (!characteristicValueStepMap.ContainsKey(linkedChar))
                        {
                            characteristicValueStepMap[linkedChar] = incrementSupport.GetIncrementForMigration();
                        }
                        else if (characteristicValueStepMap[linkedChar] > incrementSupport.GetIncrementForMigration())
                        {
                            characteristicValueStepMap[linkedChar] = incrementSupport.GetIncrementForMigration();
                        }
                    }
                }

                foreach (MeasurementCharsContainer measCharCont in measContIList)
                {
                    foreach (MeasurementCharsContainer.CharInfo measCharInfo in measCharCont.LinkedCharacteristics)
                    {
                        Characteristic linkedChar = measCharInfo.Characteristic;
                        if (linkedChar != null)
                        {
                            double stepSize = measCharInfo.GetValueIncrementForMigration();
                            if (!characteristicValueStepMap.ContainsKey(linkedChar))
                            {
                                characteristicValueStepMap[linkedChar] = stepSize;
                            }
                            else if (characteristicValueStepMap[linkedChar] > stepSize)
                            {
                                characteristicValueStepMap[linkedChar] = stepSize;
                            }

                            // Curve entries also feed the X-axis map; the Y-axis check is nested
                            // inside, so only entries that are both CharCurve and CharMap feed the
                            // Y-axis map.
                            if (measCharInfo is MeasurementCharsContainer.CharCurve)
                            {
                                double xAxisStepSize = measCharInfo.GetXAxisIncrementForMigration();
                                if (!characteristicXAxisStepMap.ContainsKey(linkedChar))
                                {
                                    characteristicXAxisStepMap[linkedChar] = xAxisStepSize;
                                }
                                else if (characteristicXAxisStepMap[linkedChar] > xAxisStepSize)
                                {
                                    characteristicXAxisStepMap[linkedChar] = xAxisStepSize;
                                }

                                if (measCharInfo is MeasurementCharsContainer.CharMap)
                                {
                                    double yAxisStepSize = measCharInfo.GetYAxisIncrementForMigration();
                                    if (!characteristicYAxisStepMap.ContainsKey(linkedChar))
                                    {
                                        characteristicYAxisStepMap[linkedChar] = yAxisStepSize;
                                    }
                                    else if (characteristicYAxisStepMap[linkedChar] > yAxisStepSize)
                                    {
                                        characteristicYAxisStepMap[linkedChar] = yAxisStepSize;
                                    }
                                }
                            }
                        }
                    }
                }

                // The second pass needs the first to be complete, so that every comparison is made
                // against the final minimum and not against a partial one.
                foreach (MeasurementElement controlIter in numKnobList)
                {
                    Characteristic linkedChar = controlIter.getLinkedDragDropElement() as Characteristic;
                    if (linkedChar != null)
                    {
                        // The lookup cannot miss, because the same control added this
                        // characteristic in the first pass; with minimum 0.1, a control at 0.5
                        // sets StepSize to 0.1 and logs a warning.
                        if ((controlIter as IIncrementSupport).GetIncrementForMigration() != characteristicValueStepMap[linkedChar])
                        {
                            // When several controls disagree, the characteristic receives the same
                            // minimum again and one warning is logged per differing control.
                            linkedChar.StepSize = characteristicValueStepMap[linkedChar];
                            MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strAdjustStepsizeOfMeasurementControl, controlIter.Name, linkedChar.Name));

                            result = true;
                        }
                    }
                }

                foreach (MeasurementCharsContainer measCharCont in measContIList)
                {
                    foreach (MeasurementCharsContainer.CharInfo measCharInfo in measCharCont.LinkedCharacteristics)
                    {
                        Characteristic linkedChar = measCharInfo.Characteristic;
                        if (linkedChar != null)
                        {
                            // Same comparison for characteristic containers; the warning is
                            // formatted with the characteristic name in both placeholders.
                            if (measCharInfo.GetValueIncrementForMigration() != characteristicValueStepMap[linkedChar])
                            {
                                linkedChar.StepSize = characteristicValueStepMap[linkedChar];
                                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strAdjustStepsizeOfCharacteristicControl, linkedChar.Name, linkedChar.Name));

                                result = true;
                            }

                            if (measCharInfo is MeasurementCharsContainer.CharCurve)
                            {
                                // Present in the X map because this same curve entry added it in
                                // the first pass; a mismatch sets StepSizeX.
                                if (measCharInfo.GetXAxisIncrementForMigration() != characteristicXAxisStepMap[linkedChar])
                                {
                                    linkedChar.StepSizeX = characteristicXAxisStepMap[linkedChar];
                                    MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strAdjustStepsizeXAxisOfCharacteristicControl, linkedChar.Name, linkedChar.Name));

                                    result = true;
                                }

                                if (measCharInfo is MeasurementCharsContainer.CharMap)
                                {
                                    // Only entries that are both curve and map reach this point,
                                    // and a mismatch sets StepSizeY.
                                    if (measCharInfo.GetYAxisIncrementForMigration() != characteristicYAxisStepMap[linkedChar])
                                    {
                                        linkedChar.StepSizeY = characteristicYAxisStepMap[linkedChar];
                                        MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strAdjustStepsizeYAxisOfCharacteristicControl, linkedChar.Name, linkedChar.Name));

                                        result = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
        #endregion

        #region Event Handling
        #endregion

        #region Get Methods (Display)

        /// <summary>
        /// Always ProjectView, whatever testHidden is and whatever the base would report.
        /// </summary>
        public override VisibilityType getVisibilityType(bool testHidden = true) {
            return VisibilityType.ProjectView;
        }

        public override DocumentType getDocumentType() {
            return DocumentType.TabbedDocument;
        }

        public override Image getImageSmall2D() {
            return Resources.MeasurementContainer16;
        }

        public override Image getImageSmall3D() {
            return Resources.RaceMode48;
        }

        public override PrintType getPrintType() {
            return PrintType.Container;
        }

        #endregion

        #region Event Handling Methods

        /// <summary>
        /// Does nothing if the macro engine says not to continue; otherwise the new folder, which
        /// comes with two sheets, is added through the command stack, not directly.
        /// </summary>
        public void onAddMeasFolder(object sender, EventArgs e) {
            if (!MacroExecutionEngine.Instance.QueryContinue(sender as IWin32Window, null)) {
                return;
            }
            CmdStack.add(new CmdAddNode(this, new MeasurementFolder(Resources.strNewMeasFolderName), -1), true);
        }
        #endregion

        #region Construction/Destruction
        public MeasurementFolderContainer() {
        }
        /// <summary>
        /// Seeds the container with one folder, which in turn gets its two default sheets.
        /// </summary>
        internal MeasurementFolderContainer(string name) {
            mName = name;
            AddBoxElement(new BoxElement[] { new MeasurementFolder(Resources.strNewMeasFolderName) }, false, -1);
        }

        #endregion

        #region Public Functions
        /// <summary>
        /// Collects the vehicle's direct Ecu children that are visible, then returns the one whose
        /// Id matches the stored id.
        /// </summary>
        public Ecu GetActiveMuVDevice() {
            Vehicle vehicle = getVehicle();
            List<Ecu> muVEcuList = new List<Ecu>();
            foreach (Ecu device in vehicle.getDirectBoxElementList<Ecu>()) {
                if (device.isObjectVisible(true)) {
                    muVEcuList.Add(device);
                }
            }
            // If the stored id belongs to a hidden or removed ECU, no match is found and the
            // fallback below applies.
            foreach (Ecu device in muVEcuList) {
                if (device.Id == activeMuVDevice) {
                    return device;
                }
            }

            // take first
            if (muVEcuList.Count > 0) {
                Ecu ecu = muVEcuList[0];
                // Assigned to the field directly, not through the ActiveMuVDevice setter and its
                // SetValue.
                activeMuVDevice = ecu.Id;
                return ecu;
            }
            return null;
        }

        #endregion

        #region Properties

        #region Properties (Data)
        string mName = string.Empty;

        /// <summary>
        /// Stores the ID of the active MuV device.
        /// </summary>
        sId activeMuVDevice = sId.Empty;
        #endregion

        #region Properties (Display)
        #endregion

        #region Properties (Logic)

        [Filter]
        [Browsable(false)]
        public sId ActiveMuVDevice {
            get {
                return activeMuVDevice;
            }
            set {
                SetValue(ref activeMuVDevice, value, false);
            }
        }
        #endregion

        #region Properties (Overload)
        [Filter]
        [Category("Folder container properties")]
        public override string Name {
            get {
                return mName;
            }
            set {
                SetValue(ref mName, value, true/*=> update OrderIndex*/);
            }
        }

        #endregion

        #region Properties (Override)
        public override bool CanChangeProtectionState {
            get {
                return true;
            }
        }

        /// <summary>
        /// The container always has a document, opened as a tabbed document according to
        /// getDocumentType.
        /// </summary>
        public override bool hasDocument() {
            return true;
        }

        #endregion
        #endregion

        #region IImportElement Members
        public T Accept<T>(IImportVisitor<T> visitor) {
            return visitor.Visit(this);
        }
        #endregion
    }
}
