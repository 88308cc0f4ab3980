namespace RaceCon.Model
{
    /// <summary>This class is used to describe the RaceCon rules for pasting devices on page level.
    /// Please do not use this rules for mirror layouts and A and B layouts.</summary>
    internal sealed class MenuPagePasteRules : TargetImportRules<MenuPage>
    {
        /// <summary>Algorithm for checking a MenuABS.</summary>
        /// <param name="element">The MenuABS to test.</param>
        /// <returns>True, if it is possible to copy this element into the target otherwise false.</returns>
        public override ImportReturnType Visit(MenuABS element)
        {
            // A protected page rejects every MenuABS paste.
            if (Target.IsProtected() == false)
            {
                Menu menu = Target.getParent<Menu>();
                // A menu holds at most one MenuABS. A page with no Menu parent counts as having
                // none and accepts the paste.
                return menu?.getBoxElement<MenuABS>() == null ? ImportReturnType.Success() : ImportReturnType.Error();
            }
            else
            {
                return ImportReturnType.Error();
            }
        }

        /// <summary>Algorithm for checking a MenuItem.</summary>
        /// <param name="element">The MenuItem to test.</param>
        /// <returns>True, if it is possible to copy this element into the target otherwise false.</returns>
        public override ImportReturnType Visit(MenuItem element)
        {
            // Menu items and pages can be pasted into any page that is not protected.
            return Target.IsProtected() == false ? ImportReturnType.Success() : ImportReturnType.Error();
        }

        /// <summary>Algorithm for checking a MenuPage.</summary>
        /// <param name="element">The MenuPage to test.</param>
        /// <returns>True, if it is possible to copy this element into the target otherwise false.</returns>
        public override ImportReturnType Visit(MenuPage element)
        {
            return Target.IsProtected() == false ? ImportReturnType.Success() : ImportReturnType.Error();
        }
    }
}
