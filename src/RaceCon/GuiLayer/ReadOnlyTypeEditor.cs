/*
 * Reports no edit style, so the grid shows no drop-down or dialog button.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace RaceCon.GuiLayer
{
	public class ReadOnlyTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.None;
		}
	}
}
