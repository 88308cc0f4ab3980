/*
 * Shared text and helpers for the design controls: fixed messages for input validation and limit
 * violations, joining of annotation text, enum description lookup and a black-or-white contrast
 * color.
 */
namespace NORREFEN.A2L.Design
{
    using System;
    using NORREFEN.Ixdalin.Controls;
    using System.Reflection;
    using System.ComponentModel;
    using System.Drawing;

    internal static class Globals
    {

        internal static readonly string ValidationError = "The Input is not in the correct format.";
        /// <summary>
        /// {0} is a format placeholder for the physical value that will be applied.
        /// </summary>
        internal static string ConstrainHardLimitMessage = "Hard limit violated. Do you wish to continue? \n Value will be set to : {0} (physical).";
        internal static string ConstrainSoftLimitMessage = "Soft limit violated. Do you wish to continue?";
        internal static string ConstrainHardSoftLimitMessage = "Limit violation on multiple cells. Do you wish to continue? \n Value for hard limit violated cells will be set to : {0} (physical).";       

        /// <summary>
        /// Returns an empty string when there is no characteristic or no annotations; annotations
        /// that are null or have empty text are skipped.
        /// </summary>
        internal static string GetAnnotation(Characteristic characteristic)
        {
            if (characteristic == null || characteristic.Annotations == null || characteristic.Annotations.Count == 0)
            {
                return string.Empty;
            }

            string description = string.Empty;
            string AnnotationDescription = string.Empty;
            foreach (var annotation in characteristic.Annotations)
            {
                if (annotation != null && !string.IsNullOrEmpty(annotation.Text))
                {
                    // Splitting on '\r' and trimming each piece removes the '\n' of CRLF breaks
                    // and any surrounding spaces before the lines are rejoined with
                    // Environment.NewLine.
                    var lines = annotation.Text.Split('\r');
                    description = string.Empty;

                    foreach (var l in lines)
                    {
                        description += l.Trim() + Environment.NewLine;
                    }

                    AnnotationDescription += description + Environment.NewLine + Environment.NewLine;
                    AnnotationDescription = AnnotationDescription.Trim();
                }
            }

            return AnnotationDescription;
        }

        /// <summary>
        /// Returns the first DescriptionAttribute text on the enum field. It falls back to ToString
        /// when the value names no single field, such as an undefined number or combined flags, or
        /// when the field has no such attribute.
        /// </summary>
        internal static string GetEnumDescription(Enum value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());
            if (fi == null)
            {
                return value.ToString();
            }

            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
            {
                return value.ToString();
            }
            else
            {
                return attributes[0].Description;
            }
        }

        /// <summary>
        /// Picks black or white for contrast using the 0.299/0.587/0.114 luma weights, keeping
        /// alpha. White has luma 255 and intensity 0, which gives black; (0, 0, 128) has luma about
        /// 14.6 and intensity about 0.94, which gives white.
        /// </summary>
        internal static Color ColorInvert( Color color)
        {
            //Compute double inverse intensity for the color
            double Intensity = 1.0 - ((0.299 * color.R + 0.587 * color.G + 0.114 * color.B) / 255);

            //Check for large values
            int IntensCheck = 0;
            if (Intensity < 0.5)
            {
                IntensCheck = 0;
            }
            else
            {
                IntensCheck = 255;
            }

            return Color.FromArgb(color.A, IntensCheck, IntensCheck, IntensCheck);
        }
    }
}
