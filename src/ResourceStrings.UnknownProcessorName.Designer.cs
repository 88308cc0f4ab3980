/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
internal partial class ResourceStrings
{
    
    /// <summary>
    ///   Looks up a localized string similar to Unknown processor.
    /// </summary>
    internal static string ProcessorInfoUnknownProcessorName {
        get {
            return ResourceManager.GetString("ProcessorInfoUnknownProcessorName", resourceCulture);
        }
    }
}
