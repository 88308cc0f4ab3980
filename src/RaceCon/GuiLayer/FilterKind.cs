using System;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;


namespace RaceCon.GuiLayer
{
  [Flags]
  public enum FilterKind
  {
    /// <summary>
    /// None and Standard share the value 0, so a check for Standard cannot be done with HasFlag.
    /// </summary>
    None = 0,
    Standard = 0,
    Professional = 1,
    // the kinds the model's properties carry: the expert ones show with Professional, the hidden
    // ones in neither mode, the others in both
    Extended = Professional,
    Advanced = Professional,
    Hide = 2,
    Out = Hide,
    Old = Hide,
    Obsolete_RcProject_Read = Hide,
    A2lReadValue = 0,
    AllowedFilterWhileRunning = 0,
    Appearance = 0,
    Auto = 0,
    Category = 0,
    ChannelDataType = 0,
    CustomFilterEditor = 0,
    DoesNotContain = 0,
    Layout = 0,
    Model = 0,
    Project = 0,
    Range = 0,
    Selection = 0,
    SimpleSettings = 0,
    Visible = 0,
    xmlSerialize = 0
  }
}
