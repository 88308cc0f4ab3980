/*
 * Asks for a masked pin of 4 or 8 characters and keeps OK disabled until the text box holds one of
 * those lengths. The device-name constructor also fills in the description text.
 */
namespace RaceCon.GuiLayer;

using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using Properties = global::App.Properties;
using System;


internal sealed class EnterPinDlg : DialogForm
{
    public EnterPinDlg()
    {
        InitializeComponent();
    }


    /// <summary>
    /// Puts the device name into the pin prompt that is shown as the description.
    /// </summary>
    public EnterPinDlg( string deviceName )
    {
        InitializeComponent();
        DescriptionText = string.Format( Properties.Resources.strEnterPin, deviceName );
    }

    private Label         label1;
    /// <summary>
    /// Internal so that other code in the assembly can read the typed pin from it.
    /// </summary>
    internal MSRTextBox   tbPin;
    private Label         label2;

    private void tbPin_TextChanged( object sender, EventArgs e )
    {
        // OK is enabled only for exactly 4 or 8 characters. MaxLength caps input at 8, so empty
        // input or 5 to 7 characters keep OK disabled.
        SetButtonState( ButtonsType.Ok, tbPin.Text.Length == 4 || tbPin.Text.Length == 8 );
    }


    private System.ComponentModel.IContainer components;

    protected override void Dispose( bool disposing )
    {
        if( disposing && components is not null )
            components.Dispose();

        base.Dispose( disposing );
    }


    private void InitializeComponent()
    {
        label2 = new Label();
        tbPin = new MSRTextBox();
        label1 = new Label();
        SuspendLayout();

        // label2
        label2.AutoSize = true;
        label2.Font =
            new Font( "Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );
        label2.ForeColor = System.Drawing.SystemColors.ControlDark;
        label2.Location = new System.Drawing.Point( 9, 138 );
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size( 202, 13 );
        label2.TabIndex = 3;
        label2.Text = "A pin has to be 4 or 8 character in GetLength.";

        // tbPin
        tbPin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tbPin.Location = new System.Drawing.Point( 12, 115 );
        tbPin.MaxLength = 8;
        tbPin.Name = "tbPin";
        tbPin.PasswordChar = '*';
        tbPin.Size = new System.Drawing.Size( 423, 20 );
        tbPin.TabIndex = 2;
        tbPin.TextChanged += tbPin_TextChanged;

        // label1
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point( 9, 99 );
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size( 72, 13 );
        label1.TabIndex = 1;
        label1.Text = "&Pin/Superpin:";
        label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

        // EnterPinDlg
        AutoScaleDimensions = new System.Drawing.SizeF( 6.0f, 13.0f );
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size( 454, 277 );
        Controls.Add( label1 );
        Controls.Add( label2 );
        Controls.Add( tbPin );
        DisabledButtons = true;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        HeaderText = "Enter Pin/Superpin";
        MinimumSize = new System.Drawing.Size( 201, 100 );
        Name = "EnterPinDlg";
        ShowFooter = true;
        ShowHeader = true;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Enter Pin/Superpin";
        Controls.SetChildIndex( tbPin, 0 );
        Controls.SetChildIndex( label2, 0 );
        Controls.SetChildIndex( label1, 0 );
        ResumeLayout( false );
        PerformLayout();
    }
}
