namespace RaceCon.Model
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using RaceCon.Common;
	using RaceCon.Model.Signals;

	/// <summary>
	/// A few device-dependent calls that have to be filled in LogCfg by hand because the base object can't be
	/// overwritten and the class doesn't have members.
	/// 
	/// Find the defaults at <see cref="DeviceDynConfigDefault"/> for better understanding which part is
	/// documented for every single <see cref="IDeviceDynConfig"/>.
	/// </summary>
	public static class DeviceDynConfig
	{
		/// <summary>
		/// Check if the unit belongs to the supported revolution units.
		/// </summary>
		/// <param name="unit"> The unit. </param>
		/// <returns>If the unit belong to the revolution. </returns>
		public static bool isRevolutionUnit(string unit)
		{
			// Null or empty units are never treated as revolution units.
			if (string.IsNullOrEmpty(unit))
			{
				return false;
			}

			// ToLower uses the current culture, so the match depends on culture casing rules.
			string unitToLower = unit.ToLower();
			// Only "rpm", "upm" and "1/min" match, in any case; spaces or other spellings do not.
			return unitToLower == "rpm" || unitToLower == "upm" || unitToLower == "1/min";
		}

		/// <summary>
		/// Check if the unit belongs to the supported speed units.
		/// </summary>
		/// <param name="unit"> The unit. </param>
		/// <returns>If the unit belong to the speed. </returns>
		public static bool isSpeedUnit(string unit)
		{
			// Null or empty units are never treated as speed units.
			if (string.IsNullOrEmpty(unit))
			{
				return false;
			}

			string unitToLower = unit.ToLower();
			// Exact matches only, in any case, for km/h, mph, m/s, mm/s, cm/s and kn.
			return unitToLower == "km/h" || unitToLower == "mph" || unitToLower == "m/s" || unitToLower == "mm/s" || unitToLower == "cm/s" || unitToLower == "kn";
		}
	}

	/// <summary>
	/// Extension methods that filter the device's available input channels by type, unit or parent.
	/// </summary>
	public static class DynConfigExtensions
	{
		#region Channel

		/// <summary>
		/// Specifies which channels are available for the GearLookup. This depends on the installed engine
		/// controller type. (Usually it only offers discrete conversions).
		/// </summary>
		/// <param name="target"> The target. </param>
		/// <param name="mode">Get the channels of the master device, the slave device or all installed devices.</param>
		/// <param name="includeInvisibleObjects"> Include objects not being visible in the GUI (AccLevel). </param>
		/// <param name="currentSensor">The current sensor.</param>
		///  <returns>A list with BoxElements that are suitable for this source</returns>
		public static List<BoxElement> getAvailableGearInputChannels(this IDeviceDynConfig target, AvailableChannelsMode mode, bool includeInvisibleObjects, MeasurementSourceBase currentSensor)
		{
			// The loop runs backwards so that RemoveAt does not shift the entries still to be
			// visited.
			List<BoxElement> availableInputChannels = target.getAvailableInputChannels(mode, includeInvisibleObjects, true, currentSensor);

			for (int i = availableInputChannels.Count - 1; i >= 0; i--)
			{
				// The as-cast gives null for an element that is not a Channel, and the call below
				// then throws.
				Channel channel = availableInputChannels[i] as Channel;
				// Channels with verbal conversions are removed, so only discrete ones remain.
				if (channel.isVerbalConversion()) // Only discrete conversions are welcome.
				{
					availableInputChannels.RemoveAt(i);
				}
			}

			return availableInputChannels;
		}

		/// <summary>
		/// Get the defined revolution channels.
		/// </summary>
		/// <param name="target"> The target. </param>
		/// <param name="mode">Get the channels of the master device, the slave device or all installed devices.</param>
		/// <param name="includeInvisibleObjects"> Include objects not being visible in the GUI (AccLevel). </param>
		/// <param name="currentSensor">The current sensor.</param>
		/// <returns> The list of revolution <see cref="BoxElement"/>. </returns>
		public static List<BoxElement> getAvailableRevolutionChannels(this IDeviceDynConfig target, AvailableChannelsMode mode, bool includeInvisibleObjects, MeasurementSourceBase currentSensor)
		{
			// Engine controller channels are always included here.
			List<BoxElement> availableInputChannels = target.getAvailableInputChannels(mode, includeInvisibleObjects, true, currentSensor);

			for (int i = availableInputChannels.Count - 1; i >= 0; i--)
			{
				// An element that is not a Channel gives null here and fails on the Unit access
				// below.
				Channel channel = availableInputChannels[i] as Channel;
				// The unit check is the one in DeviceDynConfig, so it covers only rpm, upm and
				// 1/min.
				if (!DeviceDynConfig.isRevolutionUnit(channel.Unit))
				{
					availableInputChannels.RemoveAt(i);
				}
			}

			return availableInputChannels;
		}

		/// <summary>
		/// Lists all speed channels and speed transformations
		/// </summary>
		public static List<BoxElement> getAvailableSpeedInputChannels(this IDeviceDynConfig target, AvailableChannelsMode mode, bool includeInvisibleObjects, MeasurementSourceBase currentSensor)
		{
			// A new list is built instead of removing items, so elements that are not Channels are
			// skipped rather than failing.
			List<BoxElement> availableSpeedInputChannels = new List<BoxElement>();
			List<BoxElement> availableInputChannels = target.getAvailableInputChannels(mode, includeInvisibleObjects, true, currentSensor);
			// Because the loop runs backwards, the result is in reverse of the source order.
			for (int i = availableInputChannels.Count - 1; i >= 0; i--)
			{
				if (availableInputChannels[i] as Channel is Channel speed && DeviceDynConfig.isSpeedUnit(speed.Unit))
				{
					availableSpeedInputChannels.Add(speed);
				}
			}

			return availableSpeedInputChannels;
		}

		/// <summary>
		/// Get the math channels.
		/// </summary>
		/// <param name="target"> The target. </param>
		/// <param name="includeInvisibleObjects"> Include objects not being visible in the GUI (AccLevel). </param>
		/// <returns> A <see cref="List{T}"/>. </returns>
		public static List<BoxElement> GetAvailableMathChannels(this IDeviceDynConfig target, bool includeInvisibleObjects)
		{
			// The master device's channels are left out, and only channels whose parent is a
			// MathSource are kept.
			return target.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, includeInvisibleObjects, true, null).Where(x => x.Parent is MathSource).ToList();
		}

		/// <summary>
		/// Get the sensor channels.
		/// </summary>
		/// <param name="target"> The target. </param>
		/// <param name="includeInvisibleObjects"> Include objects not being visible in the GUI (AccLevel). </param>
		/// <returns> A <see cref="List{T}"/>. </returns>
		public static List<BoxElement> GetAvailableSensorChannels(this IDeviceDynConfig target, bool includeInvisibleObjects)
		{
			// The master device's channels are left out, and only UserChannel instances are kept.
			return target.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, includeInvisibleObjects, true, null).Where(x => x is UserChannel).ToList();
		}

		/// <summary>
		/// Get the condition channels.
		/// </summary>
		/// <param name="target"> The target. </param>
		/// <param name="includeInvisibleObjects"> Include objects not being visible in the GUI (AccLevel). </param>
		/// <returns> A <see cref="List{T}"/>. </returns>
		public static List<BoxElement> getAvailableConditionChannels(this IDeviceDynConfig target, bool includeInvisibleObjects)
		{
			// Only channels whose parent is a ConditionSourceBase are kept.
			return target.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, includeInvisibleObjects, true, null).Where(x => x.Parent is ConditionSourceBase).ToList();
		}

		/// <summary>
		/// Get all boolean input channels. An inputchannel is boolean when it has at least one boolean
		/// conversion. Also used when no combination is taken as mixture with other type is not allowed.
		/// </summary>
		/// <param name="target">The dynamic configuration.</param>
		/// <param name="mode">Get the channels of the master device, the slave device or all installed devices.</param>
		/// <param name="includeInvisibleObjects">Include objects not being visible in the GUI (AccLevel).</param>
		/// <param name="includeEngineController">True if all EngineController-Channels should be returned, false if EngineController-Channels should be excluded.</param>
		/// <param name="currentSensor">The current sensor.</param>
		/// <returns>
		/// The list of available boolean channels.
		/// </returns>
		public static List<BoxElement> getAvailableInputBooleanChannels(this IDeviceDynConfig target, AvailableChannelsMode mode, bool includeInvisibleObjects = false, bool includeEngineController = true, MeasurementSourceBase currentSensor = null)
		{
			// Engine controller channels are included only when the caller asks for them.
			List<BoxElement> availableInputChannels = target.getAvailableInputChannels(mode, includeInvisibleObjects, includeEngineController, currentSensor);

			for (int i = availableInputChannels.Count - 1; i >= 0; i--)
			{
				// An element that is not a Channel gives null here and fails on IsBoolean below.
				Channel channel = availableInputChannels[i] as Channel;
				if (!channel.IsBoolean())
				{
					availableInputChannels.RemoveAt(i);
				}
			}

			return availableInputChannels;
		}

		/// <summary>
		/// Get all channels which has the TistCalibValueTele selected.
		/// </summary>
		/// <param name="target"> The target. </param>
		/// <param name="includeInvisibleObjects"> Include objects not being visible in the GUI (AccLevel). </param>
		/// <returns> A <see cref="List{T}"/>. </returns>
		public static List<BoxElement> getAvailableTeleChannels(this IDeviceDynConfig target, bool includeInvisibleObjects = false)
		{
			// Returns every input channel except the master device's; no further filter is
			// applied.
			return target.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, includeInvisibleObjects, true, null);
		}

		#endregion
	}
}
