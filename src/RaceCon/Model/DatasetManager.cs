using NORREFEN.A2L;
using NORREFEN.A2L.Design;
using App.Properties;
using log4net;
using Unity;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using IOPath = System.IO.Path;
using System.Windows.Forms;

namespace RaceCon.Model
{
	// RaceCon project element "DataManager"
	/// <summary>
	/// Element DataManager represents a container for datasets.
	/// </summary>
	[XmlType("DataManager")]
	public sealed class DatasetManager : BoxElement
	{
		/// <summary>
		/// Extracts the specified dataset from the project archive.
		/// This method should be called before this dataset is used.
		/// </summary>
		public static bool ExtractDataset(Dataset dataSet)
		{
			try
			{
				var target = dataSet.GetPath();
				// An existing dataset directory counts as already extracted, and the archive is
				// not opened again.
				if (Directory.Exists(target))
				{
					return true;
				}

				var previousFileNames = new List<string>()
				{
					IOPath.GetFileNameWithoutExtension(dataSet.A2LRef)
				};
				if (dataSet.MasterA2LRefs != null)
				{
					previousFileNames.AddRange(dataSet.MasterA2LRefs.Select(x => Path.GetFileNameWithoutExtension(x)));
				}
				// Extract the dataset on demand.
				var expandedFilesDirectory = ((Box)Box.mBox).ExpandedFilesPath;

				var encryptedZipPath = IOPath.Combine(expandedFilesDirectory, "original.rlp");
				var zipPath = IOPath.Combine(expandedFilesDirectory, "project.zip");

				// If decryption fails, the archive is treated as stored unencrypted and copied as
				// it is. Either way, project.zip is the file that gets opened below.
				if (!EncryptDecryptFile.DecryptFile(encryptedZipPath, zipPath))
				{
					//Previous non-encrypted versions.
					IOOperation.SaveFileCopy(encryptedZipPath, zipPath);
				}

				using (var archive = new SafeZipFile(zipPath))
				{
					var key = dataSet.Key.ToString();
					foreach (var entry in archive.Entries)
					{
						if (entry.IsDirectory)
						{
							continue;
						}

						// We must extract all files of the dataset and may only extract the A2L file if not already available.
						if (entry.FileName.Contains(key))
						{
							entry.Extract(expandedFilesDirectory, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
						}
						else if (entry.FileName.Contains("A2LPool"))
						{
							var resultFileName = Path.GetFileNameWithoutExtension(entry.FileName);
							foreach (var previousFileName in previousFileNames)
							{
								// Pool files are matched by name without extension against the
								// main A2L and master A2L references. They are never overwritten,
								// so an A2L that is already expanded and in use stays as it is.
								if (resultFileName == previousFileName && !File.Exists(Path.Combine(expandedFilesDirectory, entry.FileName)))
								{
									RcLogger.Info(logType, "Extracting on demand " + entry.FileName);
									entry.Extract(expandedFilesDirectory);
								}
							}
						}
					}
				}

				// The decrypted copy is deleted only on success. If an exception is thrown it
				// stays in the expanded directory.
				RaceCon.Common.IOOperation.SaveFileDelete(zipPath);

				return true;
			}
			catch (Exception ex)
			{
				RcLogger.Error(logType, "An error occurred on extracting dataset: ", ex);
				return false;
			}
		}

		/// <summary>
		/// Executes the NORREFEN.A2L.Design.A2LHandler.CompareDataSet(...) method.
		/// </summary>
		public static MergeResultType MergeCharacteristics(DatasetTransfer dataset, string hexFile, string a2lFile, Device currDevice)
		{
			try
			{
				var listDataSets = new List<NORREFEN.A2L.Design.XDataSet>();

				Cursor.Current = Cursors.WaitCursor;
				try
				{
					// Create an A2L design handler. This is the interface to all A2L design methods.
					using (var handler = new NORREFEN.A2L.Design.A2LHandler())
					{
						// Load active dataset from external binary and A2L file.
						NORREFEN.A2L.Design.XDataSet xdataset;
						handler.LoadDataSet(hexFile, a2lFile, true, false, out xdataset);
						if (xdataset == null)
						{
							throw new InvalidOperationException("Please review the input file (e.g. A2L, HEX)!");
						}
						// You may assign a name, description, etc. to the loaded dataset.
						xdataset.DisplayName = "New dataset";
						xdataset.Description = "The dataset from the new program archive.";

						// Creat additional dataset from RaceCon dataset.
						var datasetMerge = XDataSetConverter.Create(dataset.Device, dataset.Name, dataset.Description, dataset.DevicePage, true);
						listDataSets.Add(datasetMerge);

						// Load the complete dataset to merge. This additional dataset to merge to is hidden to the user.
						try
						{
							handler.LoadDataSet(listDataSets.ToArray());
						}
						catch (A2LHandlerException ex)
						{
							var mesg = "Error loading active dataset! " + ex.Error;
							MessageModel.AddLogMessage(LogLevel.Error, mesg, dataset.Device, false);
							return MergeResultType.Failed(mesg);
						}
						// The program-file dataset is appended only after the merge source has
						// loaded. That keeps the order [stored, new], and the compare call and the
						// save below depend on it.
						listDataSets.Add(xdataset);

						try
						{
							// Compare all characteristics: 0 -> character datasetMerge, 1 -> character xdataset
							var comparerResult = handler.CompareDataSet(listDataSets[1], new XDataSet[] { listDataSets[0] });
							var datasetMergeCharacter = listDataSets[0].Module.Characteristics;
							var xdatasetCharecter = listDataSets[1].Module.Characteristics;

							var isSaveChanges = false;
							// Only need to check names in different characteristis!
							var ignoreCharacteristicsNames = currDevice.GetCharacteristicNamesToIgnoreOnMerge();
							// The loop runs backwards over the relevant differences. Each name is
							// copied only if it exists in both modules, so a characteristic that
							// was added or removed between versions is skipped.
							for (var i = comparerResult.RelevantDifferentCharacteristics.Count - 1; i >= 0; --i)
							{
								var relDiffCharName = comparerResult.RelevantDifferentCharacteristics[i];
								if (datasetMergeCharacter.TryGetValue(relDiffCharName, out var charDatasetMerge) &&
									xdatasetCharecter.TryGetValue(relDiffCharName, out var charDataset) &&
									!charDataset.ReadOnly &&
									!ignoreCharacteristicsNames.Contains(charDataset.Name))
								{
									isSaveChanges = true;
									// Source -> datasetMerge, Target -> xdataset
									charDatasetMerge.CopyTo(charDataset, NORREFEN.A2L.CopyModes.Calculated, true, out var copyMessage);

									// Copy messages for hidden characteristic names are dropped.
									// Info maps to Message, Warning maps to Warning, and any other
									// type maps to Error.
									if (copyMessage != null && !CharacteristicECU.IsNameHidden(relDiffCharName))
									{
										var msgLevel = copyMessage.Type == CopyMessageTypes.Warning ? LogLevel.Warning :
										  copyMessage.Type == CopyMessageTypes.Information ? LogLevel.Message : LogLevel.Error;
										MessageModel.AddLogMessage(msgLevel, $"{relDiffCharName}: {copyMessage.Message}", dataset.Device, false);
									}
								}
							}

							// The target file is rewritten only if at least one characteristic was
							// copied. A merge with nothing to copy leaves the program file
							// untouched.
							if (isSaveChanges)
							{
								// Save changes to target dataset (xdataset).
								handler.SaveDataSet(listDataSets[1], listDataSets[1].FullPath);
							}
						}
						catch (Exception ex)
						{
							var msg = "Calling the external dataset comparer module failed:";
							RcLogger.Fatal(logType, msg, ex);
							return MergeResultType.Failed(msg + " " + ex.Message);
						}
					}
				}
				catch (Exception ex)
				{
					var message = (ex as A2LHandlerException)?.Error ?? ex.Message;
					MessageModel.AddLogMessage(LogLevel.Error, message, dataset.Device, false);
					return MergeResultType.Failed("Error loading dataset. " + message);
				}
				return MergeResultType.Success();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Load dataset to Handle.
		/// </summary>
		/// <returns>Returns success if the dataset is loaded to the handler. Otherwise returns the error message.</returns>
		public static MergeResultType LoadDatasetToHandler(NORREFEN.A2L.Design.A2LHandler handler, DatasetTransfer dataset)
		{
			var binFiles = dataset.GetBinFiles();
			RcLogger.Debug(logType, $@"< {dataset.Device} Building dataset files for comparer...");

			if (binFiles.Length == 0)
			{
				var message1 = "Binary data file not found!";
				MessageModel.AddLogMessage(LogLevel.Error, message1, dataset.Device, false);
				return MergeResultType.Failed(message1);
			}

			var a2lFile = Path.Combine(((Box)Box.mBox).ExpandedFilesPath, "A2LPool", dataset.A2LRef);

			if (!File.Exists(a2lFile))
			{
				var message2 = "A2l file not found.";
				MessageModel.AddLogMessage(LogLevel.Error, message2, dataset.Device, false);
				return MergeResultType.Failed(message2);
			}

			BaseMemory baseMem;
			try
			{
				// Only the first binary file of the dataset is used.
				baseMem = BaseMemory.deserialize(binFiles[0]);
			}
			catch (Exception ex)
			{
				MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strBinaryDataFileCouldNotBeLoaded, dataset.Device, false);
				RcLogger.Error(dataset.Device, App.Properties.Resources.strBinaryDataFileCouldNotBeLoaded, ex);
				return MergeResultType.Failed(App.Properties.Resources.strBinaryDataFileCouldNotBeLoaded);
			}

			var tempHexFile = Path.Combine(ApplicationPaths.GetTemporaryDirectory(), IOPath.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName()) + ".hex");

			var isUserInterfaceExpert = RcSettings.Default.UserInterfaceExpert;
			// In expert mode the display name gets a WP or RP prefix. Otherwise the prefix is
			// empty, so the Contains test is always true and the name is used as it is.
			var datasetNameIncludes = isUserInterfaceExpert ?
				(dataset.DevicePage == DevicePage.WorkPage ? "WP" : "RP") :
				string.Empty;

			// The base memory is written to a randomly named temp hex file for the requested page,
			// with the fixed header integrity flag added. That file is then loaded alongside the
			// pooled A2L.
			if (!baseMem.save2File(tempHexFile, dataset.DevicePage | DevicePage.FixedHeaderIntegrity, dataset.Device.A2LDataProvider.Module.ModPar.Epk, 0x10))
			{
				var message3 = "Failed to save base memory " + dataset.DevicePage.GetDescription() + " to file.";
				MessageModel.AddLogMessage(LogLevel.Error, message3, dataset.Device, false);
				return MergeResultType.Failed(message3);
			}
			try
			{
				handler.LoadDataSet(tempHexFile, a2lFile, true, dataset.ReadOnly, out var xdataset);
				if (xdataset == null)
				{
					throw new A2LHandlerException(new A2LExceptionHelper(), App.Properties.Resources.strComparerCallFailed);
				}

				xdataset.DisplayName = dataset.Name;
				if (!dataset.Name.Contains(datasetNameIncludes))
				{
					xdataset.DisplayName = datasetNameIncludes + " " + dataset.Name;
				}

				xdataset.Description = dataset.Description;
				RcLogger.Debug(logType, $@"< {dataset.Device} Finished loading dataset to comparer.");
				return MergeResultType.Success();
			}
			catch (Exception ex)
			{
				var message = (ex as A2LHandlerException)?.Error ?? ex.Message;
				var errormessage = string.Format(App.Properties.Resources.strComparerCallFailed, dataset.Name);
				MessageModel.AddLogMessage(LogLevel.Error, errormessage + message, dataset.Device, false);

				return MergeResultType.Failed(errormessage + ex.Message);
			}
		}


		/// <summary>
		/// Shows the A2L design module with all datasets (single dataset or list of datasets) in comparer mode.
		/// </summary>
		public static bool MergeCompare(List<DatasetTransfer> datasets)
		{
			// Without a temp drive nothing is opened, and false is returned as "no data saved".
			if (!ApplicationPaths.IsTempDriveAvailable(null))
			{
				return false;
			}

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				var mainView = Application.OpenForms["MainView"];

				// Create an A2L design handler. This is the interface to all A2L design methods.
				using (var handler = new NORREFEN.A2L.Design.A2LHandler())
				{
					var caption = string.Format(Resources.strLoadFurtherDatasets, Application.ProductName);
					handler.SetOpenFromExternalApplicationButton(caption, mainView?.Icon.ToBitmap());
					handler.Settings.ShowButtonOpenFromExternalApplication = true;
					handler.OpenFromExternalApplication += OnOpenFromExternalApplication;

					// Load the first available active dataset(s) from external binary and A2L file(s).
					RcLogger.Info(logType, $"Building {datasets.Count}(inactive) xDatasets from datasets...");

					var listDytasets = new List<NORREFEN.A2L.Design.XDataSet>();
					//Load active dataset
					foreach (var d in datasets)
					{
						if (d.IsActive)
						{
							var xdataset = XDataSetConverter.Create(d.Device, d.Name, d.Description, d.DevicePage, d.ReadOnly);
							listDytasets.Add(xdataset);
						}
					}

					RcLogger.Info(logType, $"Finished building {datasets.Count}(inactive) xDatasets from datasets...");

					// Load active datasets into comparer.
					RcLogger.Info(logType, $"Loading {listDytasets.Count} datasets into comparer...");
					if (listDytasets.Count > 0)
					{
						try
						{
							// The save callback is registered only when the active datasets
							// loaded. Inactive datasets loaded after this come from temp files and
							// are not written back.
							if (handler.LoadDataSet(listDytasets.ToArray()))
							{
								// Register function to check if datasets could be saved to BoxModel.
								handler.SaveToExternalApplication += OnSaveToExternalApplication;
							}
						}
						catch (A2LHandlerException ex)
						{
							MessageModel.AddLogMessage(LogLevel.Error, "Error loading active dataset! " + ex.Error, datasets[0].Device, false);
						}
					}

					//Load inactive datasets
					foreach (var d in datasets.Where(x => x.IsActive == false))
					{
						LoadDatasetToHandler(handler, d);
					}

					RcLogger.Info(logType, $"Finished loading {listDytasets.Count} datasets into comparer...");

					// This is reset before the dialog opens, so the return value reflects saves
					// from this session only.
					mUserSavedData = false;

					var availableFileTypes = LicenseVerifier.computeAllowedDataFileFilter(FileTypeCategory.ParameterFiles_All |
						FileTypeCategory.DataFiles | FileTypeCategory.ProgramArchive_A2L_Only, out var numberOfIncludedFilters);
					using (var frmCompareDlg = new CompareDatasetDlg(handler, listDytasets, numberOfIncludedFilters, availableFileTypes))
					{
						// With more than one dataset, the view starts filtered to characteristics
						// that differ.
						if (datasets.Count > 1)
						{
							handler.FilterCharacteristics(NORREFEN.A2L.Design.Compare.RelevantDifferent);
						}

						frmCompareDlg.ShowDialog(mainView);
					}
				}
			}
			catch (Exception ex)
			{
				TaskDialog.MessageBox("Calling the external dataset comparer module failed!", ex.Message, TaskDialogButtons.OK, SysIcons.Error);
			}

			Cursor.Current = Cursors.Default;
			return mUserSavedData;
		}

