using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RaceCon.Common;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using DraroTorRaceCon.DDUXEditor.Model;
using DraroTorRaceCon.DDUXEditor.Model.Types;

namespace RaceCon.Model
{
    /// <summary>
    /// Import visitor for post- and preprocessing elements after importing trees and elements.
    /// </summary>
    public class PasteProcessingVisitor : DelegateImportVisitorBase<ImportReturnType>
    {
        /// <summary>
        /// Standard implementation will do nothing than return a default instance of ImportReturnType.
        /// </summary>
        /// <param name="element">Element to test.</param>
        /// <returns>Default ImportReturnType</returns>
        protected override ImportReturnType Delegate(IImportElement element)
        {
            // Every element type without its own overload gets no extra pre- or postprocessing
            // steps.
            return ImportReturnType.Default;
        }

        /// <summary>
        /// Adds the pre- and postprocessing steps for a pasted DDUXElement, including the copy of its image files.
        /// </summary>
        /// <param name="element">DDUXElement to process.</param>
        /// <returns>ImportReturnType holding the pre- and postprocessing steps.</returns>
        public override ImportReturnType Visit(DDUXElement element)
        {
            ImportReturnType returnType = ImportReturnType.Default;

            // The internal event handlers are detached before anything else runs and are only
            // re-attached as the last postprocessing step, so the property rewrites below raise no
            // element events.
            returnType = returnType.WithPreProcessing(element.RemoveInternalEventHandler);

            returnType = returnType.WithPreProcessing(element.BeforeCopySingleExecute);

            // Runs after the paste, once the element's properties exist in the target and
            // CopyDisplayDirectoryPath has been set by the copy.
            returnType = returnType.WithPostProcessing(delegate
            {
                foreach (KeyValuePair<string, ElementPropertyBase> pair in element.Properties)
                {
                    ElementProperty<FileType> elementProperty = pair.Value as ElementProperty<FileType>;
                    if (elementProperty != null)
                    {
                        //If the images are not copied, leave the filepath empty.
                        // Without a source directory the copied file cannot be found, so the
                        // property keeps its old filename unchanged.
                        if (!string.IsNullOrEmpty(elementProperty.Value?.Filename) && element.CopyDisplayDirectoryPath != null)
                        {
                            //Get the absolute path for the new file.
                            string copymerge = Path.Combine(element.CopyDisplayDirectoryPath, elementProperty.Value.Filename);
                            if (string.IsNullOrEmpty(copymerge))
                            {
                                continue;
                            }

                            //On appropriate device of the new element, combine the image directory with the style directory to get the new absolute directory path 
                            RaceCon.Model.Devices.Device device = element.getDevice();
                            // The device is cast straight to IDeviceGappSource, so a device
                            // without that interface throws here instead of skipping the property.
                            string directoryPath = Path.Combine(((DraroTorRaceCon.DDUXEditor.Interfaces.IDeviceGappSource)device).GappDirectorySource, "Images", elementProperty.Value.GetStyleDirectoryName());
                            // CreateDirectory does nothing if the folder already exists, so this
                            // is needed only on the first image for a style.
                            Directory.CreateDirectory(directoryPath);

                            //Get all files from the target and create a unique filename.
                            List<string> allFiles = new List<string>(Directory.GetFiles(directoryPath, "*.png"));
                            // Nine-patch images keep their double extension, so a file ending in
                            // ".9.png" gets a new name that also ends in ".9.png".
                            string fileEnding = elementProperty.Value.Filename.EndsWith(".9.png") ? ".9.png" : ".png";
                            // The new name is chosen against the PNGs already in the target
                            // folder, so a pasted image never overwrites an existing one.
                            string newFilename = FileType.GetUniqueFileName(allFiles, fileEnding);

                            //If the images-file has not been copied, leave the filepath empty.
                            if (!File.Exists(copymerge))
                            {
                                // A missing source file leaves the property empty instead of
                                // pointing at an image that does not exist in this device.
                                elementProperty.Value = FileType.Empty;
                            }
                            else
                            {
                                //Copy the file to the image files.
                                string absolutSaveFilepath = Path.Combine(directoryPath, newFilename);
                                // Overwrite is allowed and the copy is tried up to 3 times, going
                                // by the argument values.
                                IOOperationResult result = IOOperation.SaveFileCopy(copymerge, absolutSaveFilepath, true, 3);
                                if (!result.IsSuccess)
                                {
                                    RcLogger.Error(this, "Error copying the source file " + copymerge + " to the new file " + absolutSaveFilepath + ": " + result.Message);
                                    // A failed copy clears the property, just as a missing source
                                    // does, so no reference to a file that was never written stays
                                    // behind.
                                    elementProperty.Value = FileType.Empty;
                                }
                                else
                                {
                                    //Change the filepath
                                    elementProperty.Value = new FileType(newFilename, elementProperty.Value.StyleIndex);
                                }
                            }
                        }
                    }

                    // Every property, not only image ones, is re-linked to the pasted element by
                    // its name with a trailing NUL, as a byte array.
                    pair.Value.CtrId = element.Name.WithTerminator("\0").ToByteArray();
                    pair.Value.AssociatedElement = element;
                }

                // Cleared once the paste is handled, so a later paste of this element cannot reuse
                // the stale directory.
                element.CopyDisplayDirectoryPath = null;
            });

            returnType = returnType.WithPostProcessing(element.AddInternalEventHandler);

            return returnType;
        }

        /// <summary>
        /// Uses the standard processing for a DDUXAlarmElement.
        /// </summary>
        /// <param name="element">DDUXAlarmElement to process.</param>
        /// <returns>The ImportReturnType of the standard processing.</returns>
        public override ImportReturnType Visit(DDUXAlarmElement element)
        {
            return base.Visit(element);
        }
    }
}
