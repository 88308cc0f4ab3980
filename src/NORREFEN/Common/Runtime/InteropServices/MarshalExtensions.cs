using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Type = System.Type;

namespace NORREFEN.Common.Runtime.InteropServices
{
    public static partial class MarshalExtensions
    {
        /// <summary>
        /// Allows you to updated the endiannes of numeric values.
        /// </summary>
        /// <param name="src">Value to update.</param>
        /// <returns>Value with updated endiannes.</returns>
        /// <remarks>This will return an updated endiannes of a number value. A usecase is to read something from a network from a little endian platform.
        /// Since you would most likely not want to invert endiannes on a big endian platform you can use this method to check if the
        /// native architecture is big endian or little endian. If it is big endian you can choose to invert the endianness on little endian values with this method.</remarks>
        public static ushort InvertEndianness(this ushort src)
        {
            // BitConverter.GetBytes gives the value in platform byte order, and reversing the two
            // bytes swaps them whatever the platform is. For example, 0x1234 becomes 0x3412.
            var bytes = BitConverter.GetBytes(src);
            Array.Reverse(bytes);
            return BitConverter.ToUInt16(bytes, 0);
        }

        /// <summary>
        /// Allows you to updated the endiannes of numeric values.
        /// </summary>
        /// <param name="src">Value to update.</param>
        /// <returns>Value with updated endiannes.</returns>
        /// <remarks>This will return an updated endiannes of a number value. A usecase is to read something from a network from a little endian platform.
        /// Since you would most likely not want to invert endiannes on a big endian platform you can use this method to check if the 
        /// native architecture is big endian or little endian. If it is big endian you can choose to invert the endianness on little endian values with this method.</remarks>
        public static uint InvertEndianness(this uint src)
        {
            uint dst;
            var bytes = BitConverter.GetBytes(src);
            // All four bytes are reversed. For example, 0x11223344 becomes 0x44332211. Calling
            // this twice gives back the original value.
            Array.Reverse(bytes);

            dst = BitConverter.ToUInt32(bytes, 0);

            return dst;
        }

        /// <summary>
        /// Allows you to updated the endiannes of numeric values.
        /// </summary>
        /// <param name="src">Value to update.</param>
        /// <returns>Value with updated endiannes.</returns>
        /// <remarks>This will return an updated endiannes of a number value. A usecase is to read something from a network from a little endian platform.
        /// Since you would most likely not want to invert endiannes on a big endian platform you can use this method to check if the 
        /// native architecture is big endian or little endian. If it is big endian you can choose to invert the endianness on little endian values with this method.</remarks>
        public static ulong InvertEndianness(this ulong src)
        {
            ulong dst;
            var bytes = BitConverter.GetBytes(src);
            // All eight bytes are reversed. The result is only a reinterpretation of the bits, and
            // it can be any ulong value.
            Array.Reverse(bytes);

            dst = BitConverter.ToUInt64(bytes, 0);

            return dst;
        }

        /// <summary>
        /// Allows you to updated the endiannes of numeric values.
        /// </summary>
        /// <param name="src">Value to update.</param>
        /// <returns>Value with updated endiannes.</returns>
        /// <remarks>This will return an updated endiannes of a number value. A usecase is to read something from a network from a little endian platform.
        /// Since you would most likely not want to invert endiannes on a big endian platform you can use this method to check if the 
        /// native architecture is big endian or little endian. If it is big endian you can choose to invert the endianness on little endian values with this method.</remarks>
        public static short InvertEndianness(this short src)
        {
            var bytes = BitConverter.GetBytes(src);
            // The swap happens on the raw bytes, so the sign can change. For example, 0x0080 (128)
            // becomes 0x8000 (-32768).
            Array.Reverse(bytes);
            return BitConverter.ToInt16(bytes, 0);
        }

