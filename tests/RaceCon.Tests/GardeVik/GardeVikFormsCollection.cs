using Xunit;

namespace RaceCon.Tests.GardeVik
{
    /// <summary>
    /// The controls tests open windows: they run alone, as Mono's drawing is not safe while
    /// other tests draw on other threads.
    /// </summary>
    [CollectionDefinition("GardeVik forms", DisableParallelization = true)]
    public class GardeVikFormsCollection
    {
    }
}
