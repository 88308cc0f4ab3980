/*
 * Wraps one CAN channel, either an incoming ChannelCan or an outgoing CanOutChannel, optionally
 * with a multiplexer configuration. It gives the same name, identifier, bit position, length and
 * multiplexer values for display whichever kind it wraps. When a multiplexer configuration is
 * present, it overrides the channel for name, identifier, start bit and length. Otherwise each
 * getter checks the channel's runtime type and reads either the channel or, for outgoing channels,
 * its parent CanMessage. getChannelPropForTable maps table column indexes onto these values, and
 * Equals and GetHashCode compare name, channel Id and bus name.
 */
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Signals;
using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
	public sealed class CanMessageType
	{
		/// <summary>
		/// Shown in table cells where a value does not apply.
		/// </summary>
		const string mStrNotUsed = @"-";

	    /// <summary>
	    /// Prefix put before the hex identifier when the identifier is extended.
	    /// </summary>
	    const string mStrExtCANId = @"(X) ";

		readonly BoxElement mCanChannel;
		/// <summary>
		/// Null unless one of the two multiplexer constructors ran. When set, most getters switch
		/// to the multiplexer's values.
		/// </summary>
		readonly CanMultiplexerConfig mCanMuxConfig;

		/// <summary>
		/// Snapshot of a multiplexer signal's identifier, bit range and representation. It is
		/// filled at construction from either an incoming channel with its config or an outgoing
		/// message with its config.
		/// </summary>
		private sealed class CanMultiplexerConfig
		{
			internal readonly string Name;
			internal readonly uint CanId;
			internal readonly byte StartBit;
			internal readonly byte Length;
			internal readonly bool ExtendedCanId;
			internal readonly RaceCon.Model.Signals.BitOrByteType BitOrByte;

			public CanMultiplexerConfig(ChannelCan channel, ChannelCan.CanInMultiplexerConfig muxConfig)
			{
				Name = global::App.Properties.Resources.strCanMultiplexer;
				CanId = channel.CanId;
				BitOrByte = muxConfig.BitOrByte;
				// Byte-based incoming values are turned into bits, so DataStart 2 and DataLength 1
				// in BYTE mode give StartBit 16 and Length 8. BIT values pass through unchanged.
				StartBit = BitOrByte == BitOrByteType.BIT ? muxConfig.DataStart : (byte)(muxConfig.DataStart * 8);
				Length = BitOrByte == BitOrByteType.BIT ? muxConfig.DataLength : (byte)(muxConfig.DataLength * 8);
				ExtendedCanId = channel.Extended;
			}

			public CanMultiplexerConfig(CanMessage canMsg, CanOutChannel channel, CanMessage.CanOutMultiplexerConfig muxConfig)
			{
				Name = global::App.Properties.Resources.strCanMultiplexer;
				CanId = canMsg.CanId;
				BitOrByte = muxConfig.Representation;
				// Outgoing configs supply bit values directly through their own getters, whatever
				// the representation.
				StartBit = muxConfig.getStartBit();
				Length = muxConfig.getBitLength();
				ExtendedCanId = canMsg.ExtendedCanId;
			}

			public string CanIdToHex
			{
				// An extended identifier 0x1A yields (X) 0x1A, while a standard one yields 0x1A.
				get { return string.Format(@"{0}0x{1:X}", ExtendedCanId ? mStrExtCANId : string.Empty, CanId); }
			}

			public override bool Equals(object obj)
			{
				CanMultiplexerConfig a = obj as CanMultiplexerConfig;

				return a != null && (base.Equals(a) && Name == a.Name && CanId == a.CanId && BitOrByte == a.BitOrByte && StartBit == a.StartBit && Length == a.Length && ExtendedCanId == a.ExtendedCanId);
			}

			public override int GetHashCode()
			{
				unchecked
				{
					var hashCode = base.GetHashCode();
					hashCode = (hashCode * 397) ^ Name.GetHashCode();
					hashCode = (hashCode * 397) ^ CanId.GetHashCode();
					hashCode = (hashCode * 397) ^ BitOrByte.GetHashCode();
					hashCode = (hashCode * 397) ^ StartBit.GetHashCode();
					hashCode = (hashCode * 397) ^ Length.GetHashCode();
					hashCode = (hashCode * 397) ^ ExtendedCanId.GetHashCode();
					return hashCode;
				}
			}
		}

		public CanMessageType(CanOutChannel canOutChannel)
		{
			mCanChannel = canOutChannel;
		}

		public CanMessageType(ChannelCan canInChannel)
		{
			mCanChannel = canInChannel;
		}

		public CanMessageType(ChannelCan canInChannel, ChannelCan.CanInMultiplexerConfig muxConfig)
			: this(canInChannel)
		{
			mCanMuxConfig = new CanMultiplexerConfig(canInChannel, muxConfig);
		}

		public CanMessageType(CanMessage canMsg, CanOutChannel canOutChannel, CanMessage.CanOutMultiplexerConfig muxConfig)
			: this(canOutChannel)
		{
			mCanMuxConfig = new CanMultiplexerConfig(canMsg, canOutChannel, muxConfig);
		}

		public override string ToString()
		{
			return Name;
		}

		public string Name
		{
			get {
				if (mCanMuxConfig == null)
				{
                    var outChannel = (mCanChannel as CanOutChannel);
				    // Outgoing channels use their display name and incoming ones their plain Name.
				    return outChannel != null ? outChannel.getDisplayName() : mCanChannel.Name;
				}
				else
				{
					return mCanMuxConfig.Name;
				}
			}
		}

		public BoxElement CanChannel { get { return mCanChannel; } }

		public uint CanId
		{
			get {
				if (mCanMuxConfig != null)
				{
					return mCanMuxConfig.CanId;
				}

				// For an outgoing channel the identifier is read from the enclosing CanMessage.
				if (mCanChannel is CanOutChannel)
				{
					return mCanChannel.getParent<CanMessage>().CanId;
				}

				if (mCanChannel is ChannelCan)
				{
					return ((ChannelCan)mCanChannel).CanId;
				}

				// Any other channel type yields 0, as StartBit and Length below do as well.
				return 0;
			}
		}

		public bool ExtendedCanId
		{
			get {
				// Read only from the channel or its message; the multiplexer configuration is not
				// consulted here.
				if (mCanChannel is CanOutChannel)
				{
					return mCanChannel.getParent<CanMessage>().ExtendedCanId;
				}

				return mCanChannel is ChannelCan && ((ChannelCan)mCanChannel).Extended;
			}
		}

		public byte StartBit
		{
			get {
				if (mCanMuxConfig != null)
				{
					return mCanMuxConfig.StartBit;
				}

				if (mCanChannel is CanOutChannel)
				{
					return ((CanOutChannel)mCanChannel).getStartBit();
				}

				if (mCanChannel is ChannelCan)
				{
					return ((ChannelCan)mCanChannel).getStartBit();
				}

				return 0;
			}
		}

		public byte Length
		{
			get {
				if (mCanMuxConfig != null)
				{
					return mCanMuxConfig.Length;
				}

				if (mCanChannel is CanOutChannel)
				{
					return ((CanOutChannel)mCanChannel).getBitLength();
				}

				if (mCanChannel is ChannelCan)
				{
					return ((ChannelCan)mCanChannel).getBitLength();
				}

				return 0;
			}
		}

		public bool HasMultiplexerConfig { get { return mCanMuxConfig != null; } }

		public string GetCanBusStr()
		{
			var canBus = mCanChannel.getParent<CanBus>();
			return canBus == null ? String.Empty : canBus.Name;
		}

		/// <summary>
		/// Returns -1 when no multiplexer value applies. That covers a multiplexer entry itself, an
		/// incoming channel without a multiplexer config, and an outgoing message that does not use
		/// a row counter. Otherwise it returns the incoming MultiplexerValue or the row's
		/// RowCounterValue.
		/// </summary>
		public int getMuxValue()
		{
			if (mCanMuxConfig != null)
			{
				return -1;
			}

			if (mCanChannel is ChannelCan)
			{
				if (((ChannelCan)mCanChannel).MultiplexerConfig == null)
				{
					return -1;
				}

				return (int)((ChannelCan)mCanChannel).MultiplexerValue;
			}

			// Reached for non-incoming channels, which are expected to sit under a CanRow inside a
			// CanMessage.
			var canRow = mCanChannel.getParent<CanRow>();
			var canMsg = canRow.getParent<CanMessage>();
			return canMsg.UseRowCounter ? (int)canRow.RowCounterValue : -1;
		}

		/// <summary>
		/// Columns 0 to 7 are name, hex identifier, start bit, length, grid description,
		/// multiplexer or row value, direction and bus name. Other indexes, and cases that break
		/// out of the switch, return an empty string.
		/// </summary>
		public string getChannelPropForTable(int columnIndex)
		{
			switch (columnIndex)
			{
				case 0:
					return Name;

				case 1:
					if (mCanMuxConfig != null)
					{
						return mCanMuxConfig.CanIdToHex;
					}

					if (mCanChannel is CanOutChannel)
					{
					    CanMessage msg = mCanChannel.getParent<CanMessage>();
					    // A missing parent message gives an empty cell. Otherwise the cell shows
					    // the message's hex text, prefixed for extended identifiers.
					    return msg != null ? (msg.ExtendedCanId) ? mStrExtCANId + msg.CanIdToHex : msg.CanIdToHex : string.Empty;
					}

					if (mCanChannel is ChannelCan)
					{
						var channelCan = (ChannelCan)mCanChannel;
						return channelCan.Extended ? mStrExtCANId + channelCan.CANIdToHex : channelCan.CANIdToHex;
					}

					break;

				case 2:
					return StartBit.ToString();

				case 3:
					return Length.ToString();

				case 4:
					if (mCanMuxConfig != null)
					{
						return string.Empty;
					}

					if (mCanChannel is CanOutChannel)
					{
						var canMessage = mCanChannel.getParent<CanMessage>();
						// Only outgoing channels show a grid description; incoming channels fall
						// through to an empty string.
						return canMessage == null ? string.Empty : EnumDesc.GetDescription(canMessage.Grid);
					}
					
					break;

				case 5:
					if (mCanMuxConfig != null)
					{
						return mStrNotUsed;
					}

					var asCanOutChannel = mCanChannel as CanOutChannel;
					if (asCanOutChannel != null)
					{
                        // Multiplexed outgoing signals show their row's counter value, or null if
                        // there is no CanRow parent. Other outgoing signals show the placeholder.
                        return asCanOutChannel.SignalType == CanBus.CanSignalTypes.MultiplexedSignal ? mCanChannel.getParent<CanRow>()?.RowCounterValue.ToString() : mStrNotUsed;
					}

					var asChannelCan = mCanChannel as ChannelCan;
					if (asChannelCan == null || asChannelCan.MultiplexerConfig == null)
					{
						return mStrNotUsed;
					}

					return asChannelCan.MultiplexerValue.ToString();

				case 6:
					// Yields CAN Out for outgoing channels and CAN In for every other channel.
					return string.Format(@"CAN {0}", ((mCanChannel is CanOutChannel) ? @"Out" : @"In"));

				case 7:
					return GetCanBusStr();
			}

			return string.Empty;
		}

		public override bool Equals(object obj)
		{
			CanMessageType a = obj as CanMessageType;
			// Two entries are equal when their name, channel Id and bus name all match.
			return a != null && (Name == a.Name && CanChannel.Id == a.CanChannel.Id && GetCanBusStr() == a.GetCanBusStr());
		}

		public override int GetHashCode()
		{
			unchecked
			{
                // Built from the same values that Equals compares.
                var hashCode = Name?.GetHashCode() ?? 0;
                int num = ((hashCode * 397) ^ ((CanChannel?.Id)?.GetHashCode() ?? 0));
				return (num * 397) ^ (GetCanBusStr()?.GetHashCode() ?? 0);
			}
		}
	}
}
