using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using RaceCon.Model.Devices;

namespace RaceCon.Common
{
    /// <summary>
    /// <p>Represents the command stack of RaceCon.</p>
    /// <p>All undoable and redoable actions in RaceCon are processed through this command stack (see Command Pattern).</p>
    /// </summary>
    public static class CmdStack
    {
        #region CmdStack members

        /// <summary>
        /// List of possible undo commands.
        /// </summary>
        /// <returns>List of possible undo commands.</returns>
        public static String[] getUndoStringList()
        {
            // Index 0 of the result holds the newest undoable command; line breaks are flattened
            // so each entry fits on one line.
            String[] commandStrings = (mStackPointer >= 0) ? new String[mStackPointer + 1] : new String[0];
            lock (mSync)
            {
                for (int i = 0; i <= mStackPointer; i++)
                {
                    commandStrings[mStackPointer - i] = Regex.Replace(mCommands[i].Description, @"\r?\n|\r", " ");
                }
            }
            return commandStrings;
        }

        /// <summary>
        /// List of possible redo commands.
        /// </summary>
        /// <returns>List of possible redo commands.</returns>
        public static String[] getRedoStringList()
        {
            // Entries from the stack pointer + 1 onward are the redoable commands, in order,
            // nearest first.
            String[] commandStrings = new String[mCommands.Count - (mStackPointer + 1)];
            lock (mSync)
            {
                for (int i = mStackPointer + 1; i < mCommands.Count; i++)
                {
                    commandStrings[i - (mStackPointer + 1)] = Regex.Replace(mCommands[i].Description, @"\r?\n|\r", " ");
                }
            }
            return commandStrings;
        }

        #endregion CmdStack members

        #region Observer members

        /// <summary>
        /// Registers an observer that clients can update state information.
        /// </summary>
        /// <param name="observer">The observer to be registered.</param>
        public static void registerObserver(ICmdStackObserver observer)
        {
            if (!mObservers.Contains(observer))
            {
                mObservers.Add(observer);
            }
        }

        /// <summary>
        /// Removes an observer from the group of observing clients.
        /// </summary>
        /// <param name="observer">The observer to be removed.</param>
        public static void removeObserver(ICmdStackObserver observer)
        {
            mObservers.Remove(observer);
        }

        #endregion Observer members

        #region CmdStack methods

        /// <summary>
        /// Executes the current command.
        /// </summary>
        public static void execute()
        {
            // The stack pointer indexes the current command; -1 means nothing can be undone.
            if (mStackPointer < 0 || mCommands.Count <= mStackPointer)
            {
                // Stack is empty. Therefore we can't execute.
                return;
            }

            // GetInterface("ICmd") looks for an interface by name; the notifications are sent only
            // when the command implements it.
            Type interfaceType = mCommands[mStackPointer].GetType().GetInterface("ICmd");
            if (interfaceType != null)
            {
                notifyActionListStarted();
            }

            // Error states exist only while Execute runs, so they can be collected per command.
            mErrorStates = new Dictionary<Type, bool>();
            mCommands[mStackPointer].Execute();
            mErrorStates = null;

            if (interfaceType != null)
            {
                notifyActionListProcessed();
            }

            foreach (ICmdStackObserver observer in mObservers)
            {
                observer.canUndo(App.Properties.Resources.strUndo + ": " + mCommands[mStackPointer].Description);
                observer.canRedo(null);
            }

        }

