/*
 * Shows one table row for each group of configurable connector variants on a PPM2 platform logger,
 * and lets the user pick which variant is active. Each row holds a label, an image combo box whose
 * entries carry the variant as Tag, and a description label. The active variant is the first one
 * whose connector reference is not disabled. ElementUpdate only sets the rebuildSheet or
 * updateData flags, and onIdle later acts on them, either rebuilding all rows or resyncing labels
 * and selections. A combo change becomes one undoable command list that disables competing
 * variants and enables the chosen one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    public sealed class ConnectorConfigSheet : BaseSheet
    {
        /// <summary>
        /// Combo box entry for one connector variant. Its text is the reference's ConnectorId, its
        /// single image is the reference's small 2D image, and Tag carries the IConnector that the
        /// selection handler reads back.
        /// </summary>
        private class ImageEntry : IImageItem
        {
            private readonly IConnectorReference Element;
            private readonly Image[] images;

            public ImageEntry(IConnectorReference element, object tag)
            {
                Tag = tag;
                this.Element = element;
                images = new Image[]
                {
                    ((BoxElement)Element).getImageSmall2D()
                };
            }

            public override string ToString()
            {
                return Element.ConnectorId;
            }

            public Image[] Images => images;

            /// <summary>
            /// Protected references draw in GrayText. Unprotected ones whose visibility state is
            /// DataNotLicensed draw in red, and all others return Color.Empty.
            /// </summary>
            public Color ForeColor
            {
                get
                {
                    if (!((BoxElement)Element).IsProtected(true))
                    {
                        if (((BoxElement)Element).getVisibilityState() == VisibilityState.DataNotLicensed)
                        {
                            return Color.Red;
                        }
                        return Color.Empty;
                    }
                    return SystemColors.GrayText;
                }
            }

            public Color BackColor => Color.Empty;

            public object Tag { get; set; }

            public object Tag2 { get; set; }

            public object Tag3 { get; set; }

            public EventHandler<ImageItemEventArgs> ClickHandler => null;
        }

        private ImageOverlayCtrl mImageDataInvisible;

        private PlatformLoggerPPM2 ppm2 => (PlatformLoggerPPM2)base.BoxElement;

        /// <summary>
        /// Stays false while onIdle changes controls, so SelectedIndex changes made by code are not
        /// treated as user selections.
        /// </summary>
        private bool Initialized;

        /// <summary>
        /// Set by ElementUpdate when only properties changed; onIdle then refreshes labels and
        /// selections in place.
        /// </summary>
        private bool updateData;

        /// <summary>
        /// Set when the rows must be rebuilt from scratch. onIdle consumes it and checks it before
        /// updateData.
        /// </summary>
        private bool rebuildSheet;

        /// <summary>
        /// Fetched from the logger on each rebuild. Every connector passed to GetConnectorRef needs
        /// a reference with the same ConnectorId here.
        /// </summary>
        private IList<IConnectorReference> ConnectorRefs;

        /// <summary>
        /// Each entry pairs a group key with its alternative connector variants, and the list index
        /// is also the table row index.
        /// </summary>
        private IList<KeyValuePair<string, IList<IConnector>>> ConfigurableConnectors;

        private readonly Padding LeftPad = new Padding(0, 6, 0, 0);

        private HeaderPanel pnlHeader;

        private ToolTip toolTip;

        private IContainer components;

        private TableLayoutPanel tlpMain;
        private ConnectorConfigSheet()
        {
            InitializeComponent();
        }

        public ConnectorConfigSheet(BaseView view, PlatformLoggerPPM2 ppm2)
            : base(view, ppm2)
        {
            InitializeComponent();
            pnlHeader.SuspendLayout();
            pnlHeader.HeaderImage = base.BoxElement.getImageSmall3D();
            rebuildSheet = true;
            // Runs the first rebuild at once instead of waiting for the next idle tick.
            onIdle(0u);
            pnlHeader.ResumeLayout();
        }

        public override bool IsSupported(object element)
        {
            return Equals(element, base.BoxElement);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            pnlHeader.LabelText = Resources.strConnectorInfo;
            mImageDataInvisible = new ImageOverlayCtrl(Resources.OverlayDataInvisible);
            pnlHeader.Controls.Add(mImageDataInvisible);
            toolTip.SetToolTip(mImageDataInvisible, Resources.strDataInvisibleToolTip);
            mImageDataInvisible.BringToFront();
            // The overlay is shown only while the logger's data is not visible.
            mImageDataInvisible.Visible = !base.BoxElement.isDataVisible();
            pnlHeader.GetContextMenuItems += base.onGetContextMenuItems;
        }

        /// <summary>
        /// First throws InvalidOperationException when no reference has the connector's id.
        /// </summary>
        private IConnectorReference GetConnectorRef(IConnector connector)
        {
            return ConnectorRefs.First((IConnectorReference x) => x.ConnectorId == connector.ConnectorId);
        }

        /// <summary>
        /// Returns the index of the first variant whose reference is not disabled, or -1 when all
        /// of them are disabled. A -1 clears the combo selection and makes the row label show the
        /// group key.
        /// </summary>
        private int GetActiveConnectorIdx(IList<IConnector> connectors)
        {
            return connectors.FindIndex((IConnector x) => !ConnectorRefs.First((IConnectorReference y) => y.ConnectorId == x.ConnectorId).IsDisabled);
        }

        private void CmbConnector_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores SelectedIndex changes raised while onIdle is rebuilding or resyncing.
            if (!Initialized)
            {
                return;
            }
            IConnector connector = (IConnector)((ImageEntry)((ComboBox)sender).SelectedItem).Tag;
            List<ICmd> cmds = new List<ICmd>();
            HashSet<IConnectorReference> refsToDisable = new HashSet<IConnectorReference>();
            IConnectorReference connectorRef;
            // The chosen variant may occupy several groups, and every enabled other variant in
            // each of them must be disabled. Example: a variant using groups A and B disables the
            // enabled alternatives of both, and the HashSet keeps a reference listed in both from
            // getting two commands.
            string[] usedConnectors = connector.GetUsedConnectors();
            foreach (string usedConnector in usedConnectors)
            {
                // First throws when a used connector name is not a group key in
                // ConfigurableConnectors.
                IEnumerable<IConnector> otherVariants = from x in ConfigurableConnectors.First((KeyValuePair<string, IList<IConnector>> x) => x.Key == usedConnector).Value
                                                     where x.ConnectorId != connector.ConnectorId && !GetConnectorRef(x).IsDisabled
                                                     select x;
                foreach (IConnector item in otherVariants)
                {
                    refsToDisable.Add(GetConnectorRef(item));
                }
            }
            cmds = new List<ICmd>();
            foreach (IConnectorReference otherRef in refsToDisable)
            {
                cmds.Add(new CmdValueChanged((BoxElement)otherRef, "IsDisabled", otherRef.IsDisabled, true));
            }
            connectorRef = GetConnectorRef(connector);
            // The enable command is appended after all disable commands, so the action list runs
            // the disables first.
            cmds.Add(new CmdValueChanged((BoxElement)connectorRef, "IsDisabled", connectorRef.IsDisabled, false));
            // If any target is hidden or protected, the whole change is dropped before anything is
            // pushed. The forced resync puts the combo back on the variant the model still marks
            // active, and then the warning is shown.
            foreach (ICmd cmd in cmds)
            {
                BoxElement element = ((CmdValueChanged)cmd).Object;
                if (!element.isObjectVisible(true) || element.IsProtected(true))
                {
                    updateData = true;
                    onIdle(0u);
                    TaskDialog.MessageBox(this, pnlHeader.LabelText, Resources.strPinConfigProtected, string.Empty, TaskDialogButtons.OK, SysIcons.Warning);
                    return;
                }
            }
            // All commands go onto the stack as one action list, so a single undo step reverts the
            // whole switch.
            CmdStack.add(new CmdActionList(cmds, Resources.strConnectorConfigChanged));
        }

        private void RebuildConnectors()
        {
            // Adds three cells per group row: a label in column 0, the combo box in column 1 and
            // the description in column 2. UpdateData later casts the cells at these positions.
            for (int iConfigurableConnectors = 0; iConfigurableConnectors < ConfigurableConnectors.Count; iConfigurableConnectors++)
            {
                IList<IConnector> connectors = ConfigurableConnectors[iConfigurableConnectors].Value;
                List<ImageEntry> entries = new List<ImageEntry>();
                foreach (IConnector connector in connectors)
                {
                    entries.Add(new ImageEntry(GetConnectorRef(connector), connector));
                }
                int activeConnectorIdx = GetActiveConnectorIdx(connectors);
                // The row label is the active variant's Additional text, or the group key when no
                // variant is active. The assignment also sets the sheet's own Text.
                string text = ((activeConnectorIdx >= 0) ? (Text = connectors[activeConnectorIdx].Additional) : ConfigurableConnectors[iConfigurableConnectors].Key);
                Label label = new Label
                {
                    Text = text,
                    Padding = LeftPad,
                    AutoSize = true
                };
                tlpMain.Controls.Add(label);
                tlpMain.SetCellPosition(label, new TableLayoutPanelCellPosition(0, iConfigurableConnectors));
                ComboBoxImage comboBoxImage = new ComboBoxImage
                {
                    DropDownStyle = ComboBoxStyle.DropDownList,
                    Dock = DockStyle.Top
                };
                comboBoxImage.Items.AddRange(entries.Cast<object>().ToArray());
                // The selection is set before the handler is attached, and rebuilding runs with
                // Initialized false, so this never creates commands.
                comboBoxImage.SelectedIndex = activeConnectorIdx;
                comboBoxImage.SelectedIndexChanged += CmbConnector_SelectedIndexChanged;
                tlpMain.Controls.Add(comboBoxImage);
                tlpMain.SetCellPosition(comboBoxImage, new TableLayoutPanelCellPosition(1, iConfigurableConnectors));
                text = ((activeConnectorIdx < 0) ? null : connectors[activeConnectorIdx].Description);
                Label descriptionLabel = new Label
                {
                    Text = text,
                    Padding = LeftPad,
                    AutoSize = true
                };
                tlpMain.Controls.Add(descriptionLabel);
                tlpMain.SetCellPosition(descriptionLabel, new TableLayoutPanelCellPosition(2, iConfigurableConnectors));
            }
        }

        private void RebuildSheet()
        {
            ConfigurableConnectors = ((ECU)ppm2.DLP).Features.GetConfigurableConnectors().ToList();
            // With no configurable connectors the hosting parent is disposed and no rows are
            // built. Before the sheet has a parent, the rebuild waits for the next idle tick.
            if (ConfigurableConnectors.Count == 0)
            {
                if (Parent == null)
                {
                    rebuildSheet = true;
                    return;
                }
                Parent.Dispose();
                return;
            }
            ConnectorRefs = ppm2.GetConnectorRefs();
            pnlHeader.SuspendLayout();
            tlpMain.SuspendLayout();
            tlpMain.RowCount = ConfigurableConnectors.Count;
            // Old controls are removed from the end and disposed, so the previous rows' controls
            // are not left alive when new rows are added.
            while (tlpMain.Controls.Count > 0)
            {
                Control control = tlpMain.Controls[tlpMain.Controls.Count - 1];
                tlpMain.Controls.RemoveAt(tlpMain.Controls.Count - 1);
                control.Dispose();
            }
            RebuildConnectors();
            tlpMain.ResumeLayout();
            pnlHeader.ResumeLayout();
        }

        /// <summary>
        /// Refreshes existing rows without recreating controls. It relies on the row count and cell
        /// layout from the last RebuildConnectors still matching ConfigurableConnectors.
        /// </summary>
        private void UpdateData()
        {
            for (int iConfigurableConnectors = 0; iConfigurableConnectors < ConfigurableConnectors.Count; iConfigurableConnectors++)
            {
                IList<IConnector> connectors = ConfigurableConnectors[iConfigurableConnectors].Value;
                int activeConnectorIdx = GetActiveConnectorIdx(connectors);
                Label label = (Label)tlpMain.GetControlFromPosition(0, iConfigurableConnectors);
                label.Text = ((activeConnectorIdx < 0) ? ConfigurableConnectors[iConfigurableConnectors].Key : (Text = connectors[activeConnectorIdx].Additional));
                ComboBox comboBox = (ComboBox)tlpMain.GetControlFromPosition(1, iConfigurableConnectors);
                comboBox.SelectedIndex = activeConnectorIdx;
                // Invalidate repaints the entries, so ForeColor changes from protection or
                // licensing state show even when the selection stays the same.
                comboBox.Invalidate();
                Label descriptionLabel = (Label)tlpMain.GetControlFromPosition(2, iConfigurableConnectors);
                descriptionLabel.Text = ((activeConnectorIdx >= 0) ? connectors[activeConnectorIdx].Description : null);
            }
        }

        /// <summary>
        /// When both flags are set, only the rebuild runs this tick; updateData stays set and is
        /// handled on a later tick. The finally block restores Initialized even if a rebuild
        /// throws, so the combo handler is not left switched off.
        /// </summary>
        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);
            try
            {
                Initialized = false;
                if (rebuildSheet)
                {
                    rebuildSheet = false;
                    RebuildSheet();
                }
                else if (updateData)
                {
                    updateData = false;
                    UpdateData();
                }
            }
            finally
            {
                Initialized = true;
            }
        }

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            base.ElementUpdate(element, action);
            // Only notifications for the logger itself or for an element below it matter.
            if (element != base.BoxElement && !element.isChild(base.BoxElement))
            {
                return;
            }
            // For the logger itself, a property change forces a full rebuild and every other
            // action is ignored. Otherwise only input channel containers and connector references
            // go on.
            if (!(element is PlatformLoggerPPM2))
            {
                if (!(element is InputChannelsContainer) && !(element is IConnectorReference))
                {
                    return;
                }
            }
            else
            {
                if (action == BoxElementAction.PropertyChanged)
                {
                    rebuildSheet = true;
                }
                return;
            }
            // A property change only resyncs the existing rows. Adding, removing or replacing
            // children changes the row set and forces a rebuild, and other actions leave both
            // flags alone.
            switch (action)
            {
                case BoxElementAction.PropertyChanged:
                    updateData = true;
                    break;
                case BoxElementAction.ChildAdded:
                case BoxElementAction.ChildRemoved:
                case BoxElementAction.ChildReplaced:
                    rebuildSheet = true;
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // components owns the tool tip, so the tool tip is disposed along with the sheet.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the header panel holding a three-column table. The middle column, with the combo
        /// boxes, takes all spare width, while the two label columns size to their content.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlHeader = new GardeVik.HeaderPanel();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.AutoSize = true;
            this.pnlHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlHeader.Controls.Add(this.tlpMain);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Margin = new System.Windows.Forms.Padding(0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(640, 20);
            this.pnlHeader.TabIndex = 0;
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpMain.Location = new System.Drawing.Point(0, 20);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Size = new System.Drawing.Size(640, 0);
            this.tlpMain.TabIndex = 2;
            // 
            // ConnectorConfigSheet
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.Controls.Add(this.pnlHeader);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(640, 0);
            this.Name = "ConnectorConfigSheet";
            this.Size = new System.Drawing.Size(640, 20);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
