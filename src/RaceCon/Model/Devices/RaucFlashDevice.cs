/*
 * Minimal box element with a settable name and an Unknown document type.
 */
namespace RaceCon.Model.Devices
{
    public sealed class RaucFlashDevice : BoxElement
    {
        public override string Name
        {
            get;
            set;
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }
    }
}
