/*
 * Builds classes at runtime with Reflection.Emit from a list of ClassFieldDetails, creates an
 * instance and copies each entry's Value into the matching public field. CreateDynamicClass calls
 * CreateType, which adds one field per entry to a TypeBuilder from a single shared in-memory
 * module and then bakes the type, before the instance is made and filled. String fields with a
 * SizeConst get MarshalAs attributes, and so do bool fields while MarshalBooleanAsSingleByte is
 * true, so the type describes an unmanaged layout. When a packing size is given, the type uses
 * sequential layout and each entry's FieldOffset is replaced by the offset the marshaler reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Text;

namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator
{
    public static class DynamicClassGenerator
    {
        /// <summary>
        /// Name for both the dynamic assembly and its module, built once in the static constructor
        /// with a Guid suffix.
        /// </summary>
        private static readonly string asmName;
        /// <summary>
        /// Created on the first CreateTypeBuilder call and reused for every later type, so all
        /// generated types live in one module.
        /// </summary>
        private static ModuleBuilder runtimeModuleBuilder;
        /// <summary>
        /// Cached MarshalAs(I1) builder, made when the first bool field is defined and reused for
        /// every bool field after that.
        /// </summary>
        private static CustomAttributeBuilder convertBooleanToAChar;
        /// <summary>
        /// Caches MarshalAs(ByValTStr) builders keyed by the SizeConst value, so every string field
        /// with SizeConst 20, for example, reuses the first builder made for 20.
        /// </summary>
        private static Dictionary<int, CustomAttributeBuilder> handledFieldOffsets;

        static DynamicClassGenerator()
        {
            DynamicClassGenerator.asmName = global::Module1.z<string>(2814327446u) + Guid.NewGuid().ToString(global::Module1.w<string>(3422993639u));

            // Read in CreateField, so a change only affects types created afterwards; true makes
            // bool fields marshal as one byte (UnmanagedType.I1) instead of the default four-byte
            // BOOL.
            DynamicClassGenerator.MarshalBooleanAsSingleByte = true;

            DynamicClassGenerator.handledFieldOffsets = new Dictionary<int, CustomAttributeBuilder>();
        }

        public static bool MarshalBooleanAsSingleByte { get; set; }

        public static object CreateDynamicClass(List<ClassFieldDetails> fields)
        {
            return DynamicClassGenerator.CreateDynamicClass(fields, System.Reflection.Emit.PackingSize.Unspecified);
        }
        public static object CreateDynamicClass(List<ClassFieldDetails> fields, string className)
        {
            return DynamicClassGenerator.CreateDynamicClass(fields, System.Reflection.Emit.PackingSize.Unspecified, className);
        }
        public static object CreateDynamicClass(List<ClassFieldDetails> fields, PackingSize packingSize)
        {
            return DynamicClassGenerator.CreateDynamicClass(fields, packingSize, null);
        }
        public static object CreateDynamicClass(List<ClassFieldDetails> fields, PackingSize packingSize, string className)
        {
            // CreateType writes generated names into entries whose Name is null, and the GetField
            // lookups below rely on those names being in the list.
            Type type = DynamicClassGenerator.CreateType(fields, packingSize, className);
            object obj = Activator.CreateInstance(type);

            //Fill the generated type with the values of the fields that are passed
            //into that method. It simply copies the values from the fields parameter
            //into the appropriate fields of the generated class.
            foreach (var clss in fields)
            {
                var entry = type.GetField(clss.Name);
                if (entry == null)
                    throw new InvalidOperationException(string.Format(global::Module1.w<string>(1361630561u), clss.Name /* 'field name' */));

                // SetValue needs Value to be assignable to the field's type, otherwise it throws.
                entry.SetValue(obj, clss.Value);

                // Offsets are read back only for packed types, which were built with sequential
                // layout; with Unspecified packing, FieldOffset keeps its previous value.
                if (packingSize != System.Reflection.Emit.PackingSize.Unspecified)
                {
                    Int32 fieldOffset = Marshal.OffsetOf(type, clss.Name).ToInt32();
                    clss.FieldOffset = fieldOffset;
                }
            }


            return obj;
        }

        private static Type CreateType(List<ClassFieldDetails> fields, PackingSize packingSize, string typeName)
        {
            TypeBuilder typeBuilder = CreateTypeBuilder(packingSize, typeName);

            // The parameterless constructor is needed because CreateDynamicClass instantiates the
            // type through Activator.CreateInstance.
            typeBuilder.DefineDefaultConstructor(MethodAttributes.Public |
                                                 MethodAttributes.Family |
                                                 MethodAttributes.SpecialName |
                                                 MethodAttributes.RTSpecialName);

            // Fields are defined in list order, which is also their unmanaged order under
            // sequential layout.
            foreach (var entry in fields)
            {
                //Generate the property name, if wasn't defined
                if (entry.Name == null) { entry.Name = ClassFieldDetails.GenerateName(); }

                CreateField(typeBuilder, entry.Name, entry.Type, entry.Value, entry.SizeConst);
            }
            
            // Baking the type finishes it; no fields can be added after this call.
            Type interfaceType = typeBuilder.CreateType();

            return interfaceType;
        }

        private static TypeBuilder CreateTypeBuilder(PackingSize packingSize, string typeName)
        {
            if (typeName == null)
            {
                // Without a given name, a fresh Guid suffix gives each call a distinct type name
                // inside the shared module.
                typeName = global::Module1.aa<string>(3705154457u) + Guid.NewGuid().ToString(global::Module1.v<string>(4260981587u));
            }

            if (DynamicClassGenerator.runtimeModuleBuilder == null)
                DynamicClassGenerator.runtimeModuleBuilder = DynamicClassGenerator.GetModuleBuilder();

            TypeAttributes attr = TypeAttributes.Public | TypeAttributes.BeforeFieldInit;

            // Any explicit packing switches the type to sequential layout, which fixes field order
            // to the order of the list.
            if (packingSize != PackingSize.Unspecified) attr |= (TypeAttributes.NotPublic | TypeAttributes.SequentialLayout);


            TypeBuilder typeBuilder = DynamicClassGenerator.runtimeModuleBuilder.DefineType(typeName,
                                                                                            attr,
                                                                                            null,
                                                                                            packingSize);

            return typeBuilder;
        }

        private static void CreateField(TypeBuilder typeBuilder, string propertyName, Type propertyType, object value, int sizeConst)
        {
            //Generate public field
            FieldBuilder fieldBuilder = typeBuilder.DefineField(propertyName, propertyType, FieldAttributes.Public);

            //Set MarshalAs(UnmanagedType.ByValTStr) when need to handle string as not System.StringBuilder
            if (propertyType == typeof(string) && sizeConst >= 0)
            {
                // Only string fields with a SizeConst of zero or more get ByValTStr;
                // SizeConstUndefined (-1) leaves the default string marshaling. A cached builder
                // for that size is reused, otherwise a new one is built and stored before it is
                // applied.
                if (DynamicClassGenerator.handledFieldOffsets.ContainsKey(sizeConst))
                {
                    fieldBuilder.SetCustomAttribute(DynamicClassGenerator.handledFieldOffsets[sizeConst]);
                }
                else
                {
                    DynamicClassGenerator.handledFieldOffsets[sizeConst] =
                        CreateCustomAttribute(UnmanagedType.ByValTStr, sizeConst);

                    fieldBuilder.SetCustomAttribute(DynamicClassGenerator.handledFieldOffsets[sizeConst]);
                }
            }


            // Each bool field receives the same cached I1 builder, so only the first one creates
            // it.
            if (DynamicClassGenerator.MarshalBooleanAsSingleByte == true)
            {
                if (propertyType == typeof(bool))
                {
                    if (DynamicClassGenerator.convertBooleanToAChar == null)
                        DynamicClassGenerator.convertBooleanToAChar = CreateCustomAttribute(UnmanagedType.I1);

                    fieldBuilder.SetCustomAttribute(DynamicClassGenerator.convertBooleanToAChar);
                }
            }
        }

        private static ModuleBuilder GetModuleBuilder()
        {
            // AssemblyBuilderAccess.Run keeps the assembly in memory: it can be executed but not
            // saved.
            return AppDomain.CurrentDomain.DefineDynamicAssembly
                   (new AssemblyName(asmName), AssemblyBuilderAccess.Run)
                   .DefineDynamicModule(asmName);
        }

        private static CustomAttributeBuilder CreateCustomAttribute(UnmanagedType unmanagedType)
        {
            Type type = typeof(MarshalAsAttribute);
            var typeCtor = type.GetConstructor(new Type[] { typeof(UnmanagedType) });

            CustomAttributeBuilder attribute = new CustomAttributeBuilder(typeCtor, new object[] { unmanagedType });

            return attribute;
        }

        private static CustomAttributeBuilder CreateCustomAttribute(UnmanagedType unmanagedType, Int32 sizeConstParam)
        {
            Type type = typeof(MarshalAsAttribute);

            var typeCtor = type.GetConstructor(new Type[] { typeof(UnmanagedType) });
            // The named field is found on MarshalAsAttribute by a name from Module1.aa and is set
            // to sizeConstParam through the named-field arguments of CustomAttributeBuilder.
            FieldInfo[] nameFldBase = new FieldInfo[] { type.GetField(global::Module1.aa<string>(2388076751u)) };
            Object[] sizeConst = new Object[] { sizeConstParam };

            CustomAttributeBuilder attribute = new CustomAttributeBuilder(typeCtor, new object[] { unmanagedType }, nameFldBase, sizeConst);

            return attribute;
        }
    }
}