		/// <summary>
		/// Callback method to check if the selected datasets should be saved from handler to RaceCon dataset manager.
		/// </summary>
		private static void OnSaveToExternalApplication(object sender, SaveDataSetEventArgs e)
		{
			if (e.DialogResult != DialogResult.Yes)
			{
				return;
			}

			// This is set before the lookup, so MergeCompare reports true even if no matching
			// dataset is then found.
			mUserSavedData = true;
			var vehicle = RaceCon.Model.Box.mBox.getDirectBoxElement<Vehicle>();
			var datasetManager = vehicle.getDirectBoxElement<DatasetManager>();
			var xdataset = e.DataSetToSave;
			var savingParance = xdataset.Project;

			Dataset datasetForSaving = null;
			foreach (var dataset in datasetManager.GetActiveDatasets(vehicle))
			{
				var a2lmodule = dataset.Device.GetA2LModule();
				var moduleName = a2lmodule.Name;
				if (savingParance.Modules.ContainsKey(moduleName))
				{
					var modPar = a2lmodule.ModPar;
					var a2lmod = savingParance.Modules[moduleName].Par;
					// The target dataset is found by module name and by EPK, with whitespace
					// trimmed. The first active dataset that matches receives the data.
					if (modPar.Epk?.Trim() == a2lmod.EPK?.Trim())
					{
						datasetForSaving = dataset;
						break;
					}
				}
			}
			if (datasetForSaving == null)
			{
				MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strDatasetToSaveNotFound, xdataset.DisplayName), vehicle, false);
				return;
			}

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// The page is chosen from the project description text. "WP" means Working, and
				// anything else writes the Reference page.
				datasetForSaving.Device.setDataFromXDataset(savingParance.Description == "WP" ? DevicePage.WorkPage : DevicePage.RefPage, xdataset.Module.Characteristics);

