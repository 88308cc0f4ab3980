/*
 * Choices for startup behaviour and for handling an emergency project, each given a readable label
 * by its Description attribute.
 */
using System.ComponentModel;
using System.Windows.Forms;
using RaceCon.Common;



namespace RaceCon.GuiLayer
{
  public enum AppStartAction
  {
    [Description("Open the last project")]
    LoadLastProject,
    [Description("Open the last project and start race mode")]
    LoadLastProjectAndStartRaceMode,
    [Description("Show empty page")]
    ShowEmptyPage
  }

  public enum AppStartQuestionOnEmergency
  {
    [Description("Ask user for action (recommended)")]
    Ask,
    [Description("Load emergency project")]
    Load,
    [Description("Discard emergency project")]
    Discard
  }
}
