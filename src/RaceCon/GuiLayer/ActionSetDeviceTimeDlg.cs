/*
 * Edits a set-device-time macro action by letting the user choose local time, local time UTC or a
 * specific date and time. The constructor maps the representation's TimeStrategy string to one
 * checked radio button, and only then attaches the change handlers. Each handler writes straight
 * to the representation while the dialog is open, so changes reach it as they are made, not when
 * OK is pressed. CreateAndShow only shows the dialog and returns its result.
 */
using System;
using System.Windows.Forms;

using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    internal class ActionSetDeviceTimeDlg : ActionDialog
    {   
        private System.ComponentModel.IContainer components;

        // ---- public static methods ----

        public static DialogResult CreateAndShow(
            Macro parentMacro, 
            MacroActionRepresentationSetDeviceTime representation)
        {
            // No values are copied back after ShowDialog, because the handlers have already
            // updated the representation.
            using (ActionSetDeviceTimeDlg dlg = 
                new ActionSetDeviceTimeDlg(parentMacro, representation))
            {
                return dlg.ShowDialog(TaskDialog.MainFormHandle);            
            }
        }

        // ---- internal construction / destruction ----

        internal ActionSetDeviceTimeDlg(
            Macro parentMacro, 
            MacroActionRepresentationSetDeviceTime representation)
            : base(parentMacro, representation)
        {
            InitializeComponent();

            Representation = representation;

            // Defaults the picker to the current time so it shows a sensible value for the local
            // and UTC strategies. The Specific case overwrites it with the stored time.
            specificTimePicker.Value = DateTime.Now;

            RadioButton radioButton;

            // The strategy strings must match exactly; any other value throws, so the dialog
            // cannot be constructed.
            switch (representation.TimeStrategy)
            {
                case "LocalTime":
                    radioButton = localTimeRadio;
                    break;
                case "LocalTimeUTC":
                    radioButton = localTimeUtcRadio;
                    break;
                case "Specific":
                    radioButton = specificTimeRadio;
                    specificTimePicker.Value = representation.TimeForSpecificTime;
                    break;
                default:
                    throw new NotImplementedException("Unimplemented strategy");
            }
            // The handlers are attached only after this point, so checking the radio here and
            // setting the picker above write nothing back to the representation.
            radioButton.Checked = true; 

            DisabledButtons = false;

            // --- add handlers
            specificTimeRadio.CheckedChanged += 
                new EventHandler(specificTimeRadio_CheckedChanged);
            localTimeUtcRadio.CheckedChanged += 
                new EventHandler(localTimeUtcRadio_CheckedChanged);
            localTimeRadio.CheckedChanged += 
                new EventHandler(localTimeRadio_CheckedChanged);
            specificTimePicker.ValueChanged += 
                new EventHandler(specificTimePicker_ValueChanged);
        }

        /// <summary>
        /// Get-only property assigned once in the constructor and used by every handler.
        /// </summary>
        private MacroActionRepresentationSetDeviceTime Representation
        {
            get;
        }

        // ---- event handling ---------

        void localTimeRadio_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button being cleared and for the one being
            // checked, so only the newly checked button acts.
            if (((RadioButton)sender).Checked)
            {
                Representation.UseLocalTime();
            }
        }

        void localTimeUtcRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                Representation.UseLocalTimeUtc();
            }
        }
        
        void specificTimeRadio_CheckedChanged(Object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                Representation.UseSpecificTime(specificTimePicker.Value);
            }
        }
        
        /// <summary>
        /// Editing the picker selects the specific-time radio. The direct call also covers the case
        /// where that radio was already checked and no CheckedChanged event follows.
        /// </summary>
        void specificTimePicker_ValueChanged(Object sender, System.EventArgs e)
        {
            specificTimeRadio.Checked = true;
            Representation.UseSpecificTime(specificTimePicker.Value);
        }

        // ---- dispose of Form

        /// <summary>
        /// Release components.
        /// </summary>
        /// <param name="disposing">true if components should be disposed..</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here before the base form disposes itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.RadioButton localTimeRadio;
        private System.Windows.Forms.RadioButton localTimeUtcRadio;
        private System.Windows.Forms.RadioButton specificTimeRadio;
        private System.Windows.Forms.DateTimePicker specificTimePicker;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.localTimeRadio = new System.Windows.Forms.RadioButton();
            this.localTimeUtcRadio = new System.Windows.Forms.RadioButton();
            this.specificTimeRadio = new System.Windows.Forms.RadioButton();
            this.specificTimePicker = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // localTimeRadio
            // 
            this.localTimeRadio.AutoSize = true;
            this.localTimeRadio.Location = new System.Drawing.Point(3, 65);
            this.localTimeRadio.Name = "localTimeRadio";
            this.localTimeRadio.Size = new System.Drawing.Size(73, 17);
            this.localTimeRadio.TabIndex = 257;
            this.localTimeRadio.TabStop = true;
            this.localTimeRadio.Text = "Local time";
            this.localTimeRadio.UseVisualStyleBackColor = true;
            // 
            // localTimeUtcRadio
            // 
            this.localTimeUtcRadio.AutoSize = true;
            this.localTimeUtcRadio.Location = new System.Drawing.Point(3, 88);
            this.localTimeUtcRadio.Name = "localTimeUtcRadio";
            this.localTimeUtcRadio.Size = new System.Drawing.Size(98, 17);
            this.localTimeUtcRadio.TabIndex = 258;
            this.localTimeUtcRadio.TabStop = true;
            this.localTimeUtcRadio.Text = "Local time UTC";
            this.localTimeUtcRadio.UseVisualStyleBackColor = true;
            // 
            // specificTimeRadio
            // 
            this.specificTimeRadio.AutoSize = true;
            this.specificTimeRadio.Location = new System.Drawing.Point(3, 111);
            this.specificTimeRadio.Name = "specificTimeRadio";
            this.specificTimeRadio.Size = new System.Drawing.Size(88, 17);
            this.specificTimeRadio.TabIndex = 259;
            this.specificTimeRadio.TabStop = true;
            this.specificTimeRadio.Text = "Specific time:";
            this.specificTimeRadio.UseVisualStyleBackColor = true;
            // 
            // specificTimePicker
            //
            this.specificTimePicker.Location = new System.Drawing.Point(95, 110);
            this.specificTimePicker.Name = "specificTimePicker";
            this.specificTimePicker.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            this.specificTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.specificTimePicker.Size = new System.Drawing.Size(130, 20);
            this.specificTimePicker.TabIndex = 260;
            // 
            // ActionSetDeviceTimeDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 361);
            this.Controls.Add(this.specificTimePicker);
            this.Controls.Add(this.specificTimeRadio);
            this.Controls.Add(this.localTimeUtcRadio);
            this.Controls.Add(this.localTimeRadio);
            this.DescriptionText = "Enter the time to use";
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "ActionSetDeviceTimeDlg";
            this.Controls.SetChildIndex(this.localTimeRadio, 0);
            this.Controls.SetChildIndex(this.localTimeUtcRadio, 0);
            this.Controls.SetChildIndex(this.specificTimeRadio, 0);
            this.Controls.SetChildIndex(this.specificTimePicker, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
