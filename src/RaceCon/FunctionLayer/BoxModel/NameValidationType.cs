/*
 * Enumerates three name validation modes, with None as the default value 0.
 */
namespace RaceCon.FunctionLayer.BoxModel
{
    public enum NameValidationType
    {
        None,
        Identifier,
        WithoutHash
    }
}
