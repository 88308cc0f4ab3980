// The parts of the A2L design library and its neighbours that the handler imports by name and that hold
// nothing the program uses.
namespace NORREFEN.A2L.Design.Help { }
namespace NORREFEN.A2L.Design.FileOptions { }
namespace NORREFEN.A2L.Design.FindRowTable { }
namespace NORREFEN.A2L.Design.Helpers { }
namespace NORREFEN.A2L.Design.FileDialog { }
namespace NORREFEN.A2L.Design.MenuOptions { }
namespace NORREFEN.A2L.Design.Interface { }
namespace NORREFEN.A2L.Design.Utilities { }
namespace NORREFEN.A2L.Design.DetailViews { }
namespace NORREFEN.A2L.Validation.Settings { }
namespace NORREFEN.A2L.ContextMenuHelpers { }
namespace NORREFEN.A2L.Adapters { }
namespace NORREFEN.Ixdalin.A2L { }
namespace NORREFEN.Vector.Picker { }
namespace RaceCon.Structures.Data { }
namespace RaceCon.Structures.Manager { }
namespace NORREFEN.A2L.Design.DetailViews.Complement { }
namespace NORREFEN.A2L.Design.DetailViews.Modification { }
namespace NORREFEN.A2L.Design.DetailViews.Compare { }
namespace NORREFEN.A2L.Design.DetailViews.Grid { }
