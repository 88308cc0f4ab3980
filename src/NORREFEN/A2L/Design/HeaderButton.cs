/*
 * An Infragistics standard button element for a header, showing one of four images chosen by its
 * HeaderButtonType: close, pick color, save or export. InitAppearance places the image each time
 * the appearance is resolved and then hands off to base resolution. The tooltip text is derived
 * from the same type.
 */
using System.Drawing;
using NORREFEN.A2L.Design.Properties;
using Infragistics.Win;

namespace NORREFEN.A2L.Design
{
    public class HeaderButton : ButtonUIElement
    {
        private HeaderButtonType headerButtonType;
        /// <summary>
        /// Instance fields, so each button reads its images from resources when it is constructed,
        /// unlike the static images in A2LHandler.
        /// </summary>
        private Image ImgClose = Resources.folder_into;
        private Image ImgSave = Resources.disk_blue;
         private Image ImgExportTo = Resources.save_as;
        private Image ImgPickColor = Resources.colors;
        private string mCustomToolTip = string.Empty;
        public HeaderButton(UIElement parent, HeaderButtonType type)
            : base(parent)
        {
            this.ButtonType = UIElementButtonType.Standard;
            headerButtonType = type;
        }

        public string CustomToolTip
        {
            // The text comes from the button type alone. For example, Save gives "Save file", and
            // a type not listed gives an empty string.
            get
            {
                switch (headerButtonType)
                {
                    case HeaderButtonType.Close: { return "Close file"; }
                    case HeaderButtonType.PickColor: { return "Pick color..."; }
                    case HeaderButtonType.Save: { return "Save file"; }
                    case HeaderButtonType.ExportTo: { return "Export to..."; }
                    default: { return string.Empty; }
                }

            }
            set { mCustomToolTip = value; }
        }

        protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
        {
            // Makes themed drawing of the button face transparent so that the background image set
            // below carries the look.
            appearance.ThemedElementAlpha = Alpha.Transparent;

            // A type not listed here leaves ImageBackground untouched, and resolution falls
            // through to the base appearance.
            switch (headerButtonType)
            {
                case HeaderButtonType.Close:
                    {
                        appearance.ImageBackground = ImgClose;
                        this.CustomToolTip = "Close file"; break;
                    }
                case HeaderButtonType.PickColor:
                    {
                        appearance.ImageBackground = ImgPickColor;
                        this.CustomToolTip = "Pick color"; break;
                    }
                case HeaderButtonType.Save:
                    {
                        appearance.ImageBackground = ImgSave;
                        this.CustomToolTip = "Save file"; break;
                    }
                case HeaderButtonType.ExportTo:
                {
                    appearance.ImageBackground = ImgExportTo;
                    this.CustomToolTip = "Export to"; break;
                }
            }
            base.InitAppearance(ref appearance, ref requestedProps);
        }
    }
    
}