        /// <summary>
        /// Allows you to updated the endiannes of numeric values.
        /// </summary>
        /// <param name="src">Value to update.</param>
        /// <returns>Value with updated endiannes.</returns>
        /// <remarks>This will return an updated endiannes of a number value. A usecase is to read something from a network from a little endian platform.
        /// Since you would most likely not want to invert endiannes on a big endian platform you can use this method to check if the 
        /// native architecture is big endian or little endian. If it is big endian you can choose to invert the endianness on little endian values with this method.</remarks>
        public static int InvertEndianness(this int src)
        {
            int dst;
            var bytes = BitConverter.GetBytes(src);

            // The bytes are reversed without regard to sign. For example, 1 becomes 0x01000000
            // (16777216), and -1 stays -1 because all its bytes are 0xFF.
            Array.Reverse(bytes);

            dst = BitConverter.ToInt32(bytes, 0);

            return dst;
        }

        /// <summary>
        /// Allows you to updated the endiannes of numeric values.
        /// </summary>
        /// <param name="src">Value to update.</param>
        /// <returns>Value with updated endiannes.</returns>
        /// <remarks>This will return an updated endiannes of a number value. A usecase is to read something from a network from a little endian platform.
        /// Since you would most likely not want to invert endiannes on a big endian platform you can use this method to check if the 
        /// native architecture is big endian or little endian. If it is big endian you can choose to invert the endianness on little endian values with this method.</remarks>
        public static long InvertEndianness(this long src)
        {
            var bytes = BitConverter.GetBytes(src);
            // The reversal is done on all eight bytes of the two's complement form, so a value of
            // 0 or -1 stays the same.
            Array.Reverse(bytes);

            var dst = BitConverter.ToInt64(bytes, 0);

            return dst;
        }

        /// <summary>
        /// Converts an array to a class. 
        /// You can define if you want to Invert the endianness of the the value it. 
        /// </summary>
        /// <typeparam name="T">Type to convert to.</typeparam>
        /// <param name="buffer">Buffer to convert.</param>
        /// <param name="invertEndianness">Defines if the endianness should be flipped.</param>
        /// <returns>Returns the type from the buffer.</returns>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static T ToClass<T>(this byte[] buffer, bool invertEndianness)
        {
            // Allocate a pointer to the length of the buffer.
            IntPtr ptrForData = Marshal.AllocHGlobal(buffer.Length);

            // copy the data from the array to the pointer casting it as a structure.
            Marshal.Copy(buffer, 0, ptrForData, buffer.Length);


            // Convert the pointer to the type.
            T tmp = (T)Marshal.PtrToStructure(ptrForData, typeof(T));

            // Check if the endianness should be inverted.
            if (invertEndianness)
                tmp = InvertAllFieldsEndianess(tmp);

            // Free the pointer.
            Marshal.FreeHGlobal(ptrForData);

            // Return the data.
            return tmp;
        }

        /// <summary>
        /// Converts an class to an byte array, specifying if the endianness should be inverted.
        /// </summary>
        /// <typeparam name="T">Type of the instance.</typeparam>
        /// <param name="instance">Instance to convert.</param>
        /// <param name="invertEndianness">Defines if the endiannness should be inverted.</param>
        /// <param name="unmanangedMemoryAlignment">The alignment defines how the the buffer is packed.</param>
        /// <returns>Returns the buffer as an array.</returns>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static byte[] ToBytes<T>(this T instance, bool invertEndianness, PackingSize unmanangedMemoryAlignment)
        {
            // Get the size of the instance.
            int unalgnedSize = Marshal.SizeOf(instance);

            // alignedSize is never smaller than unalgnedSize, so the buffer allocated below can
            // always hold the full unmanaged copy.
            var alignedSize = CalculateSizeAccordingAlignment(unalgnedSize, unmanangedMemoryAlignment);

            // Allocate a chunk of memory that is of the instances size.
            IntPtr ptr = Marshal.AllocHGlobal(unalgnedSize);

            // For the invertibility instance to the pointer.
            if (invertEndianness)
                instance = InvertAllFieldsEndianess(instance);

            // Convert the instance into a pointer.
            Marshal.StructureToPtr(instance, ptr, false);

            // Allocate a buffer and return the data from the pointer.
            var buffer = new byte[alignedSize];
            // Only the unaligned byte count is copied, so the bytes from unalgnedSize up to
            // alignedSize stay zero as padding. With a size of 10 and Size4 packing the buffer is
            // 12 bytes long and its last 2 bytes are 0.
            Marshal.Copy(ptr, buffer, 0, unalgnedSize);

            // Invert again, since any changes in the fields should also be re-inverted.
            // Note if you change the endianness from invert with invertibility attributes
            // you are responsible for setting it back manually afterwards. Do not rely on this logic
            // to do it for you, it will always invert it back with this method call, continue logic.
            if (invertEndianness)
                instance = InvertAllFieldsEndianess(instance);

            // Free the pointer.
            Marshal.FreeHGlobal(ptr);

            // Return the converted buffer.
            return buffer;
        }

