/*
 * Builds, for each format version, a runtime type with the same instance fields as FileIndexEntry,
 * laid out sequentially with the requested packing, so raw entry bytes can be mapped onto it. All
 * such types live in one dynamic module shared by every instance. The constructor defines the
 * type, works out the entry size and binds a generic copy method to it. ParseEntry then runs a
 * byte array through that type and copies the fields into a new FileIndexEntry.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using NORREFEN.Common.Runtime.InteropServices;
using NORREFEN.Data.Embedded.FileContainer.Entries;

internal class EntryMapper
{
	public Type Type { get; }
	public PackingSize Alignment { get; }
	
	public bool InvertEndianness { get; }
	public byte[] MagicIdentifierData { get; }
	public int Version { get; }

	public int FileEntrySize { get; }
	/// <summary>
	/// Length of the magic data generated for version 0, computed once in the static constructor.
	/// </summary>
	public static int MagicIdentifierDataLength { get; }
	private const string IdentifierAppendix = "ToClass";
	private const string MagicIdentifierPrefix = "ACXFCv";
	private static readonly Encoding Encoding;
	private static ModuleBuilder ModuleBuilder;
	private readonly MethodInfo ExtensionCopyToMethodInfo;

	static EntryMapper()
	{
		var dynamicAssembly = Thread.GetDomain().DefineDynamicAssembly(new AssemblyName(Guid.NewGuid().ToString()), AssemblyBuilderAccess.Run);

		Encoding = Encoding.UTF8;
		ModuleBuilder = dynamicAssembly.DefineDynamicModule(Guid.NewGuid().ToString());
		MagicIdentifierDataLength = GenerateMagicIdentifierDataFor(0).Length;
	}

	public EntryMapper(int version, bool invertEndianness, PackingSize alignment)
	{
		var fileIndexEntryType = typeof(FileIndexEntry);
		// The version plus a fresh GUID keeps every type name unique in the shared module, since
		// DefineType rejects a name already defined there.
		var classBuilder = ModuleBuilder.DefineType($"{fileIndexEntryType.Name}v{version}_{Guid.NewGuid():N}", fileIndexEntryType.Attributes | TypeAttributes.SequentialLayout, typeof(object), alignment);
		var fieldInfos = fileIndexEntryType.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);

		MagicIdentifierData = GenerateMagicIdentifierDataFor(version);

        Version = version;
		InvertEndianness = invertEndianness;
		Alignment = alignment;

		foreach (var fieldInfo in fieldInfos)
		{
			var fieldBuilder = classBuilder.DefineField(fieldInfo.Name, fieldInfo.FieldType, fieldInfo.Attributes);

			foreach (var  customAttribute in fieldInfo.GetCustomAttributesData())
			{
				// Only MarshalAs attributes that declare ByValTStr are copied, and of their named
				// arguments only SizeConst, so fixed string lengths carry over while every other
				// attribute is dropped.
				if (customAttribute.AttributeType != typeof(MarshalAsAttribute)) continue;

				var argument = customAttribute.ConstructorArguments.First();

				if (argument.ArgumentType != typeof(UnmanagedType)) continue;
				if ((UnmanagedType)argument.Value != UnmanagedType.ByValTStr) continue;

				var namedArguments = customAttribute.NamedArguments.Where(x => x.IsField && string.Compare(x.MemberName, "SizeConst", StringComparison.OrdinalIgnoreCase) == 0);
				var customAttributeBuilder = new CustomAttributeBuilder(customAttribute.Constructor, customAttribute.ConstructorArguments.Select(x => x.Value).ToArray(), namedArguments.Select(x => x.MemberInfo as FieldInfo).ToArray(), namedArguments.Select(x => x.TypedValue.Value).ToArray());

				fieldBuilder.SetCustomAttribute(customAttributeBuilder);
			}
		}

		Type = classBuilder.CreateType();
		FileEntrySize = Marshal.SizeOf(Type).CalculateSizeAccordingAlignment(Alignment);
		// The generic argument is the dynamic type, known only at runtime, so the method must be
		// closed and later invoked through reflection.
		ExtensionCopyToMethodInfo = (typeof(MarshalExtensions).GetMethod("CopyAllPossibleFieldsTo").MakeGenericMethod(Type));
	}

	public FileIndexEntry ParseEntry(byte[] entryData)
	{
		// The null target fits the static method; the bytes and the endianness flag are its
		// arguments.
		var classObject = ExtensionCopyToMethodInfo.Invoke(null, new object[]{ entryData, InvertEndianness });
		var entry = new FileIndexEntry();

        classObject.CopyAllPossibleFieldsTo<object>(entry);

		return entry;
	}

	private static byte[] GenerateMagicIdentifierDataFor(int x)
	{
		return Encoding.GetBytes(MagicIdentifierPrefix + x.ToString(IdentifierAppendix));
	}
}
