using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraTab;
using RaceCon.A2L;
using RaceCon.Common;
using DraroTorRaceCon.DDUXEditor.Model;
using DraroTorRaceCon.DDUXEditor.Model.Types;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;

namespace RaceCon
{
    public static class Extensions
    {
        /// <summary>
        /// Changes the endianess of a given value.
        /// </summary>
        /// <remarks>
        /// value: ddccbbaa -> ddccbbaa = aabbccdd
        ///                    ^           ^
        ///                    |           |
        /// </remarks>
        /// <param name="value">The value to calculate the new endianess.</param>
        /// <param name="sourceOrder">Current byte order of the value.</param>
        /// <param name="destOrder">Destination byte order of the value.</param>
        /// <returns>Returns an unsigned long.</returns>
        public static ulong ChangeEndianessIfNecessary(this ulong value, ByteOrders sourceOrder, ByteOrders destOrder)
        {
            // When the orders match the value is returned unchanged; any mismatch swaps the full
            // byte order, so only two distinct orders are assumed.
            if (Equals(sourceOrder, destOrder))
            {
                return value;
            }
            return Conversion.changeEndianess(value);
        }

        /// <summary>
        /// Changes the endianess of a given value.
        /// </summary>
        /// <remarks>
        /// value: ddccbbaa -> ddccbbaa = aabbccdd
        ///                    ^           ^
        ///                    |           |
        /// </remarks>
        /// <param name="value">The value to calculate the new endianess.</param>
        /// <param name="sourceOrder">Current byte order of the value.</param>
        /// <param name="destOrder">Destination byte order of the value.</param>
        /// <returns>Returns an unsigned Int32.</returns>
        public static uint ChangeEndianessIfNecessary(this uint value, ByteOrders sourceOrder, ByteOrders destOrder)
        {
            if (Equals(sourceOrder, destOrder))
            {
                return value;
            }
            return Conversion.changeEndianess(value);
        }

        /// <summary>
        /// Changes the endianess of a given value.
        /// </summary>
        /// <remarks>
        /// value: ddccbbaa -> ddccbbaa = aabbccdd
        ///                    ^           ^
        ///                    |           |
        /// </remarks>
        /// <param name="value">The value to calculate the new endianess.</param>
        /// <param name="sourceOrder">Current byte order of the value.</param>
        /// <param name="destOrder">Destination byte order of the value.</param>
        /// <returns>Returns an unsigned Int16.</returns>
        public static ushort ChangeEndianessIfNecessary(this ushort value, ByteOrders sourceOrder, ByteOrders destOrder)
        {
            if (Equals(sourceOrder, destOrder))
            {
                return value;
            }
            return Conversion.changeEndianess(value);
        }

        /// <summary>Swaps the bytes of a signed value as its unsigned pattern; the sign follows the swapped bits.</summary>
        public static short ChangeEndianessIfNecessary(this short value, ByteOrders sourceOrder, ByteOrders destOrder)
            => (short)((ushort)value).ChangeEndianessIfNecessary(sourceOrder, destOrder);

        public static int ChangeEndianessIfNecessary(this int value, ByteOrders sourceOrder, ByteOrders destOrder)
            => (int)((uint)value).ChangeEndianessIfNecessary(sourceOrder, destOrder);

