using System;
using System.Windows.Forms;
using DevExpress.Utils;
using ECCFiles.Templates;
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
    Professional = 1
  }
}
