/*
 * Wraps a caller-supplied pair of actions as a command, so an undoable step can be built inline
 * without writing a CmdBase subclass.
 */
namespace RaceCon.Common
{
	public class DelegateCommand : CmdBase
	{
		private readonly System.Action ExecuteDelegate;
		private readonly System.Action UndoDelegate;

		public DelegateCommand(string description, System.Action executeDelegate, System.Action undoDelegate)
			: base(description)
		{
			this.ExecuteDelegate = executeDelegate;
			this.UndoDelegate = undoDelegate;
		}

		/// <summary>
		/// Same as the other constructor but also sets Group, which otherwise stays null.
		/// </summary>
		public DelegateCommand(string description, object group, System.Action executeDelegate, System.Action undoDelegate)
			: base(description)
		{
			this.ExecuteDelegate = executeDelegate;
			this.UndoDelegate = undoDelegate;
			this.Group = group;
		}

		public override void Execute()
		{
			this.ExecuteDelegate();
		}

		public override void Undo()
		{
			this.UndoDelegate();
		}
	}
}
