// Stand-in for the outside DevExpress WinForms suite: namespaces that RaceCon's files import but
// whose types they do not call. A namespace exists only through a type, so each holds one internal marker.

namespace DevExpress.Xpo { internal static class NamespaceMarker { } }
namespace DevExpress.Licensing { internal static class NamespaceMarker { } }
namespace DevExpress.TestControlArea { internal static class NamespaceMarker { } }
namespace DevExpress.Data { internal static class NamespaceMarker { } }
namespace DevExpress.Data.Extensions { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Columns { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Layout { internal static class NamespaceMarker { } }
namespace DevExpress.XtraReports.UI { internal static class NamespaceMarker { } }
namespace DevExpress.XtraReports.Native { internal static class NamespaceMarker { } }
namespace DevExpress.XtraPrinting { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.ViewInfo { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Initializer { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Drawing { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.DXErrorProvider { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.ToolbarForm { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Alerter { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Docking2010.Views.Widget { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Nodes.Operations { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Win { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Menu { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Frames { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Extensions { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Drawing { internal static class NamespaceMarker { } }
