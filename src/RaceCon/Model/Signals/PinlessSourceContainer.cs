using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
  /// <summary>
  /// Common base class for container classes for sources without pins (conditional and math channels)
  /// </summary>
  public abstract class PinLessSourceContainer : BoxElement
  {
    /// <summary>
    /// Math and condition channel containers can be exported
    /// </summary>
    /// <returns>true</returns>
    public sealed override bool canExport()
    {
      // Shared behaviour for the condition and math channel containers; the overrides are sealed
      // so both containers behave the same way.
      return true;
    }

    /// <summary>
    /// Math and condition channel containers can be protected
    /// </summary>
    /// <returns>true</returns>
    public sealed override bool CanChangeProtectionState
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Math and condition channel containers can be changed in visibility
    /// </summary>
    /// <returns>true</returns>
    public sealed override bool CanChangeVisibility
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Math and condition channel containers use the "pin sheet" icon
    /// </summary>
    /// <returns>FunctionHS</returns>
    public sealed override Image getImageSmall2D()
    {
      return App.Properties.Resources.FunctionHS;
    }

    /// <summary>
    /// Math and condition channel containers use the "pin sheet" icon
    /// </summary>
    /// <returns>FunctionHH</returns>
    public sealed override Image getImageSmall3D()
    {
      return App.Properties.Resources.FunctionHH;
    }

    /// <summary>
    /// Math and condition channel containers are tables
    /// </summary>
    /// <returns>Sheet</returns>
    public sealed override DocumentType getDocumentType()
    {
      return DocumentType.Sheet;
    }

    /// <summary>
    /// Math and condition channel containers can't be drag&dropped
    /// </summary>
    /// <param name="effect">Irrelevant here</param>
    /// <param name="data">Irrelevant here</param>
    /// <returns>false</returns>
    public sealed override bool canDropFromGui(DragDropEffects effect, IDataObject data)
    {
      return false;
    }

    /// <summary>
    /// Math and condition channel containers have Paste and Properties context menu items
    /// </summary>
    /// <param name="ribbonView">Irrelevant here</param>
    /// <returns>List of "Paste" and "Properties" menu items</returns>
    public sealed override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
    {
      List<ToolStripItem> items = new List<ToolStripItem>();
      this.getBasicCMItems(BasicBoxElementTasks.Paste | BasicBoxElementTasks.Properties, items);
      return items;
    }

    /// <summary>
    /// Anything that is not hidden is shown only in the project view, whatever finer visibility the
    /// base class reports.
    /// </summary>
    public sealed override VisibilityType getVisibilityType(bool testHidden = true)
    {
      VisibilityType baseVisibility = base.getVisibilityType(testHidden);
      if (baseVisibility == VisibilityType.None)
      {
        return VisibilityType.None;
      }
      else
      {
        return VisibilityType.ProjectView;
      }
    }

    /// <summary>
    /// The name of math and condition channel containers is not editable
    /// </summary>
    /// <returns>false</returns>
    public sealed override bool isNameEditable()
    {
      return false;
    }

    /// <summary>
    /// Adding channels changes the logger's sensor set, so the platform's sensor cache is refreshed
    /// before the configuration change is signalled.
    /// </summary>
    public sealed override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
    {
      base.AddBoxElement(elements, isFromImport, index);

      // When the container is not attached to a Platform, only the configuration change is
      // signalled.
      Platform platform = this.getDevice() as Platform;
      if (platform != null)
      {
        platform.UpdateSensorsCache(false);
      }

      deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
    }

    /// <summary>
    /// Removal follows the same order as adding: refresh the sensor cache, then signal the
    /// configuration change.
    /// </summary>
    public sealed override void removeBoxElement(BoxElement[] elements)
    {
      base.removeBoxElement(elements);

      Platform platform = this.getDevice() as Platform;
      if (platform != null)
      {
        platform.UpdateSensorsCache(false);
      }      
      
      deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
    }

    public sealed override PrintType getPrintType()
    {
      return PrintType.TableContainer;
    }

    /// <summary>
    /// The paste is silently ignored if the container has no Platform or if the platform refuses
    /// the new sensors.
    /// </summary>
    public sealed override void paste(List<BoxElement> elements)
    {
      Platform platform = this.getDevice() as Platform;
      if (platform != null && platform.CanAddSensors(elements.ToArray(), true, true))
      {
        base.paste(elements);
      }
    }

    /// <summary>
    /// Empty, but still abstract constructor
    /// </summary>
    protected PinLessSourceContainer() : base() { }
  }
}
