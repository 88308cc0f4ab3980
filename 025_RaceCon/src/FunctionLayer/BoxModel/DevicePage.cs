using System;
using System.ComponentModel;
using RaceCon.Common;

namespace RaceCon.FunctionLayer.BoxModel
{
  [Flags]
  public enum DevicePage
  {
    NotSet = 0,
    [Description("work page")]
    WorkPage = 1,
    [Description("reference page")]
    RefPage = 2,
    [Description("calibration page")]
    CalibPage = 4,
    /// <summary>
    /// Combines work and reference pages (value 3). Test for it with HasFlag or a mask.
    /// </summary>
    UpDownLoad = WorkPage + RefPage,
  }
}
