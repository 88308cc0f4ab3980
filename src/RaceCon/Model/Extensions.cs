/*
 * Numeric helpers for lookup and scaling, plus the file step of importing a DDUX display element.
 * FindNearestIndex locates the interval of an ascending array that holds a value.
 * CalculateQuantization derives a factor and offset that map a physical range onto an internal
 * integer range with a rounded resolution. CopyNecessaryStyleRelatedFilesOnImport copies an
 * element's referenced files into the destination device's style image folder. It reuses identical
 * files and renames conflicting ones while repointing the element's file properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RaceCon.Common;

namespace RaceCon.Model
{
    public static class Extensions
    {
        /// <summary>
        /// Extension method for double[]
        /// </summary>
        /// <param name="array">Array of doubles to use</param>
        /// <param name="value">Value to find lower bound for</param>
        /// <returns>Lower bound for a given value</returns>
        public static int FindNearestIndex(this double[] array, double value)
        {
            // Returns the first i with array[i] <= value <= array[i + 1], assuming ascending
            // order; a value on a shared boundary picks the earlier interval. Example: for {0, 10,
            // 20}, value 10 gives 0 and value 15 gives 1.
            for (int i = 0; i < array.Length - 1; i++)
            {
                if (array[i] <= value && value <= array[i + 1])
                {
                    return i;
                }
            }

            // A value outside the array's span, or an array with fewer than two entries, gives -1.
            return -1;
        }

        /// <summary>
        /// Returns six coefficients, of which only index 1 (factor) and index 2 (offset) are
        /// computed, such that internal = erg[1] * physical + erg[2]. Example: physical 0..100,
        /// internal 0..255 and safety 1 give factor 2 and offset 27, so 0 maps to 27 and 100 to
        /// 227.
        /// </summary>
        public static Double[] CalculateQuantization(
           Double minPhysical, Double maxPhysical,
           Double minInternal, Double maxInternal, Double safetyFactor)
        {

            // These defaults are returned unchanged when the internal range or the scaled
            // resolution is zero.
            Double[] erg = { 0.0, 1.0, 0.0, 0.0, 0.0, 1.0 };

            Double physCoverage = maxPhysical - minPhysical;
            Double internCoverage = maxInternal - minInternal;

            if (Math.Abs(internCoverage) < Double.Epsilon)
            {
                return erg;
            }

            // Physical units per internal step, widened by safetyFactor; in the example, 100 / 255
            // = 0.392.
            Double prod = (physCoverage / internCoverage) * safetyFactor;

            if (Math.Abs(prod) < Double.Epsilon)
            {
                return erg;
            }

            int power = 0;
            // normalize argument
            while ((prod < 1) && (prod > -1))
            {
                prod = prod * 10;
                power++;
            }

            while ((prod > 10) || (prod < -10))
            {
                prod = prod / 10;
                power--;
            }

            // After the loops 1 <= |prod| <= 10, and the resolution is prod * 10^-power. Its
            // magnitude is rounded up to 10, 5 or 2 times 10^-power; a magnitude of exactly 1
            // keeps its sign and value. Example: 0.392 became 3.92 with power 1, which becomes 5 /
            // 10 = 0.5.
            if ((prod > 5) || (prod < -5))
            {
                power--;
                prod = 1 / Math.Pow(10, power);
            }
            else if ((prod > 2) || (prod < -2))
            {
                prod = 5 / Math.Pow(10, power);
            }
            else if ((prod > 1) || (prod < -1))
            {
                prod = 2 / Math.Pow(10, power);
            }
            else
            {
                prod = prod / Math.Pow(10, power);
            }

            // The factor is internal steps per physical unit, 1 / 0.5 = 2 in the example.
            erg[1] = (1 / prod);
            // Centres the ranges: the physical midpoint maps to the truncated internal midpoint,
            // giving -2 * 50 + 127 = 27 in the example.
            erg[2] = -erg[1] * (minPhysical + maxPhysical) / 2 + (long)((minInternal + maxInternal) / 2);

            // Maps the internal limits back to physical values to check that the physical range is
            // covered; the example gives -13.5 and 114, which cover 0..100.
            Double minPvalTest = (minInternal - erg[2]) / erg[1];
            Double maxPvalTest = (maxInternal - erg[2]) / erg[1];

            if ((minPvalTest > minPhysical) || (maxPvalTest < maxPhysical))
            {
                // If centring leaves part of the physical range uncovered, the offset instead maps
                // minPhysical onto minInternal.
                erg[2] = -erg[1] * minPhysical + minInternal;
            }

            return erg;
        }
        #region DDUX

        public static void CopyNecessaryStyleRelatedFilesOnImport(this DisplayElements.DDUXElement importChildElement, Box importProject, Devices.DDU10 destinationDevice)
        {
            var requiredFileNames = importChildElement.getReferencedFiles(importProject.ExpandedFilesPath);
            if (requiredFileNames == null)
            {
                return;
            }

            foreach (var requiredRelativeFilePath in requiredFileNames)
            {
                string srcFileFullName = Path.Combine(importProject.ExpandedFilesPath, requiredRelativeFilePath.TrimStart('\\'));
                var fileType = importChildElement.Properties.Values.OfType<DraroTorRaceCon.DDUXEditor.Model.ElementProperty<DraroTorRaceCon.DDUXEditor.Model.Types.FileType>>().FirstOrDefault();
                string destFileFullName = Path.Combine(destinationDevice.GappDirectorySource, "images", fileType.Value.GetStyleDirectoryName(), Path.GetFileName(requiredRelativeFilePath));
                // An existing destination file is compared by hash with the source, and identical
                // content means it is reused as it is.
                if (File.Exists(destFileFullName))
                {
                    var areIdentical = false;
                    // Uses the default hash algorithm for both files. A read failure on either one
                    // is logged and skips that file, leaving its references unchanged.
                    using (var hashAlgorithm = System.Security.Cryptography.HashAlgorithm.Create())
                    {
                        byte[] srcFileHash;
                        try
                        {
                            using (var stream = new FileStream(srcFileFullName, FileMode.Open))
                            {
                                srcFileHash = hashAlgorithm.ComputeHash(stream);
                            }
                        }
                        catch (Exception ex)
                        {
                            global::Common.Logging.RcLogger.Error(importChildElement, "Error while reading the source file \"" + srcFileFullName + "\" for comparison: " + ex.Message);
                            continue;
                        }

                        byte[] destFileHash;
                        try
                        {
                            using (var stream = new FileStream(destFileFullName, FileMode.Open))
                            {
                                destFileHash = hashAlgorithm.ComputeHash(stream);
                            }
                        }
                        catch (Exception ex)
                        {
                            global::Common.Logging.RcLogger.Error(importChildElement, "Error while reading the target file \"" + destFileFullName + "\" for comparison: " + ex.Message);
                            continue;
                        }

                        //check both files' content and reference again if identical
                        areIdentical = srcFileHash.SequenceEqual(destFileHash);
                    }

                    if (areIdentical)
                    {
                        continue;
                    }
                    else
                    {
                        //file names are identical but contents differ, get file with unique name and update references accordingly
                        string destDir = Path.GetDirectoryName(destFileFullName);
                        // A name not yet present among the destination folder's files, with the
                        // same extension.
                        var tmpfile = DraroTorRaceCon.DDUXEditor.Model.Types.FileType.GetUniqueFileName(new List<string>(Directory.GetFiles(destDir, "*.*")), Path.GetExtension(destFileFullName));
                        // Every FileType property naming the conflicting file is repointed to the
                        // new name, keeping its style index. The source is then copied there
                        // without overwriting, one copy attempt per matching property.
                        foreach (var otherFileType in importChildElement.Properties.Values.OfType<DraroTorRaceCon.DDUXEditor.Model.ElementProperty<DraroTorRaceCon.DDUXEditor.Model.Types.FileType>>())
                        {
                            if (otherFileType.Value.Filename.Equals(Path.GetFileName(requiredRelativeFilePath)))
                            {
                                otherFileType.Value = new DraroTorRaceCon.DDUXEditor.Model.Types.FileType(tmpfile, otherFileType.Value.StyleIndex);
                                var fileOperationResult = IOOperation.SaveFileCopy(srcFileFullName, Path.Combine(destDir, tmpfile), false);
                                if (!fileOperationResult.IsSuccess)
                                {
                                    MessageModel.AddLogMessage(LogLevel.Error, String.Format(App.Properties.Resources.strUnableToCopyStyleRelatedFileWithNewName, Path.GetFileName(requiredRelativeFilePath), Path.GetFileName(tmpfile), fileOperationResult.Message));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No file of that name exists yet, so the source is copied with overwrite
                    // allowed; failures go to the message log instead of being thrown.
                    var fileOperationResult = IOOperation.SaveFileCopy(srcFileFullName, destFileFullName, true);
                    if (!fileOperationResult.IsSuccess)
                    {
                        MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strUnableToCopyStyleRelatedFile, Path.GetFileName(requiredRelativeFilePath), fileOperationResult.Message));
                    }
                }
            }
        }

        #endregion
    }
}
