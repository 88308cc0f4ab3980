using System;

namespace NORREFEN.Data.VCCCommunication
{
    /// <summary>
    /// Event arguments for a state change.
    /// </summary>
    public class EngineStateEventArgs : EventArgs, IEngineState
    {
        /// <summary>
        /// Every constructor chains to the three-argument one, which assigns through the setter, so
        /// this initial value is always replaced.
        /// </summary>
        private DateTime _startTime = DateTime.MinValue;

        /// <summary>
        /// Gets or sets the name of the configuration file.
        /// </summary>
        /// <value>
        /// The name of the configuration file.
        /// </value>
        public string ConfigurationName { get; set; }

        /// <summary>
        /// Gets or sets the current engine state.
        /// </summary>
        /// <value>
        /// The current engine state.
        /// </value>
        public EngineStates EngineState { get; set; }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        /// <value>
        /// The start time.
        /// </value>
        public DateTime StartTime
        {
            get { return _startTime; }
            set
            {
                // Earlier values are raised to Conversions.MinDateTime, so StartTime is never
                // below it, even when a caller passes DateTime.MinValue.
                if (value < Conversions.MinDateTime)
                    value = Conversions.MinDateTime;
                _startTime = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineStateEventArgs"/> class.
        /// </summary>
       public EngineStateEventArgs()
            : this(EngineStates.None)
        {
        }

       /// <summary>
        /// Initializes a new instance of the <see cref="EngineStateEventArgs"/> class.
        /// </summary>
        public EngineStateEventArgs(EngineStates state)
            : this(state, null, Conversions.MinDateTime)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineStateEventArgs"/> class.
        /// </summary>
        public EngineStateEventArgs(EngineStates state, string configuration, DateTime startTime)
        {
            EngineState = state;
            // A null configuration name is accepted and kept as null, as the single-argument
            // constructor does.
            ConfigurationName = configuration;
            StartTime = startTime;
        }
    }
}
