/*
 * Shows a license's properties as tab-aligned text in a read-only rich text box. The file also
 * holds a nested record for list entries and a nested rename dialog. UpdateProperties builds the
 * whole text in one StringBuilder: header lines from the item, a sorted list of allowed project
 * licenses, then one line per flagged property read through TypeDescriptor. It assigns that text
 * once while drawing is suspended. LicenseAndFile pairs an optional file name with its properties
 * and marks the entry whose name equals LicenseVerifier.ActiveLicenseFileName. RenameDlg checks
 * typed names against a set of those items and enables OK only for a file name not already taken.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using RaceCon.Common;
using RaceCon.Licensing;

using GardeVik;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Read-only panel that lists a license's file, owner, creation, allowed project licenses and
    /// the flagged feature properties as text.
    /// </summary>
    public sealed class LicensePropertiesCtrl : UserControl
    {
        private const char CheckMark = '\x2714';

        private const char CrossMark = '\x274C';

        /// <summary>
        /// Used as the tab stop in pixels and, in RenameDlg, as the dialog's minimum height.
        /// </summary>
        private const int TabSize = 210;

        private IContainer components;

        private RichTextBox rtbInfo;

        private Label lblInfo;

        public LicensePropertiesCtrl()
        {
            InitializeComponent();
            // Set after InitializeComponent, because lblInfo is only created there.
            this.lblInfo.Image = (Image)App.Properties.Resources.info;
            // One tab stop at 210 pixels, so every value after "DisplayName:\t" starts in the same
            // column.
            this.rtbInfo.SelectionTabs = new int[] { TabSize };
        }

        /// <summary>
        /// A null item or one without Props clears the text. Drawing stays suspended until the
        /// finally block, which also covers the early return.
        /// </summary>
        public void UpdateProperties(LicensePropertiesCtrl.LicenseAndFile item)
        {
            try
            {
                UIExtensions.SuspendDrawing(this.rtbInfo);
                LicenseProperties props = item?.Props;
                if (props == null)
                {
                    this.rtbInfo.Text = string.Empty;
                    return;
                }
                StringBuilder sb = new StringBuilder();
                if (!string.IsNullOrEmpty(item.FileName))
                    sb.AppendLine("File: " + item.FileName);
                if (!string.IsNullOrEmpty(props.LicenseName))
                    sb.AppendLine("Name: " + props.LicenseName);
                if (!string.IsNullOrEmpty(props.LicenseOwner))
                    sb.AppendLine("Owner: " + props.LicenseOwner);
                // The creation line is written only when the item has a file name. Time is shown
                // in UTC.
                if (!string.IsNullOrEmpty(item.FileName))
                    sb.AppendLine(string.Format("Created: {0} by {1}", props.CreationTime.ToUniversalTime(), props.LicenseCreator));
                IList<string> allowedNames = props.GetAllowedLicenseNames();
                if (allowedNames != null && allowedNames.Count > 0)
                {
                    // Prefixing a newline to AppendLine leaves an empty line before the heading.
                    sb.AppendLine(Environment.NewLine + "Allowed project Licenses:");
                    // The default string comparer sorts these, so "Beta", "Alpha" is shown as
                    // "Alpha" then "Beta".
                    foreach (string allowedName in allowedNames.OrderBy(x => x))
                        sb.AppendLine("  " + allowedName);
                }
                sb.AppendLine(Environment.NewLine + "Properties:");
                List<string> lines = new List<string>();
                // The descriptor set comes from the object in LicenseVerifier.LicenseProperties,
                // while the values below are read from this item's props.
                PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties((object)LicenseVerifier.LicenseProperties);
                // AttributeCollection.Contains compares with Attribute.Equals, so this fresh
                // instance matches any applied attribute whose field values equal it.
                DisplayInWelcomePageAttribute displayAttribute = new DisplayInWelcomePageAttribute();
                foreach (PropertyDescriptor descriptor in descriptors)
                {
                    // Only properties carrying DisplayInWelcomePageAttribute are listed. Null
                    // values are skipped.
                    if (!descriptor.Attributes.Contains(displayAttribute))
                        continue;
                    object value = descriptor.GetValue(props);
                    if (value == null)
                        continue;
                    string text;
                    if (value is Enum enumValue)
                        text = EnumDesc.GetDescription(enumValue);
                    else if (value is bool flag)
                        text = string.Format("{0}", flag ? CheckMark : CrossMark);
                    else
                        text = value.ToString();
                    // The tab lines the value up with the stop set in the constructor, e.g. "Max
                    // Cars:\t8".
                    lines.Add(descriptor.DisplayName + ":\t" + text);
                }
                // Sorted on the whole line, which in effect orders by display name.
                foreach (string line in lines.OrderBy(x => x))
                    sb.AppendLine(line);
                // Assigning the text in one step, instead of appending to the box, keeps redraws
                // and change events to one.
                this.rtbInfo.Text = sb.ToString();
            }
            finally
            {
                UIExtensions.ResumeDrawing(this.rtbInfo, true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlProps and gbProps are locals, so they are reachable only through the control tree.
        /// Docking runs from the last child added to the first. lblInfo, added after rtbInfo,
        /// therefore takes its 22-pixel left strip for the icon first, and rtbInfo fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.rtbInfo = new RichTextBox();
            this.lblInfo = new Label();
            Panel pnlProps = new Panel();
            GroupBox gbProps = new GroupBox();
            pnlProps.SuspendLayout();
            gbProps.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlProps
            // 
            pnlProps.BackColor = SystemColors.Info;
            pnlProps.BorderStyle = BorderStyle.FixedSingle;
            pnlProps.Controls.Add(this.rtbInfo);
            pnlProps.Controls.Add(this.lblInfo);
            pnlProps.Dock = DockStyle.Fill;
            pnlProps.Location = new Point(3, 16);
            pnlProps.Name = "pnlProps";
            pnlProps.Padding = new Padding(3);
            pnlProps.Size = new Size(144, 131);
            pnlProps.TabIndex = 5;
            // 
            // rtbInfo
            // 
            this.rtbInfo.BackColor = SystemColors.Info;
            this.rtbInfo.BorderStyle = BorderStyle.None;
            this.rtbInfo.DetectUrls = false;
            this.rtbInfo.Dock = DockStyle.Fill;
            this.rtbInfo.Location = new Point(25, 3);
            this.rtbInfo.Name = "rtbInfo";
            this.rtbInfo.ReadOnly = true;
            this.rtbInfo.Size = new Size(114, 123);
            this.rtbInfo.TabIndex = 1;
            this.rtbInfo.Text = "";
            this.rtbInfo.WordWrap = false;
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = Color.Transparent;
            this.lblInfo.Dock = DockStyle.Left;
            this.lblInfo.ForeColor = SystemColors.InfoText;
            this.lblInfo.ImageAlign = ContentAlignment.TopCenter;
            this.lblInfo.Location = new Point(3, 3);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(22, 123);
            this.lblInfo.TabIndex = 0;
            // 
            // gbProps
            // 
            gbProps.Controls.Add(pnlProps);
            gbProps.Dock = DockStyle.Fill;
            gbProps.Location = new Point(0, 0);
            gbProps.Name = "gbProps";
            gbProps.Size = new Size(150, 150);
            gbProps.TabIndex = 3;
            gbProps.TabStop = false;
            gbProps.Text = "License &properties";
            // 
            // LicensePropertiesCtrl
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(gbProps);
            this.Name = "LicensePropertiesCtrl";
            pnlProps.ResumeLayout(false);
            gbProps.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A null FileName stands for the built-in license.
        /// </summary>
        public sealed record LicenseAndFile(string? FileName, LicenseProperties Props)
        {
            public const string StandardLicenseName = "Built-In";

            /// <summary>
            /// Example: with "Team.lic" active, that entry reads "Team.lic - Active" and a null
            /// entry reads "Built-In".
            /// </summary>
            public override string ToString()
            {
                // Both sides null also counts as a match, so the built-in entry shows as active
                // when no license file is active.
                if (LicenseVerifier.ActiveLicenseFileName == this.FileName)
                    return (this.FileName ?? LicensePropertiesCtrl.LicenseAndFile.StandardLicenseName) + " - Active";
                return this.FileName ?? LicensePropertiesCtrl.LicenseAndFile.StandardLicenseName;
            }
        }

        /// <summary>
        /// Asks for a new license name. OK stays disabled until that name is usable.
        /// </summary>
        public sealed class RenameDlg : DialogForm
        {
            private readonly Label lblNameText;

            private readonly TextBox tbNewName;

            /// <summary>
            /// Enumerated again on each keystroke, so the check sees the collection as it is at
            /// that moment.
            /// </summary>
            private readonly IEnumerable<LicensePropertiesCtrl.LicenseAndFile> items;

            /// <summary>
            /// Leading and trailing spaces are dropped, e.g. "  Team " gives "Team".
            /// </summary>
            public string LicenseName => this.tbNewName.Text.Trim();

            public RenameDlg(
              IEnumerable<LicensePropertiesCtrl.LicenseAndFile> _items,
              string name)
            {
                this.ShowHeader = true;
                this.Text = App.Properties.Resources.strLicExists;
                this.HeaderText = string.Empty;
                this.DescriptionText = App.Properties.Resources.strLicExistsDesc;
                this.HeaderImage = (Image)App.Properties.Resources.RenameFolderHS;
                this.items = _items;
                RenameDlg renameDlg = this;
                Size minimumSize = new Size(320, TabSize);
                renameDlg.Size = minimumSize;
                renameDlg.MinimumSize = minimumSize;
                TableLayoutPanel layoutPanel = new TableLayoutPanel()
                {
                    Dock = DockStyle.Fill,
                    Padding = new Padding(10)
                };
                layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent));
                Padding padding = new Padding(3, 5, 3, 0);
                layoutPanel.Controls.Add(new Label()
                {
                    AutoSize = true,
                    Text = App.Properties.Resources.strName + ":",
                    Margin = padding
                }, 0, 0);
                // Only the bare name is shown, e.g. a name of "Team.lic" shows "Team".
                this.lblNameText = new Label()
                {
                    Text = Path.GetFileNameWithoutExtension(name),
                    Margin = padding,
                    Dock = DockStyle.Top
                };
                layoutPanel.Controls.Add(this.lblNameText, 1, 0);
                layoutPanel.Controls.Add(new Label()
                {
                    AutoSize = true,
                    Text = "&New Name:",
                    Margin = padding
                }, 0, 1);
                this.tbNewName = new TextBox()
                {
                    Dock = DockStyle.Top
                };
                // Subscribed before OnShown assigns the proposed text, so the first check already
                // runs on that proposal.
                this.tbNewName.TextChanged += new EventHandler(this.NameChanged);
                layoutPanel.Controls.Add(this.tbNewName, 1, 1);
                this.Controls.Add(layoutPanel);
                layoutPanel.BringToFront();
                // OK starts disabled, so the dialog cannot be confirmed before NameChanged has
                // run.
                this.getButton(DialogForm.ButtonsType.Ok).Enabled = false;
            }

            protected override void OnShown(EventArgs e)
            {
                base.OnShown(e);
                // Proposes the old name plus '_' so it differs from the clash. Setting Text raises
                // NameChanged, which re-evaluates the OK button.
                this.tbNewName.Text = this.lblNameText.Text + '_';
                this.tbNewName.Focus();
                this.tbNewName.SelectAll();
            }

            private void NameChanged(object? sender, EventArgs e)
            {
                // ".lic" is appended so the name compares against stored file names, e.g. "Team"
                // becomes "Team.lic".
                string fileName = this.LicenseName + ".lic";
                // OK needs a non-empty trimmed name with no invalid file-name characters and no
                // existing file of that name, ignoring case. Items with a null FileName never
                // match.
                this.getButton(DialogForm.ButtonsType.Ok).Enabled = !string.IsNullOrEmpty(this.LicenseName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && this.items.FirstOrDefault<LicensePropertiesCtrl.LicenseAndFile>((Func<LicensePropertiesCtrl.LicenseAndFile, bool>)(x => x.FileName?.Equals(fileName, StringComparison.OrdinalIgnoreCase) ?? false)) == null;
            }
        }
    }
}
