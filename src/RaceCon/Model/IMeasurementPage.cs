namespace RaceCon.Model
{
    public interface IMeasurementPage
    {
        /// <summary>
        /// Stored lock flag; isDesignModeLocked also takes licences into account.
        /// </summary>
        bool IsDesignModeLocked
        {
            get;set;
        }

        /// <summary>
        /// Evaluates if the "DesignModeLocked" is set, average design lock not set or user has permission to bypass average design lock
        /// </summary>
        /// <param name="ignoreBypassLicense"></param>
        /// <returns>true, if measurement page can be edited</returns>
        bool isDesignModeLocked(bool ignoreBypassLicense);
    }
}
