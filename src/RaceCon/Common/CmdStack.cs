using Common.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using App.Properties;

namespace RaceCon.Common
{
    /// <summary>
    /// This class holds a stack of ICmd which can be executed with undo and redo possibility.
    /// </summary>
    public static class CmdStack
    {
        #region E/S

        /// <summary>
        /// A list of strings containing an enumeration of the commands which can be undone
        /// (in the appropriate order).
        /// </summary>
        /// <returns>The enumeration of the undo stack.</returns>
        public static string[] getUndoStringList()
        {
            // Entries are listed newest first: the command at mStackPointer goes to index 0. Line
            // breaks in each description are replaced with spaces so every entry fits on one line.
            // Example: with mStackPointer 2, mCommands[2] becomes element 0 and mCommands[0]
            // becomes element 2.
            string[] undoStack = mStackPointer >= 0 ? new string[mStackPointer + 1] : new string[0];
            lock (mSync)
            {
                for (int i = 0; i <= mStackPointer; i++)
                {
                    undoStack[mStackPointer - i] = Regex.Replace(mCommands[i].Description, "\\r?\\n|\\r", " ");
                }
            }
            return undoStack;
        }

        /// <summary>
        /// A list of strings containing an enumeration of the commands which can be redone
        /// (in the appropriate order).
        /// </summary>
        /// <returns>The enumeration of the redo stack.</returns>
        public static string[] getRedoStringList()
        {
            // The redo list holds the commands above mStackPointer, oldest first. Its array is
            // sized before the lock is taken.
            string[] redoStack = new string[mCommands.Count - (mStackPointer + 1)];
            lock (mSync)
            {
                for (int i = mStackPointer + 1; i < mCommands.Count; i++)
                {
                    redoStack[i - (mStackPointer + 1)] = Regex.Replace(mCommands[i].Description, "\\r?\\n|\\r", " ");
                }
            }
            return redoStack;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Register an observer which will be informed once a command is added, undone or redone.
        /// </summary>
        /// <param name="observer">The observer to be registered.</param>
        public static void registerObserver(ICmdStackObserver observer)
        {
            // Registering the same observer twice has no effect, so each observer is notified
            // once.
            if (mObservers.Contains(observer) == false)
            {
                mObservers.Add(observer);
            }
        }

        /// <summary>
        /// Removes an observer.
        /// </summary>
        /// <param name="observer">The observer to be removed.</param>
        public static void removeObserver(ICmdStackObserver observer)
        {
            mObservers.Remove(observer);
        }

        /// <summary>
        /// Executes the command at the current position in the command stack.
        /// </summary>
        public static void execute()
        {
            // A negative mStackPointer would throw on the index below, so it returns early.
            if (mStackPointer < 0 || mCommands.Count <= mStackPointer)
            {
                return; // nothing to do
            }

            // tell the observers that a new action list starts:
            Type iCmd = mCommands[mStackPointer].GetType().GetInterface("ICmd");
            if (iCmd != null)
            {
                notifyActionListStarted();
            }

            // reset the error collection
            mErrorStates = new Dictionary<Type, bool>();

            // execute the top most command
            mCommands[mStackPointer].Execute();

            mErrorStates = null;

            // done processing the action list
            if (iCmd != null)
            {
                notifyActionListProcessed();
            }

            // notify observers of menu changes
            foreach (ICmdStackObserver observer in mObservers)
            {
                observer.canUndo(true);
                observer.setUndoDescription(Resources.strUndo + ": " + mCommands[mStackPointer].Description);
                observer.canRedo(false);
                observer.setRedoDescription(string.Empty);
            }
        }

        /// <summary>
        /// Adds an <see cref="ICmd"/> to the command stack and executes it.
        /// </summary>
        /// <param name="command">Command to be added to the stack.</param>
        public static void add(ICmd command)
        {
            add(command, true);
        }

        /// <summary>
        /// On dispose, every command added since this call is pulled off the stack and re-added as
        /// one CmdActionList, so it undoes in a single step.
        /// </summary>
        public static IDisposable StartCommandGroup(string groupDescription)
        {
            int initialStackPointer = mStackPointer;

            return new DelegateDisposable(() =>
            {
                // If the stack pointer is unchanged, nothing has been executed since the call.
                if (initialStackPointer == mStackPointer)
                {
                    return;
                }

                List<ICmd> newCommands = mCommands.Skip(initialStackPointer + 1).ToList();
                mCommands.RemoveRange(initialStackPointer + 1, newCommands.Count);
                mStackPointer = initialStackPointer;

                add(new CmdActionList(newCommands, groupDescription), false);
            });
        }

        /// <summary>
        /// Adds an <see cref="ICmd"/> to the command stack and executes the command if flag
        /// <paramref name="execute"/> is true.
        /// </summary>
        /// <param name="command">Command to be added to the stack.</param>
        /// <param name="execute">If true, execute the command's <see cref="ICmd.Execute"/> method.</param>
        public static void add(ICmd command, bool execute)
        {
            // When the top command has the same non-null Group as the new one, the two are merged
            // into a single undo step rather than pushed separately. The redo tail is left
            // untouched in this case.
            if (mStackPointer >= 0
                && mCommands[mStackPointer] != null
                && mCommands[mStackPointer].Group != null
                && Equals(mCommands[mStackPointer].Group, command.Group))
            {
                // combine both actions
                var action = mCommands[mStackPointer] as CmdActionList;
                if (action != null)
                {
                    action.Add(command, command.Description);
                }
                else
                {
                    // The first merge wraps the existing command and the new one in a
                    // CmdActionList. Later merges append to it.
                    mCommands[mStackPointer] = new CmdActionList(new List<ICmd> { mCommands[mStackPointer], command }, command.Description)
                    {
                        Group = command.Group,
                    };
                }
                if (execute)
                {
                    command.Execute();
                }
                foreach (ICmdStackObserver observer in mObservers)
                {
                    observer.setUndoDescription(Resources.strUndo + ": " + mCommands[mStackPointer].Description);
                }
                return;
            }
            // Inserting directly above the pointer and then removing everything past it discards
            // the redo history. Example: with 5 commands and the pointer at 1, the new command
            // goes to index 2 and the old entries 2 to 4, now at 3 to 5, are removed.
            mCommands.Insert(++mStackPointer, command);
            while (mCommands.Count > mStackPointer + 1)
            {
                mCommands.RemoveAt(mStackPointer + 1);
            }
            if (execute)
            {
                CmdStack.execute();
            }
            else
            {
                foreach (ICmdStackObserver observer in mObservers)
                {
                    observer.canUndo(true);
                    // This description ends with a trailing space, which execute() does not add.
                    observer.setUndoDescription(Resources.strUndo + ": " + mCommands[mStackPointer].Description + " ");
                    observer.canRedo(false);
                    observer.setRedoDescription(string.Empty);
                }
            }
        }

        /// <summary>
        /// Undoes a change made by an <see cref="ICmd"/> from the stack.
        /// </summary>
        public static void undo()
        {
            if (mStackPointer < 0)
            {
                return; // list is empty
            }

            // we always want to have a consistent state (for loading, saving, etc.)
            using (new CultureSwitch(CultureInfo.InvariantCulture))
            {
                ICmd oldcmd = mCommands[mStackPointer];
                RcLogger.Info(typeof(CmdStack), Resources.strUndo + " " + oldcmd.Description);
                notifyActionListStarted();
                // but no need to lock the stack while notifying.

                oldcmd.Undo();

                notifyActionListProcessed();

                // The pointer is moved down only after Undo returns. If Undo throws, the pointer
                // stays where it was.
                mStackPointer--;

                // notify observers of menu changes
                foreach (var observer in mObservers)
                {
                    observer.canRedo(true);
                    observer.setRedoDescription(Resources.strRedo + ": " + oldcmd.Description);

                    if (mStackPointer > -1)
                    {
                        observer.canUndo(true);
                        observer.setUndoDescription(Resources.strUndo + ": " + mCommands[mStackPointer].Description);
                    }
                    else
                    {
                        observer.setUndoDescription(string.Empty);
                        observer.canUndo(false);
                    }
                }
            }
        }

        /// <summary>
        /// Redoes a change made by an <see cref="ICmd"/> from the stack.
        /// </summary>
        public static void redo()
        {
            if (mCommands.Count <= mStackPointer + 1)
            {
                return;
            }

            // We always want to have a consistent state (for loading, saving, etc.)
            using (new CultureSwitch(CultureInfo.InvariantCulture))
            {
                // Here the pointer is moved before Execute, so if Execute throws, the command
                // still counts as done.
                mStackPointer++;
                var newcmd = mCommands[mStackPointer];
                notifyActionListStarted();
                // But no need to lock the stack while notifying.

                RcLogger.Info(typeof(CmdStack), Resources.strRedo + " " + newcmd.Description);
                newcmd.Execute();

                notifyActionListProcessed();

                // Notify observers of menu changes.
                foreach (var observer in mObservers)
                {
                    observer.canUndo(true);
                    observer.setUndoDescription(Resources.strUndo + ": " + newcmd.Description);

                    if (mCommands.Count > mStackPointer + 1)
                    {
                        observer.canRedo(true);
                        observer.setRedoDescription(Resources.strRedo + ": " + mCommands[mStackPointer + 1].Description);
                    }
                    else
                    {
                        observer.setRedoDescription(string.Empty);
                        observer.canRedo(false);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the commands from the stack.
        /// </summary>
        public static void clear()
        {
            try
            {
                // Disable undo/redo.
                foreach (var observer in mObservers)
                {
                    observer.canUndo(false);
                    observer.canRedo(false);
                    observer.setUndoDescription(string.Empty);
                    observer.setRedoDescription(string.Empty);
                }

                // Clear stack.
                mCommands.Clear();
                if (mErrorStates != null)
                {
                    mErrorStates.Clear();
                }
            }
            finally
            {
                // The finally block resets the pointer even when an observer throws, which keeps
                // it consistent with the commands list once that has been cleared.
                mStackPointer = -1;
            }
        }

        /// <summary>
        /// This method deletes the top most command from the stack.
        /// It is necessary for some programatic things like those elegant conditional collapse widgets
        /// in the BDD nodes that change many nodes which would generate many deletes on the stack.
        /// !!! do an add() or execute() just after this or things might get messed up !!!
        /// </summary>
        /// <param name="undo">The flag whether to undo the command during the deletion from the stack.</param>
        public static void removeLastCommand(bool undo)
        {
            // With undo false, the command is dropped from the stack without its changes being
            // reverted.
            if (undo && mStackPointer > -1)
            {
                ICmd cmd = mCommands[mStackPointer];
                notifyActionListStarted();

                cmd.Undo();

                notifyActionListProcessed();
            }

            // On an empty stack the pointer stays at -1.
            if (mStackPointer > -1)
            {
                mStackPointer--;
            }

            foreach (var observer in mObservers)
            {
                observer.canRedo(false);
                observer.setRedoDescription(string.Empty);
                if (mStackPointer > -1)
                {
                    observer.canUndo(true);
                    observer.setUndoDescription(Resources.strUndo + ": " + mCommands[mStackPointer].Description);
                }
                else
                {
                    observer.canUndo(false);
                    observer.setUndoDescription(string.Empty);
                }
            }

            // Everything above the new pointer is removed, including the discarded command and any
            // redo entries.
            while (mCommands.Count - 1 > mStackPointer)
            {
                mCommands.RemoveAt(mCommands.Count - 1);
            }
        }

        /// <summary>
        /// Send a message to all command stack observers, notifying that a list of
        /// commands has finished processing.
        /// </summary>
        private static void notifyActionListProcessed()
        {
            foreach (var observer in mObservers)
            {
                observer.actionListProcessed();
            }
        }

        /// <summary>
        /// Send a message to all command stack observers, notifying that a list of
        /// commands is about to be processed.
        /// </summary>
        private static void notifyActionListStarted()
        {
            foreach (var observer in mObservers)
            {
                observer.actionListStarted();
            }
        }

        #endregion

        #region members

        /// <summary>
        /// Synchronization object to protect the command stack contents.
        /// </summary>
        private static readonly object mSync = new object();

        /// <summary>
        /// List of observers that need updated on menu changes for the undo/redo stacks.
        /// </summary>
        private static readonly List<ICmdStackObserver> mObservers = new List<ICmdStackObserver>();

        /// <summary>
        /// List of commands currently on the stack.
        /// </summary>
        private static readonly List<ICmd> mCommands = new List<ICmd>();

        /// <summary>
        /// This map is only non-null while execute() runs a command.
        /// </summary>
        private static Dictionary<Type, bool> mErrorStates;

        /// <summary>
        /// Index of the next command to be processed.
        /// </summary>
        private static int mStackPointer = -1;

        #endregion
    }
}
