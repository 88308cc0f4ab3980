/*
 * A command callback receives whether the command was executed or undone.
 */
namespace RaceCon.Common
{
  public enum CommandAction { executed, undone }
  public delegate void CommandCallback(CommandAction action);
}
