/*
 * Simple button whose animation is turned off by returning false for CanAnimateCore.
 */
using DevExpress.XtraEditors;

namespace RaceCon.GuiLayer.Ribbon
{
  public sealed class SimpleButtonEx : SimpleButton
  {
    protected override bool CanAnimateCore => false;
  }
}
