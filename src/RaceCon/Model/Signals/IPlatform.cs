using System;
using System.Collections.Generic;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Model.Devices;
using static RaceCon.Common.FormulaEvaluator;
using System.Windows.Forms;
using RaceCon.A2L;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Is implemented by all platforms/loggers
    /// </summary>
    public interface IPlatform : IDeviceDynConfig, IDevice, ISensorCache
    {
        /// <summary>
        /// Gets a flag indicating whether or not the selected logger supports the configuration of the time master flag.
        /// </summary>
        bool SupportsTimeMaster { get; }

        /// <summary>
        /// Gets a flag indicating whether or not the selected logger supports the file based led sheet configuration.
        /// </summary>
        /// <value><c>true</c> if supports led sheet configuration otherwise, <c>false</c>.</value>
        bool SupportsLedSheetConfiguration { get; }
        /// <summary>
        /// Gets a flag indicating whether or not the selected logger supports the display switching via channel.
        /// </summary>
        /// <value><c>true</c> if supports channel based display switch otherwise, <c>false</c>.</value>
        bool SupportsChannelBasedDisplaySwitch { get; }

        /// <summary>
        /// Gets a flag indicating whether or not the selected logger supports the brightness switching via channel.
        /// </summary>
        /// <value><c>true</c> if supports channel based brightness switch otherwise, <c>false</c>.</value>
        bool SupportsChannelBasedBrightnessSwitch { get; }

        /// <summary>
        /// Returns true, if this device is a hardware logger, otherwise false
        /// </summary>
        /// <returns></returns>
        bool IsRealLoggerDevice { get; }

        /// <summary>
        /// returns the PID of this device
        /// </summary>
        DevicePids MsiType { get; }

        /// <summary>
        /// returns the address of the given CAN-Channel
        /// </summary>
        /// <param name="canChannel">the CAN-Channel</param>
        /// <returns>the indexed addres according to the given CAN-Channel</returns>
        UInt32 getCanInChannelAddress(ChannelCan canChannel);

        /// <summary>
        /// returns the ecc pin for a given logical channel.
        /// </summary>
        /// <param name="pin">the logical pin</param>
        /// <returns></returns>
        IOPin getEccPin(Pin pin);

        /// <summary>
        /// Gets the template characteristic with passed name of this logger or null, if not found.
        /// </summary>
        /// <param name="templateName">Name of the template to be returned.</param>
        /// <returns></returns>
        A2LCharacteristic getTemplateCharacteristic(string templateName);

        /// <summary>
        /// Gets the dictionary with all available A2lTemplates filtered by constant baseTemplate.
        /// </summary>
        /// <returns>A dictionary with A2LTemplates.</returns>
        IDictionary<String, A2LCharacteristic> getA2LTemplates(String baseTemplate);

        /// <summary>
        /// returns the task's monitoring index for a channel
        /// </summary>
        /// <param name="sensor">the channel</param>
        /// <returns>monitoring index</returns>
        Int16 getMeasurementIndex(MeasurementSourceBase sensor);

        /// <summary>
        /// returns the address location for a characteristics adaptive data
        /// </summary>
        /// <param name="characteristicDynamic"></param>
        /// <returns>an unsigned 32-bit integer: address of location</returns>
        UInt32 getCharacteristicAddress(CharacteristicDynamic characteristicDynamic);

        /// <summary>
        /// Gets an output channel of given type.
        /// </summary>
        /// <param name="evalModuleNum">Module-Num to search outputChannel in.</param>
        /// <param name="type">Channeltype of this outputChannel.</param>
        /// <param name="suffix">Suffix to search the name of outputChannel for.</param>
        /// <param name="prefix">Prefix to search the name of outputChannel for.</param>
        BCOutput getOutputChannel(int evalModuleNum, ChannelType type, string suffix, string prefix);

        /// <summary>
        /// Gets all BC-output channels of an evaluation module.
        /// </summary>
        /// <param name="evalModuleNum">Number of evaluation module to get outputs from.</param>
        OutputsList getOutputChannels(int evalModuleNum);

        /// <summary>
        /// Gets name of evaluation module, that provides channel with given PIN/CAN-Controller and ID-index.
        /// </summary>
        /// <param name="msiChannel"></param>
        string getEvalModuleName(PinChannelMsi msiChannel);

        /// <summary>
        /// Manage auto copy of working page to a newly created reference page
        /// </summary>
        /// <param name="sender">object requesting copy</param>
        /// <param name="e">event arguments</param>
        void OnCopyWP2RP(object sender, EventArgs e);

        /// <summary>
        /// Return corresponding measurement source to given characteristic
        /// i.e. gets the sensor providing the lowpass frequency, if characteristic is a lowpass frequency
        /// </summary>
        /// <returns>Returns a measurement source or, natively null, if sensors is not configured.</returns>
        MeasurementSourceBase getSensor(CharacteristicDynamic characteristic);

        /// <summary>
        /// Checks, if this platform has pin defined as laptrigger
        /// </summary>
        /// <returns></returns>
        bool HasLaptriggerPin();

        /// <summary>
        /// Checks if GPS considered as lap trigger 
        /// </summary>
        /// <returns></returns>
        bool HasGpsLaptriggerPin();

        /// <summary>
        /// Gets the pin sensors configured by device
        /// </summary>
        /// <param name="includeDisabled">, if <c>true</c> include disabled pins in result, otherwise remove.</param>
        /// <returns>a List of MeasureMentSourceBase</returns>
        List<MeasurementSourceBase> getConfiguredSensors(Boolean addLogMsg = false, bool includeDisabled = false);

        /// <summary>
	    /// Gets the free index in which the next calibration will be given.
	    /// </summary>
	    /// <returns>A free index for calibration as short</returns>
        UInt16 getNextFreeCalibrationIndex();

        /// <summary>
        /// Searches for a defined characteristic in the ECU of the logger.
        /// </summary>
        /// <param name="name">Name of characteristic in Ecu.</param>
        /// <returns>Characteristic element with defined Name</returns>
        CharacteristicECU findCharacteristicECU(string name);

        /// <summary>
        /// checks if Pin freq control by hardware bits are supported by HW and FW or not
        /// </summary>
        /// <returns></returns>
        bool supportsPinFreqHardwareSelection();

        /// <summary>
        /// checks if Curve on freq pin is supported by HW and FW or not
        /// </summary>
        /// <returns></returns>
        bool supportsCurveOnFreqPin();

        /// <summary>
        /// checks if diag range monitoring is supported by HW and FW or not
        /// </summary>
        /// <returns></returns>
        bool supportsDiagRangeMonitoring();

        /// <summary>
        /// checks if signal group history support by HW and FW or not
        /// </summary>
        /// <returns></returns>
        bool supportsPLGroupAdjustment();

        /// <summary>
        /// Gets the corresponding channels for given formulas.
        /// </summary>
        /// <param name="formulas">formulas to scan for channels</param>
        /// <param name="refChannels">found channels</param>
        /// <param name="errorMsg">error message</param>
        /// <param name="includeInvisibleObjects">Optional parameter.
        /// If set to true, reference channels which are located in parent or child vehicles or
        /// in not focused page will be added to the reference channels list.</param>
        /// <param name="channelCache">Channel cache used for resolving channels</param>
        /// <returns>Returns true if all formulas were valid and all channels were found</returns>
        bool getFormulaReferencedChannels(string[] formulas, out List<Channel> refChannels, out string errorMsg, bool includeInvisibleObjects = true, List<BoxElement> channelCache = null);

        /// <summary>
        /// Gets the dictionary of functions defined on this device.
        /// Keys are the function names, values are a <see cref="DefinedFunctionParam">parameter object</see> 
        /// containing all information to evaluate the function.
        /// </summary>
        /// <returns></returns>
        DefinedFunctionDict getDefinedFunctions();

        /// <summary>
        /// Gets a List, containing the names of the defined constants
        /// </summary>
        /// <returns></returns>
        List<String> getDefinedConstants();
        /// <summary>
		/// Check if device requires an V21 program archive
		/// </summary>
		/// <returns>If V2.1 is required as <code>true</code></returns>
        bool requiresV21Archive();

        /// <summary>
        /// Add PinLessSensor to device.
        /// </summary>
        /// <typeparam name="T">Type of sensor (can be ImuTC2/Vsp/Bar/Teler/Belr142)</typeparam>
        /// <param name="parent">Parent form for dialog</param>
        T addPinlessSource<T>(Form parent) where T : PinLessMeasurementSource;

        /// <summary>
        /// Get Count of free channels on the Evalmodule. 
        /// </summary>
        /// <param name="evalModuleNum">Number of evalmodule</param>
        /// <returns>Count of free Channels</returns>
        int GetEvalModuleMaxCount(int evalModuleNum);

        /// <summary>
        /// Check if plattform supports given sensors.
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        bool CanAddSensors(BoxElement[] elements, bool fromPaste, Boolean showMessage = true);

        /// <summary>
        /// Run underlying macro of Characteristic with given value. If Value is not valid, false will be returned.
        /// </summary>
        /// <param name="characteristic">Characteristic, which has an underlying macro function.</param>
        /// <param name="setValue">Value to apply</param>
        /// <returns>True on success, false if operation fails, Characteristic is not read/writeable, value is not valid, 
        /// or Characteristic has no underlying macro function.</returns>
        bool runMacro(Characteristic characteristic, double setValue, double resetValue);

        /// <summary>
        /// Extra calibration time reported by the platform.
        /// </summary>
        double getExtendedCalibrationTime();
    }


    
}
