namespace RaceCon.Model.Signals
{
   ///<summary>
    /// Provide a Sensor Cache for channel search
    /// </summary>
    public interface ISensorCache
    {
        /// <summary>
        /// Update Sensor list 
        /// </summary>
        /// <param name="addLogMsg"></param>
        void UpdateSensorsCache(bool addLogMsg = false);
    }
}
