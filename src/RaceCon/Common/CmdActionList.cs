using System;
using System.Collections.Generic;
using System.Linq;

using RaceCon.Model.Devices;

namespace RaceCon.Common
{

    /// <summary>
    /// Represents a collection of commands.
    /// </summary>
    public sealed class CmdActionList : CmdBase, IAffectMacrosCmd
    {
        //*****************************************************************************
        // internal members
        //*****************************************************************************

        /// <summary>
        /// The collection of commands.
        /// </summary>
        internal readonly IList<ICmd> Commands;

        /// <summary>
        /// The commands that the last Execute did not reach because an earlier command threw.
        /// </summary>
        private ICmd[] mNotRun = new ICmd[0];

        /// <summary>
        /// Initializes a new instance of the <see cref="CmdActionList"/> class.
        /// </summary>
        /// <param name="commands">A list of actions.</param>
        /// <param name="description">The caption of the actionlist.</param>
        public CmdActionList(IList<ICmd> commands, string description)
            : base(description)
        {
            this.Commands = commands;
        }

        //*****************************************************************************
        // ICmd
        //*****************************************************************************

        public override void Execute()
        {
            int started = 0;
            mNotRun = new ICmd[0];
            try
            {
                // Commands run in list order; All() is used only for iteration because the lambda
                // always returns true.
                Commands.All(x =>
                {
                    started++;
                    x.Execute();

                    return true;
                });
            }
            catch (Exception e)
            {
                // An exception stops the remaining commands and is only logged, so the earlier
                // commands stay applied; the commands that never ran are left out of Undo.
                RcLogger.Error(this, "An error occured while executing a command action list.", e);
                mNotRun = Commands.Skip(started).ToArray();
            }
        }

        public override void Undo()
        {
            // Undo runs in reverse order so each command sees the state its own Execute left
            // behind.
            Commands.Reverse().Where(x => !mNotRun.Contains(x)).All(x =>
            {
                x.Undo();
                
                return true;
            });
        }

        /// <summary>
        /// Adds a new command to the action list.
        /// </summary>
        /// <param name="cmd">The command which should be added to the stack.</param>
        /// <param name="newDescription">The commands description.</param>
        internal void Add(ICmd cmd, string newDescription)
        {
            this.Commands.Add(cmd);
            // The list takes the description of the command added most recently.
            this.Description = newDescription;
        }

        //*****************************************************************************
        // IAffectMacrosCmd
        //*****************************************************************************

        public IEnumerable<IMacroReference> GetAffectedMacros()
        {
            // Collects the macros of every child command that affects macros; the other children
            // are ignored.
            return Commands.Where(x => x is IAffectMacrosCmd).SelectMany(x => ((IAffectMacrosCmd)x).GetAffectedMacros());
        }
    }
}
