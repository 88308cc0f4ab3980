/*
 * A WinForms control that shows live fuel-consumption channels and the read-only settings of the
 * FuelConsumption element found as a parent of its BoxElement. Channels are matched by
 * base-channel suffix in initGraph and on register events, stored in six fields, and cleared on
 * unregister or Dispose. updateValues copies each valid channel value into its number label and
 * shows NaN otherwise, while updateProps refreshes decimal counts, settings text and unit labels.
 * mInitialized is set in OnLoad, and until then ElementUpdate only forwards events to the base and
 * updateValues does nothing.
 */
using System;
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Common;

namespace RaceCon.GuiLayer
{
    public sealed class FuelConsumptionChannelCtrl: UserChannelCtrlBase
    {
        /// <summary>
        /// One slot per shown measurement, filled only by SetChannelFromSuffix; null means no
        /// matching channel is bound and the matching label shows NaN.
        /// </summary>
        private PinChannelMsi mFuelConsStint;
        private PinChannelMsi mFuelConsLap;
        private PinChannelMsi mFuelConsLastLap;
        private PinChannelMsi mFuelRemaining;
        private PinChannelMsi mLapsRemaining;
        private PinChannelMsi mFuelConsTotal;

        /// <summary>
        /// Looked up again on every access, so it follows re-parenting; it is null whenever
        /// BoxElement is null.
        /// </summary>
        private FuelConsumption fuelConsumption => BoxElement?.getParent<FuelConsumption>();

        public FuelConsumptionChannelCtrl(): base()
        {
            this.InitializeComponent();
        }

        public FuelConsumptionChannelCtrl(BoxElement element): base(element)
        {
            this.InitializeComponent();
        }

        public FuelConsumptionChannelCtrl(BaseView view,
                                          BoxElement element): base(view, element)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Binds a channel only if its Address is positive and its base suffix is one of six known
        /// values. For example, a channel with Address 5 and suffix "_fuelrem_dls" lands in
        /// mFuelRemaining and is added to the measurements. With Address 0, or with an unknown
        /// suffix, nothing changes, because the default branch returns before addMeasurements.
        /// </summary>
        private void SetChannelFromSuffix(PinChannelMsi channel)
        {
            if (channel.Address > 0) {
                switch (channel.getBaseChannel().Suffix) {
                case "_fuelcons_dls":
                    this.mFuelConsStint = channel;
                    break;
                case "_fuellap_dls":
                    this.mFuelConsLap = channel;
                    break;
                case "_fuellapold_dls":
                    this.mFuelConsLastLap = channel;
                    break;
                case "_fuelrem_dls":
                    this.mFuelRemaining = channel;
                    break;
                case "_fueltotal_dls":
                    this.mFuelConsTotal = channel;
                    break;
                case "_laprem_dls":
                    this.mLapsRemaining = channel;
                    break;
                default:
                    return;
                }
                this.addMeasurements(new[] { channel });
            }
        }

        public override void ElementUpdate(BoxElement element,
                                           BoxElementAction action)
        {
            // The base still sees every event, so its own bookkeeping keeps running before load.
            if (!this.mInitialized) {
                // avoid capturing events before OnLoad to avoid null reference exceptions
                base.ElementUpdate(element, action);
                return;
            }

            // A FuelConsumption with no ConfigDevice closes the whole view, and the event is not
            // forwarded to the base.
            if (ReferenceEquals(element, this.fuelConsumption) &&
                    this.fuelConsumption.ConfigDevice == null) {
                this.GetView<BaseView>().Dispose();
                return;
            }

            // Events for unrelated elements skip the local handling and only reach the base.
            if (ReferenceEquals(element, this.fuelConsumption) ||
                    element.isChild(this.fuelConsumption)) {
                if (action == BoxElementAction.unregister) {
                    // Each field is compared by reference, so only the exact instance held here is
                    // cleared. The changed flag keeps removeMeasurements from being called for
                    // channels this control never added.
                    if (element is UserChannel channel) {
                        var changed = false;
                        if (ReferenceEquals(this.mFuelConsStint, element)) {
                            this.mFuelConsStint = null;
                            changed = true;
                        }
                        if (ReferenceEquals(this.mFuelConsLap, element)) {
                            this.mFuelConsLap = null;
                            changed = true;
                        }
                        if (ReferenceEquals(this.mFuelConsLastLap, element)) {
                            this.mFuelConsLastLap = null;
                            changed = true;
                        }
                        if (ReferenceEquals(this.mFuelRemaining, element)) {
                            this.mFuelRemaining = null;
                            changed = true;
                        }
                        if (ReferenceEquals(this.mFuelConsTotal, element)) {
                            this.mFuelConsTotal = null;
                            changed = true;
                        }
                        if (ReferenceEquals(this.mLapsRemaining, element)) {
                            this.mLapsRemaining = null;
                            changed = true;
                        }
                        if (changed) {
                            this.removeMeasurements(new[] { channel });
                        }
                    }
                }
                else if (action == BoxElementAction.register) {
                    // Registration goes through the same suffix and address filter as initGraph.
                    if (element is PinChannelMsi channel)
                        this.SetChannelFromSuffix(channel);
                }
                // Runs for every action on the element or its children, not only register and
                // unregister, so settings edits are shown too.
                this.updateProps();
            }

            base.ElementUpdate(element, action);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.mInitialized = true;
        }

