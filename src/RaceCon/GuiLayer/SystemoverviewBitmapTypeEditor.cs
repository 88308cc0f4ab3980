/*
 * Property grid editor that offers a modal button and opens SystemoverviewBitmapDlg for the
 * Vehicle being edited.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
	internal sealed class SystemoverviewBitmapTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

			Vehicle v = context.Instance as Vehicle;
			using(SystemoverviewBitmapDlg dlg = new SystemoverviewBitmapDlg(v))
			{
				edSvc.ShowDialog(dlg);
	
				// The result comes from base.EditValue, which for UITypeEditor returns the
				// incoming value, so this editor does not replace the property value itself. An
				// instance that is not a Vehicle passes null to the dialog.
				return base.EditValue(context, provider, value);
			}
		}
	}
}
