/*
 * Resolves type names during binary deserialization by trying the executing assembly first, then
 * one fixed second assembly, then the assembly the stream recorded; the factory returns formatters
 * that use this binder.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace RaceCon.Model
{
    public class BoxElementBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null when the type isn't found, so each ?? falls through to the
            // next assembly.
            return Type.GetType(typeName + ", " + Assembly.GetExecutingAssembly().FullName) ??
                   Type.GetType(typeName + ", A2LDataProvider") ??
                   Type.GetType(typeName + ", " + assemblyName);
        }
    }

    public static class BoxElementBinaryFormatter
    {
        public static BinaryFormatter Create()
        {
            var result = new BinaryFormatter {Binder = new BoxElementBinder()};
            return result;
        }
    }
}
