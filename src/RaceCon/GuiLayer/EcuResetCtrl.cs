/*
 * A user control filled by one picture box that shows the plug_unplug resource image centered.
 */
namespace RaceCon.GuiLayer;

using System.ComponentModel;
using System.Windows.Forms;
using Properties = global::App.Properties;


/// <summary>
/// Small helper class for showing an animation during the ECU reset.
/// </summary>
sealed class EcuResetCtrl : UserControl
{
    public EcuResetCtrl()
    {
        InitializeComponent();
        // The image is set after InitializeComponent, which creates the picture box without an
        // image.
        pictureBox1.Image = Properties.Resources.plug_unplug;
    }


    protected override void Dispose( bool disposing )
    {
        if( disposing && components is not null )
            components.Dispose();

        base.Dispose( disposing );
    }


    private System.Windows.Forms.PictureBox pictureBox1;
    private IContainer components;

    private void InitializeComponent()
    {
        pictureBox1 = new PictureBox();
        ((ISupportInitialize)(pictureBox1)).BeginInit();
        SuspendLayout();

        pictureBox1.Dock = DockStyle.Fill;
        pictureBox1.InitialImage = null;
        pictureBox1.Location = new System.Drawing.Point( 0, 0 );
        pictureBox1.Name = "pictureBox1";
        pictureBox1.Size = new System.Drawing.Size( 304, 265 );
        pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
        pictureBox1.TabIndex = 13;
        pictureBox1.TabStop = false;

        AutoScaleDimensions = new System.Drawing.SizeF( 6.0f, 13.0f );
        AutoScaleMode = AutoScaleMode.Font;

        Controls.Add( pictureBox1 );

        Name = "EcuResetCtrl";
        Size = new System.Drawing.Size( 304, 265 );

        ((ISupportInitialize)(pictureBox1)).EndInit();
        ResumeLayout( false );
    }
}
