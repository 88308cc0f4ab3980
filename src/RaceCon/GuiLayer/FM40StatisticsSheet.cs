/*
 * Shows statistics for one telemetry element in a sheet by handing the work to an embedded
 * statistics control. The constructor builds that control, initializes it with the element and
 * fills its header. After that, idle ticks and element updates are forwarded to the control, and
 * updates also go on to the base sheet.
 */
using System.ComponentModel;
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
public sealed class FM40StatisticsSheet : BaseSheet
{
#region Constructor

///////////////////////////////////////////////////////////////////////////
//
// Constructor
//
///////////////////////////////////////////////////////////////////////////

public FM40StatisticsSheet(BaseView view, BoxElement telemetryFM40)
   : base(view, telemetryFM40)
{
   InitializeComponent();

   // This must follow InitializeComponent, which is where statisticsPanelFM40 is created.
   statisticsPanelFM40.initialize(telemetryFM40);

   // Header text is the element's string form, a space, then the stats resource string.
   statisticsPanelFM40.pnlHeader.LabelText = string.Format("{0} {1}", telemetryFM40, App.Properties.Resources.strStats);
   statisticsPanelFM40.pnlHeader.HeaderImage = telemetryFM40.getImageSmall3D();
   statisticsPanelFM40.pnlHeader.GetContextMenuItems += onGetContextMenuItems;
}

#endregion
#region Methods

public override bool IsSupported(object element)
{
   // Reports every element as unsupported, whatever is passed.
   return false;
}

public override void onIdle(uint idleCounter)
{
   statisticsPanelFM40.onIdle();
}

public override void ElementUpdate(BoxElement element, BoxElementAction action)
{
   statisticsPanelFM40.update(element, action);
   base.ElementUpdate(element, action);
}

#endregion
#region Components

private IContainer components;
private FM40StatisticsCtrl statisticsPanelFM40;

// <summary>
// Visual Studio support method
// </summary>
// /////////////////////////////////////////////////////////////////////////
private void InitializeComponent()
{
   this.statisticsPanelFM40 = new FM40StatisticsCtrl();
   this.SuspendLayout();
   // 
   // statisticsPanel
   // 
   this.statisticsPanelFM40.Dock = System.Windows.Forms.DockStyle.Fill;
   this.statisticsPanelFM40.Location = new System.Drawing.Point(0, 0);
   this.statisticsPanelFM40.Name = "statisticsPanelFM40";
   this.statisticsPanelFM40.Size = new System.Drawing.Size(640, 255);
   this.statisticsPanelFM40.TabIndex = 0;
   // 
   // StatisticsSheet
   // 
   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
   this.Controls.Add(this.statisticsPanelFM40);
   this.Name = "StatisticsSheetFM40";
   this.Size = new System.Drawing.Size(640, 215);
   this.ResumeLayout(false);
}

#endregion
#region Dispose

protected override void Dispose(bool disposing)
{
   if (disposing && (components != null))
   {
      components.Dispose();
   }

   base.Dispose(disposing);
}

#endregion
}
}
