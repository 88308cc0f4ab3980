namespace System.Runtime.CompilerServices
{
    // The compiler needs this type for init-only setters and records; .NET Framework 4.8 lacks it.
    internal static class IsExternalInit
    {
    }
}
