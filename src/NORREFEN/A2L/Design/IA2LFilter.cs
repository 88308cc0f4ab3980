namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Filter that acts on an A2L project
    /// </summary>
    public interface IA2LFilter
    {
        /// <summary>
        /// Apply the filter to the project
        /// </summary>
        /// <param name="project">Project to filter</param>
        void Filter(NORREFEN.A2L.Project project);
    }
}
