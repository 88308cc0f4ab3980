/*
 * Shows and edits a CAN bus's nominal and data bitrate settings. The constructor loads the bus's
 * current BaudRateCfg into two combo boxes of enum descriptions and six numeric boxes, then sets
 * which controls are enabled. UpdateStates runs again whenever the data-rate choice is committed.
 * On Ok, BuildConfig turns the controls back into a BaudRateCfgType, and a differing result is
 * pushed onto CmdStack as a value change of the bus's "BaudRateCfg" property.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using GardeVik;

namespace RaceCon.GuiLayer
{
    internal sealed partial class CANBusRateCfgDlg : DialogForm
    {
        #region Fields

        /// <summary>
        /// Supplies the starting values, decides FD availability, and is compared against on Ok.
        /// </summary>
        private readonly CanBus bus;

        #endregion

        #region Constructors

        private CANBusRateCfgDlg()
        {
            InitializeComponent();
        }

        internal CANBusRateCfgDlg(CanBus _bus)
            : this()
        {
            this.bus = _bus;
            this.Text = string.Format("Configure Bitrates for CAN Bus #{0}...", this.bus.InterfaceIndex + 1);

            var cfg = this.bus.BaudRateCfg;

            var list = new List<string>(EnumDesc.GetDescriptionArray(typeof(CanBus.BaudRate)));
            // The NotUsed entry is left out, so it cannot be chosen as a nominal rate.
            list.Remove(EnumDesc.GetDescription(CanBus.BaudRate.NotUsed));
            this.cmbNom.Items.AddRange(list.ToArray());
            this.cmbNom.SelectedItem = cfg.BitRateNom.GetDescription();
            // Assigning a Value outside the box's Minimum..Maximum range throws, so stored timing
            // values must fit those limits.
            this.nudTseg1Nom.Value = cfg.TSeg1Nom;
            this.nudTseg2Nom.Value = cfg.TSeg2Nom;
            this.nudSJWNom.Value = cfg.SJWNom;

            this.cmbData.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(CanBus.BaudrateFD)));
            this.cmbData.SelectedItem = cfg.BitRateData.GetDescription();
            this.nudTseg1Data.Value = cfg.TSeg1Data;
            this.nudTseg2Data.Value = cfg.TSeg2Data;
            this.nudSJWData.Value = cfg.SJWNData;

            // Sets the initial enabled states to match the loaded config.
            this.UpdateStates(this, EventArgs.Empty);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Descriptions are mapped back to enum values, and the decimal box values are truncated to
        /// int.
        /// </summary>
        private CanBus.BaudRateCfgType BuildConfig()
        {
            return new CanBus.BaudRateCfgType
            {
                BitRateNom = EnumDesc.GetValue<CanBus.BaudRate>((string)this.cmbNom.SelectedItem),
                TSeg1Nom = (int)(this.nudTseg1Nom.Value),
                TSeg2Nom = (int)(this.nudTseg2Nom.Value),
                SJWNom = (int)(this.nudSJWNom.Value),

                BitRateData = EnumDesc.GetValue<CanBus.BaudrateFD>((string)this.cmbData.SelectedItem),
                TSeg1Data = (int)(this.nudTseg1Data.Value),
                TSeg2Data = (int)(this.nudTseg2Data.Value),
                SJWNData = (int)(this.nudSJWData.Value)
            };
        }

        private void UpdateStates(object sender, EventArgs e)
        {
            // Everything is disabled first, so a bus without FD support keeps the data group and
            // nominal timing boxes disabled.
            this.nudSJWNom.Enabled = this.nudTseg2Nom.Enabled = this.nudTseg1Nom.Enabled = this.gbData.Enabled = false;

            if (this.bus.IsFDSupported)
            {
                this.gbData.Enabled = true;
                var valueFD = EnumDesc.GetValue<CanBus.BaudrateFD>((string)this.cmbData.SelectedItem);
                // A data rate whose enum value is 0 leaves the nominal TSeg1, TSeg2 and SJW boxes
                // disabled.
                this.nudSJWNom.Enabled = this.nudTseg2Nom.Enabled = this.nudTseg1Nom.Enabled = (valueFD > 0);
            }
        }

        #endregion

        #region Private Event Handlers

        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            var btn = (ButtonsType)((Button)sender).Tag;

            if (btn == ButtonsType.Ok)
            {
                var cfg = BuildConfig();
                // An unchanged config adds no command.
                if (!cfg.Equals(this.bus.BaudRateCfg))
                {
                    CmdStack.add(new CmdValueChanged(this.bus, "BaudRateCfg", this.bus.BaudRateCfg, cfg, null), true);
                }
            }
        }

        #endregion

    }
}