        protected override void updateValues()
        {
            if (!this.mInitialized) {
                return;
            }
            // Both reset buttons depend on the total-consumption channel alone; while it is
            // missing or invalid, neither can be clicked.
            this.btnResetTotalCons.Enabled = this.btnReset.Enabled =
                this.mFuelConsTotal?.isMeasuredValueValid() ?? false;
            // The ?? binds tighter than ?:, so the test reads as (valid ?? false), and a missing
            // channel gives NaN without reaching getValue.
            this.gauConsTotal.Value = this.mFuelConsTotal?.isMeasuredValueValid() ??
                false ? this.mFuelConsTotal.getValue(true) : Double.NaN;
            this.gauConsStint.Value = this.mFuelConsStint?.isMeasuredValueValid() ??
                false ? this.mFuelConsStint.getValue(true) : Double.NaN;
            this.gauFuelRemaining.Value = this.mFuelRemaining?.isMeasuredValueValid() ??
                false ? this.mFuelRemaining.getValue(true) : Double.NaN;
            this.gauConsLastLap.Value = this.mFuelConsLastLap?.isMeasuredValueValid() ??
                false ? this.mFuelConsLastLap.getValue(true) : Double.NaN;
            this.gauConsLap.Value = this.mFuelConsLap?.isMeasuredValueValid() ??
                false ? this.mFuelConsLap.getValue(true) : Double.NaN;
            this.gauLapsRemaining.Value = this.mLapsRemaining?.isMeasuredValueValid() ??
                false ? this.mLapsRemaining.getValue(true) : Double.NaN;
        }

        /// <summary>
        /// Seeds the six slots from the current child channels and then formats the labels once;
        /// later changes arrive through ElementUpdate.
        /// </summary>
        protected override void initGraph()
        {
            foreach (var channel in this.fuelConsumption.getDirectBoxElementList<
                    PinChannelMsi>()) {
                this.SetChannelFromSuffix(channel);
            }
            this.updateProps();
        }

        /// <summary>
        /// Leaves the controls alone in the designer, where there is no model to read.
        /// </summary>
        private void updateProps()
        {
            if (this.DesignMode) {
                return;
            }

            // A missing channel falls back to 0 decimals, and the decimal count is cast to int for
            // the label.
            this.gauConsTotal.Decimal = (int)(this.mFuelConsTotal?.getFormatValueDecimalCount() ?? 0);
            this.gauConsStint.Decimal = (int)(this.mFuelConsStint?.getFormatValueDecimalCount() ?? 0);
            this.gauFuelRemaining.Decimal = (int)(this.mFuelRemaining?.getFormatValueDecimalCount() ?? 0);
            this.gauConsLastLap.Decimal = (int)(this.mFuelConsLastLap?.getFormatValueDecimalCount() ?? 0);
            this.gauConsLap.Decimal = (int)(this.mFuelConsLap?.getFormatValueDecimalCount() ?? 0);
            this.gauLapsRemaining.Decimal = (int)(this.mLapsRemaining?.getFormatValueDecimalCount() ?? 0);

            // All settings fields are left unchanged when there is no FuelConsumption parent.
            if (this.fuelConsumption != null) {
                // The format strings fix the precision: a capacity of 80 shows as "80.0" and a
                // target of 2.5 shows as "2.50", with the decimal separator taken from the current
                // culture.
                this.tbTankCapacity.Text = this.fuelConsumption.TankCapacity.ToString("f1");
                this.tbLapTargetCons.Text = this.fuelConsumption.TargetLapCons.ToString("f2");
                // The target lap value only counts when laps remaining are calculated from it, so
                // the box is greyed out in every other mode.
                this.tbLapTargetCons.Enabled = this.fuelConsumption.LapRemainingMode ==
                    FuelConsumption.LapRemainingModeType.TargetLapCons;
                this.tbConsCorrectionFactor.setValue(
                    this.fuelConsumption.CorrectionFactor, 3);
                // Shows the description text of the enum member, looked up by its name, instead of
                // the raw name.
                this.tbRemainingLapsCalcFrom.Text = EnumDesc.GetDescription(
                    typeof(FuelConsumption.LapRemainingModeType),
                    this.fuelConsumption.LapRemainingMode.ToString());
                this.tbResetFuelConsOn.Text = EnumDesc.GetDescription(
                    typeof(FuelConsumption.ResetModeType),
                    this.fuelConsumption.ResetMode.ToString());
            }
            // Every unit label gets the same string, Item2 of the DisplayUnits entry for the
            // selected unit. lblUnitLapsRemaining is not part of this chain.
            this.lblTargetLapConsumptionUnit.Text =
                this.lblTankCapacityUnit.Text =
                this.lblUnitConsTotal.Text =
                this.lblUnitConsStint.Text =
                this.lblUnitFuelRemaining.Text =
                this.lblUnitConsLastLap.Text =
                this.lblUnitConsLap.Text =
                FuelConsumption.DisplayUnits[fuelConsumption.SelectedDisplayUnit].Item2;
        }

