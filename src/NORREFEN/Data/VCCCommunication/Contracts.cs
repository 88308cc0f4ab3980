/*
 * Declares the shared enums and interfaces for VCC communication: the command group, command,
 * direction and MIL state values used in data frames, along with device types, device classes and
 * engine states. It also declares interfaces for engine state, device identification and a frame
 * sequence number. The file holds declarations only, with no logic.
 */
using System;

namespace NORREFEN.Data.VCCCommunication
{
    #region DATAFRAME ENUMS
    public enum CommandGroups
    {
        Data = 0,
        Management = 1
    }

    /// <summary>
    /// Each member joins two names with Or under one number, and nothing here says which of the two
    /// applies.
    /// </summary>
    public enum Commands
    {
        HeartbeatOrIdentify = 0,
        SynchronizationOrSetEngineState = 1,
        DataTransferOrGetConfigs = 2,
        LostMessageOrReadErrorLog = 3,
        DataRequestOrClearErrorLog = 4,
        CommandMessageOrReadMILState = 5,
        Logging = 6
    }

    public enum Directions
    {
        RequestOrUnidirectional = 0,
        Reply = 1
    }

    //HINT: MIL = Malfunction Indicator Light
    public enum MILStates : byte
    {
        Off = 0, //0b00000000
        On = 1, //0b00000001
        Blinking = 2 //0b00000010
    }
    #endregion
    #region Management Commands additional structures
    public enum DeviceTypes
    {
        Management = 0,
        Visualization = 1,
        Engine = 2,
        EngineAndVizualization = 3
    }
    #endregion

    #region Identification / State Handling Information
    public enum EngineStates
    {
        None = 0,
        Initialization = 1,

        Operation = 2, 

        /// <summary>
        /// Value 3 is not defined, so casting 3 to EngineStates gives a value that matches no named
        /// member.
        /// </summary>
        Simulation = 4,

        Error = 5
    }

    public enum DeviceClasses
    {
        Embedded = 0,
        reserved = 1,
        PC = 2,
        Server = 3
    }

    public interface IEngineState
    {
        string ConfigurationName { get; set; }

        EngineStates EngineState { get; set; }

        DateTime StartTime { get; set; }
    }

    /// <summary>
    /// An implementer must also provide the three IEngineState members.
    /// </summary>
    public interface IDeviceIdentification : IEngineState
    {
        string DeviceType { get; set; }

        string OperatingSystem { get; set; }
    }
    #endregion

    public interface ISynchronizedFrame
    {
        ushort SequenceNumber { get; set; }        
    }
}
