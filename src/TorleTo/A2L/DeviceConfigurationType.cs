using System;
using DevExpress.XtraEditors.Repository;
using TorleTo.A2L.Parser;

namespace TorleTo.A2L
{
  /// <summary>
  /// Defines the configuration type
  /// </summary>
  [Flags]
  public enum DeviceConfigurationType
  {
    /// <summary>
    /// With CCP at 0, HasFlag(CCP) is always true, so test for CCP by equality.
    /// </summary>
    CCP     = 0,
    KWP     = 1,
    XCP     = 2,
  }
}
