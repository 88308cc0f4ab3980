/*
 * Keeps a measurement image element and its picture box control in step, for title settings,
 * image, size mode and border style. The constructor calls TrySetPropertiesCtrl, and
 * SetPropertiesCtrl copies the element's values onto the control after the base class copies the
 * shared ones. setPropertyMEAS writes a named property into the element and setPropertyCTRL writes
 * it into the control, and both pass the previous value back through valueOld. When the control
 * reports a new image, onPropertyChangedCTRL writes it into the element. It then adds FileName and
 * Title change commands to the sheet's transaction list and sets the derived title on the control.
 */
using RaceCon.Model.MeasurementElements;
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PictureBox = NORREFEN.Ixdalin.Controls.PictureBox;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// Adds the image-specific properties to the handling shared through NORREFENBase.
    /// </summary>
    internal sealed class NORREFENImage : NORREFENBase
    {
        /// <summary>
        /// The base constructor receives the sheet, element and control before this body runs.
        /// </summary>
        public NORREFENImage(MeasurementBaseSheet sheet, MeasurementElement measurementElement, Control norrefenControl) :
            base(sheet, measurementElement, norrefenControl)
        {
            TrySetPropertiesCtrl();
        }

        /// <summary>
        /// set the properties of the NORREFEN-Control
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            // The base copies the shared properties first, so the image-specific values below are
            // applied on top of them.
            base.SetPropertiesCtrl();

            PictureBox pictureBox = mNORREFENControl as PictureBox;
            MeasurementImageElement measurementImageElement = mMeasurementElement as MeasurementImageElement;
            // If either cast fails, only the base properties are applied and the method returns
            // without error.
            if (pictureBox == null || measurementImageElement == null) return;

            pictureBox.TitleVisible = measurementImageElement.TitleVisible;
            pictureBox.Title = measurementImageElement.Title;
            pictureBox.TitleFont = measurementImageElement.TitleFont;
            pictureBox.TitleForeColor = measurementImageElement.TitleForeColor;
            pictureBox.TitleBackColor = measurementImageElement.TitleBackColor;
            pictureBox.Image = measurementImageElement.Image;
            pictureBox.SizeMode = measurementImageElement.SizeMode;
            pictureBox.BorderStyle = measurementImageElement.BorderStyle;
        }

        /// <summary>
        /// set the properties of the element
        /// </summary>
        /// <param name="element">the measurement-element</param>
        /// <param name="name">the name of the property</param>
        /// <param name="valueNew">the new value</param>
        /// <param name="valueOld">the old value</param>
        /// <returns>true if the property was found and set</returns>
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            // Only property names the base rejects reach the switch, and a true result from the
            // base ends the call here.
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld)) return true;

            MeasurementImageElement measurementImage = element as MeasurementImageElement;
            if (measurementImage == null) return false;

            switch (name)
            {
                // The older and newer property names both set the same property.
                case "TitleBarVisible":
                case "TitleVisible":
                    // The old value is read before the assignment, so the caller receives the
                    // pre-change value for its transaction record.
                    valueOld = measurementImage.TitleVisible;
                    // The cast throws if valueNew has another type; a null unboxed to bool throws
                    // as well.
                    measurementImage.TitleVisible = (bool)valueNew;
                    break;

                case "Title":
                    valueOld = measurementImage.Title;
                    measurementImage.Title = (string)valueNew;
                    break;

                case "TitleFont":
                    valueOld = measurementImage.TitleFont;
                    measurementImage.TitleFont = (Font)valueNew;
                    break;

                case "ForeColorTitleBar":
                case "TitleForeColor":
                    valueOld = measurementImage.TitleForeColor;
                    measurementImage.TitleForeColor = (Color)valueNew;
                    break;

                case "BackColorTitleBar":
                case "TitleBackColor":
                    valueOld = measurementImage.TitleBackColor;
                    measurementImage.TitleBackColor = (Color)valueNew;
                    break;

                case "Image":
                    valueOld = measurementImage.Image;
                    measurementImage.Image = (NSCImage)valueNew;
                    break;

                case "SizeMode":
                    valueOld = measurementImage.SizeMode;
                    measurementImage.SizeMode = (NSCSizeMode)valueNew;
                    break;

                case "BorderStyle":
                    valueOld = measurementImage.BorderStyle;
                    measurementImage.BorderStyle = (BorderStyle)valueNew;
                    break;

                // FileName is handled only on the element; the control switch has no such case, so
                // setPropertyCTRL returns false for it.
                case "FileName":
                    valueOld = measurementImage.FileName;
                    measurementImage.FileName = (string)valueNew;
                    break;

                // Returning false tells the caller that neither this class nor the base knows the
                // name.
                default:
                    return false;
            }

            // A case that matches and assigns always reports success.
            return true;
        }

        /// <summary>
        /// set the property at the NORREFEN-Ctrl
        /// </summary>
        /// <param name="name">the name of the property</param>
        /// <param name="valueNew">the new value</param>
        /// <param name="valueOld">the old value</param>
        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            // As with the element, the base gets the first chance at the name.
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld)) return true;

            // The picture box comes from the mNORREFENControl field; the ctrl parameter is only
            // passed to the base.
            PictureBox pictureBox = mNORREFENControl as PictureBox;
            if (pictureBox == null) return false;

            switch (name)
            {
                case "TitleBarVisible":
                case "TitleVisible":
                    valueOld = pictureBox.TitleVisible;
                    pictureBox.TitleVisible = (bool)valueNew;
                    break;

                case "Title":
                    valueOld = pictureBox.Title;
                    pictureBox.Title = (string)valueNew;
                    break;

                case "TitleFont":
                    valueOld = pictureBox.TitleFont;
                    pictureBox.TitleFont = (Font)valueNew;
                    break;

                case "ForeColorTitleBar":
                case "TitleForeColor":
                    valueOld = pictureBox.TitleForeColor;
                    pictureBox.TitleForeColor = (Color)valueNew;
                    break;

                case "BackColorTitleBar":
                case "TitleBackColor":
                    valueOld = pictureBox.TitleBackColor;
                    pictureBox.TitleBackColor = (Color)valueNew;
                    break;

                case "Image":
                    valueOld = pictureBox.Image;
                    pictureBox.Image = (NSCImage)valueNew;
                    break;

                case "SizeMode":
                    valueOld = pictureBox.SizeMode;
                    pictureBox.SizeMode = (NSCSizeMode)valueNew;
                    break;

                case "BorderStyle":
                    valueOld = pictureBox.BorderStyle;
                    pictureBox.BorderStyle = (BorderStyle)valueNew;
                    break;

                default:
                    // Unknown names leave valueOld as the base left it and return false.
                    return false;
            }

            return true;
        }

        /// <summary>
        /// if a change of the NORREFEN-Ctrl will result in an update of the element, this function will be called
        /// </summary>
        /// <param name="norrefenObj">the norrefen-ctrl as an object</param>
        /// <param name="propertyName">the name of the property</param>
        /// <param name="valueNew">the new property</param>
        protected override void onPropertyChangedCTRL(object norrefenObj, string propertyName, object valueNew)
        {
            // Events from any control other than the bound one are ignored.
            if (norrefenObj != mNORREFENControl) return;

            // Every change other than an Image change carrying an NSCImage goes to the base
            // handling. For example, "Title" goes there, and so does "Image" with a null value.
            if (!string.Equals(propertyName, "Image") || !(valueNew is NSCImage))
            {
                base.onPropertyChangedCTRL(norrefenObj, propertyName, valueNew);
                return;
            }

            // responding to the 'Image' property
            MeasurementImageElement measurementImage = mMeasurementElement as MeasurementImageElement;
            // Without an image element nothing is written and no transaction is recorded.
            if (measurementImage == null) return;

            object valueOld = null;
            // The file name is read before the update, so the FileName command can pair the
            // element's FileName read after setProperty with this earlier value.
            String fileNameOld = measurementImage.FileName;

            // Both change commands and the control title change happen only when setProperty
            // reports that the image was set.
            if (setProperty(measurementImage, propertyName, valueNew, ref valueOld))
            {
                // set the filename at the measurement
                ((NORREFENMeasurementSheet)mSheet).addToTransactionList(new RaceCon.Model.CmdValueChangedByCtrl(this, MeasurementElement, "FileName",
                    measurementImage.FileName, fileNameOld));

                // if an image from the image-directory changes we rename the title
                String title = Path.GetFileNameWithoutExtension(((NSCImage)valueNew).FileName);

                ((NORREFENMeasurementSheet)mSheet).addToTransactionList(new RaceCon.Model.CmdValueChangedByCtrl(this, MeasurementElement, "Title",
                    title, MeasurementElement.Title));
                // The title is the new image's file name without folder or extension. For example,
                // "C:\img\track.png" gives "track". The Title command records this title against
                // the element's current Title.
                object somethingNotNecessary = null;
                // The title is set directly on the control, and the previous value returned
                // through the ref argument is not used.
                setProperty(mNORREFENControl, "Title", title, ref somethingNotNecessary);
            }
        }
    }
}
