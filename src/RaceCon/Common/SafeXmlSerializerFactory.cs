/*
 * Builds XmlSerializer instances while the process current directory points at the temporary
 * folder, then switches it back.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace RaceCon.Common
{
	public static class SafeXmlSerializerFactory
	{
		public static XmlSerializer create(Type type)
        {
            String dir = Environment.CurrentDirectory;
            // Environment.CurrentDirectory is process-wide, so other threads see the temporary
            // directory while the constructor runs. A failure to switch back is swallowed, and the
            // serializer is still returned.
            Environment.CurrentDirectory = Path.GetTempPath();
            XmlSerializer serializer = new XmlSerializer(type);
            try
            {
                Environment.CurrentDirectory = dir;
            }
            catch { } // ignore, or something serious happened
            return serializer;
        }

        public static XmlSerializer create(Type type, Type[] extraTypes)
        {
            String dir = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Path.GetTempPath();
            XmlSerializer serializer = new XmlSerializer(type, extraTypes);
            try
            {
                Environment.CurrentDirectory = dir;
            }
            catch { } // ignore, or something serious happened
            return serializer;
        }
	}
}
