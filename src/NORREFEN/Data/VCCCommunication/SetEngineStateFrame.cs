namespace NORREFEN.Data.VCCCommunication
{
	using System;
	using System.Text;

	/// <summary>
	/// Wire layout: configuration name in the first 64 bytes, then the engine state in one byte,
	/// then the start timestamp.
	/// </summary>
	public class SetEngineStateFrame : Frame, IEngineState
	{
		#region Public constants
		/// <summary>
		/// Length of an SetEngineStateFrame.
		/// </summary>
		protected const int Length = 69;
		/// <summary>
		/// The name field is fixed at 64 bytes. It is null-padded, and at most 63 bytes are written
		/// so at least one terminating zero remains.
		/// </summary>
		private const int MaxConfigurationNameLength = 64;
		#endregion

		#region Public properties
		/// <summary>
		/// Name of the configuration.
		/// </summary>
		public string ConfigurationName { get; set; }
		/// <summary>
		/// New engine state.
		/// </summary>
		public EngineStates EngineState { get; set; }
		/// <summary>
		/// Timestamp of when the simulation was started (only used when new state is Running).
		/// </summary>
		public DateTime StartTime { get; set; }
		#endregion

		#region Internal methods
		/// <summary>
		/// Converts all of the instance data to raw server configuration bytes
		/// </summary>
		/// <param name="protocolVersion">Version of the DCI protocol to use.</param>
		/// <returns>Raw server configuration data.</returns>
		internal override byte[] GetData(byte protocolVersion)
		{
			// Version 0 is not supported. Every other version uses the same layout.
			switch (protocolVersion)
			{
				case 0:
					throw new NotImplementedException("SetEngineStateData.ToBytes.");

				default:
					break;
			}

			byte[] data = new byte[Length];
			int offset = 0;
			// A null ConfigurationName makes GetBytes throw. A UTF-8 name longer than 63 bytes is
			// cut off, which can split a multibyte character.
			byte[] tempData = Encoding.UTF8.GetBytes(ConfigurationName);
			Buffer.BlockCopy(tempData, 0, data, offset, Math.Min(tempData.Length, MaxConfigurationNameLength - 1));
			// The offset moves past the whole fixed field, not just the bytes that were written.
			offset += MaxConfigurationNameLength;
			// The enum is stored in one byte, so values above 255 are truncated.
			data[offset] = (byte)EngineState;
			tempData = Conversions.DateTimeToTimeStampData(StartTime);
			Buffer.BlockCopy(tempData, 0, data, offset + 1, tempData.Length);
			return data;
		}
		/// <summary>
		/// Reads data into an <see cref="NORREFEN.Data.VCCCommunication.SetEngineStateFrame"/>.
		/// </summary>
		/// <param name="data">Data to be parsed.</param>
		/// <param name="protocolVersion">Version of the DCI protocol to use.</param>
		/// <returns>Associated <see cref="NORREFEN.Data.VCCCommunication.SetEngineStateFrame"/>.</returns>
		internal static SetEngineStateFrame FromBytes(byte[] data, byte protocolVersion)
		{
			return FromBytes(data, 0, protocolVersion);
		}
		/// <summary>
		/// Reads data into an <see cref="NORREFEN.Data.VCCCommunication.SetEngineStateFrame"/> with an offset.
		/// </summary>
		/// <param name="data">Data to be parsed.</param>
		/// <param name="offset">Data start offset.</param>
		/// <param name="protocolVersion">Version of the DCI protocol to use.</param>
		/// <returns>Associated <see cref="NORREFEN.Data.VCCCommunication.SetEngineStateFrame"/>.</returns>
		internal static SetEngineStateFrame FromBytes(byte[] data, int offset, byte protocolVersion)
		{
			if (data == null)
				return null;
			// Input that is too short returns null instead of throwing. Anything beyond Length
			// bytes is ignored.
			if (data.Length - offset < Length)
				return null;

			switch (protocolVersion)
			{
				case 0:
					throw new NotImplementedException("SetEngineStateData.FromBytes.");

				default:
					break;
			}

			SetEngineStateFrame retVal = new SetEngineStateFrame();
			// The padding zeros are trimmed, so a name written as 63 bytes or fewer comes back
			// unchanged unless it ended in a split character.
			retVal.ConfigurationName = Encoding.UTF8.GetString(data, offset, MaxConfigurationNameLength).TrimEnd('\0');
			offset += MaxConfigurationNameLength;
			retVal.EngineState = (EngineStates)data[offset];
			retVal.StartTime = Conversions.TimeStampToDateTime(data, offset + 1);
			return retVal;
		}
		#endregion
	}
}