        /// <summary>
        /// Clears the running total through the model; the finally block restores the cursor even
        /// if the reset throws.
        /// </summary>
        private void btnResetTotalCons_Click(object sender, EventArgs e)
        {
            var oldCursor = this.Cursor;
            try {
                this.Cursor = Cursors.WaitCursor;
                if (this.fuelConsumption != null) {
                    this.fuelConsumption.ResetTotalFuelConsumption();
                }
            }
            finally {
                this.Cursor = oldCursor;
            }
        }

        /// <summary>
        /// Calls ResetFuelConsumption, which is separate from the total reset above.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            var oldCursor = this.Cursor;
            try {
                this.Cursor = Cursors.WaitCursor;
                if (this.fuelConsumption != null) {
                    this.fuelConsumption.ResetFuelConsumption();
                }
            }
            finally {
                this.Cursor = oldCursor;
            }
        }

        #region Designer generated code
        /// <summary>
        /// Obligatorische Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Unit labels start empty at zero width and get their text from updateProps.
        /// </summary>
        private System.Windows.Forms.Label lblUnitConsTotal;
        private System.Windows.Forms.Label lblUnitConsStint;
        private System.Windows.Forms.Label lblUnitFuelRemaining;
        private System.Windows.Forms.Label lblUnitConsLastLap;
        private System.Windows.Forms.Label lblUnitConsLap;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnResetTotalCons;
        private System.Windows.Forms.Label lblUnitLapsRemaining;
        /// <summary>
        /// These settings boxes are read-only displays filled by updateProps and cannot be edited
        /// here.
        /// </summary>
        private GardeVik.MSRNumericalTextBox tbConsCorrectionFactor;
        private System.Windows.Forms.TextBox tbTankCapacity;
        private System.Windows.Forms.TextBox tbResetFuelConsOn;
        private System.Windows.Forms.TextBox tbRemainingLapsCalcFrom;
        private System.Windows.Forms.TextBox tbLapTargetCons;
        /// <summary>
        /// These number labels show "-" until updateValues first writes a value or NaN.
        /// </summary>
        private GardeVik.MSRNumberLabel gauLapsRemaining;
        private GardeVik.MSRNumberLabel gauConsLap;
        private GardeVik.MSRNumberLabel gauConsLastLap;
        private GardeVik.MSRNumberLabel gauFuelRemaining;
        private GardeVik.MSRNumberLabel gauConsStint;
        private GardeVik.MSRNumberLabel gauConsTotal;
        private System.Windows.Forms.Label lblTargetLapConsumptionUnit;
        private System.Windows.Forms.Label lblTankCapacityUnit;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            // Drops the channel references before the base dispose. It does not call
            // removeMeasurements, and components are disposed only when disposing is true.
            this.mFuelConsStint = null;
            this.mFuelConsLap = null;
            this.mFuelConsLastLap = null;
            this.mFuelRemaining = null;
            this.mLapsRemaining = null;
            this.mFuelConsTotal = null;
            if (disposing && (this.components != null))
            {
                this.components.Dispose(); }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbResetFuelConsOn = new System.Windows.Forms.TextBox();
            this.tbRemainingLapsCalcFrom = new System.Windows.Forms.TextBox();
            this.lblTargetLapConsumptionUnit = new System.Windows.Forms.Label();
            this.tbLapTargetCons = new System.Windows.Forms.TextBox();
            this.tbConsCorrectionFactor = new GardeVik.MSRNumericalTextBox();
            this.lblTankCapacityUnit = new System.Windows.Forms.Label();
            this.tbTankCapacity = new System.Windows.Forms.TextBox();
            this.lblUnitLapsRemaining = new System.Windows.Forms.Label();
            this.lblUnitConsLap = new System.Windows.Forms.Label();
            this.lblUnitConsLastLap = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.lblUnitFuelRemaining = new System.Windows.Forms.Label();
            this.btnResetTotalCons = new System.Windows.Forms.Button();
            this.lblUnitConsStint = new System.Windows.Forms.Label();
            this.lblUnitConsTotal = new System.Windows.Forms.Label();
            this.gauConsTotal = new GardeVik.MSRNumberLabel();
            this.gauConsStint = new GardeVik.MSRNumberLabel();
            this.gauFuelRemaining = new GardeVik.MSRNumberLabel();
            this.gauConsLastLap = new GardeVik.MSRNumberLabel();
            this.gauConsLap = new GardeVik.MSRNumberLabel();
            this.gauLapsRemaining = new GardeVik.MSRNumberLabel();
            var lblConsLap = new System.Windows.Forms.Label();
            var lblConsLastLap = new System.Windows.Forms.Label();
            var lblFuelRemaining = new System.Windows.Forms.Label();
            var lblConsStint = new System.Windows.Forms.Label();
            var lblConsTotal = new System.Windows.Forms.Label();
            var pnlSettings = new GardeVik.HeaderPanel();
            var label1 = new System.Windows.Forms.Label();
            var lblRemainingLapsCalcFrom = new System.Windows.Forms.Label();
            var lblLapTargetCons = new System.Windows.Forms.Label();
            var lblConsCorrectionFactor = new System.Windows.Forms.Label();
            var lblTankCapacity = new System.Windows.Forms.Label();
            var pnlMeasurements = new GardeVik.HeaderPanel();
            var lblLapsRemaining = new System.Windows.Forms.Label();
            var pnlMain = new System.Windows.Forms.Panel();
            pnlHeader.SuspendLayout();
            pnlSettings.SuspendLayout();
            pnlMeasurements.SuspendLayout();
            pnlMain.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlHeader
            //
            this.pnlHeader.AutoSize = true;
            this.pnlHeader.Controls.Add(pnlMain);
            this.pnlHeader.Size = new System.Drawing.Size(910, 355);
            //
            // lblConsLap
            //
            lblConsLap.AutoSize = true;
            lblConsLap.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblConsLap.Location = new System.Drawing.Point(3, 224);
            lblConsLap.Name = "lblConsLap";
            lblConsLap.Size = new System.Drawing.Size(229, 24);
            lblConsLap.TabIndex = 17;
            lblConsLap.Text = "Current lap's consumption";
            //
            // lblConsLastLap
            //
            lblConsLastLap.AutoSize = true;
            lblConsLastLap.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblConsLastLap.Location = new System.Drawing.Point(3, 180);
            lblConsLastLap.Name = "lblConsLastLap";
            lblConsLastLap.Size = new System.Drawing.Size(200, 24);
            lblConsLastLap.TabIndex = 13;
            lblConsLastLap.Text = "Last lap's consumption";
            //
            // lblFuelRemaining
            //
            lblFuelRemaining.AutoSize = true;
            lblFuelRemaining.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblFuelRemaining.Location = new System.Drawing.Point(3, 132);
            lblFuelRemaining.Name = "lblFuelRemaining";
            lblFuelRemaining.Size = new System.Drawing.Size(137, 24);
            lblFuelRemaining.TabIndex = 9;
            lblFuelRemaining.Text = "Fuel remaining";
            //
            // lblConsStint
            //
            lblConsStint.AutoSize = true;
            lblConsStint.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblConsStint.Location = new System.Drawing.Point(3, 90);
            lblConsStint.Name = "lblConsStint";
            lblConsStint.Size = new System.Drawing.Size(162, 24);
            lblConsStint.TabIndex = 5;
            lblConsStint.Text = "Fuel consumption";
            //
            // lblConsTotal
            //
            lblConsTotal.AutoSize = true;
            lblConsTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblConsTotal.Location = new System.Drawing.Point(3, 45);
            lblConsTotal.Name = "lblConsTotal";
            lblConsTotal.Size = new System.Drawing.Size(165, 24);
            lblConsTotal.TabIndex = 1;
            lblConsTotal.Text = "Total consumption";
            //
            // pnlSettings
            //
            pnlSettings.Controls.Add(this.tbTankCapacity);
            pnlSettings.Controls.Add(this.lblTankCapacityUnit);
            pnlSettings.Controls.Add(lblTankCapacity);
            pnlSettings.Controls.Add(this.tbConsCorrectionFactor);
            pnlSettings.Controls.Add(lblConsCorrectionFactor);
            pnlSettings.Controls.Add(this.tbLapTargetCons);
            pnlSettings.Controls.Add(this.lblTargetLapConsumptionUnit);
            pnlSettings.Controls.Add(lblLapTargetCons);
            pnlSettings.Controls.Add(this.tbRemainingLapsCalcFrom);
            pnlSettings.Controls.Add(lblRemainingLapsCalcFrom);
            pnlSettings.Controls.Add(this.tbResetFuelConsOn);
            pnlSettings.Controls.Add(label1);
            pnlSettings.Dock = System.Windows.Forms.DockStyle.Left;
            pnlSettings.LabelText = "Settings";
            pnlSettings.Location = new System.Drawing.Point(10, 10);
            pnlSettings.Name = "pnlSettings";
            pnlSettings.Size = new System.Drawing.Size(332, 312);
            pnlSettings.TabIndex = 1;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(14, 180);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(118, 13);
            label1.TabIndex = 20;
            label1.Text = "Reset fuel consumption";
            //
            // tbResetFuelConsOn
            //
            this.tbResetFuelConsOn.BackColor = System.Drawing.SystemColors.Window;
            this.tbResetFuelConsOn.Location = new System.Drawing.Point(153, 177);
            this.tbResetFuelConsOn.Name = "tbResetFuelConsOn";
            this.tbResetFuelConsOn.ReadOnly = true;
            this.tbResetFuelConsOn.Size = new System.Drawing.Size(142, 20);
            this.tbResetFuelConsOn.TabIndex = 21;
            this.tbResetFuelConsOn.TabStop = false;
            this.tbResetFuelConsOn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // lblRemainingLapsCalcFrom
            //
            lblRemainingLapsCalcFrom.AutoSize = true;
            lblRemainingLapsCalcFrom.Location = new System.Drawing.Point(14, 146);
            lblRemainingLapsCalcFrom.Name = "lblRemainingLapsCalcFrom";
            lblRemainingLapsCalcFrom.Size = new System.Drawing.Size(133, 13);
            lblRemainingLapsCalcFrom.TabIndex = 18;
            lblRemainingLapsCalcFrom.Text = "Remaining laps calculation";
            //
            // tbRemainingLapsCalcFrom
            //
            this.tbRemainingLapsCalcFrom.BackColor = System.Drawing.SystemColors.Window;
            this.tbRemainingLapsCalcFrom.Location = new System.Drawing.Point(153, 143);
            this.tbRemainingLapsCalcFrom.Name = "tbRemainingLapsCalcFrom";
            this.tbRemainingLapsCalcFrom.ReadOnly = true;
            this.tbRemainingLapsCalcFrom.Size = new System.Drawing.Size(142, 20);
            this.tbRemainingLapsCalcFrom.TabIndex = 19;
            this.tbRemainingLapsCalcFrom.TabStop = false;
            this.tbRemainingLapsCalcFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // lblLapTargetCons
            //
            lblLapTargetCons.AutoSize = true;
            lblLapTargetCons.Location = new System.Drawing.Point(14, 111);
            lblLapTargetCons.Name = "lblLapTargetCons";
            lblLapTargetCons.Size = new System.Drawing.Size(118, 13);
            lblLapTargetCons.TabIndex = 15;
            lblLapTargetCons.Text = "Target lap consumption";
            //
            // lblTargetLapConsumptionUnit
            //
            this.lblTargetLapConsumptionUnit.AutoSize = true;
            this.lblTargetLapConsumptionUnit.Location = new System.Drawing.Point(301, 111);
            this.lblTargetLapConsumptionUnit.Name = "lblTargetLapConsumptionUnit";
            this.lblTargetLapConsumptionUnit.Size = new System.Drawing.Size(9, 13);
            this.lblTargetLapConsumptionUnit.TabIndex = 17;
            this.lblTargetLapConsumptionUnit.Text = "l";
            //
            // tbLapTargetCons
            //
            this.tbLapTargetCons.BackColor = System.Drawing.SystemColors.Window;
            this.tbLapTargetCons.Location = new System.Drawing.Point(233, 108);
            this.tbLapTargetCons.Name = "tbLapTargetCons";
            this.tbLapTargetCons.ReadOnly = true;
            this.tbLapTargetCons.Size = new System.Drawing.Size(62, 20);
            this.tbLapTargetCons.TabIndex = 16;
            this.tbLapTargetCons.TabStop = false;
            this.tbLapTargetCons.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // lblConsCorrectionFactor
            //
            lblConsCorrectionFactor.AutoSize = true;
            lblConsCorrectionFactor.Location = new System.Drawing.Point(14, 75);
            lblConsCorrectionFactor.Name = "lblConsCorrectionFactor";
            lblConsCorrectionFactor.Size = new System.Drawing.Size(148, 13);
            lblConsCorrectionFactor.TabIndex = 13;
            lblConsCorrectionFactor.Text = "Consumption correction factor";
            //
            // tbConsCorrectionFactor
            //
            this.tbConsCorrectionFactor.BackColor = System.Drawing.SystemColors.Window;
            this.tbConsCorrectionFactor.Location = new System.Drawing.Point(233, 72);
            this.tbConsCorrectionFactor.Name = "tbConsCorrectionFactor";
            this.tbConsCorrectionFactor.ReadOnly = true;
            this.tbConsCorrectionFactor.Size = new System.Drawing.Size(62, 20);
            this.tbConsCorrectionFactor.TabIndex = 14;
            this.tbConsCorrectionFactor.TabStop = false;
            this.tbConsCorrectionFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // lblTankCapacity
            //
            lblTankCapacity.AutoSize = true;
            lblTankCapacity.Location = new System.Drawing.Point(14, 41);
            lblTankCapacity.Name = "lblTankCapacity";
            lblTankCapacity.Size = new System.Drawing.Size(75, 13);
            lblTankCapacity.TabIndex = 10;
            lblTankCapacity.Text = "Tank capacity";
            //
            // lblTankCapacityUnit
            //
            this.lblTankCapacityUnit.AutoSize = true;
            this.lblTankCapacityUnit.Location = new System.Drawing.Point(301, 41);
            this.lblTankCapacityUnit.Name = "lblTankCapacityUnit";
            this.lblTankCapacityUnit.Size = new System.Drawing.Size(9, 13);
            this.lblTankCapacityUnit.TabIndex = 12;
            this.lblTankCapacityUnit.Text = "l";
            //
            // tbTankCapacity
            //
            this.tbTankCapacity.BackColor = System.Drawing.SystemColors.Window;
            this.tbTankCapacity.Location = new System.Drawing.Point(233, 38);
            this.tbTankCapacity.Name = "tbTankCapacity";
            this.tbTankCapacity.ReadOnly = true;
            this.tbTankCapacity.Size = new System.Drawing.Size(62, 20);
            this.tbTankCapacity.TabIndex = 11;
            this.tbTankCapacity.TabStop = false;
            this.tbTankCapacity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // pnlMeasurements
            //
            pnlMeasurements.Controls.Add(this.gauLapsRemaining);
            pnlMeasurements.Controls.Add(this.gauConsLap);
            pnlMeasurements.Controls.Add(this.gauConsLastLap);
            pnlMeasurements.Controls.Add(this.gauFuelRemaining);
            pnlMeasurements.Controls.Add(this.gauConsStint);
            pnlMeasurements.Controls.Add(this.gauConsTotal);
            pnlMeasurements.Controls.Add(lblConsTotal);
            pnlMeasurements.Controls.Add(this.lblUnitConsTotal);
            pnlMeasurements.Controls.Add(lblConsStint);
            pnlMeasurements.Controls.Add(this.lblUnitConsStint);
            pnlMeasurements.Controls.Add(this.btnResetTotalCons);
            pnlMeasurements.Controls.Add(lblFuelRemaining);
            pnlMeasurements.Controls.Add(this.lblUnitFuelRemaining);
            pnlMeasurements.Controls.Add(this.btnReset);
            pnlMeasurements.Controls.Add(lblConsLastLap);
            pnlMeasurements.Controls.Add(this.lblUnitConsLastLap);
            pnlMeasurements.Controls.Add(lblConsLap);
            pnlMeasurements.Controls.Add(this.lblUnitConsLap);
            pnlMeasurements.Controls.Add(lblLapsRemaining);
            pnlMeasurements.Controls.Add(this.lblUnitLapsRemaining);
            pnlMeasurements.Dock = System.Windows.Forms.DockStyle.Right;
            pnlMeasurements.LabelText = "Measurements";
            pnlMeasurements.Location = new System.Drawing.Point(356, 10);
            pnlMeasurements.Name = "pnlMeasurements";
            pnlMeasurements.Size = new System.Drawing.Size(544, 312);
            pnlMeasurements.TabIndex = 2;
            //
            // lblUnitLapsRemaining
            //
            this.lblUnitLapsRemaining.AutoSize = true;
            this.lblUnitLapsRemaining.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnitLapsRemaining.Location = new System.Drawing.Point(353, 270);
            this.lblUnitLapsRemaining.Name = "lblUnitLapsRemaining";
            this.lblUnitLapsRemaining.Size = new System.Drawing.Size(0, 24);
            this.lblUnitLapsRemaining.TabIndex = 25;
            //
            // lblLapsRemaining
            //
            lblLapsRemaining.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblLapsRemaining.Location = new System.Drawing.Point(3, 267);
            lblLapsRemaining.Name = "lblLapsRemaining";
            lblLapsRemaining.Size = new System.Drawing.Size(192, 24);
            lblLapsRemaining.TabIndex = 20;
            lblLapsRemaining.Text = "Laps remaining";
            //
            // lblUnitConsLap
            //
            this.lblUnitConsLap.AutoSize = true;
            this.lblUnitConsLap.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnitConsLap.Location = new System.Drawing.Point(353, 225);
            this.lblUnitConsLap.Name = "lblUnitConsLap";
            this.lblUnitConsLap.Size = new System.Drawing.Size(0, 24);
            this.lblUnitConsLap.TabIndex = 19;
            //
            // lblUnitConsLastLap
            //
            this.lblUnitConsLastLap.AutoSize = true;
            this.lblUnitConsLastLap.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnitConsLastLap.Location = new System.Drawing.Point(353, 180);
            this.lblUnitConsLastLap.Name = "lblUnitConsLastLap";
            this.lblUnitConsLastLap.Size = new System.Drawing.Size(0, 24);
            this.lblUnitConsLastLap.TabIndex = 15;
            //
            // btnReset
            //
            this.btnReset.Location = new System.Drawing.Point(403, 85);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(107, 209);
            this.btnReset.TabIndex = 12;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            //
            // lblUnitFuelRemaining
            //
            this.lblUnitFuelRemaining.AutoSize = true;
            this.lblUnitFuelRemaining.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnitFuelRemaining.Location = new System.Drawing.Point(353, 135);
            this.lblUnitFuelRemaining.Name = "lblUnitFuelRemaining";
            this.lblUnitFuelRemaining.Size = new System.Drawing.Size(0, 24);
            this.lblUnitFuelRemaining.TabIndex = 11;
            //
            // btnResetTotalCons
            //
            this.btnResetTotalCons.Location = new System.Drawing.Point(403, 41);
            this.btnResetTotalCons.Name = "btnResetTotalCons";
            this.btnResetTotalCons.Size = new System.Drawing.Size(107, 32);
            this.btnResetTotalCons.TabIndex = 8;
            this.btnResetTotalCons.Text = "Reset to 0";
            this.btnResetTotalCons.UseVisualStyleBackColor = true;
            this.btnResetTotalCons.Click += new System.EventHandler(this.btnResetTotalCons_Click);
            //
            // lblUnitConsStint
            //
            this.lblUnitConsStint.AutoSize = true;
            this.lblUnitConsStint.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnitConsStint.Location = new System.Drawing.Point(353, 90);
            this.lblUnitConsStint.Name = "lblUnitConsStint";
            this.lblUnitConsStint.Size = new System.Drawing.Size(0, 24);
            this.lblUnitConsStint.TabIndex = 7;
            //
            // lblUnitConsTotal
            //
            this.lblUnitConsTotal.AutoSize = true;
            this.lblUnitConsTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnitConsTotal.Location = new System.Drawing.Point(353, 45);
            this.lblUnitConsTotal.Name = "lblUnitConsTotal";
            this.lblUnitConsTotal.Size = new System.Drawing.Size(0, 24);
            this.lblUnitConsTotal.TabIndex = 4;
            //
            // gauConsTotal
            //
            this.gauConsTotal.BackColor = System.Drawing.Color.White;
            this.gauConsTotal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gauConsTotal.Decimal = 0;
            this.gauConsTotal.Font = new System.Drawing.Font("Courier New", 17.8882F, System.Drawing.FontStyle.Bold);
            this.gauConsTotal.Location = new System.Drawing.Point(234, 41);
            this.gauConsTotal.Name = "gauConsTotal";
            this.gauConsTotal.Size = new System.Drawing.Size(113, 32);
            this.gauConsTotal.TabIndex = 26;
            this.gauConsTotal.Text = "-";
            this.gauConsTotal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // gauConsStint
            //
            this.gauConsStint.BackColor = System.Drawing.Color.White;
            this.gauConsStint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gauConsStint.Decimal = 0;
            this.gauConsStint.Font = new System.Drawing.Font("Courier New", 17.8882F, System.Drawing.FontStyle.Bold);
            this.gauConsStint.Location = new System.Drawing.Point(234, 85);
            this.gauConsStint.Name = "gauConsStint";
            this.gauConsStint.Size = new System.Drawing.Size(113, 32);
            this.gauConsStint.TabIndex = 27;
            this.gauConsStint.Text = "-";
            this.gauConsStint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // gauFuelRemaining
            //
            this.gauFuelRemaining.BackColor = System.Drawing.Color.White;
            this.gauFuelRemaining.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gauFuelRemaining.Decimal = 0;
            this.gauFuelRemaining.Font = new System.Drawing.Font("Courier New", 17.8882F, System.Drawing.FontStyle.Bold);
            this.gauFuelRemaining.Location = new System.Drawing.Point(234, 130);
            this.gauFuelRemaining.Name = "gauFuelRemaining";
            this.gauFuelRemaining.Size = new System.Drawing.Size(113, 32);
            this.gauFuelRemaining.TabIndex = 28;
            this.gauFuelRemaining.Text = "-";
            this.gauFuelRemaining.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // gauConsLastLap
            //
            this.gauConsLastLap.BackColor = System.Drawing.Color.White;
            this.gauConsLastLap.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gauConsLastLap.Decimal = 0;
            this.gauConsLastLap.Font = new System.Drawing.Font("Courier New", 17.8882F, System.Drawing.FontStyle.Bold);
            this.gauConsLastLap.Location = new System.Drawing.Point(234, 175);
            this.gauConsLastLap.Name = "gauConsLastLap";
            this.gauConsLastLap.Size = new System.Drawing.Size(113, 32);
            this.gauConsLastLap.TabIndex = 29;
            this.gauConsLastLap.Text = "-";
            this.gauConsLastLap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // gauConsLap
            //
            this.gauConsLap.BackColor = System.Drawing.Color.White;
            this.gauConsLap.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gauConsLap.Decimal = 0;
            this.gauConsLap.Font = new System.Drawing.Font("Courier New", 17.8882F, System.Drawing.FontStyle.Bold);
            this.gauConsLap.Location = new System.Drawing.Point(234, 219);
            this.gauConsLap.Name = "gauConsLap";
            this.gauConsLap.Size = new System.Drawing.Size(113, 32);
            this.gauConsLap.TabIndex = 30;
            this.gauConsLap.Text = "-";
            this.gauConsLap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // gauLapsRemaining
            //
            this.gauLapsRemaining.BackColor = System.Drawing.Color.White;
            this.gauLapsRemaining.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gauLapsRemaining.Decimal = 0;
            this.gauLapsRemaining.Font = new System.Drawing.Font("Courier New", 17.8882F, System.Drawing.FontStyle.Bold);
            this.gauLapsRemaining.Location = new System.Drawing.Point(234, 262);
            this.gauLapsRemaining.Name = "gauLapsRemaining";
            this.gauLapsRemaining.Size = new System.Drawing.Size(113, 32);
            this.gauLapsRemaining.TabIndex = 31;
            this.gauLapsRemaining.Text = "-";
            this.gauLapsRemaining.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // pnlMain
            //
            pnlMain.Controls.Add(pnlSettings);
            pnlMain.Controls.Add(pnlMeasurements);
            pnlMain.Dock = System.Windows.Forms.DockStyle.Top;
            pnlMain.Location = new System.Drawing.Point(0, 20);
            pnlMain.Name = "pnlMain";
            pnlMain.Padding = new System.Windows.Forms.Padding(10);
            pnlMain.Size = new System.Drawing.Size(910, 332);
            pnlMain.TabIndex = 3;
            //
            // FuelConsumptionChannelCtrl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "FuelConsumptionChannelCtrl";
            this.Size = new System.Drawing.Size(910, 355);
            pnlHeader.ResumeLayout(false);
            pnlSettings.ResumeLayout(false);
            pnlSettings.PerformLayout();
            pnlMeasurements.ResumeLayout(false);
            pnlMeasurements.PerformLayout();
            pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #endregion
    }
}
