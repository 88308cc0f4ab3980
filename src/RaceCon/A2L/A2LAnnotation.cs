/*
 * Holds one annotation's label, origin and text, storing any null argument as an empty string.
 */
namespace RaceCon.A2L
{
  public sealed class A2LAnnotation
  {
    public readonly string Label;
    public readonly string Origin;
    public readonly string Text;

    public override string ToString()
    {
      if (!string.IsNullOrEmpty(Text))
        return Text;

      return string.Empty;
    }

    public A2LAnnotation(string label, string origin, string text)
    {
      Label = label ?? string.Empty;
      Origin = origin ?? string.Empty;
      // Turns the two-character sequences backslash-r and backslash-n into real carriage return
      // and line feed characters.
      Text = text?.Replace("\\r", "\r").Replace("\\n", "\n") ?? string.Empty;
    }
  }
}