        /// <summary>
        /// Copies all possible fields in an object to an given target that matches name and type.
        /// If the target field's type is the base type of the field, this method is also called on the field value.
        /// </summary>
        /// <typeparam name="T">Type of the instance.</typeparam>
        /// <param name="instance">Instance to copy from.</param>
        /// <param name="target">Object to copy to.</param>
        public static void CopyAllPossibleFieldsTo<T>(this T instance, object target)
        {
            // Get all the fields
            var fields = instance.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // The search uses the runtime types, not T, so both public and private instance fields
            // of the derived types take part. Inherited private fields of base classes are not
            // returned by GetFields and are skipped.
            var targetFields = target.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            // These are reset for every source field, so a match left over from the previous field
            // never carries into the next one.
            FieldInfo targetFieldInfo;
            bool isBaseTypeTarget;
            bool isCorrectType;

            // This is a nested linear search that costs source fields times target fields. Source
            // fields are visited in reflection order.
            for(int i = 0; i < fields.Length; i++)
            {
                targetFieldInfo = null;
                isBaseTypeTarget = false;

                for (var ix = 0; ix < targetFields.Length; ix++)
                {
                    var candidate = targetFields[ix];

                    // Find if there are any corresponding data with the same type.
                    isCorrectType = string.Compare(candidate.Name, fields[i].Name, StringComparison.Ordinal) == 0 &&
                                    candidate.FieldType == fields[i].FieldType;

                    // An exact match needs both the same ordinal name and the identical field
                    // type. The first match wins, because the loop breaks out here.
                    if (isCorrectType)
                    {
                        targetFieldInfo = candidate;
                        break;
                    }

                    // If the target is of the base type, the sub fields are copied as well.
                    if (string.Compare(candidate.Name, fields[i].Name, StringComparison.Ordinal) == 0 &&
                        candidate.FieldType == fields[i].FieldType.BaseType)
                    {
                        targetFieldInfo = candidate;
                        isBaseTypeTarget = true;
                        break;
                    }

                    // For invalid implementations abort.
                    if (string.Compare(candidate.Name, fields[i].Name, StringComparison.Ordinal) == 0 &&
                        candidate.FieldType.BaseType == fields[i].FieldType)
                        throw new NotImplementedException();
                }

                // For invalid implementations abort.
                if(targetFieldInfo == null)
                    throw new NotImplementedException();

                // Copy any sub classes.
                if(isBaseTypeTarget && fields[i].GetValue(instance) != null && targetFieldInfo.GetValue(target) != null)
                    CopyAllPossibleFieldsTo(fields[i].GetValue(instance), targetFieldInfo.GetValue(target));

                // Set the value after that all sub classes are set.
                targetFieldInfo.SetValue(target, fields[i].GetValue(instance));
            }
        }

        /// <summary>
        /// Will calculate the size according to the given alignment.
        /// </summary>
        /// <param name="size">Size to align.</param>
        /// <param name="packingSize">Alignment.</param>
        /// <returns>Returns the aligned size.</returns>
        public static int CalculateSizeAccordingAlignment(this int size, PackingSize packingSize)
        {
            int newSize;

            // Unspecified and Size1 leave the size unchanged because every length is already a
            // multiple of 1. Every other PackingSize value is used directly as the byte divider.
            if (packingSize != PackingSize.Unspecified && packingSize != PackingSize.Size1)
            {
                var divider = (int)packingSize;
                // Rounds up to the next multiple of the packing size. For example, a size of 10
                // with Size4 gives 4 * ceil(2.5) = 12, and a size of 12 stays 12. A size of 0
                // stays 0.
                newSize = divider * (int)Math.Ceiling((double)size / divider);
            }
            else
            {
                newSize = size;
            }

            return newSize;
        }
    }
}
