using RaceCon.Model.Signals;

namespace RaceCon.Model
{
  /// <summary>
  /// Interface for menu handler which supports DEL key handling.
  /// </summary>
  /// <remarks>
  /// Only one single implementation within the application is permitted, 
  /// otherwise it is not predictable which implementation handles the DEL key.
  ///</remarks>
  public interface IMenuHandlerDelete
  {
    /// <summary>
    /// The returned DialogResult reports how the user answered the delete request.
    /// </summary>
    System.Windows.Forms.DialogResult onHandleDelete(BoxElement.BoxElementList selectedElements);

    /// <summary>
    /// Return false so that DEL is not routed to this handler.
    /// </summary>
    bool supportsHandleDelete();
  }

}
