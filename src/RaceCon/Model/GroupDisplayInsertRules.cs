/*
 * Governs pasting display pages into a display group. Visit accepts only classic or untyped pages
 * and enforces the group's page limit. When the page's source group has a larger screen than the
 * target, it attaches a notice and a preprocessing step. That step, AdjustPageSize, first shifts
 * elements back inside the target screen and then trims whatever still overflows.
 */
namespace RaceCon.Model
{
    using System;
    using System.Drawing;
    using System.Linq;

    using RaceCon.Model.Devices;

    internal class GroupDisplayInsertRules : TargetImportRules<GroupDisplay>
    {
        private void AdjustPageSize(Devices.DisplayPage importElement)
        {
            // The target screen size comes from the shared display definition table, indexed by
            // the target's display type.
            Size newSize = GroupDisplay.mDisplayDefinition[(int)Target.DisplayType].size;

            System.Collections.Generic.List<DisplayElements.XmlDisplayElementBase> children = importElement.getDirectBoxElementList<DisplayElements.XmlDisplayElementBase>();

            foreach (var e in children)
            {
                if (e.Bounds.Right > newSize.Width)
                {
                    // The element shifts left by the overflow and is clamped at 0. On a 320-wide
                    // screen, an element from 300 to 380 moves to 240 and ends at 320.
                    int leftM = e.Bounds.Left + (newSize.Width - e.Bounds.Right);

                    e.Bounds = new Rectangle((leftM < 0) ? 0 : leftM, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);
                }

                if (e.Bounds.Bottom > newSize.Height)
                {
                    int topM = e.Bounds.Top + (newSize.Height - e.Bounds.Bottom);

                    e.Bounds = new Rectangle(e.Bounds.Left, (topM < 0) ? 0 : topM, e.Bounds.Width, e.Bounds.Height);
                }
            }

            // Only elements larger than the whole screen still overflow here, because the clamp
            // pinned them at 0. Their width or height is cut to end at the screen edge.
            foreach (var e in children)
            {
                //shrink if too big
                if (e.Bounds.Right > newSize.Width)
                {
                    int width = newSize.Width - e.Bounds.Left;

                    e.Bounds = new Rectangle(e.Bounds.Left, e.Bounds.Top, width, e.Bounds.Height);
                }

                if (e.Bounds.Bottom > newSize.Height)
                {
                    int height = newSize.Height - e.Bounds.Top;

                    e.Bounds = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, height);
                }
            }
        }

        public override ImportReturnType Visit(DisplayPage importPage)
        {
            DisplayPageBase.DisplayPageType importType = importPage.GetDisplayPageType();

            if ((importType != DisplayPageBase.DisplayPageType.Classic) &&
                (importType != DisplayPageBase.DisplayPageType.Unknown))
            {
                return ImportReturnType.Error();
            }

            ImportReturnType answer = ImportReturnType.Default;

            // Resizing is considered only for pages that contain XML elements and still have a
            // source GroupDisplay parent.
            if (importPage.getDirectBoxElementList<DisplayElements.XmlDisplayElementBase>().Count > 0)
            {
                GroupDisplay parent = importPage.getParent<RaceCon.Model.Devices.GroupDisplay>();

                if (parent != null)
                {
                    Size otherType = GroupDisplay.mDisplayDefinition[(int)Target.DisplayType].size;
                    Size importTypeTC = GroupDisplay.mDisplayDefinition[(int)parent.DisplayType].size;

                    // Either dimension being smaller is enough. The adjustment is stored as a
                    // delegate rather than run here.
                    if ((otherType.Width < importTypeTC.Width) ||
                       (otherType.Height < importTypeTC.Height))
                    {
                        answer.Message = string.Format(App.Properties.Resources.strAdjustDisplayElementSizeOnImport, importPage.Name);

                        answer.PreProcessing = () => AdjustPageSize(importPage);
                    }
                }
            }

            // Only children whose exact type is DisplayPage count, so subclasses are not counted
            // against the limit.
            int currentPageCount = Data.GetDirectChildrenInFinalTree(Target).Where(be => be.GetType() == typeof(DisplayPage)).Count();
            int allowedPages = Target.GetMaxPages();

            if (allowedPages > currentPageCount)
            {
                return answer.WithIsSuccess(true);
            }

            return answer.WithIsSuccess(false)
                         .WithMessage(string.Format(App.Properties.Resources.strLicenseViolationDisplayPages, allowedPages));
        }
    }
}
