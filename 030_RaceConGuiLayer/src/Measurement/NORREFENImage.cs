/*
 * Shows a MeasurementImageElement in a PictureBox control and writes image changes made on the
 * control back to the model. SetPropertiesCtrl pushes the title, image, size mode and border onto
 * the control. SetPropertyFromCtrl handles the "Image" property itself: it stores the new picture
 * under the box's files path and records the file name and title change as one command on
 * CmdStack, and it passes every other property to the base class.
 */
using System.IO;
using NORREFEN.Ixdalin.Controls;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using MeasurementElement = RaceCon.Model.MeasurementElements.MeasurementElement;

namespace RaceCon.GuiLayer.Measurement
{
    internal sealed class NORREFENImage : NORREFENBase
    {
        /// <summary>
        /// Convenience constructor
        /// Instantiates context menu manager
        /// </summary>
        /// <param name="sheet">Sheet this control is a part of</param>
        /// <param name="measurementElement">The model object for which this control is a view</param>
        /// <param name="norrefenControl">The actual control</param>
        public NORREFENImage(NORREFENMeasurementSheet sheet, MeasurementImageElement measurementElement, System.Windows.Forms.Control norrefenControl)
            : base(sheet, measurementElement, norrefenControl)
        {
            // Fills the control from the model when it is built.
            SetPropertiesCtrl();
        }

        /// <summary>
        /// Used to apply new settings to control.
        /// The "Naming Rule" of NORREFENControl (setter, fields etc.) is important !!!
        /// </summary>
        private protected override void SetPropertiesCtrl()
        {
            NORREFEN.Ixdalin.Controls.PictureBox norrefenCtrl = (NORREFEN.Ixdalin.Controls.PictureBox)this.NORREFENControl;
            MeasurementImageElement mElmt = (MeasurementImageElement)MeasurementElement;

            norrefenCtrl.TitleVisible = mElmt.TitleVisible;
            norrefenCtrl.Title = mElmt.Title;
            norrefenCtrl.TitleFont = mElmt.TitleFont;
            norrefenCtrl.TitleForeColor = mElmt.TitleForeColor;
            norrefenCtrl.TitleBackColor = mElmt.TitleBackColor;

            norrefenCtrl.Image = mElmt.Image;
            norrefenCtrl.SizeMode = mElmt.SizeMode;

            // Border
            norrefenCtrl.BorderStyle = mElmt.BorderStyle;
            // The base settings are applied after the image-specific ones.
            base.SetPropertiesCtrl();
        }
        /// <summary>
        /// Handles an "Image" edit locally and forwards every other property to the base class with
        /// a null target, so the target argument is not passed on.
        /// </summary>
        internal override void SetPropertyFromCtrl(object norrefenObj, string propertyName, object valueNew, BoxElement target = null)
        {
            if (propertyName == "Image")
            {
                // A value that is not an NSCImage is dropped: nothing is recorded, and the return
                // below still skips the base handler.
                var ImageCtrl = valueNew as NORREFEN.Ixdalin.Controls.NSCImage;
                if (ImageCtrl != null)
                {
                    var measElement = (MeasurementImageElement)MeasurementElement;
                    // save new image to image directory
                    var FullPath = Path.Combine(((Box)BoxElement.mBox).ExpandedFilesPath, "Images", System.Guid.NewGuid().ToString() + Path.GetExtension(ImageCtrl.FileName));
                    // If the image is null, nothing is written, but the commands below are still
                    // recorded.
                    ImageCtrl.Image?.Save(FullPath);

                    string Description = "Image changed from " + measElement.Title + " to " + ImageCtrl.FileName;
                    // The element stores only the saved file's name, without its directory, and
                    // its title becomes the name of the originally picked file.
                    var cmds = new System.Collections.Generic.List<ICmd>()
                    {
                        new CmdValueChanged(MeasurementElement, "FileName", measElement.FileName, Path.GetFileName(FullPath)),
                        new CmdValueChanged(MeasurementElement, "Title", measElement.Title, ImageCtrl.FileName),
                    };
                    var cmd = new CmdActionList(cmds, Description);
                    CmdStack.add(cmd);
                }
                return;
            }

            base.SetPropertyFromCtrl(norrefenObj, propertyName, valueNew, null);
        }
    }
}
