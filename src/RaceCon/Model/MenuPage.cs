/*
 * Represents a menu page that holds menu items and subpages and owns a HyperlinkChannelRef child
 * for its hyperlink channel. The root page, whose parent is the Menu itself, cannot be cut or
 * deleted. When a project loads, checkProjectLoadState adds the hyperlink child if it is missing,
 * so HyperlinkChannel has a target afterwards.
 */
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace RaceCon.Model
{
    public sealed class MenuPage : MenuElement
    {
        public static string getDisplayTypeName()
        {
            return typeof(MenuPage).Name;
        }

        #region Constructors

        public MenuPage()
        {
        }

        public MenuPage(string name) : base(name)
        {
            AddBoxElement(new BoxElement[] { new HyperlinkChannelRef() }, false, -1);
        }

        #endregion

        #region context menu

        public override bool canCut()
        {
            // IsRootElement is true when the parent is the Menu, so the top page always stays in
            // place.
            return base.canCut() && !IsRootElement;
        }

        public override bool canDelete()
        {
            return base.canDelete() && !IsRootElement;
        }

        #endregion

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.menuPage_16x;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.menuPage_32x;
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement,
            bool calledFromImport)
        {
            var changed = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Adds the child to pages that lack a HyperlinkChannelRef, such as ones built with the
            // parameterless constructor. It then returns true to report a change even if the base
            // check reported none.
            if (getDirectBoxElement<HyperlinkChannelRef>() == null)
            {
                AddBoxElement(new BoxElement[] { new HyperlinkChannelRef() }, false, -1);
                return true;
            }

            return changed;
        }

        #region Properties

        [Browsable(false)]
        [XmlIgnore]
        [Print("Hyperlink channel")]
        public Channel HyperlinkChannel
        {
            // Returns null when the page has no HyperlinkChannelRef child. The setter then returns
            // without doing anything.
            get => getDirectBoxElement<HyperlinkChannelRef>()?.Channel;
            set
            {
                var channel = getDirectBoxElement<HyperlinkChannelRef>();
                if (channel == null) return;

                channel.Channel = value;
                changedBoxElementValue(new BoxElement[] { this });
                deviceConfigurationChanged(DeviceConfigPart.RecordingOrDisplayConfig);
                configurationChanged();
            }
        }

        #endregion
    }
}
