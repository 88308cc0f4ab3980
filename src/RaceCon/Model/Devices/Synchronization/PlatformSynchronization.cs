/*
 * Decides whether a Platform device's stored configuration matches the project and, if it does not
 * and the user agrees, sends it. ComputeAndCheckConfigState works in stages. On a first connect it
 * checks the configuration directory for a sentinel file and loads crc.xml into CurrentCRCs. It
 * then compares the RP checksums, builds the configuration and compares each file checksum against
 * CurrentCRCs. CurrentCRCs persists between calls, so a check with fromFirstConnect false reuses
 * the checksums from the last first connect. SynchronizeWithDevice runs the first-connect check,
 * asks the user and sends the configuration, and the static class parses and deletes the
 * downloaded CRC file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using App.Properties;

using Math = System.Math;
using ConfigSyncChecker = RaceCon.Core.ConfigSyncChecker;

namespace RaceCon.Model.Devices.Synchronization
{
	public class PlatformSynchronization<T> : ConfigSyncChecker.IDeviceSyncService
		where T : Platform
	{
		/// <summary>
		/// The device being checked and synchronised.
		/// </summary>
		protected readonly T Device;
		/// <summary>
		/// Device-side checksums from the last first-connect check. The field is cleared at the
		/// start of each first connect, so a failed download leaves it null, and later checks then
		/// report SyncRequired.
		/// </summary>
		public uint[] CurrentCRCs;

		public PlatformSynchronization( T device )
		{
			Device = device;
		}

		/// <summary>
		/// Compares the RaceCon view on displayed A2L variables vs. the ones stored on the device.
		/// This assumes that the RaceCon view is up to date, so actions have to be taken if this is not the case.
		/// </summary>
		/// <param name="fromFirstConnect">True if this updates the device module overview, false if it is just a post configuration check.</param>
		public Device.ConfigurationState ComputeAndCheckConfigState( bool fromFirstConnect )
		{
			// Logs a warning and returns the given state unchanged: the file access text for
			// ConnectionFailed, the CRC download text for any other state.
			Device.ConfigurationState failed( Device.ConfigurationState result )
			{
				MessageModel.AddLogMessage( LogLevel.Warning, result == RaceCon.Model.Devices.Device.ConfigurationState.ConnectionFailed ? Resources.strFailedToAccessFTPFile : Resources.strFailedToDownloadCRCFile, Device, false );
				return result;
			}

			DeviceConfiguration config = Device.GetDeviceConfiguration();
			// Without a configuration, controller or memory image nothing can be compared, so the
			// result is ConnectionFailed.
			if( config == null || Device.DeviceController == null || Device.DeviceMemory == null )
			{
				RcLogger.Error( Device, "Unable to get the device configuration." );
				return failed( RaceCon.Model.Devices.Device.ConfigurationState.ConnectionFailed );
			}

			// Check checksums only if connecting for the first time
			if( fromFirstConnect )
			{
				if( string.IsNullOrEmpty( Device.IPAddress ) )
				{
					RcLogger.Error( typeof( Platform ), Device.Name + ": Unable to connect to device because no IP Address is set." );
					return failed( RaceCon.Model.Devices.Device.ConfigurationState.ConnectionFailed );
				}

				// Cleared so that checksums from an earlier connection are never compared after
				// this download fails.
				CurrentCRCs = null;

				var remoteFileConfigurationService = Device.RemoteFileService;
				if( remoteFileConfigurationService == null )
				{
					RcLogger.Error( Device, string.Format( "RemoteFileConfigurationService is not configured for device {0}", Device ) );
					// This path returns ConnectionFailed without the warning message that failed
					// adds.
					return RaceCon.Model.Devices.Device.ConfigurationState.ConnectionFailed;
				}

				var connectionResult = remoteFileConfigurationService.Connect();
				if( !connectionResult.IsSuccess )
				{
					return failed( RaceCon.Model.Devices.Device.ConfigurationState.ConnectionFailed );
				}

				var connection = connectionResult.Force();
				// The connection is disposed on every return inside this block.
				using( connection )
				{
					if( !connection.ChangeToConfigurationDirectory() )
					{
						return failed( RaceCon.Model.Devices.Device.ConfigurationState.ConnectionFailed );
					}


					string sentinelFile = ApplicationPaths.GetTemporaryFile();

					// A sentinel.xml file on the device forces SyncRequired after a warning
					// dialog; crc.xml is then not read at all.
					if( connection.GetFile( "sentinel.xml", sentinelFile ) )
					{
						// Sentinel file is present on device, indicating failed previous BOOT update
						TaskDialog.MessageBox( Resources.strSentinelFileFoundMain, Resources.strSentinelFileFoundContent, TaskDialogButtons.OK, SysIcons.Warning );
						RcLogger.Error( Device, "Sentinel file found --> Sync required!" );
						return RaceCon.Model.Devices.Device.ConfigurationState.SyncRequired;
					}

					string crcLocalFile = ApplicationPaths.GetTemporaryFile();
					string crcRemoteFile = "crc.xml";
					// A missing crc.xml yields SyncRequired rather than ConnectionFailed, because
					// the connection itself worked.
					if( !connection.GetFile( crcRemoteFile, crcLocalFile ) )
					{
						return failed( RaceCon.Model.Devices.Device.ConfigurationState.SyncRequired );
					}

					// The out argument writes CurrentCRCs directly, and the downloaded file is
					// deleted by the parser either way.
					if( !PlatformSynchronization.getChecksumsFromCRCFile( crcLocalFile, out CurrentCRCs ) )
					{
						MessageModel.AddLogMessage( LogLevel.Warning, Resources.strFailedToDownloadCRCFile, Device, false );
						return RaceCon.Model.Devices.Device.ConfigurationState.SyncRequired;
					}
				}
			}

	 		// Check RP
			bool isRpDifferent = Conversion.memCmp( Device.DeviceController.RPCheckSums, Device.DeviceMemory.getChecksums( DevicePage.RP, config.ChecksumType ) ) != 0;
			// Any difference between the controller's RP checksums and those computed from device
			// memory with the configured checksum type returns SyncRequired before the file
			// checksums are considered.
			if( isRpDifferent )
			{
				RcLogger.Info( typeof( Platform ), Device.Name + ": RP differs -> download required..." );
				return RaceCon.Model.Devices.Device.ConfigurationState.SyncRequired;
			}


			// Start checking CRCs of non RP files if CRCs were downloaded properly
			if( CurrentCRCs == null )
			{
				// Reached when a check with fromFirstConnect false runs without checksums from an
				// earlier successful first connect.
				RcLogger.Info( typeof( Platform ), Device.Name + ": No CRC available -> download required..." );
				return RaceCon.Model.Devices.Device.ConfigurationState.SyncRequired;
			}

			var builder = Device.ConfigurationFileBuilder;
			if( builder == null )
			{
				// Without a configuration file builder, no file checksums are compared and the
				// device counts as synchronous.
				return RaceCon.Model.Devices.Device.ConfigurationState.Synchronous;
			}


			var locations = new List<IConfigurationFileBuilder.LocationInfo>();
			try
			{
				// An exception is only logged; the comparison below still runs with the device's
				// ConfigurationChecksums.
				builder.BuildConfiguration( locations, true );
			}
			catch( Exception exception )
			{
				RcLogger.Error( Device, Device.Name + ": Exception while buildconfiguration", exception );
			}


			// Deletes the temporary source files the build produced. Entries without a source file
			// count as deleted, and a failed delete only logs a warning.
			foreach( var file in locations.Where( x => x.SourceFileIsTempFile ) )
			{
				var deleteResult = string.IsNullOrEmpty( file.SourceFile )
					? IOOperationResult.Success
					: IOOperation.SaveFileDelete( file.SourceFile, 3 );

				if( !deleteResult.IsSuccess )
				{
					RcLogger.Warn( Device, string.Format( "{0}: Unable to delete configuration build artifact {1}: {2}",
						Device.Name, file, deleteResult.Message ) );
				}
			}


			// Compare checksums
			uint[] checksums = Device.ConfigurationChecksums;
			var configState = RaceCon.Model.Devices.Device.ConfigurationState.Synchronous;

			// When CurrentCRCs came from getChecksumsFromCRCFile it has 20 entries, so the local
			// array must also have 20. A length mismatch returns SyncRequired at once, with no
			// per-entry log.
			if( CurrentCRCs?.Length == checksums.Length )
			{
				for( int i = 0; i < CurrentCRCs.Length; i++ )
				{
					// The loop does not stop at the first difference. Each differing index is
					// logged by its Checksum enum name, with both values in 8-digit hexadecimal,
					// so one check can log several mismatches.
					if( CurrentCRCs[ i ] != checksums[ i ] )
					{
						RcLogger.Warn( typeof( Platform ),
							String.Format( "{0}: {1} Checksum differs ({2:X8} != {3:X8})", Device.Name, (IConfigurationFileBuilder.Checksum)i, CurrentCRCs[ i ], checksums[ i ] ) );
						configState = RaceCon.Model.Devices.Device.ConfigurationState.SyncRequired;
					}
				}
			}
			else
			{
				return RaceCon.Model.Devices.Device.ConfigurationState.SyncRequired;
			}

			// The match message is logged only for a first connect.
			if( fromFirstConnect && configState == RaceCon.Model.Devices.Device.ConfigurationState.Synchronous )
			{
				MessageModel.AddLogMessage( LogLevel.Message, Resources.strDeviceDataMatch, Device, false );
			}

			return configState;
		}

		/// <summary>
		/// Checks the configuration state of the device and, if a synchronization is required and confirmed, sends the configuration to the device.
		/// </summary>
		public virtual Device.ConfigurationState SynchronizeWithDevice()
		{
			// Paired with the exit log in the finally block, so both lines appear on every path.
			RcLogger.Debug( Device, "> " + Device.Name + " synchronizeWithDevice" );
			try
			{
				try
				{
					// An exception here is logged and the method continues as if synchronisation
					// were required; only Synchronous and ConnectionFailed end it early.
					var currentState = ComputeAndCheckConfigState( true );
					if( currentState == RaceCon.Model.Devices.Device.ConfigurationState.Synchronous || currentState == RaceCon.Model.Devices.Device.ConfigurationState.ConnectionFailed )
					{
						return currentState;
					}
				}
				catch( Exception exception )
				{
					RcLogger.Error( string.Format( "An error occurred while computing and checking the configuration state of {0}", Device ), exception );
				}

				// If we are here, we are connected to the target
				RcLogger.Info( Device, string.Format( "SynchronizeWithDevice on {0}", Device ) );

				// Invalid memory data stops synchronisation with an error dialog, and nothing is
				// sent.
				if( Device.DeviceMemory.isDataValid() == false )
				{
					TaskDialog.MessageBox( TaskDialog.TopmostFormHandle, Application.ProductName,
						string.Format( Resources.strInvalidPagesDesc, Device.Name ), Device.Name + " " + Resources.strInvalidPagesMain,
						TaskDialogButtons.OK, SysIcons.Stop, false );

					return RaceCon.Model.Devices.Device.ConfigurationState.SyncRequired;
				}

				// Answering No logs a cancellation warning and leaves the state at SyncRequired.
				if( TaskDialog.MessageBox( TaskDialog.TopmostFormHandle, Device.getTypeName(),
					string.Format( Resources.strUpDownMain, Device.Name ), string.Format( Resources.strDownload, Device.Name ),
					string.Format( "" ), "", "", TaskDialogButtons.YesNo, SysIcons.Information, SysIcons.Question, false, TaskDialogType.WBF ) == DialogResult.No )
				{
					MessageModel.AddLogMessage( LogLevel.Warning, Resources.strDataSynchronizationCancelled, Device, false );
					return RaceCon.Model.Devices.Device.ConfigurationState.SyncRequired;
				}

				var fileConfigurationService = Device.FileConfigurationService;
				if( fileConfigurationService == null )
				{
					// Without a file configuration service, nothing is sent and the device is
					// reported as synchronous.
					return RaceCon.Model.Devices.Device.ConfigurationState.Synchronous;
				}

				// A successful send reports Synchronous, and a failed one reports SyncRequired.
				return fileConfigurationService.SendConfiguration() ? RaceCon.Model.Devices.Device.ConfigurationState.Synchronous : RaceCon.Model.Devices.Device.ConfigurationState.SyncRequired;
			}
			finally
			{
				RcLogger.Debug( Device, "< " + Device.Name + " synchronizeWithDevice" );
			}
		}
	}

	public static class PlatformSynchronization
	{
		/// <summary>
		/// Always yields a 20-entry array on success: shorter files are zero-padded and longer ones
		/// truncated, so a file with 12 values leaves entries 12 to 19 at 0. Any exception is
		/// logged as fatal and returns false. The finally block deletes the given file in every
		/// case, so callers must not reuse that path.
		/// </summary>
		public static bool getChecksumsFromCRCFile( string crcFile, out uint[] CRCs )
		{
			CRCs = null;

			try
			{
				RcLogger.Info( typeof( Platform ), "Reading checksums from downloaded CRC file: " + crcFile );

				using( var fs = new FileStream( crcFile, FileMode.Open, FileAccess.Read, FileShare.Read ) )
				{
					var tmp = SafeXmlSerializerFactory.create(typeof(uint[])).Deserialize(fs) as uint[];

					CRCs = new uint[20];
					Array.Copy( tmp, 0, CRCs, 0, Math.Min( tmp.Length, CRCs.Length ) );

					return true;
				}
			}
			catch( Exception e )
			{
				RcLogger.Fatal( typeof( Platform ), "failed to read checksums from CRC file", e );
				return false;
			}
			finally
			{
				IOOperation.SaveFileDelete( crcFile, 3 );
			}
		}
	}
}
