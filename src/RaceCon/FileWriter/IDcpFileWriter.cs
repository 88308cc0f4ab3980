/*
 * Contract for writing a DCP file from one parameter object.
 */
namespace RaceCon.FileWriter
{
    interface IDcpFileWriter
    {
        void Write(DcpFileWriterParameters parameters);
    }
}
