using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;

namespace RaceCon.Tests.Devices
{
    /// <summary>
    /// A channel definition of the logger's DCP file, written through DcpChannel and read back
    /// field by field. The file writer's classes are internal, so they are reached by reflection.
    /// </summary>
    public class DcpChannelTests
    {
        /// <summary>
        /// The assembly is taken from a public type so that its internal file-writer types can be
        /// looked up by name.
        /// </summary>
        private static readonly Assembly RaceCon = typeof(global::RaceCon.FileWriter.MemorySegment).Assembly;
        /// <summary>
        /// With throwOnError true, a renamed or moved type fails the test here instead of returning
        /// null. A dotted name is a type in a namespace; a name with "+" is a nested type.
        /// </summary>
        private static Type T(string name) => RaceCon.GetType("RaceCon.FileWriter." + name, true);
        /// <summary>
        /// NonPublic is needed because the constructors and Write of the internal types are reached
        /// from outside their assembly.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// The trailing false picks the integer constructor; Real passes a lone double and so binds
        /// to the other overload.
        /// </summary>
        private static object N(long value) => Activator.CreateInstance(T("DcpNumber"), Any, null, new object[] { value, false }, null);
        private static object Real(double value) => Activator.CreateInstance(T("DcpNumber"), Any, null, new object[] { value }, null);

        private static byte[] WriteChannel(object gain, long[] arraySize, bool conversely = false)
        {
            var number = T("DcpNumber");
            // The sizes must be a real DcpNumber[]; an object[] would not bind to the
            // constructor's array parameter.
            var sizes = Array.CreateInstance(number, arraySize.Length);
            for (int i = 0; i < arraySize.Length; i++) sizes.SetValue(N(arraySize[i]), i);
            // These two bytes come back unchanged as the byte array of tag 6.
            var format = Activator.CreateInstance(T("DcpHelper.DcpNumberFormatType"), Any, null, new object[] { (byte)8, (byte)3 }, null);
            var quant = Activator.CreateInstance(T("DcpHelper.DcpQuantisationFormatType"), Any, null, new object[] { conversely }, null);
            // The enum value 2 comes back as tag 4.
            var dataType = Enum.ToObject(T("DcpFileWriterV3+DcpHelper+DarabDataType"), 2);
            // Arguments follow the constructor's parameter order. In the first test, 7 comes back
            // as tag 0, the three strings as tags 1 to 3, 8000.5 as tag 11, "MS6" as tag 15, the
            // gain as tag 8, the quantisation flag as tag 9 and the sizes as tag 19.
            var channel = Activator.CreateInstance(T("DcpChannel"), Any, null, new object[]
            {
                N(7), "nmot", "1/min", "engine speed", format, N(0), gain, quant, N(0), Real(8000.5), N(0xFFFF),
                N(3), N(12), "MS6", N(0), N(0), dataType, N(16), N(2), sizes
            }, null);
            using (var ms = new MemoryStream())
            {
                using (var writer = (IDisposable)Activator.CreateInstance(T("DcpBinaryWriter"), Any, null, new object[] { ms }, null))
                {
                    T("DcpChannel").GetMethod("Write", Any).Invoke(channel, new object[] { writer });
                }
                // MemoryStream.ToArray still works after the stream is closed, so it does not
                // matter whether disposing the writer closes ms.
                return ms.ToArray();
            }
        }

        /// <summary>Reads back one struct: its type code and its fields as (tag, value).</summary>
        private static (byte structType, List<(ushort tag, object value)> fields) Read(byte[] file)
        {
            var r = new BinaryReader(new MemoryStream(file));
            Assert.Equal(15, r.ReadUInt16()); // DcpDataType.Struct
            byte structType = r.ReadByte();
            // The length counts only the bytes after itself. Matching the file length means the
            // file holds exactly one struct with nothing after it.
            long end = r.ReadUInt32() + r.BaseStream.Position;
            Assert.Equal(file.Length, end);
            var fields = new List<(ushort, object)>();
            while (r.BaseStream.Position < end)
            {
                // Each field is a tag, then a type code, then a value whose size depends on that
                // code.
                ushort tag = r.ReadUInt16();
                ushort type = r.ReadUInt16();
                object value;
                switch (type)
                {
                    // Integer widths are widened to long so that asserts compare against 7L and
                    // the like, whatever width was written.
                    case 0: value = (long)r.ReadByte(); break;
                    case 1: value = (long)r.ReadUInt16(); break;
                    case 2: value = (long)r.ReadUInt32(); break;
                    case 9: value = r.ReadDouble(); break;
                    // Strings and byte arrays carry a one-byte length prefix, so each holds at
                    // most 255 bytes.
                    case 10: value = Encoding.UTF8.GetString(r.ReadBytes(r.ReadByte())); break;
                    case 12: value = r.ReadBytes(r.ReadByte()); break;
                    // An unknown code throws, because the size of its value is not known and the
                    // rest could not be read.
                    default: throw new InvalidDataException("type " + type);
                }
                fields.Add((tag, value));
            }
            return (structType, fields);
        }

        [Fact]
        public void ChannelDefinitionIsWrittenAndReadBack()
        {
            var (structType, fields) = Read(WriteChannel(N(1), new long[] { 4, 8 }));

            Assert.Equal(0x06, structType); // ChannelDefinition
            // A lookup suits this check because tag 19 repeats, and a tag that is absent yields an
            // empty sequence rather than throwing.
            var byTag = fields.ToLookup(f => f.tag, f => f.value);
            Assert.Equal(7L, byTag[0].Single());
            Assert.Equal("nmot", byTag[1].Single());
            Assert.Equal("1/min", byTag[2].Single());
            Assert.Equal("engine speed", byTag[3].Single());
            Assert.Equal(2L, byTag[4].Single());
            Assert.Equal(new byte[] { 8, 3 }, byTag[6].Single());
            Assert.Equal(8000.5, byTag[11].Single());
            Assert.Equal("MS6", byTag[15].Single());
            // A gain of 1 is left out; the reader takes a missing gain as 1.
            Assert.Empty(byTag[8]);
            // The inverse flag is always written.
            Assert.Equal(0L, byTag[9].Single());
            // Each array dimension is its own entry, in order.
            Assert.Equal(new object[] { 4L, 8L }, byTag[19].ToArray());
        }

        [Fact]
        public void GainOtherThanOneAndConverselyProportionalAreWritten()
        {
            // With no array dimensions, no tag 19 entry is written at all.
            var (_, fields) = Read(WriteChannel(Real(0.25), new long[0], conversely: true));

            var byTag = fields.ToLookup(f => f.tag, f => f.value);
            Assert.Equal(0.25, byTag[8].Single());
            Assert.Equal(1L, byTag[9].Single());
            Assert.Empty(byTag[19]);
        }
    }
}
