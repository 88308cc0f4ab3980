/*
 * Manages the project-tree node that holds CCP and XCP master devices, measuring what is
 * configured against the limits reported by a parent Platform. The Remaining* properties subtract
 * counts of child devices and channels from those limits, and they fall back to 0 when the parent
 * is not a Platform. The context menu offers an add command that runs AddMasterDevice. That method
 * takes a chosen file through checks driven by license file-type flags, reads its interfaces,
 * filters the configurations by the remaining device counts and, after an optional user choice,
 * pushes the new device onto CmdStack. AddBoxElement and removeBoxElement keep the parent
 * Vehicle's cache in step with the children and report a MasterConfig change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;
using Crypt;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
  /// <summary>
  /// Gives the serialized XML element name for this group.
  /// </summary>
  [XmlType("GroupCCPMaster")]
  public sealed class MasterDeviceGroup : BoxElement, IImportElement
  {
    private const string Category = "Master Device properties";

    public override bool canExport()
    {
      return true;
    }

    [Browsable(false)]
    public override int SortLevel => 3150;

    /// <summary>
    /// The displayed name always comes from resources, and the setter ignores assignments, so
    /// renaming has no effect (isNameEditable also returns false).
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    [Category("Master Device properties")]
    public override string Name
    {
      get
      {
        return Resources.strMasterDeviceGroupName;
      }
      set
      {
      }
    }

    public override bool CanChangeProtectionState => true;

    public override bool CanChangeVisibility => true;

    public override VisibilityType getVisibilityType(bool testHidden = true)
    {
      // Turns any visibility other than None into ProjectView, whatever the base class returned.
      return base.getVisibilityType(testHidden) != VisibilityType.None ? VisibilityType.ProjectView : VisibilityType.None;
    }

    public override DocumentType getDocumentType()
    {
      return DocumentType.TabbedDocument;
    }

    public override Image getImageSmall2D()
    {
      return Resources.CustomECU_16;
    }

    public override bool isNameEditable()
    {
      return false;
    }

    public override PrintType getPrintType()
    {
      return PrintType.Container;
    }

    public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
    {
      List<ToolStripItem> toolStripItemList = new List<ToolStripItem>();
      this.getBasicCMItems(BasicBoxElementTasks.Properties, toolStripItemList);
      // The add item appears only when the group is unprotected and at least one CCP or XCP device
      // slot is left. Because every item is inserted at index 0, the final order is separator,
      // Add, separator, then the basic items; without the add item it is separator, then the basic
      // items.
      if (!this.IsProtected(false) && 0 < this.RemainingCCPDevices + this.RemainingXCPDevices)
      {
        toolStripItemList.Insert(0, new ToolStripSeparator());
        toolStripItemList.Insert(0, new ToolStripMenuItem(Resources.strMasterDeviceGroupAddMasterDevice, null, new EventHandler(this.AddMasterDevice)));
      }

      toolStripItemList.Insert(0, new ToolStripSeparator());
      return toolStripItemList;
    }

    public override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
    {
      base.AddBoxElement(elements, isFromImport, index);
      // When no Vehicle ancestor exists, the null-conditional call skips the cache update.
      var vehicle = this.getParent<Vehicle>();
      foreach (var box in elements)
      {
        vehicle?.UpdateCache(box, true);
      }

      // Imported elements do not raise the configuration-change notification, while interactive
      // adds do.
      if (!isFromImport)
        deviceConfigurationChanged(DeviceConfigPart.MasterConfig);
    }

    public override void removeBoxElement(BoxElement[] elements)
    {
      // The cache entries are cleared before the base call detaches the elements, and every
      // removal reports a MasterConfig change.
      var vehicle = this.getParent<Vehicle>();
      foreach (var box in elements)
      {
        vehicle?.UpdateCache(box, false);
      }

      base.removeBoxElement(elements);
      deviceConfigurationChanged(DeviceConfigPart.MasterConfig);
    }

    [XmlIgnore]
    [Filter]
    [Category("Master Device properties")]
    public string Description
    {
      get
      {
        return Resources.strMasterDeviceGroupDescription;
      }
    }

    [XmlIgnore]
    [Filter]
    [Category("Master Device properties")]
    [DisplayName("Remaining CCP devices")]
    [Description("The number of remaining CCP master devices to configure.")]
    public int RemainingCCPDevices
    {
      get
      {
        Platform parent = this.Parent as Platform;
        // Counts only direct CCPMasterDevice children against the platform limit. The result is
        // not clamped, so it goes negative if there are more children than the limit.
        return parent == null ? 0 : parent.GetNumCCPMrDevices() - this.getDirectBoxElementList<CCPMasterDevice>().Count;
      }
    }

    [XmlIgnore]
    [Filter]
    [Category("Master Device properties")]
    [DisplayName("Remaining XCP devices")]
    [Description("The number of remaining XCP master devices to configure.")]
    public int RemainingXCPDevices
    {
      get
      {
        Platform parent = this.Parent as Platform;
        // Works like RemainingCCPDevices, but for XCPMasterDevice children and the platform's XCP
        // device limit.
        return parent == null ? 0 : parent.GetNumXCPMrDevices() - this.getDirectBoxElementList<XCPMasterDevice>().Count;
      }
    }

    [XmlIgnore]
    [Filter]
    [Category("Master Device properties")]
    [DisplayName("Remaining CCP DAQs")]
    [Description("The number of remaining CCP DAQs to configure.")]
    public int RemainingCCPDAQs
    {
      get
      {
        int? maxDaqs = (this.Parent as Platform)?.GetNumCCPMrDAQs();
        // A DAQ is counted once per distinct non-negative Rate among ChannelCCP elements. For
        // example, rates 10, 10, 100 and -1 give 2 used DAQs, so a limit of 5 leaves 3. With no
        // Platform parent the nullable is empty and GetValueOrDefault returns 0.
        return (maxDaqs.HasValue ? new int?(maxDaqs.GetValueOrDefault() - this.getBoxElementList<ChannelCCP>().Where(x => x.Rate >= 0).Select(x => x.Rate).Distinct().Count()) : new int?()).GetValueOrDefault();
      }
    }

    [XmlIgnore]
    [Filter]
    [Category("Master Device properties")]
    [DisplayName("Remaining XCP DAQs")]
    [Description("The number of remaining XCP DAQs to configure.")]
    public int RemainingXCPDAQs
    {
      get
      {
        int? maxDaqs = (this.Parent as Platform)?.GetNumXCPMrDAQs();
        // Works the same way for ChannelXCP elements and the platform's XCP DAQ limit.
        return (maxDaqs.HasValue ? new int?(maxDaqs.GetValueOrDefault() - this.getBoxElementList<ChannelXCP>().Where(x => x.Rate >= 0).Select(x => x.Rate).Distinct().Count()) : new int?()).GetValueOrDefault();
      }
    }

    [XmlIgnore]
    [Filter]
    [Category("Master Device properties")]
    [DisplayName("Remaining CCP channels")]
    [Description("The number of remaining CCP Channels to configure.")]
    public int RemainingCCPCHNs
    {
      get
      {
        int? maxChannels = (this.Parent as Platform)?.GetNumCCPMrCHNs();
        // Unlike the DAQ count, every channel with a non-negative Rate counts, and duplicates are
        // not removed. Rates 10, 10, 100 and -1 use 3 channels.
        return (maxChannels.HasValue ? new int?(maxChannels.GetValueOrDefault() - this.getBoxElementList<ChannelCCP>().Where(x => x.Rate >= 0).Count()) : new int?()).GetValueOrDefault();
      }
    }

    [XmlIgnore]
    [Filter]
    [Category("Master Device properties")]
    [DisplayName("Remaining XCP channels")]
    [Description("The number of remaining XCP Channels to configure.")]
    public int RemainingXCPCHNs
    {
      get
      {
        int? maxChannels = (this.Parent as Platform)?.GetNumXCPMrCHNs();
        // Works the same way for ChannelXCP elements and the platform's XCP channel limit.
        return (maxChannels.HasValue ? new int?(maxChannels.GetValueOrDefault() - this.getBoxElementList<ChannelXCP>().Where(x => x.Rate >= 0).Count()) : new int?()).GetValueOrDefault();
      }
    }

    /// <summary>
    /// Keeps only configurations that define at least one measurement rate and whose media still
    /// has a free device slot. CCPonCAN needs a remaining CCP slot. XCPonCAN also needs
    /// IsXCPOnCanAvailable for the platform, and XCPonUDP needs only a remaining XCP slot.
    /// Configurations with any other media are skipped.
    /// </summary>
    private IList<DeviceConfiguration> GetAvailableConfigs(A2LDataProvider dp)
    {
      List<DeviceConfiguration> configurationList = new List<DeviceConfiguration>();
      foreach (DeviceConfiguration deviceConfiguration in dp.DeviceConfigurations.Where(x => x.GetMeasurementRates().Count > 0))
      {
        switch (deviceConfiguration.Media)
        {
          case MediaTypes.CCPonCAN:
            if (this.RemainingCCPDevices == 0)
            {
              continue;
            }

            configurationList.Add(deviceConfiguration);
            continue;
          case MediaTypes.XCPonCAN:
            if (!XCPMasterDevice.IsXCPOnCanAvailable(this.getParent<Platform>()))
            {
              continue;
            }

            if (this.RemainingXCPDevices != 0)
            {
              configurationList.Add(deviceConfiguration);
            }

            continue;
          case MediaTypes.XCPonUDP:
            if (this.RemainingXCPDevices != 0)
            {
              configurationList.Add(deviceConfiguration);
              continue;
            }

            continue;
          default:
            continue;
        }
      }
      return configurationList;
    }

    private void AddMasterDevice(object sender, EventArgs e)
    {
      // The dialog starts in the last used configuration folder, and the chosen path is stored
      // back after confirmation.
      OpenFileDialog openFileDlg = ApplicationPaths.GetOpenFileDlg();
      openFileDlg.Title = Resources.strPleaseSelectRequiredFile;
      openFileDlg.InitialDirectory = ApplicationPaths.AppLastConfigFilePath;
      openFileDlg.CheckFileExists = true;
      PSTVRulesOverrideController overrideController = new PSTVRulesOverrideController(getDevice());
      // These file-type flags decide both the dialog filter and which files are accepted after
      // selection.
      FileExtensions fileExtensions = overrideController.FileUsageWithOverride;
      // If neither A2L nor A2V is allowed, no filter is assigned and the dialog keeps whatever
      // filter GetOpenFileDlg set up.
      if (fileExtensions.HasFlag(FileExtensions.A2L) && fileExtensions.HasFlag(FileExtensions.A2V))
      {
        openFileDlg.Filter = Resources.strA2LA2VFileFilter;
      }
      else if (fileExtensions.HasFlag(FileExtensions.A2L))
      {
        openFileDlg.Filter = Resources.strA2LFileFilter;
      }
      else if (fileExtensions.HasFlag(FileExtensions.A2V))
      {
        openFileDlg.Filter = Resources.strA2VFileFilter;
      }
      if (openFileDlg.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
        return;
      ApplicationPaths.AppLastConfigFilePath = openFileDlg.FileName;
      bool flag = Cryptographer.IsEncrypted(openFileDlg.FileName);
      // An unencrypted file is accepted only when the flags allow HEX, A2L or S19. Otherwise an
      // information box is shown and nothing is created.
      if (!flag && !fileExtensions.HasFlag(FileExtensions.HEX) && !fileExtensions.HasFlag(FileExtensions.A2L) && !fileExtensions.HasFlag(FileExtensions.S19))
      {
        TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, Resources.strLicensePreventUnencryptedFiles, string.Empty, TaskDialogButtons.OK, SysIcons.Information, false);
      }
      else
      {
        // An encrypted file requires one of the encrypted variants: HEXV, A2V or S19V.
        if (flag && !fileExtensions.HasFlag(FileExtensions.HEXV) && !fileExtensions.HasFlag(FileExtensions.A2V) && !fileExtensions.HasFlag(FileExtensions.S19V))
        {
          TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, Resources.strLicensePreventEncryptedFiles, string.Empty, TaskDialogButtons.OK, SysIcons.Information, false);
        }
        else
        {
          string fileName = openFileDlg.FileName;
          // A file in which no device configuration interfaces are found is rejected with an error
          // naming the file.
          DeviceConfigurationType interfaces = ValreRexFactory.GetInterfaces(fileName, DeviceConfigurationType.All);
          if (interfaces == DeviceConfigurationType.NONE)
          {
            TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, Resources.strCreateMasterDeviceFailed, string.Format(Resources.strMissingMasterDeviceConfiguration, Path.GetFileName(fileName)), TaskDialogButtons.OK, SysIcons.Error, false);
          }
          else
          {
            try
            {
              // Loads interfaces and characteristics only. A read failure throws A2LException,
              // which the catch below reports as a failed read of the file.
              A2LDataProvider dp = Device.CreateA2LProxy(openFileDlg.FileName, interfaces, this.Name, A2LContent.Interfaces | A2LContent.Characteristics, false);
              IList<DeviceConfiguration> availableConfigs = this.GetAvailableConfigs(dp);
              // When every configuration is filtered out, for example because all device slots are
              // used, a warning explains that no device can be created.
              if (availableConfigs.Count <= 0)
              {
                TaskDialog.ShowTaskDialogBox(TaskDialog.MainFormHandle, Application.ProductName, Resources.strMstDevUnableToCreateTitle, Resources.strMstDevUnableToCreateDescription, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, TaskDialogButtons.Close, SysIcons.Warning, SysIcons.Information, false, false);
              }
              else
              {
                MasterDeviceBase ccpMasterDevice;
                if (availableConfigs.Count > 1)
                {
                  // Builds a pipe-separated list, which the task dialog shows as radio buttons,
                  // and trims the trailing separator.
                  StringBuilder stringBuilder = new StringBuilder();
                  foreach (DeviceConfiguration deviceConfiguration in availableConfigs)
                    stringBuilder.Append(deviceConfiguration.ToMasterMediaString() + "|");
                  if (stringBuilder.Length > 0)
                    stringBuilder.Remove(stringBuilder.Length - 1, 1);
                  if (DialogResult.Cancel == TaskDialog.ShowTaskDialogBox(TaskDialog.MainFormHandle, Application.ProductName, string.Format(Resources.strSelectChannelMain, dp.Module.ModPar.Ecu), string.Empty, string.Empty, string.Empty, string.Empty, stringBuilder.ToString(), string.Empty, TaskDialogButtons.OK, SysIcons.Question, SysIcons.Information, false, false))
                    return;
                  // The selected radio index is used directly as an index into availableConfigs,
                  // so the button order must match the list order.
                  ccpMasterDevice = MasterDeviceGroup.CreateMasterDevice(availableConfigs[TaskDialog.RadioButtonResult], fileName);
                }
                else
                  ccpMasterDevice = MasterDeviceGroup.CreateMasterDevice(availableConfigs[0], fileName);
                // The new node is appended (index -1) through CmdStack instead of a direct
                // AddBoxElement call.
                CmdStack.add(new CmdAddNode(this, ccpMasterDevice, -1), true);
              }
            }
            catch (A2LException)
            {
              TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, Resources.strCreateMasterDeviceFailed, string.Format(Resources.strFailed2ReadA2LFile, Path.GetFileName(fileName)), TaskDialogButtons.OK, SysIcons.Error, false);
            }
          }
        }
      }
    }

    /// <summary>
    /// Chooses the device type from the configuration's runtime type. XCP devices also receive the
    /// media and transport layer index, and any other configuration type throws
    /// NotSupportedException.
    /// </summary>
    private static MasterDeviceBase CreateMasterDevice(DeviceConfiguration config, string a2lFilename)
    {
      if (config is CCPConfiguration)
        return new CCPMasterDevice(config.EPK, a2lFilename);
      if (config is XCPConfiguration xcpConfig)
        return new XCPMasterDevice(xcpConfig.EPK, a2lFilename, xcpConfig.Media, xcpConfig.TransportLayerIdx);
      throw new NotSupportedException();
    }

    /// <summary>
    /// Double dispatch, so the import visitor runs its overload for MasterDeviceGroup.
    /// </summary>
    public T Accept<T>(IImportVisitor<T> visitor)
    {
      return visitor.Visit(this);
    }
  }
}
