// The parts of the NORREFEN measurement controls library that callers import by name and that hold
// nothing the program uses.
namespace NORREFEN.Ixdalin.Controls.Configurations { }
namespace NORREFEN.Ixdalin.Controls.Design { }
namespace NORREFEN.Ixdalin.Controls.Diagram { }
namespace NORREFEN.Ixdalin.Controls.Extension { }
namespace NORREFEN.Ixdalin.Controls.Helpers { }
namespace NORREFEN.Ixdalin.Controls.Misc { }
namespace NORREFEN.Ixdalin.Controls.PrimaryField { }
namespace NORREFEN.Ixdalin.Controls.Properties.BaseControls { }
namespace NORREFEN.Ixdalin.Controls.Resources { }
namespace NORREFEN.Ixdalin.Controls.UpDown { }
namespace NORREFEN.Ixdalin.Designer.Common.PropertyInterfaces { }
namespace NORREFEN.Ixdalin.Designer.XL { }
namespace NORREFEN.Ixdalin.Designer.Common.ControlSupport.ToolboxControlSupport { }
