/*
 * Base for undoable commands: subclasses implement Execute and Undo, and the description is set at
 * construction.
 */
namespace RaceCon.Common
{
	public abstract class CmdBase : ICmd
	{
		public CmdBase(string description)
		{
			this.Description = description;
		}


		public abstract void Execute();
		public abstract void Undo();

		public virtual string Description { get; protected set; }

		public object Group { get; set; }
	}
}
