/*
 * Turns one client of a serialized element configuration into an embedded `Mapping`, and can write
 * that mapping as files or pack it into a container. `Generate` walks every function block in
 * order, keeping running offsets for the config image, the block memory and the full block image.
 * For each input and output connector it adds a field to that block's image class and builds
 * call-table, link-table, logging and optional CAN output entries. A same-client variable is
 * paired through a dictionary keyed by the variable: the first end seen stores a temporary
 * container, and the second end emits the internal link entry. Offsets are filled in two passes
 * once the block's class exists, and again after the loop for entries that point into the shared
 * cache. When a cache exists, it sits in front of all block images, so every non-cache image
 * offset is shifted by its aligned size before the entries are split into typed tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using NORREFEN.Common;
using NORREFEN.Common.Extensions.ForStrings;
using NORREFEN.Common.Runtime.InteropServices;
using NORREFEN.Data.Embedded.FileContainer;
using NORREFEN.Helper.GUI.Forms;
using NORREFEN.ViciOne.Data.Elements;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.CANConfguration;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.EmbeddedEnums;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Container;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Entries;
using NORREFEN.ViciOne.Data.PBXCommon;
using NORREFEN.ViciOne.Data.PBXCommon.CANDataModel;
using NORREFEN.ViciOne.Data.PBXCommon.Helpers;

namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator
{
  /// <summary>
  /// Holds only static members; the only stored state is the read-only version string, so separate
  /// calls share nothing.
  /// </summary>
  public static class Generator
  {
    private const string ConfigFile = "FBCFG.AFC";
    private const string ConfigFolder = "FbConfig";
    /// <summary>
    /// Name of the debug subfolder: it goes under the output folder in `GenerateFiles`, and beside
    /// the container file in `GenerateContainer`.
    /// </summary>
    public const string DefaultDebugFolderName = "Debug";
    public static readonly string VersionString;

    static Generator()
    {
      // Set once when the type is first used, from the version of the assembly that contains this
      // code.
      VersionString = Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }

    /// <summary>
    /// Shows the client picker with no client preselected; the `false` flag makes the id argument
    /// of 0 irrelevant.
    /// </summary>
    public static ViciOneClient RequestClientFromUser(string configFile, IWin32Window owner, out string errorMessage)
    {
      return RequestClientFromUser(configFile, owner, false, 0, out errorMessage);
    }

    /// <summary>
    /// Shows the client picker with the client whose `Id` equals `clientIdToSelect` preselected.
    /// </summary>
    public static ViciOneClient RequestClientFromUser(string configFile, IWin32Window owner, int clientIdToSelect,
      out string errorMessage)
    {
      return RequestClientFromUser(configFile, owner, true, clientIdToSelect, out errorMessage);
    }

    /// <summary>
    /// Returns null in two cases: when loading fails, `errorMessage` holds the exception text; when
    /// the dialog is cancelled, `errorMessage` stays null, so callers can tell a cancel from a
    /// failure.
    /// </summary>
    private static ViciOneClient RequestClientFromUser(string configFile, IWin32Window owner, bool isClientSelected,
      int clientIdToSelect, out string errorMessage)
    {
      errorMessage = null;
      ViciOneElements viciElements;
      try
      {
        viciElements = ViciOneElements.Deserialize(configFile);
      }
      catch (Exception ex)
      {
        errorMessage = ex.ToString();
        return null;
      }
      using (var frm = new ClientPickerForm(viciElements))
      {
        if (isClientSelected)
        {
          // When no client has that id, `FirstOrDefault` yields null and the picker starts with no
          // selection.
          frm.SelectedClient = viciElements.ElementClients.Where(x => x.Id == clientIdToSelect).FirstOrDefault();
        }
        // Any dialog result other than OK, including closing the window, counts as cancel.
        var cancel = !(frm.ShowDialog() == DialogResult.OK);
        if (cancel)
        {
          return null;
        }
        return frm.SelectedClient;
      }
    }

    /// <summary>
    /// Returns null when the file cannot be loaded, with `errorMessage` set, and also when no
    /// client has the given id, with `errorMessage` left null.
    /// </summary>
    public static ViciOneClient GetClient(string configFile, int clientId, out string errorMessage)
    {
      ViciOneElements viciElements;
      errorMessage = null;

      try
      {
        viciElements = ViciOneElements.Deserialize(configFile);
      }
      catch (Exception ex)
      {
        errorMessage = ex.ToString();
        return null;
      }

      return viciElements.ElementClients.Where(x => x.Id == clientId).FirstOrDefault();
    }

    /// <summary>
    /// `LinkDemand` requires the immediate caller to hold unmanaged-code permission;
    /// `GenerateContainer` and `Generate` carry the same demand.
    /// </summary>
    [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    public static bool GenerateFiles(ViciOneClient client, string outputFolderName, bool generateDebugInformation,
      out string errorMessage)
    {
      // `Generate` fills `errorMessage` itself, so a null mapping passes its message straight back
      // to the caller.
      var mapping = Generate(client, out errorMessage);
      if (mapping == null)
      {
        return false;
      }
      string debugFolderName;
      if (generateDebugInformation)
      {
        // For example, output folder `C:\out` gives `C:\out\Debug`; when debug output is off, null
        // is passed instead of a folder.
        debugFolderName = Path.Combine(outputFolderName, DefaultDebugFolderName);
      }
      else
      {
        debugFolderName = null;
      }
      return mapping.SaveToFiles(outputFolderName, debugFolderName, out errorMessage);
    }

    /// <summary>
    /// Builds the files in a fresh unique temporary folder, packs that folder's files into
    /// `outputContainerName`, moves any debug output next to the container, and always tries to
    /// delete the temporary folder afterwards.
    /// </summary>
    [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    public static bool GenerateContainer(ViciOneClient client, string outputContainerName, bool generateDebugInformation,
      out string errorMessage)
    {
      bool exportSucceeded;
      string debugFolderPath, debugFolderPathRandomized;
      const string defaultDebugFolder = DefaultDebugFolderName;
      var exportPath = Globals.GetUniquePath();
      try
      {
        // `GenerateFiles` places the debug folder inside `exportPath`; `Directory.GetFiles` lists
        // only top-level files, so debug files never enter the container.
        if (!GenerateFiles(client, exportPath, generateDebugInformation, out errorMessage))
        {
          exportSucceeded = false;
        }
        else if (!FileContainer.Create(outputContainerName, Directory.GetFiles(exportPath), 2, ref errorMessage))
        {
          exportSucceeded = false;
        }
        else
        {
          if (generateDebugInformation)
          {
            // The debug folder lands next to the container: for a container `C:\out\map.afc` it is
            // `C:\out\Debug`, and any older folder there is removed first so that old and new
            // debug files don't mix.
            debugFolderPathRandomized = Path.Combine(Path.GetDirectoryName(outputContainerName), defaultDebugFolder);
            debugFolderPath = Path.Combine(exportPath, defaultDebugFolder);
            if (Directory.Exists(debugFolderPathRandomized))
            {
              Directory.Delete(debugFolderPathRandomized, true);
            }
            // The folder exists only if `GenerateFiles` wrote debug output; it is copied out
            // before the temporary folder is deleted.
            if (Directory.Exists(debugFolderPath))
            {
              Directory.CreateDirectory(debugFolderPathRandomized);
              SaveLoadHelper.CopyDirectoryContent(debugFolderPath, debugFolderPathRandomized);
              Directory.Delete(debugFolderPath, true);
            }
          }
          exportSucceeded = true;
        }
      }
      finally
      {
        // Errors while deleting the temporary folder are swallowed so they can't replace the
        // result; exceptions from the try block above still propagate.
        try
        {
          Directory.Delete(exportPath, true);
        }
        catch
        {
        }
      }
      return exportSucceeded;
    }

    /// <summary>
    /// Returns null with `errorMessage` set when the final size check fails; an overflow in any
    /// `checked` step, or a client with no `PBXInformation` entry, throws instead.
    /// </summary>
    [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    public static Mapping Generate(ViciOneClient client, out string errorMessage)
    {
      Mapping mapping;
      errorMessage = null;
      CallTable callTable;
      LinkTableGlobal linkTabGlobal;
      ushort localFunctionBlockId;
      uint LocalFBCfgImageOffset, localFBMemOffset;
      uint LocalFullImageOffset;
      uint entriesSize;
      FunctionBlockConfigs functionBlockConfigEntries;
      Dictionary<ViciOneVariable, VariableCallTableEntryTempContainer>
        destinationConnectorAsKeyVariableCallTableEntrySupplement;
      DefaultFunctionBlockImage defaultFunctionBlockImage;
      var client2Export = client;
      callTable = new CallTable();
      linkTabGlobal = new LinkTableGlobal();
      // Running counters, all starting at 0: the block's local id, its offset in the config image,
      // its offset in block memory, and its offset in the full image before the cache shift.
      localFunctionBlockId = 0;
      LocalFBCfgImageOffset = 0;
      localFBMemOffset = 0;
      LocalFullImageOffset = 0;
      entriesSize = 0;
      functionBlockConfigEntries = new FunctionBlockConfigs();
      // Pairs the two ends of a same-client variable: whichever connector is visited first stores
      // a container here, and the second end consumes and removes it.
      destinationConnectorAsKeyVariableCallTableEntrySupplement
        = new Dictionary<ViciOneVariable, VariableCallTableEntryTempContainer>();
      defaultFunctionBlockImage = new DefaultFunctionBlockImage();
      // Cache fields collected across all blocks, for cross-client inputs and event-enabled
      // inputs; after the loop they form one class placed at the front of the full image.
      var classFieldDetailsCacheConnectorsDynamic = new List<ClassFieldDetails>();
      // Entries that point into the cache can only be resolved after the loop, once the cache
      // class exists, so they are kept in these global lists.
      var globalLinkTabIParse1 = new List<IOffsetResolver>();
      var globalLinkTabIParse2 = new List<IRefreshable>();
      CANConfigModel model;
      // The CAN model is optional; without it no output-signal entries are built and the mapping's
      // CAN configuration file stays null.
      model = CANConfigModel.Load(client2Export);
      var hasCanModel = model != null;
      Dictionary<ViciOneFunctionBlock, CANSignal_Out_SIG> dicBlockToSignal = null;
      ConfigurationFile configFile = null;
      if (hasCanModel)
      {
        dicBlockToSignal = new Dictionary<ViciOneFunctionBlock, CANSignal_Out_SIG>();
        configFile = new ConfigurationFile();
        configFile.Model = model;
        // `First` throws when no `PBXInformation` entry has this client's id.
        configFile.PID = PBXInformation.Infos.Where(x => x.ClientId == client2Export.Id).First().PID;
        var outBlocks = SaveLoadHelper.GetListOfCANOutBlocks(client2Export);
        var lstSignalToBlock = SaveLoadHelper.GetFunctionBlocksForSignals(model.GetOutputSignalsWithFbs().ToList(), outBlocks);
        // Keeps only pairs with a block and a `CANSignal_Out_SIG` signal; if two signals map to
        // the same block, the later one overwrites the earlier.
        foreach (var kvp in lstSignalToBlock)
        {
          if (kvp.Value == null)
          {
            continue;
          }
          var cansignal = kvp.Key as CANSignal_Out_SIG;
          if (cansignal == null)
          {
            continue;
          }
          dicBlockToSignal[kvp.Value] = cansignal;
        }
      }
      foreach (var functionBlock in client2Export.FunctionBlocks)
      {
        //FBCFG
        var fbcfgEntry = new FunctionBlockConfig(functionBlock, localFunctionBlockId);
        // The checked cast throws if one block's config bytes exceed 65535; this length also
        // becomes the IO length of FbConfig connectors.
        var fbcfgEntryLength = checked((ushort) fbcfgEntry.GetBytes().Length);
        functionBlockConfigEntries.Entries.Add(fbcfgEntry);
        //Call
        var callTableEntry = new CallTableEntryContainer(functionBlock);
        // The entry receives the offsets before this block advances them at the end of the loop,
        // so the first block gets 0 for all three.
        callTableEntry.Entry.LocalConfigOffset = LocalFBCfgImageOffset;
        callTableEntry.Entry.LocalFullImageOffset = LocalFullImageOffset;
        callTableEntry.Entry.FBMemOffset = localFBMemOffset;
        callTable.Entries.Add(callTableEntry);
        // Despite its name, this list receives output connector fields too, after the inputs; its
        // order fixes the field order of the block's image class.
        var classFieldDetailsInputConnectorsStatic = new List<ClassFieldDetails>();
        // Per-block lists, resolved right after this block's image class is built: parse 1 fills
        // source offsets, parse 2 fills destination offsets.
        var linkTabIParse1 = new List<IOffsetResolver>();
        var linkTabIParse2 = new List<IRefreshable>();
        foreach (var connectorInput in ((DesignBlock) functionBlock).ConnectorInputs)
        {
          var isFbConfig = connectorInput.IsFbConfig;
          var emebddedType = Globals.GetEmbeddedDataType(connectorInput.Catalogue);
          var IOLength = Globals.GetDataTypeLength(emebddedType);
          var pollingMode = Globals.GetEmbeddedPoolingMode(connectorInput.PoolingMode);
          // One field per input connector, typed from its embedded data type and initialized with
          // the connector's value.
          var classFieldDetails = new ClassFieldDetails(
            Globals.GetClrType(emebddedType.EmbeddedDataType),
            Globals.GetValue(connectorInput, emebddedType));
          if (emebddedType.EmbeddedDataType == ConnectorDataTypes.String)
          {
            // Strings become fixed-size fields of `MaxLength`, so the marshaled size of the class
            // is fixed.
            classFieldDetails.SizeConst = emebddedType.MaxLength;
          }
          classFieldDetailsInputConnectorsStatic.Add(classFieldDetails);
          // An FbConfig connector transfers the whole config entry of its block instead of a
          // single value of its data type.
          var entryIOLength = isFbConfig ? fbcfgEntryLength : IOLength;
          foreach (var variable in connectorInput.Variables)
          {
            VariableCallTableEntryTempContainer variableCallTableEntryTempContainerSupplement;
            if (functionBlock.Client != variable.Source.FunctionBlock.Client)
            {
              // Source of another client: external input into the cache, then copy into the function block image
              var cacheFieldDetails = new ClassFieldDetails(Globals.GetClrType(emebddedType.EmbeddedDataType),
                Globals.GetValue(variable.Source, emebddedType));
              if (emebddedType.EmbeddedDataType == ConnectorDataTypes.String)
              {
                cacheFieldDetails.SizeConst = emebddedType.MaxLength;
              }
              classFieldDetailsCacheConnectorsDynamic.Add(cacheFieldDetails);
              // The external side writes into a cache field; the destination start is 0 because
              // cache offsets count from the start of the image, and the cache flag keeps the
              // entry out of the shift by `entriesSize`.
              var externalInput = new LinkTableGlobalEntryContainer(variable,
                typeof(LinkTableExternalInput))
              {
                Entry =
                {
                  DestinationLocalFunctionBlockId = localFunctionBlockId,
                  IODetails =
                  {
                    IOType = emebddedType.EmbeddedDataType,
                    IOSubType = emebddedType.EmbeddedSubDataType,
                    PoolingMode = pollingMode,
                    EvenEnabled = false,
                    IOLength = entryIOLength
                  }
                },
                DestinationBlockImageStart = 0,
                FieldForDestinationImageOffset = cacheFieldDetails,
                IsDestinationAddressCacheAddress = true
              };
              linkTabGlobal.Entries.Add(externalInput);
              // Its destination is a cache field, which has no offset until the cache class is
              // built after the loop.
              globalLinkTabIParse2.Add(externalInput);
              // A second entry copies the cache field into this block's field: the cache source is
              // resolved in the global parse 1, the block destination in this block's parse 2.
              var cacheToImage = new LinkTableGlobalEntryContainer(variable,
                typeof(LinkTableInternalInput))
              {
                Entry =
                {
                  DestinationLocalFunctionBlockId = localFunctionBlockId,
                  IODetails =
                  {
                    IOType = emebddedType.EmbeddedDataType,
                    IOSubType = emebddedType.EmbeddedSubDataType,
                    PoolingMode = pollingMode,
                    EvenEnabled = false,
                    IOLength = entryIOLength
                  }
                },
                SourceBlockImageStart = 0,
                FieldForSourceImageOffset = cacheFieldDetails,
                DestinationBlockImageStart = LocalFullImageOffset,
                FieldForDestinationImageOffset = classFieldDetails,
                IsSourceAddressCacheAddress = true
              };
              linkTabGlobal.Entries.Add(cacheToImage);
              globalLinkTabIParse1.Add(cacheToImage);
              linkTabIParse2.Add(cacheToImage);
              // Cross-client variables never enter the pairing dictionary.
              continue;
            }
            // The output end was already visited, so the source block came earlier in the list;
            // the entry takes its source id and offset from the stored container and its
            // destination from this connector.
            if (destinationConnectorAsKeyVariableCallTableEntrySupplement.ContainsKey(variable))
            {
              variableCallTableEntryTempContainerSupplement
                = destinationConnectorAsKeyVariableCallTableEntrySupplement[variable];
              var internalInput = new LinkTableGlobalEntryContainer(variable,
                typeof(LinkTableInternalInput))
              {
                Entry =
                {
                  SourceLocalFunctionBlockId = variableCallTableEntryTempContainerSupplement.SourceLocalFunctionBlockId,
                  SourceLocalFullFunctionBlockImageOffset =
                    variableCallTableEntryTempContainerSupplement.SourceLocalFullFunctionBlockImageOffset,
                  DestinationLocalFunctionBlockId = localFunctionBlockId,
                  IODetails =
                  {
                    IOType = emebddedType.EmbeddedDataType,
                    IOSubType = emebddedType.EmbeddedSubDataType,
                    PoolingMode = pollingMode,
                    EvenEnabled = false,
                    IOLength = entryIOLength
                  }
                },
                DestinationBlockImageStart = LocalFullImageOffset,
                FieldForDestinationImageOffset = classFieldDetails
              };
              linkTabGlobal.Entries.Add(internalInput);
              linkTabIParse2.Add(internalInput);
              // Removing the pair makes each variable produce exactly one internal entry.
              destinationConnectorAsKeyVariableCallTableEntrySupplement.Remove(variable);
            }
            else
            {
              // First end seen: the container records this block as the destination, and parse 2
              // fills its destination offset so the output end can copy it later.
              variableCallTableEntryTempContainerSupplement
                = new VariableCallTableEntryTempContainer(variable, callTableEntry, 0, 0,
                  0, localFunctionBlockId, 0);
              variableCallTableEntryTempContainerSupplement.DestinationBlockImageStart = LocalFullImageOffset;
              variableCallTableEntryTempContainerSupplement.FieldForDestinationImageOffset = classFieldDetails;
              destinationConnectorAsKeyVariableCallTableEntrySupplement.Add(variable,
                variableCallTableEntryTempContainerSupplement);
              linkTabIParse2.Add(variableCallTableEntryTempContainerSupplement);
            }
          }
          // An event-enabled input also gets its own cache field, written from outside by
          // connector id and copied into the block image, in the same two-step way as a
          // cross-client input.
          if (connectorInput.EventEnabled)
          {
            var visuCacheFieldDetails = new ClassFieldDetails(Globals.GetClrType(emebddedType.EmbeddedDataType),
              Globals.GetValue(connectorInput, emebddedType));
            if (emebddedType.EmbeddedDataType == ConnectorDataTypes.String)
            {
              visuCacheFieldDetails.SizeConst = emebddedType.MaxLength;
            }
            classFieldDetailsCacheConnectorsDynamic.Add(visuCacheFieldDetails);
            var eventDrivenRead = new LinkTableGlobalEntryContainer(
              checked((ushort) connectorInput.IDSimple),
              typeof(LinkTableExternalInputVisu))
            {
              Entry =
              {
                DestinationLocalFunctionBlockId = localFunctionBlockId,
                IODetails =
                {
                  IOType = emebddedType.EmbeddedDataType,
                  IOSubType = emebddedType.EmbeddedSubDataType,
                  PoolingMode = pollingMode,
                  EvenEnabled = true,
                  IOLength = entryIOLength
                }
              },
              DestinationBlockImageStart = 0,
              FieldForDestinationImageOffset = visuCacheFieldDetails,
              IsDestinationAddressCacheAddress = true
            };
            linkTabGlobal.Entries.Add(eventDrivenRead);
            globalLinkTabIParse2.Add(eventDrivenRead);
            var visuCacheToImage = new LinkTableGlobalEntryContainer(
              checked((ushort) connectorInput.IDSimple),
              typeof(LinkTableInternalInput))
            {
              Entry =
              {
                DestinationLocalFunctionBlockId = localFunctionBlockId,
                IODetails =
                {
                  IOType = emebddedType.EmbeddedDataType,
                  IOSubType = emebddedType.EmbeddedSubDataType,
                  PoolingMode = pollingMode,
                  EvenEnabled = true,
                  IOLength = entryIOLength
                }
              },
              SourceBlockImageStart = 0,
              FieldForSourceImageOffset = visuCacheFieldDetails,
              DestinationBlockImageStart = LocalFullImageOffset,
              FieldForDestinationImageOffset = classFieldDetails,
              IsSourceAddressCacheAddress = true
            };
            linkTabGlobal.Entries.Add(visuCacheToImage);
            globalLinkTabIParse1.Add(visuCacheToImage);
            linkTabIParse2.Add(visuCacheToImage);
          }
          // A logging entry is built when change logging, cycle logging or events are on; its
          // source is the connector's field in the block image.
          if (connectorInput.DataLogChange > 0 || connectorInput.DataLogCycle > 0 || connectorInput.EventEnabled)
          {
            var logEnableEntry = new LinkTableGlobalEntryContainer(
              checked((ushort) connectorInput.IDSimple),
              typeof(ConnectorTableLoggingEnabled))
            {
              Entry =
              {
                IODetails =
                {
                  IOType = emebddedType.EmbeddedDataType,
                  IOSubType = emebddedType.EmbeddedSubDataType,
                  EvenEnabled = false,
                  IOLength = entryIOLength
                }
              },
              SourceBlockImageStart = LocalFullImageOffset,
              FieldForSourceImageOffset = classFieldDetails
            };
            linkTabGlobal.Entries.Add(logEnableEntry);
            linkTabIParse1.Add(logEnableEntry);
          }
          if (!connectorInput.IsSystem && dicBlockToSignal != null)
          {
            if (dicBlockToSignal.ContainsKey(functionBlock))
            {
              // Add all connectors attached to Out_SIG CAN Signals to cyclic write list
              var outSignalEntry = new OutputSignalEntry();
              outSignalEntry.SourceBlockImageStart = LocalFullImageOffset;
              outSignalEntry.FieldForSourceImageOffset = classFieldDetails;
              outSignalEntry.OutputSignal = dicBlockToSignal[functionBlock];
              configFile.OutputSignalEntries.Add(outSignalEntry);
              linkTabIParse1.Add(outSignalEntry);
            }
          }
        }
        // Output fields are appended after the input fields of the same block, so an output's
        // offset depends on every input field before it.
        foreach (var functionBlockConnectorOutput in ((DesignBlock) functionBlock).ConnectorOutputs)
        {
          var connectorOutput = functionBlockConnectorOutput;
          var isFbConfig = connectorOutput.IsFbConfig;
          var emebddedType = Globals.GetEmbeddedDataType(connectorOutput.Catalogue);
          var IOLength = Globals.GetDataTypeLength(emebddedType);
          var classFieldDetails = new ClassFieldDetails(Globals.GetClrType(emebddedType.EmbeddedDataType),
            Globals.GetValue(connectorOutput, emebddedType));
          if (emebddedType.EmbeddedDataType == ConnectorDataTypes.String)
          {
            classFieldDetails.SizeConst = emebddedType.MaxLength;
          }
          classFieldDetailsInputConnectorsStatic.Add(classFieldDetails);
          var entryIOLength = isFbConfig ? fbcfgEntryLength : IOLength;
          foreach (var variable in connectorOutput.Variables)
          {
            VariableCallTableEntryTempContainer variableCallTableEntryTempContainerSupplement;
            // Only the destination's client is compared; an output whose variable leaves the
            // client goes into the external output table below.
            if (functionBlock.Client == variable.Destination.FunctionBlock.Client)
            {
              // The input end was visited first, in this block or an earlier one; that
              // destination's id and offset come from the stored container, and the pooling mode
              // comes from the destination connector.
              if (destinationConnectorAsKeyVariableCallTableEntrySupplement.ContainsKey(variable))
              {
                variableCallTableEntryTempContainerSupplement
                  = destinationConnectorAsKeyVariableCallTableEntrySupplement[variable];
                // Internal Output -> use LinkTableInternalInput
                var internalInput = new LinkTableGlobalEntryContainer(variable,
                  typeof(LinkTableInternalInput))
                {
                  Entry =
                  {
                    SourceLocalFunctionBlockId = localFunctionBlockId,
                    DestinationLocalFunctionBlockId =
                      variableCallTableEntryTempContainerSupplement.DestinationLocalFunctionBlockId,
                    DestinationLocalFullFunctionBlockImageOffset =
                      variableCallTableEntryTempContainerSupplement.DestinationLocalFullFunctionBlockImageOffset,
                    IODetails =
                    {
                      IOType = emebddedType.EmbeddedDataType,
                      IOSubType = emebddedType.EmbeddedSubDataType,
                      PoolingMode = Globals.GetEmbeddedPoolingMode(variable.Destination.PoolingMode),
                      EvenEnabled = false,
                      IOLength = entryIOLength
                    }
                  },
                  SourceBlockImageStart = LocalFullImageOffset,
                  FieldForSourceImageOffset = classFieldDetails
                };
                linkTabGlobal.Entries.Add(internalInput);
                linkTabIParse1.Add(internalInput);
                destinationConnectorAsKeyVariableCallTableEntrySupplement.Remove(variable);
              }
              else
              {
                // First end seen: the container records this block as the source, and parse 1
                // fills its source offset for the input end to use later.
                variableCallTableEntryTempContainerSupplement
                  = new VariableCallTableEntryTempContainer(variable, callTableEntry, localFunctionBlockId, 0, 0, 0,
                    0);
                variableCallTableEntryTempContainerSupplement.SourceBlockImageStart = LocalFullImageOffset;
                variableCallTableEntryTempContainerSupplement.FieldForSourceImageOffset = classFieldDetails;
                destinationConnectorAsKeyVariableCallTableEntrySupplement.Add(variable,
                  variableCallTableEntryTempContainerSupplement);
                linkTabIParse1.Add(variableCallTableEntryTempContainerSupplement);
              }
            }
            else
            {
              //External Output -> use LinkTableExternalOutput
              var externInput = new LinkTableGlobalEntryContainer(variable,
                typeof(LinkTableExternalOutput))
              {
                Entry =
                {
                  SourceLocalFunctionBlockId = localFunctionBlockId,
                  IODetails =
                  {
                    IOType = emebddedType.EmbeddedDataType,
                    IOSubType = emebddedType.EmbeddedSubDataType,
                    EvenEnabled = false,
                    IOLength = entryIOLength
                  }
                },
                SourceBlockImageStart = LocalFullImageOffset,
                FieldForSourceImageOffset = classFieldDetails
              };
              // Nothing is stored for pairing, because the destination lies outside this client.
              linkTabGlobal.Entries.Add(externInput);
              linkTabIParse1.Add(externInput);
            }
          }
          //event and cyclic write: visu and bus 
          if (functionBlockConnectorOutput.EventEnabled)
          {
            // Event-driven outputs are also written out by connector id, reading straight from the
            // block image field.
            var eventDrivenWrite = new LinkTableGlobalEntryContainer(
              checked((ushort) functionBlockConnectorOutput.IDSimple),
              typeof(LinkTableExternalOutputVisu))
            {
              Entry =
              {
                SourceLocalFunctionBlockId = localFunctionBlockId,
                IODetails =
                {
                  IOType = emebddedType.EmbeddedDataType,
                  IOSubType = emebddedType.EmbeddedSubDataType,
                  EvenEnabled = true,
                  IOLength = entryIOLength
                }
              },
              SourceBlockImageStart = LocalFullImageOffset,
              FieldForSourceImageOffset = classFieldDetails
            };
            linkTabGlobal.Entries.Add(eventDrivenWrite);
            linkTabIParse1.Add(eventDrivenWrite);
          }
          // The same logging rule as for inputs: change logging, cycle logging or events.
          if (functionBlockConnectorOutput.DataLogChange > 0 || functionBlockConnectorOutput.DataLogCycle > 0 ||
              functionBlockConnectorOutput.EventEnabled)
          {
            var logEnableEntry = new LinkTableGlobalEntryContainer(
              checked((ushort) functionBlockConnectorOutput.IDSimple),
              typeof(ConnectorTableLoggingEnabled))
            {
              Entry =
              {
                IODetails =
                {
                  IOType = emebddedType.EmbeddedDataType,
                  IOSubType = emebddedType.EmbeddedSubDataType,
                  EvenEnabled = false,
                  IOLength = entryIOLength
                }
              },
              SourceBlockImageStart = LocalFullImageOffset,
              FieldForSourceImageOffset = classFieldDetails
            };
            linkTabGlobal.Entries.Add(logEnableEntry);
            linkTabIParse1.Add(logEnableEntry);
          }
        }
        // Builds this block's image class with 4-byte packing; its marshaled size sets where the
        // next block starts.
        defaultFunctionBlockImage.ConnectorEntries.Add(
          DynamicClassGenerator.CreateDynamicClass(classFieldDetailsInputConnectorsStatic, PackingSize.Size4));
        //Parse 1
        foreach (var parseObject1 in linkTabIParse1)
        {
          // Entries without a source field have nothing to resolve in this pass.
          if (parseObject1.FieldForSourceImageOffset == null)
          {
            continue;
          }
          parseObject1.ResolveOffset();
        }
        // Destination offsets of this block's entries are filled only after source offsets are
        // resolved.
        foreach (var parseObject2 in linkTabIParse2)
        {
          if (parseObject2.FieldForDestinationImageOffset == null)
          {
            continue;
          }
          parseObject2.Refresh();
        }
        // Counters advance only after all entries of this block have used the old values; each
        // checked step throws on overflow, including more than 65535 blocks.
        localFunctionBlockId = checked((ushort) (localFunctionBlockId + 1));
        localFBMemOffset = checked(localFBMemOffset + Globals.GetFunctionBlockCatalogMemorySize(functionBlock.Catalogue));
        // The block's marshaled size is aligned to the 4-byte packing; the cast to ushort is
        // inside `checked`, so a block image larger than 65535 bytes throws.
        LocalFullImageOffset =
          checked(LocalFullImageOffset +
                  (ushort) MarshalExtensions.CalculateSizeAccordingAlignment(
                    Marshal.SizeOf(
                      defaultFunctionBlockImage.ConnectorEntries[defaultFunctionBlockImage.ConnectorEntries.Count - 1]),
                    PackingSize.Size4));
        // The config image is packed with no alignment: each entry starts right after the previous
        // one.
        LocalFBCfgImageOffset = checked(LocalFBCfgImageOffset + fbcfgEntryLength);
      }
      // With no cross-client or event-enabled input, no cache is built, `entriesSize` stays 0 and
      // the block images start at offset 0.
      if (classFieldDetailsCacheConnectorsDynamic.Count > 0)
      {
        defaultFunctionBlockImage.CacheEntries =
          DynamicClassGenerator.CreateDynamicClass(classFieldDetailsCacheConnectorsDynamic, PackingSize.Size4);
        // Now that the cache class exists, the cache-to-image entries get their cache source
        // offsets.
        foreach (var linkTableGlobalEntryContainer in globalLinkTabIParse1)
        {
          if (linkTableGlobalEntryContainer.FieldForSourceImageOffset != null)
          {
            linkTableGlobalEntryContainer.ResolveOffset();
          }
        }
        // External entries that write into the cache get their cache destination offsets.
        foreach (var linkTableGlobalEntryContainer2 in globalLinkTabIParse2)
        {
          if (linkTableGlobalEntryContainer2.FieldForDestinationImageOffset == null)
          {
            continue;
          }
          linkTableGlobalEntryContainer2.Refresh();
        }
        // The aligned cache size is the shift applied to everything that lives in the block-image
        // part of the full image.
        entriesSize =
          checked(
            (uint)
              MarshalExtensions.CalculateSizeAccordingAlignment(
                Marshal.SizeOf(defaultFunctionBlockImage.CacheEntries), PackingSize.Size4));
        // Call-table image offsets were counted from 0 during the loop; the cache now sits before
        // them.
        foreach (var callTableEntryContainer in callTable.Entries)
        {
          callTableEntryContainer.Entry.LocalFullImageOffset =
            checked(callTableEntryContainer.Entry.LocalFullImageOffset + entriesSize);
        }
        // Addresses flagged as cache addresses already count from the image start and are left
        // alone; every other source and destination offset moves by the cache size.
        foreach (var linkTableGlobalEntryContainer in linkTabGlobal.Entries)
        {
          if (!linkTableGlobalEntryContainer.IsSourceAddressCacheAddress)
          {
            linkTableGlobalEntryContainer.Entry.SourceLocalFullFunctionBlockImageOffset = checked(linkTableGlobalEntryContainer.Entry.SourceLocalFullFunctionBlockImageOffset + entriesSize);
          }
          if (!linkTableGlobalEntryContainer.IsDestinationAddressCacheAddress)
          {
            linkTableGlobalEntryContainer.Entry.DestinationLocalFullFunctionBlockImageOffset =
              checked(
                linkTableGlobalEntryContainer.Entry.DestinationLocalFullFunctionBlockImageOffset + entriesSize);
          }
        }

        // CAN output entries read from block images, so they move by the same amount.
        if (dicBlockToSignal != null)
        {
          foreach (var signalOutputWrite in configFile.OutputSignalEntries)
          {
            signalOutputWrite.SourceLocalFullFunctionBlockImageOffset =
              checked(signalOutputWrite.SourceLocalFullFunctionBlockImageOffset + entriesSize);
          }
        }
      }
      var linkTableInternalInput = new LinkTableInternalInput();
      var linkTableExternalInput = new LinkTableExternalInput();
      var linkTableExternalInputVisu = new LinkTableExternalInputVisu();
      var linkTableExternalOutput = new LinkTableExternalOutput();
      var linkTableExternalOutputVisu = new LinkTableExternalOutputVisu();
      var logEnabled = new ConnectorTableLoggingEnabled();
      // Each container goes to the table that matches the entry type it was created with, giving
      // six separate tables.
      linkTabGlobal.DistributeEntries(linkTableInternalInput, linkTableExternalInput, linkTableExternalInputVisu,
        linkTableExternalOutput,
        linkTableExternalOutputVisu, logEnabled);
      // Each entry takes 4 bytes plus its IO length; for example, two entries with IO lengths 2
      // and 4 give (4 + 2) + (4 + 4) = 14 bytes.
      var visuImageSize = checked((uint) linkTableExternalOutputVisu.Entries.Sum(Entry => 4 + Entry.IODetails.IOLength));
      var transferImageSize = checked((uint) linkTableExternalOutput.Entries.Sum(Entry => 4 + Entry.IODetails.IOLength));
      if (checked(LocalFullImageOffset + entriesSize > uint.MaxValue))
      {
        errorMessage = Strings_MappingGenerator.ErrorMessageAddressOverflow;
        return null;
      }
      mapping = new Mapping();
      // Every count is stored as ushort under checked conversion, so any table with more than
      // 65535 entries throws.
      mapping.SysIdx.CallTableEntries = checked((ushort) callTable.Entries.Count);
      mapping.SysIdx.ExternalOutputImageSize = transferImageSize;
      mapping.SysIdx.ExternalOutputVisuImageSize = visuImageSize;
      mapping.SysIdx.ClientId = checked((ushort) client2Export.Id);
      mapping.SysIdx.LinkTableInternalInputEntries = checked((ushort) linkTableInternalInput.Entries.Count);
      mapping.SysIdx.LinkTableExternalInputEntries = checked((ushort) linkTableExternalInput.Entries.Count);
      mapping.SysIdx.LinkTableExternalInputVisuEntries = checked((ushort) linkTableExternalInputVisu.Entries.Count);
      mapping.SysIdx.LinkTableExternalOutputEntries = checked((ushort) linkTableExternalOutput.Entries.Count);
      mapping.SysIdx.LinkTableToExternalOutputVisuEntries = checked((ushort) linkTableExternalOutputVisu.Entries.Count);
      mapping.SysIdx.ConnectorTableLoggingEnabledEntries = checked((ushort) logEnabled.Entries.Count);
      // The cache plus all aligned block images.
      mapping.SysIdx.FullFunctionBlockImageSize =
        checked(LocalFullImageOffset + entriesSize);
      // After the loop this counter equals the sum of all config entry lengths.
      mapping.SysIdx.FunctionBlockConfigSize = LocalFBCfgImageOffset;
      mapping.CallTab = callTable;
      mapping.LinkTabInternal = linkTableInternalInput;
      mapping.LinkTabFromExternal = linkTableExternalInput;
      mapping.LinkTabFromExternalVisu = linkTableExternalInputVisu;
      mapping.LinkTabToExternal = linkTableExternalOutput;
      mapping.LinkTabToExternalVisu = linkTableExternalOutputVisu;
      mapping.ConnectorTabLogEnabled = logEnabled;
      mapping.FBConfigs = functionBlockConfigEntries;
      mapping.CANConfigurationFile = configFile;
      mapping.DefaultImage = defaultFunctionBlockImage;
      // After the loop this counter equals the sum of the catalogue memory sizes of all blocks.
      mapping.SysIdx.FunctionBlockMemorySize = localFBMemOffset;
      return mapping;
    }
  }
}
