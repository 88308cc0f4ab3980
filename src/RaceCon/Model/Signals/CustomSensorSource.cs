using System;
using System.Collections.Generic;
using System.Drawing;

using RaceCon.GuiLayer;
using static RaceCon.Common.DLPToXML.AWMConfig;
using RaceCon.Model.Devices;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Class for custom sensor source.
    /// </summary>
    [CoverageExclude]
    public sealed class CustomSensorSource : MeasurementSource
    {
        #region Construction and Initialization

        /// <remarks>This constructor must not be used by application's code (required for Xml-Serialization).</remarks>
        public CustomSensorSource()
        {
        }

        /// <summary>
        /// Create source.
        /// </summary>
        /// <param name="name">The name of this measurement signal source.</param>
        /// <param name="description">Description of this source.</param>
        public CustomSensorSource(PinType type, string name, string description)
            : base(type, name, description)
        {
            // Category index 1 for this source type. The fuel calculator uses 2.
            mCategoryIndex = 1;
        }

        #endregion Construction and Initialization

        #region IImportable

        /// <inheritdoc />
        public override Image getImageSmall2D()
        {
            // The icons are shared with the analog sensor images.
            return App.Properties.Resources.sensor_analog_16;
        }

        /// <inheritdoc/>
        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.sensor_analog_48;
        }

        /// <inheritdoc />
        public override int getEvaluationModule(Platform logger, Pin pin)
        {
            // This source has no evaluation module. Callers must not call this, and it always
            // throws.
            throw new NotSupportedException("The method may not be called!");
        }

        /// <inheritdoc />
        public override WizardMeasurementSourceBase getWizard(BoxElement be)
        {
            return new WizardCustomSensor(this, be);
        }

        /// <inheritdoc />        
        public override void getItemsForMeasPage(out List<PinChannelMsi> channels, out List<Characteristic> characteristics, 
                                                 ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray)
        {
            // Always throws. This source does not provide measurement-page items.
            throw new NotSupportedException("The method may not be called!");
        }

        #endregion IImportable

        /// <inheritdoc/>
        internal override void updateAfterSave()
        {
        }
    }
}