        /// <summary>
        /// Gets the active sheet of the selected view.
        /// </summary>
        /// <param name="sourceView">The document manager of the current tabbed docking view.</param>
        /// <returns>Returns the active <see cref="BaseTabSheet"/> or <c>null</c>.</returns>
        public static BaseTabSheet GetActiveSheet(this TabbedView sourceView)
        {
            BaseDocument activeDocument = sourceView.ActiveDocument;
            if (activeDocument == null)
            {
                return null;
            }

            // Sheets hosted directly in the document control take priority over the tab-page
            // lookup further down.
            if (activeDocument.Control != null)
            {
                foreach (object control in activeDocument.Control.Controls)
                {
                    BaseTabSheet sheet = control as BaseTabSheet;
                    if (sheet != null)
                    {
                        return sheet;
                    }
                }
            }

            // Fallback for tabbed documents: the sheet is taken from the selected page of the
            // inner tab control.
            BaseTabbedDocument doc = activeDocument as BaseTabbedDocument;
            if (doc != null)
            {
                XtraTabControl xtc = doc.GetTabControl(doc.Control);
                if (xtc != null)
                {
                    BaseTabPage xtp = xtc.SelectedTabPage as BaseTabPage;
                    if (xtp != null)
                    {
                        return xtp.GetSheet(true);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Closes all documents of the selected view.
        /// </summary>
        /// <param name="sourceView">The view which should clear all its documents.</param>
        public static void CloseDocuments(this TabbedView sourceView)
        {
            // The documents are copied to a list before clearing so each one can still be disposed
            // after it has left the view.
            var documents = sourceView.Documents.ToList();

            sourceView.Documents.Clear();

            if (documents.Count > 0)
            {
                // All() is used only to run Dispose on every element; the lambda always returns
                // true, so the loop never stops early.
                documents.All(x =>
                {
                    x.Dispose();

                    return true;
                });
            }
        }

        /// <summary>
        /// Caluclates the new string, which is cutted to the given length.
        /// </summary>
        /// <remarks>
        /// Return an empty string for null or empty value.
        /// </remarks>
        /// <param name="value">The string to be cutted.</param>
        /// <param name="maxLength">The target length of the calculated string.</param>
        /// <returns>Returns the new string with the target length.</returns>
        public static string Truncate(this string value, int maxLength)
        {
            // A null input yields an empty string, never null; an empty input comes back as it is.
            if (string.IsNullOrEmpty(value))
            {
                return value ?? string.Empty;
            }

            // A negative maxLength on a non-empty string makes Substring throw.
            if (value.Length > maxLength)
            {
                return value.Substring(0, maxLength);
            }

            return value;
        }

        /// <summary>
        /// The text of the value's Description attribute, or its name (EnumDesc.GetDescription).
        /// </summary>
        public static string GetDescription(this Enum value) => EnumDesc.GetDescription(value);

        /// <summary>
        /// The descriptions (or names) of the enum type's values (EnumDesc.GetDescriptionArray).
        /// </summary>
        public static string[] GetDescriptionArray(this Type type) => EnumDesc.GetDescriptionArray(type);

        /// <summary>
        /// The enum value whose description (or name) is the text (EnumDesc.GetValue).
        /// </summary>
        public static T GetValue<T>(this string description) => EnumDesc.GetValue<T>(description);

        /// <summary>
        /// Returns the index of the first element that satisfies the predicate, or -1 if none does.
        /// </summary>
        public static int FindIndex<T>(this IList<T> list, Predicate<T> predicate)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (predicate(list[i])) return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the first element in the collection that satisfies the given predicate or -1 if none does.
        /// </summary>
        public static int FindIndex<T>(this ComboBox.ObjectCollection collection, Predicate<T> predicate)
        {
            foreach (object element in collection)
            {
                // Every element is cast to T, so an item of another type throws
                // InvalidCastException instead of being skipped.
                if (predicate((T)element))
                {
                    // IndexOf finds the first equal item, so with duplicates the index of an
                    // earlier equal entry can be returned.
                    return collection.IndexOf(element);
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the lower index i of the first pair with array[i] &lt;= value &lt;= array[i+1],
        /// so the array is expected to be ascending; out-of-range values, and arrays shorter than
        /// two, give -1.
        /// </summary>
        public static int FindNearestIndex(this double[] array, double value)
        {
            for (int i = 0; i < array.Length - 1; i++)
            {
                // A value exactly on a shared boundary matches the earlier pair, e.g. in {0, 1, 2}
                // the value 1 gives index 0.
                if (array[i] <= value && value <= array[i + 1])
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Calculates the Quantization parameters for a map import. 
        /// </summary>
        /// <param name="minPhysical">Minimum physical Value</param>
        /// <param name="maxPhysical">Maximum physical Value</param>
        /// <param name="minInternal">Minimum internal Value</param>
        /// <param name="maxInternal">Maximum internal Value</param>
        /// <returns>Quantization parameters [offset, factor,internal bias,[Undas offset],[Undas factor]</returns>

        public static double[] CalculateQuantization(double minPhysical, double maxPhysical, double minInternal, double maxInternal, double safetyFactor)
        {
            // Default result is offset 0, factor 1, bias 0; it is returned whenever the range is
            // degenerate.
            double[] retVal = new double[] { 0, 1, 0, 0, 0, 1 };
            double diffPhysical = maxPhysical - minPhysical;
            double diffInternal = maxInternal - minInternal;

            // An empty internal range would divide by zero, so the default parameters are returned
            // instead.
            if (Math.Abs(diffInternal) < double.Epsilon)
            {
                return retVal;
            }

            // Delta is the physical step per internal count, widened by safetyFactor; for example
            // 0..100 over 0..255 with factor 1 gives about 0.392.
            double Delta = (diffPhysical / diffInternal) * safetyFactor;


            if (Math.Abs(Delta) < double.Epsilon)
            {
                return retVal;
            }

            int exp = 0;


            // Scales Delta into the range 1..10 and counts the decimal exponent; 0.392 becomes
            // 3.92 with exp = 1. Negative values at or below -1 leave this loop at once.
            while (Delta < 1.0)
            {
                if (Delta > -1.0)
                {
                    Delta *= 10;
                    exp++;
                }
                else
                {
                    break;
                }
            }

            // Shrinks steps larger than 10 the same way, decrementing exp.
            while (Delta > 10 || Delta < -10)
            {
                Delta /= 10;
                exp--;
            }

            // Rounds the step up to 1, 2 or 5 times a power of ten; 3.92 with exp = 1 becomes 5/10
            // = 0.5.
            if (Delta > 5 || Delta < -5)
            {
                // Above 5, the step becomes the next full decade: 7 with exp = 0 becomes exp = -1
                // and Delta = 10.
                exp--;
                Delta = 1.0 / Math.Pow(10, exp);
            }
            else if (Delta > 2 || Delta < -2)
            {
                Delta = 5.0 / Math.Pow(10, exp);
            }
            else if (Delta > 1 || Delta < -1)
            {
                Delta = 2.0 / Math.Pow(10, exp);
            }
            else
            {
                Delta = Delta / Math.Pow(10, exp);
            }

            // The factor is internal counts per physical unit; a step of 0.5 gives factor 2.
            retVal[1] = 1.0 / Delta;//Factor
            // The bias centres the physical range on the internal midpoint, which is truncated to
            // a whole number. For 0..100 on 0..255 this gives -2*50 + 127 = 27.
            retVal[2] = (-retVal[1] * (minPhysical + maxPhysical) / 2) + (long)((minInternal + maxInternal) / 2);//Bias

            //checking if an offset is needed
            double checkMin = (minInternal - retVal[2]) / retVal[1];
            double checkMax = (maxInternal - retVal[2]) / retVal[1];

            // If the centred mapping cannot reach both physical limits, the bias is re-anchored so
            // that minPhysical maps to minInternal.
            if (checkMin > minPhysical || checkMax < maxPhysical)
            {
                retVal[2] = (-retVal[1] * (minPhysical)) + (minInternal);
            }
            return retVal;
        }

        /// <summary>
        /// Copies the style related files referenced by an imported element to the destination GAPP.
        /// </summary>
        /// <param name="importChildElement">The imported element whose referenced files are copied.</param>
        /// <param name="importProject">The project the element is imported from.</param>
        /// <param name="destinationDevice">The device holding the destination GAPP.</param>
        public static void CopyNecessaryStyleRelatedFilesOnImport(this DDUXElement importChildElement, Box importProject, DDU10 destinationDevice)
        {
            // A null list means there is nothing to copy.
            List<string> filePathsInGapp = importChildElement.getReferencedFiles(importProject.ExpandedFilesPath);
            if (filePathsInGapp == null)
            {
                return;
            }

            foreach (string relGappFilePath in filePathsInGapp)
            {
                // A leading backslash is trimmed because Path.Combine would otherwise treat the
                // relative path as rooted and drop the base.
                string absOrigFilePath = Path.Combine(importProject.ExpandedFilesPath, relGappFilePath.TrimStart('\\'));
                // The style folder is taken from the first file property of the element, whichever
                // file is being copied.
                ElementProperty<FileType> origFiletype = importChildElement.Properties.Values.OfType<ElementProperty<FileType>>().FirstOrDefault();
                string absNewFilePath = Path.Combine(destinationDevice.GappDirectorySource, "Images", origFiletype.Value.GetStyleDirectoryName(), Path.GetFileName(relGappFilePath));

                // An existing target with identical content is reused; one with different content
                // makes the source be copied under a new unique name.
                if (File.Exists(absNewFilePath))
                {
                    //exists => compare file contents

                    byte[] origHash, newHash;
                    // HashAlgorithm.Create() gives the framework's default algorithm; only
                    // equality of the two digests matters here.
                    using (HashAlgorithm hash = HashAlgorithm.Create())
                    {
                        //read original file
                        try
                        {
                            using (FileStream origFS = new FileStream(absOrigFilePath, FileMode.Open))
                            {
                                origHash = hash.ComputeHash(origFS);
                            }
                        }
                        catch (Exception e)
                        {
                            RcLogger.Error(importChildElement, "Error while reading the source file \"" + absOrigFilePath + "\" for comparison: " + e.Message);
                            // A file that cannot be read is logged and skipped, so no rename or
                            // copy happens for it.
                            continue;
                        }

                        //read new file
                        try
                        {
                            using (FileStream newFS = new FileStream(absNewFilePath, FileMode.Open))
                            {
                                newHash = hash.ComputeHash(newFS);
                            }
                        }
                        catch (Exception e)
                        {
                            RcLogger.Error(importChildElement, "Error while reading the target file \"" + absNewFilePath + "\" for comparison: " + e.Message);
                            continue;
                        }

                        if (origHash.SequenceEqual(newHash))
                        {
                            continue;
                        }
                    }

                    //check available filenames
                    string newDirPath = Path.GetDirectoryName(absNewFilePath);
                    // The unique name is chosen against every file currently in the target
                    // directory.
                    List<string> existingFiles = new List<string>(Directory.GetFiles(newDirPath, "*.*"));

                    //find new filename
                    string newFileName = FileType.GetUniqueFileName(existingFiles, Path.GetExtension(absNewFilePath));

                    //rename existing references
                    foreach (ElementProperty<FileType> propertyToChange in importChildElement.Properties.Values.OfType<ElementProperty<FileType>>())
                    {
                        // Every file property that names this file is pointed at the new name, and
                        // a copy is attempted for each match.
                        if (propertyToChange.Value.Filename.Equals(Path.GetFileName(relGappFilePath)))
                        {
                            propertyToChange.Value = new FileType(newFileName, propertyToChange.Value.StyleIndex);

                            //copy file with new name
                            IOOperationResult copyRes = IOOperation.SaveFileCopy(absOrigFilePath, Path.Combine(newDirPath, newFileName), false);
                            if (!copyRes.IsSuccess)
                            {
                                MessageModel.AddLogMessage(LogLevel.Error,
                                    string.Format(App.Properties.Resources.strUnableToCopyStyleRelatedFileWithNewName,
                                    Path.GetFileName(relGappFilePath), Path.GetFileName(newFileName), copyRes.Message));
                            }
                        }
                    }
                }
                else
                {
                    //does not exist => copy old file
                    IOOperationResult copyRes = IOOperation.SaveFileCopy(absOrigFilePath, absNewFilePath, true);
                    if (!copyRes.IsSuccess)
                    {
                        MessageModel.AddLogMessage(LogLevel.Error,
                            string.Format(App.Properties.Resources.strUnableToCopyStyleRelatedFile,
                            Path.GetFileName(relGappFilePath), copyRes.Message));
                    }
                }
            }
        }
    }
}
