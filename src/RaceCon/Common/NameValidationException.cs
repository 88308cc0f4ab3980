/*
 * Exception for a rejected name: the message puts the strErrName resource text and the given
 * detail on separate lines, and Description keeps the detail alone.
 */
namespace RaceCon.Common
{
	public sealed class NameValidationException : System.Exception
	{
		public readonly string Description;
		public readonly string Title = App.Properties.Resources.strErrName;


		public NameValidationException(string description)
			: base(App.Properties.Resources.strErrName + System.Environment.NewLine + description)
		{
			Description = description;
		}
	}
}
