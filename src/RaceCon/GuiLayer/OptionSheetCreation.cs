/*
 * Edits the sheet-creation settings kept in RcSettings.Default. The constructor copies each stored
 * value into the designer-built controls and attaches tooltips. IOptionView.apply writes the
 * edited values back in the same grouping: the folder and auto-creation flag, then the CAN input
 * channels, then the sensors. Between construction and apply the settings object is not touched,
 * so discarding the control leaves the stored settings unchanged. Each cell size is stored as one
 * Size but edited as separate width and height fields.
 */
using GardeVik;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    sealed partial class OptionSheetCreation : UserControl, IOptionView
    {
        //#################################################################################################
        public OptionSheetCreation()
        {
            // Must run first: it creates every field used below and sets each numeric control's
            // Minimum and Maximum before any stored value is assigned.
            InitializeComponent();

            this.txtFolderName.Text = RaceCon.Common.RcSettings.Default.strDeviceChannelsFolderName;
            this.toolTip.SetToolTip(this.txtFolderName, App.Properties.Resources.strOptMeasFolderName);

            this.cbAutoCreation.Checked = RaceCon.Common.RcSettings.Default.ShCreateMeasSheetsAutomatically;
            this.toolTip.SetToolTip(this.cbAutoCreation, App.Properties.Resources.strOptCreationOnDownload);

            // CAN input channels
            this.nudCANColumnCount.Value = RaceCon.Common.RcSettings.Default.ShCANChannelsColumnCount;
            // The designer limits cell width to 180..400 and height to 20..80 pixels, with
            // defaults of 200 x 20, so the stored Size is expected to fall within those bounds.
            this.nudCANCellsWidth.Value = RaceCon.Common.RcSettings.Default.ShCANChannelCell.Width;
            this.nudCANCellsHeight.Value = RaceCon.Common.RcSettings.Default.ShCANChannelCell.Height;
            // Label and unit widths are percentages limited by the designer to 10..80, with
            // defaults of 60 and 20.
            this.nudCANCellsLabelWidth.Value = RaceCon.Common.RcSettings.Default.ShCANChannelsLabelWidth;
            this.nudCANCellsUnitWidth.Value = RaceCon.Common.RcSettings.Default.ShCANChannelsUnitWidth;

            // Fills the placeholder in the shared format resources so one set of tooltip texts
            // serves both channel groups.
            string strTypeName = "CAN input";
            this.toolTip.SetToolTip(this.nudCANColumnCount, String.Format(App.Properties.Resources.strOptColCount, strTypeName));
            this.toolTip.SetToolTip(this.nudCANCellsWidth, String.Format(App.Properties.Resources.strOptCellsWidth, strTypeName));
            this.toolTip.SetToolTip(this.nudCANCellsHeight, String.Format(App.Properties.Resources.strOptCellsHeight, strTypeName));
            // Label and unit width tooltips use one unformatted resource for both groups.
            this.toolTip.SetToolTip(this.nudCANCellsLabelWidth, App.Properties.Resources.strOptLabelWidthDesc);
            this.toolTip.SetToolTip(this.nudCANCellsUnitWidth, App.Properties.Resources.strOptUnitWidthDesc);

            // Sensors
            this.nudSensorsColumnCount.Value = RaceCon.Common.RcSettings.Default.ShSensorsColumnCount;
            this.nudSensorsCellsWidth.Value = RaceCon.Common.RcSettings.Default.ShSensorCell.Width;
            this.nudSensorsCellsHeight.Value = RaceCon.Common.RcSettings.Default.ShSensorCell.Height;
            this.nudSensorsLabelWidth.Value = RaceCon.Common.RcSettings.Default.ShSensorsLabelWidth;
            this.nudSensorsUnitWidth.Value = RaceCon.Common.RcSettings.Default.ShSensorsUnitWidth;

            // Reassigned so the same three format strings now read for sensors.
            strTypeName = "sensor";
            this.toolTip.SetToolTip(this.nudSensorsColumnCount, String.Format(App.Properties.Resources.strOptColCount, strTypeName));
            this.toolTip.SetToolTip(this.nudSensorsCellsWidth, String.Format(App.Properties.Resources.strOptCellsWidth, strTypeName));
            this.toolTip.SetToolTip(this.nudSensorsCellsHeight, String.Format(App.Properties.Resources.strOptCellsHeight, strTypeName));
            this.toolTip.SetToolTip(this.nudSensorsLabelWidth, App.Properties.Resources.strOptLabelWidthDesc);
            this.toolTip.SetToolTip(this.nudSensorsUnitWidth, App.Properties.Resources.strOptUnitWidthDesc);

            this.cbIncludeFilteredChannels.Checked = RaceCon.Common.RcSettings.Default.ShIncludeFilteredChannels;
            this.toolTip.SetToolTip(this.cbIncludeFilteredChannels, App.Properties.Resources.strOptIncludeFiltered);

            this.cbReadonlyCharacteristics.Checked = RaceCon.Common.RcSettings.Default.ShCreateReadonlyCharacteristics;
            this.toolTip.SetToolTip(this.cbReadonlyCharacteristics, App.Properties.Resources.strOptROCharacteristic);
        }

        //#################################################################################################    
        bool IOptionView.canApply()
        {
            // Returns true unconditionally; the numeric control ranges are the only limits on
            // input.
            return true;
        }

        //#################################################################################################  
        OptionRequirement IOptionView.apply()
        {
            // The folder name is stored exactly as typed, including an empty string.
            RaceCon.Common.RcSettings.Default.strDeviceChannelsFolderName = this.txtFolderName.Text;
            RaceCon.Common.RcSettings.Default.ShCreateMeasSheetsAutomatically = this.cbAutoCreation.Checked;

            // The (int) cast truncates any fraction of the decimal Value.
            RaceCon.Common.RcSettings.Default.ShCANChannelsColumnCount = (int)this.nudCANColumnCount.Value;
            // Width and height are recombined, so fields of 200 and 20 store Size(200, 20).
            RaceCon.Common.RcSettings.Default.ShCANChannelCell = new Size((int)this.nudCANCellsWidth.Value, (int)this.nudCANCellsHeight.Value);
            RaceCon.Common.RcSettings.Default.ShCANChannelsLabelWidth = (int)this.nudCANCellsLabelWidth.Value;
            RaceCon.Common.RcSettings.Default.ShCANChannelsUnitWidth = (int)this.nudCANCellsUnitWidth.Value;

            RaceCon.Common.RcSettings.Default.ShSensorsColumnCount = (int)this.nudSensorsColumnCount.Value;
            RaceCon.Common.RcSettings.Default.ShSensorCell = new Size((int)this.nudSensorsCellsWidth.Value, (int)this.nudSensorsCellsHeight.Value);
            RaceCon.Common.RcSettings.Default.ShSensorsLabelWidth = (int)this.nudSensorsLabelWidth.Value;
            RaceCon.Common.RcSettings.Default.ShSensorsUnitWidth = (int)this.nudSensorsUnitWidth.Value;

            RaceCon.Common.RcSettings.Default.ShIncludeFilteredChannels = this.cbIncludeFilteredChannels.Checked;
            RaceCon.Common.RcSettings.Default.ShCreateReadonlyCharacteristics = this.cbReadonlyCharacteristics.Checked;

            // None tells the caller that applying these options needs no further action.
            return OptionRequirement.None;
        }
    }
}
