/*
 * Loads a plugin type from an assembly path, keeps it and forwards Process calls to it, deriving
 * from MarshalByRefObject so it can be used across application domains. Activate must succeed
 * before Process, because Inner stays null until then.
 */
using System;

namespace RaceCon.ConfigurationPostProcessing
{
    internal class PluginWrapper : MarshalByRefObject, IPlatformConfigurationPostProcessor
    {
        private IPlatformConfigurationPostProcessor Inner;

        public void Activate(string dllPath, string typeName)
        {
            object typeInstance;
            try
            {
                var asm = System.Reflection.Assembly.LoadFrom(dllPath);
                typeInstance = asm.CreateInstance(typeName);
            }
            catch (Exception ex)
            {
                // The resource message is prefixed to the load error, and the original exception
                // is kept as the inner one.
                throw new Exception(App.Properties.Resources.strPPPErrInst + ex.Message, ex);
            }
            // CreateInstance returns null for an unknown type name, so that case also ends in the
            // error below.
            var typedInstance = typeInstance as IPlatformConfigurationPostProcessor;
            if (typedInstance != null)
            {
                Inner = typedInstance;
            }
            else
            {
                throw new Exception(App.Properties.Resources.strPPPErrImpl);
            }
        }

        public void Process(IPlatformConfigurationPostProcessorOperations operations)
        {
            Inner.Process(operations);
        }
    }
}