				// Clearing Dirty marks the comparer dataset as saved once its values have reached
				// the device.
				xdataset.Dirty = false;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Callback method to load a further dataset selected by the user into the comparer.
		/// </summary>
		private static void OnOpenFromExternalApplication(object sender, EventArgs e)
		{
			var datasetManager = RaceCon.Model.Box.mBox.getDirectBoxElement<Vehicle>().getDirectBoxElement<DatasetManager>();
			var handler = (A2LHandler)sender;

			using (var frmLoad = new LoadDatasetDlg(datasetManager))
			{
				if (DialogResult.OK != frmLoad.ShowDialog(TaskDialog.MainFormHandle))
				{
					return;
				}

				try
				{
					Cursor.Current = Cursors.WaitCursor;

					var dataset = frmLoad.getSelectedDataset();
					// An active dataset is built from live device memory and is read-only for the
					// Reference page. An inactive one must be extracted from the archive first.
					if (dataset.IsActive)
					{
						RcLogger.Info(logType, $"Building active xDataset for {dataset.Device}...");
						var xdataset = XDataSetConverter.Create(dataset.Device, dataset.Name, dataset.Description, dataset.DevicePage,
							dataset.DevicePage == DevicePage.RefPage);
						RcLogger.Info(logType, $"Finished building active xDataset for {dataset.Device}...");

						// Load active datasets into comparer.
						RcLogger.Info(logType, "Loading active xDataset into comparer...");
						try
						{
							if (handler.LoadDataSet(new XDataSet[] { xdataset }))
							{
								// Register function to check if datasets could be saved to BoxModel.
								handler.SaveToExternalApplication += OnSaveToExternalApplication;
							}
						}
						catch (A2LHandlerException ex)
						{
							MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strErrorLoadingDataset + ex.Error, dataset.Device, false);
						}
						RcLogger.Info(logType, "Finished loading active xDatasets into comparer...");
					}
					else
					{
						if (ExtractDataset(dataset))
						{
							LoadDatasetToHandler(handler, dataset);
						}
					}
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
		}

		[XmlIgnore]
		public override string Name
		{
			get => Resources.strDatasetMgr;
			set { }
		}

		[XmlIgnore]
		public override bool IsExport
		{
			get => false;
			set { }
		}

		/// <summary>
		/// Returns the img name as a string.
		/// This corresponds to the key in the img list in the view.
		/// </summary>
		/// <returns>img name</returns>
		public override string getImageKey()
		{
			return "DataManager";
		}

		/// <summary>
		/// Returns the 16x16 image of this element for the gui.
		/// </summary>
		public override Image getImageSmall2D()
		{
			return Resources.DatasetMan_16;
		}

		/// <summary>
		/// Returns the 48x48 image of this element for the gui.
		/// </summary>
		public override Image getImageSmall3D()
		{
			return Resources.DatasetMan_48;
		}

		/// <summary>
		/// Returns the Sheet type.
		/// </summary>
		public override DocumentType getDocumentType()
		{
			return DocumentType.Sheet;
		}

		/// <summary>
		/// Returns the hidden type.
		/// </summary>
		public override VisibilityType getVisibilityType(bool testHidden = true)
		{
			return VisibilityType.None;
		}

		/// <summary>
		/// Returns the files referenced by all datasets.
		/// </summary>
		public override List<string> getReferencedFiles(string expandedFilesPath)
		{
			var retval = new List<string>();
			foreach (var dataset in mDatasets.Values)
			{
				retval.Add(dataset.A2LRef);

				if (dataset.MasterA2LRefs != null)
				{
					foreach (var masterA2LRef in dataset.MasterA2LRefs)
					{
						retval.Add(masterA2LRef);
					}
				}

				// The ECC and ERRORTEXT names are always listed, whether or not the files exist.
				var a2lPoolPath = IOPath.Combine(expandedFilesPath, "A2LPool", IOPath.GetFileNameWithoutExtension(dataset.A2LRef));
				var eccFile = a2lPoolPath + ".ECC";
				retval.Add(IOPath.GetFileName(eccFile));
				var errorTextName = a2lPoolPath + ".ERRORTEXT";
				retval.Add(IOPath.GetFileName(errorTextName));

				if (dataset.Device is DDU10 ddu)
				{
					// Add toolbox xml file
					var toolboxFile = IOPath.Combine(expandedFilesPath, "A2LPool", IOPath.GetFileNameWithoutExtension(dataset.A2LRef) + ".TOOLBOX");
					retval.Add(IOPath.GetFileName(toolboxFile));

					//validate paths
					var gappDir = ddu.GappDirectorySource;
					var pluginDir = ddu.PluginsDirectorySource;

					// Both DDU directories must lie under the expanded path, because the listed
					// files are made relative by cutting off that prefix. If either does not, no
					// skin or plugin files are added and only an error is logged.
					if (!gappDir.StartsWith(expandedFilesPath) || !pluginDir.StartsWith(expandedFilesPath))
					{
						MessageModel.AddLogMessage(LogLevel.Error, Resources.strErrDataSetImg, ddu);
					}
					else
					{
						var skinsFiles = Directory.GetFiles(gappDir, "*.*", SearchOption.AllDirectories);
						var pluginFiles = Directory.GetFiles(pluginDir, "*.*", SearchOption.AllDirectories);

						retval.AddRange(skinsFiles.Concat(pluginFiles).Select(p => p.Substring(expandedFilesPath.Length)));
					}
				}
				if (dataset.Device is RaceCon.Model.Devices.PlatformLogger pl)
				{
					// Add plugins
					var pluginPath = IOPath.Combine(expandedFilesPath, "DLP", pl.DevicePath.ToString(), "PostProcessingPlugins");

					if (Directory.Exists(pluginPath))
					{
						var pluginFiles = Directory.GetFiles(pluginPath, "*.zip", SearchOption.TopDirectoryOnly);

						retval.AddRange(pluginFiles.Select(p => p.Substring(expandedFilesPath.Length)));
					}

				}
				// Add all images referenced by the dataset's project file.
				var projectFile = IOPath.Combine(dataset.GetPath(), "projectfile.xml");
				if (File.Exists(projectFile))
				{
					var imgSet = new HashSet<string>();
					using (var reader = new XmlTextReader(projectFile) { Namespaces = false, XmlResolver = null, WhitespaceHandling = WhitespaceHandling.None })
					{
						while (reader.Read())
						{
							if (XmlNodeType.Element == reader.NodeType)
							{
								var fullFileName = reader.GetAttribute("FileName");
								if (fullFileName != null)
								{
									imgSet.Add(fullFileName);
								}
							}
						}
						// Image names are deduplicated per dataset and given a leading backslash,
						// matching the relative form of the entries above. The same image can
						// still appear more than once across datasets.
						retval.AddRange(imgSet.Select(x => "\\" + IOPath.Combine("Images", x)));
					}
				}
			}

			return retval;
		}

		protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
		{
			var retVal = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
			var ecus = parentElement.getDirectBoxElement<Vehicle>().getDirectBoxElementList<Ecu>();
			// link the saved devices to the loaded datasets
			mDatasets.Values.All(x =>
			{
				x.UpdateDevice(ecus);
				return true;
			});
			return retVal;
		}

		/// <summary>
		/// <see cref="Datasets"/> setter should only be called in the xml load code path.
		/// </summary>
		public Dataset[] Datasets
		{
			get => mDatasets.Values.ToArray();
			set
			{
				mDatasets.Clear();
				// On duplicate keys the earliest array element wins, because the array is walked
				// backwards and later writes overwrite earlier ones.
				for (var i = value.Length - 1; i >= 0; i--)
				{
					mDatasets[value[i].Key] = value[i];
				}
			}
		}

		#region Dataset Management

		/// <summary>
		/// Adds a newly create dataset from a module or another real device to this container.
		/// </summary>
		///<remarks> In case of an error during the dataset creation, the user interface must be checked if dataset
		/// needs to be deleted.</remarks>
		public bool AddDataset(Dataset dataset)
		{
			// A wait dialog is shown only if adding takes longer than 5000 ms.
			return DialogUtils.RunWithDialogIfNeeded<Form, bool>(() => FrmWait.Instance(), () => AddDatasetInternal(dataset), 5000);
		}

		private bool AddDatasetInternal(Dataset dataset)
		{
			//create container folder for dataset
			var datasetPath = dataset.GetPath();
			try
			{
				Directory.CreateDirectory(datasetPath);
			}
			catch (Exception ex)
			{
				var errorMsg = "Error creating necessary dataset directory \"" + datasetPath + "\"";
				RcLogger.Error(this, errorMsg, ex);
				MessageModel.AddLogMessage(LogLevel.Error, errorMsg);
				return false;
			}
			//add it
			mDatasets[dataset.Key] = dataset;
			//create the files for the dataset.
			if (dataset.Device?.createFilesInDataset(dataset, datasetPath) == true)
			{
				MessageModel.AddLogMessage(LogLevel.Message, string.Format(App.Properties.Resources.strDatasetCreationSuccessful, dataset.Name), dataset.Device);
			}

			changedBoxElementValue(this);
			return true;
		}

		/// <summary>
		/// Removes any existing dataset with that unique key from this container.
		/// </summary>
		public bool DeleteDataset(long key)
		{
			if (mDatasets.ContainsKey(key))
			{
				mDatasets.Remove(key);
				// Deleted keys are kept so later steps can remove the dataset's files. The same
				// key can be added again after a re-add and a second delete.
				DeletedDataSetsKeys.Add(key);
				changedBoxElementValue(this);
				return true;
			}
			return false;
		}

		internal List<long> DeletedDataSetsKeys = new List<long>();

		/// <summary>
		/// Retrieves any existing dataset with that key from this container.
		/// </summary>
		public Dataset GetDataset(long key)
		{
			if (!mDatasets.TryGetValue(key, out var dataset))
			{
				return null;
			}

			return dataset;
		}

		/// <summary>
		/// Retrieve all active datasets of the specified RaceCon vehicle (load datasets).
		/// </summary>
		public IList<Dataset> GetActiveDatasets(BoxElement vehicle)
		{
			return vehicle
				.getDirectBoxElementList<Ecu>()
				.Select(ecu => Dataset.FromDevice(ecu, DateTime.MaxValue.ToBinary(), Resources.strUnknown, "The dataset currently in use", "RaceCon"))
				.ToList();
		}

		/// <summary>
		/// Retrieve whether a dataset with the specified name has already been create.
		/// </summary>
		public bool DoesDatasetExist(string name)
		{
			return mDatasets.Values.Any(x => x.Name == name);
		}

		#endregion

		#region Replace ECU list

		internal void SetImportReplaceECUList(List<Tuple<Ecu, Ecu>> replacedECUs)
		{
			ReplacedECUs = replacedECUs;
		}

		internal void OnImportReplaceECUFinished(bool IsExecute)
		{
			foreach (var kvp in ReplacedECUs)
			{
				// Only inactive datasets are remapped. Execute moves them from the old ECU to the
				// new one, and cancel moves them back.
				if (IsExecute)
				{
					mDatasets.Values.Where(x => !x.IsActive
									&& x.Device == kvp.Item1).All(x => { x.Device = kvp.Item2; return true; });
				}
				else
				{
					mDatasets.Values.Where(x => !x.IsActive
									&& x.Device == kvp.Item2).All(x => { x.Device = kvp.Item1; return true; });
				}
			}
		}
		private IEnumerable<Tuple<Ecu, Ecu>> ReplacedECUs;

		#endregion


		internal void UpdateDatasetOfDevice(Ecu ecu, bool isRemoved)
		{
			// While a replace list is set, device updates are left to OnImportReplaceECUFinished.
			if (ReplacedECUs != null)
			{
				// do not update if we are in importReplaceECU phase here, because this is handled in OnImportReplaceECUFinished()
				return;
			}

			// update datasets
			foreach (var data in mDatasets.Values)
			{
				if (data.DeviceId == ecu.Id)
				{
					// A removed ECU leaves matching datasets with a null Device, but the dataset
					// is not deleted.
					data.Device = isRemoved ? null : ecu;
				}
			}
			
			changedBoxElementValue(this);
		}


		/// <summary>
		/// Whether the user has saved data from the comparer.
		/// </summary>
		private static bool mUserSavedData { get; set; }

		#region private members

		/// <summary>
		/// All datasets.
		/// </summary>
		private readonly Dictionary<long, Dataset> mDatasets = new Dictionary<long, Dataset>();



		private static readonly Type logType = typeof(DatasetManager);

		#endregion
	}

	public sealed class DatasetTransfer : Dataset
	{
		public DatasetTransfer(Dataset dataset, DevicePage devicePage, bool readOnly)
			: base(dataset)
		{
			DevicePage = devicePage;
			ReadOnly = readOnly;
		}

		/// <summary>
		/// Only valid for comparer!
		/// </summary>
		public DevicePage DevicePage { get; set; }

		/// <summary>
		///  Only valid for comparer!
		/// </summary>
		/// <value><c>true</c> if readonly; otherwise, <c>false</c>.</value>
		public bool ReadOnly { get; private set; }
	}

	public struct MergeResultType
	{
		public static MergeResultType Success() => new MergeResultType(true);
		public static MergeResultType Failed(string message) => new MergeResultType(false, message);
		private MergeResultType(bool isSuccess, string message = "")
		{
			IsSuccess = isSuccess;
			// A null message becomes empty, so Message is never null.
			Message = message ?? string.Empty;
		}

		public bool IsSuccess { get; private set; }
		public string Message { get; private set; }
	}
}