        /// <summary>
        /// Adds a new command to the list.
        /// </summary>
        /// <param name="command">The command to add.</param>
        public static void add(ICmd command)
        {
            add(command, false);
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
                // If the stack pointer is unchanged, nothing is grouped; undo and add inside the
                // scope can leave the same pointer with different contents.
                if (initialStackPointer == mStackPointer)
                {
                    // Nothing has been executed since StartCommandGroup() was called.
                    return;
                }

                List<ICmd> newCommands = mCommands.Skip(initialStackPointer + 1).ToList();
                mCommands.RemoveRange(initialStackPointer + 1, newCommands.Count);

                // Restore original position
                mStackPointer = initialStackPointer;

                add(new CmdActionList(newCommands, groupDescription));
            });
        }

        /// <summary>
        /// Adds a new command to the list. Determines whether the command should be executed immediately after being added.
        /// </summary>
        /// <param name="command">The command to add.</param>
        /// <param name="execute">Determines whether to execute the command immediately.</param>
        public static void add(ICmd command, bool execute)
        {
            // query for macro execution if current command affects macros
            IAffectMacrosCmd affectMacrosCommand = command as IAffectMacrosCmd;
            if(affectMacrosCommand != null)
            {
                IEnumerable<IMacroReference> affectedMacros = affectMacrosCommand.GetAffectedMacros();
                // If the user declines the macro query, the command is dropped and is not
                // executed.
                if(!MacroExecutionEngine.Instance.QueryContinue(null, affectedMacros))
                {
                    return;
                }
            }

            if (mStackPointer >= 0)
            {
                ICmd prevCommand = mCommands[mStackPointer];
                // A command in the same non-null group as the current one is merged into it
                // instead of taking a new undo step.
                if (prevCommand != null && prevCommand.Group != null && prevCommand.Group.Equals(command.Group))
                {
                    CmdActionList actionList = prevCommand as CmdActionList;
                    if (actionList != null)
                    {
                        actionList.Add(command, command.Description);
                    }
                    else
                    {
                        // A single previous command is wrapped into a list that keeps the group,
                        // so later commands of that group can join it.
                        mCommands[mStackPointer] = new CmdActionList(new List<ICmd> { prevCommand, command }, command.Description)
                        {
                            Group = command.Group
                        };
                    }

                    while (mCommands.Count > mStackPointer + 1)
                    {
                        mCommands.RemoveAt(mStackPointer + 1);
                    }

                    if (execute)
                    {
                        command.Execute();
                    }

                    foreach (ICmdStackObserver observer in mObservers)
                    {
                        observer.canUndo(App.Properties.Resources.strUndo + ": " + mCommands[mStackPointer].Description);
                        observer.canRedo(null);
                    }

                    return;
                }
            }

            // The command is inserted right after the pointer, and everything above it is trimmed,
            // which discards the redo history.
            mCommands.Insert(mStackPointer = mStackPointer + 1, command);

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
                    observer.canUndo(App.Properties.Resources.strUndo + ": " + mCommands[mStackPointer].Description + " ");
                    observer.canRedo(null);
                }
            }
        }

        /// <summary>
        /// Undoes the last command.
        /// </summary>
        public static void undo()
        {
            if (mStackPointer < 0)
            {
                return;
            }

            // Undo runs under the invariant culture so that formatting and parsing do not depend
            // on the user's locale.
            using (new CultureSwitch(CultureInfo.InvariantCulture))
            {
                ICmd cmd = mCommands[mStackPointer];

                // query for macro execution if current command affects macros
                IAffectMacrosCmd affectMacrosCommand = cmd as IAffectMacrosCmd;
                if (affectMacrosCommand != null)
                {
                    IEnumerable<IMacroReference> affectedMacros = affectMacrosCommand.GetAffectedMacros();
                    if (!MacroExecutionEngine.Instance.QueryContinue(null, affectedMacros))
                    {
                        return;
                    }
                }

                RcLogger.Info(typeof(CmdStack), App.Properties.Resources.strUndo + " " + cmd.Description);

                notifyActionListStarted();
                cmd.Undo();
                notifyActionListProcessed();

                // The pointer moves only after Undo has returned; if Undo throws, the command
                // stays current.
                mStackPointer--;

                foreach (ICmdStackObserver observer in mObservers)
                {
                    observer.canRedo(App.Properties.Resources.strRedo + ": " + cmd.Description);

                    if (mStackPointer > -1)
                    {
                        observer.canUndo(App.Properties.Resources.strUndo + ": " + mCommands[mStackPointer].Description);
                    }
                    else
                    {
                        observer.canUndo(null);
                    }
                }
            }
        }

        /// <summary>
        /// Redoes the last command.
        /// </summary>
        public static void redo()
        {
            if (mCommands.Count <= mStackPointer + 1)
            {
                return;
            }

            using (new CultureSwitch(CultureInfo.InvariantCulture))
            {
                ICmd cmd = mCommands[mStackPointer + 1];

                // query for macro execution if current command affects macros
                IAffectMacrosCmd affectMacrosCommand = cmd as IAffectMacrosCmd;
                if (affectMacrosCommand != null)
                {
                    IEnumerable<IMacroReference> affectedMacros = affectMacrosCommand.GetAffectedMacros();
                    if (!MacroExecutionEngine.Instance.QueryContinue(null, affectedMacros))
                    {
                        return;
                    }
                }

                // The pointer advances before Execute, unlike undo.
                mStackPointer++;

                notifyActionListStarted();

                RcLogger.Info(typeof(CmdStack), App.Properties.Resources.strRedo + " " + cmd.Description);
                cmd.Execute();

                notifyActionListProcessed();

                foreach (ICmdStackObserver observer in mObservers)
                {
                    observer.canUndo(App.Properties.Resources.strUndo + ": " + cmd.Description);

                    if (mCommands.Count > mStackPointer + 1)
                    {
                        observer.canRedo(App.Properties.Resources.strRedo + ": " + mCommands[mStackPointer + 1].Description);
                    }
                    else
                    {
                        observer.canRedo(null);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the stack content.
        /// </summary>
        public static void clear()
        {
            try
            {
                foreach (ICmdStackObserver observer in mObservers)
                {
                    observer.canUndo(null);
                    observer.canRedo(null);
                }

                mCommands.Clear();
                if(mErrorStates != null)
                {
                    mErrorStates.Clear();
                }
            }
            finally
            {
                // The pointer is reset even if an observer throws.
                mStackPointer = -1;
            }
        }

        /// <summary>
        /// Removes the last command from the list. (Stack access preparation for undo/redo possibility)
        /// </summary>
        /// <param name="undo">Determinates if undo is also called for the last command.</param>
        public static void removeLastCommand(bool undo)
        {
            // Stackpointer has to be greater than -1
            if (undo && mStackPointer > -1)
            {
                ICmd cmd = mCommands[mStackPointer];

                notifyActionListStarted();
                cmd.Undo();
                notifyActionListProcessed();
            }

            // The pointer decreases even when no undo happened, but not below -1.
            if (mStackPointer > -1)
            {
                mStackPointer--;
            }

            foreach (ICmdStackObserver observer in mObservers)
            {
                observer.canRedo(null);

                if (mStackPointer > -1)
                {
                    observer.canUndo(App.Properties.Resources.strUndo + ": " + mCommands[mStackPointer].Description);
                }
                else
                {
                    observer.canUndo(null);
                }
            }

            // Commands above the new pointer are deleted, so the removed command cannot be redone.
            while (mCommands.Count - 1 > mStackPointer)
            {
                mCommands.RemoveAt(mCommands.Count - 1);
            }
        }

        private static void notifyActionListProcessed()
        {
            foreach (ICmdStackObserver observer in mObservers)
            {
                observer.actionListProcessed();
            }
        }

        private static void notifyActionListStarted()
        {
            foreach (ICmdStackObserver observer in mObservers)
            {
                observer.actionListStarted();
            }
        }
        #endregion CmdStack methods

        #region CmdStack fields

        /// <summary>
        /// Error states collected while a command is executed.
        /// </summary>
        private static Dictionary<Type, bool> mErrorStates;

        /// <summary>
        /// List of Observers.
        /// </summary>
        private static readonly List<ICmdStackObserver> mObservers = new List<ICmdStackObserver>();

        /// <summary>
        /// List of all commands.
        /// </summary>
        private static readonly List<ICmd> mCommands = new List<ICmd>();

        /// <summary>
        /// Points on the latest command.
        /// </summary>
        private static int mStackPointer = -1;

        /// <summary>
        /// Mutex (mutual exclusion)
        /// </summary>
        private static readonly Object mSync = new Object();

        #endregion CmdStack fields
    }
}
