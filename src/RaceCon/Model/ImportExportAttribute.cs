/*
 * Marks element types as importable, exportable or both, and reads those marks back from an
 * element's runtime type. The constructor sets one flag per ImportExport value passed, so no
 * arguments mean neither flag, and repeated values change nothing. The static checks include
 * inherited attributes and report false when a type carries none.
 */
using System;

namespace RaceCon.Model
{
    /// <summary>
    /// Annotation to mark elements an exportable or importable
    /// </summary>
    public sealed class ImportExportAttribute : Attribute
    {
        /// <summary>
        /// Mirror of isImportable for the Exportable flag. The loop runs backwards and returns the
        /// first ImportExportAttribute it meets.
        /// </summary>
        internal static bool isExportable(BoxElement element)
        {
            var tstAtts = element.GetType().GetCustomAttributes(true);
            for (int i = tstAtts.Length - 1; i >= 0; i--)
            {
                if (tstAtts[i] is ImportExportAttribute)
                {
                    return ((ImportExportAttribute)tstAtts[i]).Exportable;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the Importable flag of the ImportExport attribute on the element's runtime type.
        /// Types without the attribute are not importable.
        /// </summary>
        internal static bool isImportable(BoxElement element)
        {
            var tstAtts = element.GetType().GetCustomAttributes(true);
            for (int i = tstAtts.Length - 1; i >= 0; i--)
            {
                if (tstAtts[i] is ImportExportAttribute)
                {
                    return ((ImportExportAttribute)tstAtts[i]).Importable;
                }
            }
            return false;
        }

        public ImportExportAttribute(params object[] args)
        {
            foreach (object arg in args)
            {
                if (!(arg is ImportExport))
                {
                    // Any argument that is not an ImportExport value rejects the whole attribute
                    // with an ArgumentException.
                    throw new ArgumentException("ImportExportAttribute only accepts arguments of type ImportExportAttribute.Type");
                }

                switch ((ImportExport)arg)
                {
                    case ImportExport.Import:
                        mImportable = true;
                        break;
                    case ImportExport.Export:
                        mExportable = true;
                        break;
                }
            }
        }

        private readonly bool mExportable;
        private readonly bool mImportable;

        private bool Exportable => mExportable;

        private bool Importable => mImportable;
    }
}
