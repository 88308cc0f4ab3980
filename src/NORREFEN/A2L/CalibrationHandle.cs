/*
 * A serializable, ordered list of Int32 values that adds nothing to Collection<Int32>.
 */
#region Using Directives

using System;

#endregion

namespace NORREFEN.A2L
{
  [Serializable]
  public class CalibrationHandle : System.Collections.ObjectModel.Collection<Int32>
  {
  }
}
