/*
 * Runs a sequence of configuration builders one after another on the same file list, in
 * enumeration order, so each builder sees entries that earlier builders added.
 */
using System.Collections.Generic;

namespace RaceCon.Core.RemoteFileConfiguration
{
    internal sealed class CompositeConfigurationFileBuilder : IConfigurationFileBuilder
    {
        /// <summary>
        /// Kept as given and enumerated again on every BuildConfiguration call.
        /// </summary>
        private readonly IEnumerable<IConfigurationFileBuilder> Builders;

        public CompositeConfigurationFileBuilder(IEnumerable<IConfigurationFileBuilder> builders)
        {
            Builders = builders;
        }

        public void BuildConfiguration(List<IConfigurationFileBuilder.LocationInfo> files, bool onlyForChecksums = true)
        {
            foreach (var builder in Builders)
            {
                builder.BuildConfiguration(files, onlyForChecksums);
            }
        }
    }
}
