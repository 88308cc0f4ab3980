/*
 * A menu node holding items and nested pages, with an optional hyperlink channel kept in a
 * HyperlinkChannelRef child. A page directly under the Menu is the root page: it cannot be cut or
 * deleted and has Level 0, and each nested page is one level deeper. Adding, removing or
 * reordering children raises configurationChanged after the base handling. On project load, a page
 * without a HyperlinkChannelRef child gets one, so the HyperlinkChannel setter has a child to
 * write to.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Xml.Serialization;
using Uno;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using TextInfo = System.Globalization.TextInfo;

using System.ComponentModel;

namespace TorleTo.Display.Menu
{
    public sealed class MenuPage : MenuElement
    {
        private string name;

        public MenuPage() {}

        public MenuPage(string name)
        {
            this.name = name;
            // Only this constructor adds the HyperlinkChannelRef child. A page made with the
            // parameterless constructor gets one later, in checkProjectLoadState.
            AddBoxElement(new HyperlinkChannelRef(), false, -1);
        }

        public override int Level
        {
            get
            {
                var parentPage = Parent as MenuPage;
                // Any parent other than a MenuPage, such as the Menu itself, gives 0. Example:
                // root page 0, a page inside it 1, a page inside that 2.
                return parentPage == null ? 0 : parentPage.Level + 1;
            }
        }

        public override string Name
        {
            get
            {
                return
                    name;
            }
            set
            {
                // An unchanged value raises no notifications. While deserializing, the field is
                // set without notifying.
                if (!Equals(name, value))
                {
                    name = value;
                    if (!IsDeserializing)
                    {
                        changedBoxElementValue(this);
                        deviceConfigurationChanged(DeviceConfigPart.None);
                        configurationChanged();
                    }
                }
            }
        }

        public override BoxElementType BoxElementType { get { return BoxElementType.MenuPage; } }

        public override bool canCut()
        {
            // Cutting and deleting also need the page to not be the root page, on top of the base
            // rule.
            return base.canCut() && !IsRootPage;
        }
        public override bool canDelete()
        {
            return base.canDelete() && !IsRootPage;
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        public override VisibilityType getVisibilityType()
        {
            return VisibilityType.None;
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.menuPage_16x;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.menuPage_16x;
        }

        public override void addedBoxElement(BoxElement[] elements, bool isFromImport)
        {
            base.addedBoxElement(elements, isFromImport);
            configurationChanged();
        }

        public override void removedBoxElement(BoxElement[] elements)
        {
            base.removedBoxElement(elements);
            configurationChanged();
        }

        public override void changedBoxElementIndex(BoxElement[] elements)
        {
            base.changedBoxElementIndex(elements);
            configurationChanged();
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // When the child is missing it is added and true is returned in place of the base
            // result.
            if (getDirectBoxElement<HyperlinkChannelRef>() == null)
            {
                AddBoxElement(new HyperlinkChannelRef(), false, -1);
                return true;
            }
            return result;
        }

        public bool IsRootPage
        {
            get { return Parent is Display.Menu.Menu; }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Print("Hyperlink channel")]
        public Channel HyperlinkChannel
        {
            get { return getDirectBoxElement<HyperlinkChannelRef>()?.Channel; }
            set
            {
                var hyperlinkChannelRef = getDirectBoxElement<HyperlinkChannelRef>();
                // Does nothing when the HyperlinkChannelRef child is missing. Otherwise it
                // notifies even for an unchanged value.
                if (hyperlinkChannelRef != null)
                {
                    hyperlinkChannelRef.Channel = value;
                    changedBoxElementValue(this);
                    deviceConfigurationChanged(DeviceConfigPart.RecordingOrDisplayConfig);
                    configurationChanged();
                }
            }
        }
    }
}
