/*
 * Represents the fixed-name folder that holds computed channel sources under a Platform. Drops are
 * accepted only for computed measurement sources that the platform's base configuration can
 * evaluate, and pastes only when the Platform accepts the elements as sensors. Adding or removing
 * children refreshes the platform's sensor cache and reports a SensorConfig change. Added
 * PLGroupAdjustmentChannelSource elements get calibration indices. Import visitors reach this type
 * through Accept.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using RaceCon.Model.Devices;
using RaceCon.GuiLayer;
using App.Properties;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer.Ribbon;


namespace RaceCon.Model.Signals
{
    public sealed class ComputedChannelsContainer : BoxElement, IImportElement
    {
        #region Initializers
        public override bool canExport()
        {
            return true;
        }
        #endregion


        #region Private Members
        #endregion


        #region Public Properties

        [XmlIgnore]
        [Browsable(false)]
        public override int SortLevel
        {
            get
            {
                return 0x0BE0;
            }
        }

        [XmlIgnore]
        [Category("Computed channels properties")]
        [ReadOnly(true)]
        [Filter]
        public override string Name
        {
            // The name is constant and the setter discards values, so neither a rename nor
            // deserialization changes it.
            get { return "Computed Channels"; }
            set { }
        }

        public override bool CanChangeProtectionState
        {
            get
            {
                return true;
            }
        }
        public override bool CanChangeVisibility
        {
            get
            {
                return true;
            }
        }
        #endregion


        #region Public Methods
        [CoverageExclude]
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> items = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, items);

            return items;
        }

        public override bool isNameEditable()
        {
            return false;
        }

        public override bool hasDocument()
        {
            return false;
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            // A container that the base reports as hidden stays hidden. Otherwise it appears only
            // in the project view.
            if (base.getVisibilityType(testHidden) == VisibilityType.None)
                return VisibilityType.None;

            return VisibilityType.ProjectView;
        }

        #region Document Treatment

        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        #endregion

        #region Layout

        public override Image getImageSmall2D()
        {
            return Resources.can_folder_16;
        }

        [CoverageExclude]
        public override bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            // Each check must pass: the effect is allowed, the data holds a ToolDataItem, and its
            // Item is a computed MeasurementSourceBase that is not a VehicleMeasurementSource. The
            // parent must also be a Platform whose BaseConfig returns a non-null GetAWM for the
            // source's evaluation module. A null anywhere along that chain makes the result false.
            if (!isEffectAllowed(effect, data))
                return false;

            bool containsRRUI = data.GetDataPresent(typeof(ToolDataItem));
            if (!containsRRUI) return false;

            ToolDataItem ui = data.GetData(typeof(ToolDataItem)) as ToolDataItem;
            MeasurementSourceBase s = ui?.Item as MeasurementSourceBase;

            if (s == null || s is VehicleMeasurementSource || !s.isComputedSource())
                return false;

            Platform p = Parent as Platform;
            return p?.BaseConfig?.GetAWM(s.getEvaluationModule(p)) != null;
        }

        public override PrintType getPrintType()
        {
            return PrintType.Container;
        }

        #endregion Layout

        public override void paste(List<BoxElement> elements)
        {
            // If the device is not a Platform, ok is false and the paste is dropped without
            // notice.
            bool ok = (getDevice() as Platform)?.CanAddSensors(elements.ToArray(), true, true) ?? false;
            if (ok) base.paste(elements);
        }

        public override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
        {
            // The base add runs first, so UpdateSensorsCache sees the new elements.
            base.AddBoxElement(elements, isFromImport, index);

            Platform platform = getDevice() as Platform;
            platform?.UpdateSensorsCache();

            foreach (BoxElement element in elements)
            {
                PLGroupAdjustmentChannelSource groupAdjustmentPLChannelSource = element as PLGroupAdjustmentChannelSource;

                if (groupAdjustmentPLChannelSource != null)
                {
                    // Each group adjustment source gets the platform's next free calibration
                    // index, in array order, after the cache update.
                    groupAdjustmentPLChannelSource.CalibIndex = platform.getNextFreeCalibrationIndex();
                }
            }

            // The configuration change is reported only after the calibration indices are
            // assigned.
            deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
        }

        public override void removeBoxElement(BoxElement[] elements)
        {
            base.removeBoxElement(elements);

            Platform p = getDevice() as Platform;
            p?.UpdateSensorsCache();

            deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
        }

        /// <summary>
        /// Double dispatch: the visitor's Visit overload for this type decides what import does.
        /// </summary>
        public T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
        #endregion
    }
}
