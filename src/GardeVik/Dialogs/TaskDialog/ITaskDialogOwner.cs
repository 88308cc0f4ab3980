namespace GardeVik.Dialogs.TaskDialog
{
    /// <summary>
    /// Marks the program's main window: task dialogs opened without an owner belong to the open
    /// form that carries this interface (see RaceCon.GuiLayer.TaskDialog.MainFormHandle).
    /// </summary>
    public interface ITaskDialogOwner
    {
    }
}
