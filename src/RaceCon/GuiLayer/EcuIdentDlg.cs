/*
 * Shows the identification text an ECU reports, in a read-only box on a dialog whose only button
 * is Cancel. The public constructor used decides the query. One given a CNF file asks through
 * KWPFwFlash, and one given an ECU and address asks through FlashFirmware. The query runs
 * synchronously when the dialog is shown, and Cancel is enabled afterwards.
 */
namespace RaceCon.GuiLayer;

using System.Windows.Forms;
using GardeVik;
using DeviceLayer.FlashEcu;
using FileWriter;
using Properties = global::App.Properties;
using System;
using System.Collections.Generic;


public sealed class EcuIdentDlg : DialogForm
{
    private readonly CNFFile mCNF;
    private readonly string mEcu;
    private readonly string mExplicitIP;

    private System.ComponentModel.IContainer components;
    private RichTextBox txtboxMain;

    /// <summary>
    /// Constructor.
    /// </summary>
    public EcuIdentDlg( CNFFile cnf ) : this()
    {
        mCNF = cnf;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public EcuIdentDlg( string ecu, string explicitIP ) : this()
    {
        mEcu        = ecu;
        mExplicitIP = explicitIP;
    }

    /// <summary>
    /// Constructor hidden as WinForms Designer cannot use it.
    /// </summary>
    private EcuIdentDlg()
    {
        InitializeComponent();
        
        // Need to set this here since the framework resets this
        // button during setup and changes its event handler to DialogForm.btnCancel_Click.
        CancelButton = getButton( ButtonsType.Cancel );
    }


    protected override void OnShown( EventArgs e )
    {
        base.OnShown( e );

        try
        {
            // The query blocks the UI thread, so the wait cursor is the only feedback until it
            // returns. The finally restores the cursor and enables Cancel even if the query
            // throws.
            Cursor.Current = Cursors.WaitCursor;

            if( mCNF != null )
            {
                DoEcuIdentKwp();
            }
            else if( mEcu != null )
            {
                DoEcuIdentTelnet();
            }
        }
        finally
        {
            SetButtonState( ButtonsType.Cancel, true );
            Cursor.Current = Cursors.Default;
        }
    }

    private void DoEcuIdentTelnet()
    {
        string ident = FlashFirmware.getEcuId( mEcu, mExplicitIP );
        // An empty or null answer is replaced by a failure line naming the ECU and the address.
        txtboxMain.Text = string.IsNullOrEmpty( ident ) ? Properties.Resources.strQueryECUID + " on " + mEcu + " (" + mExplicitIP + ") failed!" : ident;
    }

    private void DoEcuIdentKwp()
    {
        var strList = new List<string>();
        txtboxMain.Text = Properties.Resources.strQueryECUID;

        // On failure, "Failed!" is appended directly after the query text. On success, the
        // collected lines replace that text.
        if( !KWPFwFlash.getEcuId( mCNF, strList ) )
        {
            txtboxMain.Text += "Failed!";
            return;
        }

        txtboxMain.Lines = strList.ToArray();
    }


    protected override void Dispose( bool disposing )
    {
        if( disposing && components is not null )
            components.Dispose();

        base.Dispose( disposing );
    }


    private void InitializeComponent()
    {
        txtboxMain = new RichTextBox();
        var pnlMain = new Panel();
        pnlMain.SuspendLayout();
        SuspendLayout();

        // pnlBottom
        pnlBottom.Location = new System.Drawing.Point( 0, 393 );

        // pnlMain
        pnlMain.Controls.Add( txtboxMain );
        pnlMain.Dock = DockStyle.Fill;
        pnlMain.Location = new System.Drawing.Point( 0, 59 );
        pnlMain.Name = "pnlMain";
        pnlMain.Padding = new Padding( 10 );
        pnlMain.Size = new System.Drawing.Size( 596, 334 );
        pnlMain.TabIndex = 257;

        // txtboxMain
        txtboxMain.DetectUrls = false;
        txtboxMain.Dock = DockStyle.Fill;
        txtboxMain.Font =
            new System.Drawing.Font( "Consolas", 9.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
        txtboxMain.Location = new System.Drawing.Point( 10, 10 );
        txtboxMain.Name = "txtboxMain";
        txtboxMain.ReadOnly = true;
        txtboxMain.Size = new System.Drawing.Size( 576, 314 );
        txtboxMain.TabIndex = 1;
        txtboxMain.TabStop = false;
        txtboxMain.Text = "";

        // EcuIdentDlg
        AutoScaleDimensions = new System.Drawing.SizeF( 6.0f, 13.0f );
        AutoScaleMode = AutoScaleMode.Font;
        Buttons = ButtonsType.Cancel;
        ClientSize = new System.Drawing.Size( 596, 446 );
        Controls.Add( pnlMain );
        DescriptionText = "The selected ECU provides the following identification.";
        DisabledButtons = true;
        HeaderText = "";
        MinimumSize = new System.Drawing.Size( 201, 97 );
        Name = "EcuIdentDlg";
        StartPosition = FormStartPosition.WindowsDefaultLocation;
        Text = "ECU Identification";
        Controls.SetChildIndex( pnlTop, 0 );
        Controls.SetChildIndex( pnlBottom, 0 );
        Controls.SetChildIndex( pnlMain, 0 );
        pnlMain.ResumeLayout( false );
        ResumeLayout( false );
        PerformLayout();
    }
}
