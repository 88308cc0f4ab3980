namespace RaceCon.ConfigurationPostProcessing;

public static class ConfigurationPostProcessingAssemblyInfo
{
    public const string AssemblyVersion = "1.0.0.0";
}
