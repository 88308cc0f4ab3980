/*
 * Callbacks that report whether undo and redo are available, their descriptions, and when
 * processing of an action list starts and finishes.
 */
namespace RaceCon.Common
{
   public interface ICmdStackObserver
   {
      void canUndo(bool possible);
      void canRedo(bool possible);
      void setUndoDescription(string description);
      void setRedoDescription(string description);

      void actionListStarted();
      void actionListProcessed();
   }
}
